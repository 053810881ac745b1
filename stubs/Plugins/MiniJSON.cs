// Stand-in for the MiniJSON plug-in: JSON to and from Hashtable, ArrayList, double, string, bool and null, on System.Text.Json.
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Text.Json;

public class MiniJSON
{
    public static object JsonDecode(string json)
    {
        if (string.IsNullOrEmpty(json)) return null;
        try
        {
            using (var doc = JsonDocument.Parse(json)) return decode(doc.RootElement);
        }
        catch (JsonException) { return null; }
    }

    public static string JsonEncode(object json)
    {
        var stream = new MemoryStream();
        using (var writer = new Utf8JsonWriter(stream)) encode(writer, json);
        return Encoding.UTF8.GetString(stream.ToArray());
    }

    static object decode(JsonElement e)
    {
        switch (e.ValueKind)
        {
            case JsonValueKind.Object:
                var table = new Hashtable();
                foreach (var p in e.EnumerateObject()) table[p.Name] = decode(p.Value);
                return table;
            case JsonValueKind.Array:
                var list = new ArrayList();
                foreach (var item in e.EnumerateArray()) list.Add(decode(item));
                return list;
            case JsonValueKind.String: return e.GetString();
            case JsonValueKind.Number: return e.GetDouble();
            case JsonValueKind.True: return true;
            case JsonValueKind.False: return false;
            default: return null;
        }
    }

    static void encode(Utf8JsonWriter w, object value)
    {
        switch (value)
        {
            case null: w.WriteNullValue(); break;
            case string s: w.WriteStringValue(s); break;
            case bool b: w.WriteBooleanValue(b); break;
            case float f: w.WriteNumberValue(f); break;
            case double d: w.WriteNumberValue(d); break;
            case decimal m: w.WriteNumberValue(m); break;
            case Enum en: w.WriteStringValue(en.ToString()); break;
            case IConvertible c when value.GetType().IsPrimitive && !(value is char): w.WriteNumberValue(c.ToInt64(null)); break;
            case IDictionary dict:
                w.WriteStartObject();
                foreach (DictionaryEntry entry in dict)
                {
                    w.WritePropertyName(entry.Key.ToString());
                    encode(w, entry.Value);
                }
                w.WriteEndObject();
                break;
            case IEnumerable list:
                w.WriteStartArray();
                foreach (var item in list) encode(w, item);
                w.WriteEndArray();
                break;
            // An object of any other type is written as its ToString text here, whereas the
            // plug-in's encoder fails on it and JsonEncode gives null.
            default: w.WriteStringValue(value.ToString()); break;
        }
    }
}
