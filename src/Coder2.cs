 /*
  * Serializes GameObjects into string-keyed Hashtables and rebuilds them from JSON-decoded tables.
  * Save writes name, position and rotation, then sends OnEncode so the object's components can add
  * their own keys. Encode(ResourceRef) adds the Resources path, and SaveChildren nests one table
  * per qualifying child under "children". Load fills an existing object from a JSON string, while
  * Decode instantiates a prefab from the stored path. Both send OnDecode, then rebuild the
  * children recursively and parent them.
  */
 using System; 
using UnityEngine; 
using System.Collections; 
using System.Collections.Generic; 

public class Coder2 { 
    /// <summary>
    /// Backing table. The typed Encode methods write into it and the Decode methods read from it,
    /// so one instance can be handed to OnEncode and OnDecode receivers.
    /// </summary>
    private readonly Hashtable hash; 

    public Coder2() { 
        hash = new Hashtable(); 
    } 

    public Coder2(Hashtable hash) { 
        this.hash = hash; 
    } 

    public static Coder2 Save(GameObject obj) { 
        Coder2 coder = new Coder2(); 
        coder.Encode("name", obj.gameObject.name); 
        coder.Encode("position", obj.transform.position); 
        coder.Encode("rotation", obj.transform.rotation); 
        obj.SendMessage("OnEncode", coder, SendMessageOptions.DontRequireReceiver); 
        return coder; 
    } 

    public static void SaveChildren(GameObject obj, Coder2 coder) { 
        List<Hashtable> list = new List<Hashtable>(); 
        ResourceRef[] res = obj.GetComponentsInChildren<ResourceRef>(); 
        foreach (ResourceRef r in res) { 
            // GetComponentsInChildren also returns the object's own ResourceRef and those of
            // deeper descendants, so this check keeps only direct children. Deeper levels appear
            // only if a child's own OnEncode handler adds them.
            if (r.transform.parent == obj.transform) { 
                list.Add(Encode(r).hash); 
            } 
        } 
        // With no qualifying children the key is left out, and the decoders then fall back to an
        // empty array.
        if (list.Count > 0) { 
            coder.EncodeArray("children", list.ToArray()); 
        } 
    } 

    public static void Load(GameObject obj, string data) { 
        // The decoders below expect the table in the shape the JSON parse gives: numbers as double
        // and arrays as ArrayList.
        Coder2 coder = new Coder2((Hashtable)(MiniJSON.JsonDecode(data))); 
        obj.name = coder.DecodeString("name"); 
        obj.transform.position = coder.DecodeVector3("position"); 
        obj.transform.rotation = coder.DecodeQuaternion("rotation"); 
        obj.SendMessage("OnDecode", coder, SendMessageOptions.DontRequireReceiver); 
        foreach (Hashtable coder1 in coder.DecodeArray<Hashtable>("children", new Hashtable[0])) { 
            Coder2 sub_coder = new Coder2(coder1); 
            GameObject sub_obj = sub_coder.Decode(); 
            sub_obj.transform.parent = obj.transform; 
        } 
    } 

    public static Coder2 Encode(ResourceRef res) { 
        Coder2 coder = Coder2.Save(res.gameObject); 
        coder.Encode("resource-path", res.path); 
        return coder; 
    } 

    public Hashtable Hash { 
        get { 
            return hash; 
        } 
    } 

    public GameObject Decode() { 
        string path = DecodeString("resource-path"); 
        // Removes the HTML entity and the curly apostrophe character from the path before loading.
        path = path.Replace("&#x2019;", string.Empty).Replace("’", string.Empty); 
        Debug.Log(path); 
        GameObject obj = (GameObject)GameObject.Instantiate(Resources.Load(path, typeof(GameObject))); 
        obj.name = DecodeString("name"); 
        obj.transform.position = DecodeVector3("position"); 
        obj.transform.rotation = DecodeQuaternion("rotation"); 
        obj.SendMessage("OnDecode", this, SendMessageOptions.DontRequireReceiver); 
        foreach (Hashtable coder1 in DecodeArray<Hashtable>("children", new Hashtable[0])) { 
            Coder2 coder = new Coder2(coder1); 
            GameObject sub_obj = coder.Decode(); 
            sub_obj.transform.parent = obj.transform; 
        } 
        return obj; 
    } 

    public void Encode(string key, int value) { 
        hash[key] = value; 
    } 

    public void Encode(string key, string value) { 
        hash[key] = value; 
    } 

    public void Encode(string key, bool value) { 
        hash[key] = value; 
    } 

    public void Encode(string key, float value) { 
        hash[key] = value; 
    } 

    public void Encode(string key, Coder2 coder) { 
        hash[key] = coder.hash; 
    } 

    public void EncodeArray<T>(string key, T[] array) { 
        hash[key] = array; 
    } 

    public void Encode(string key, Vector3 value) { 
        // Stored as a float array. After a JSON round trip it comes back as an ArrayList of
        // doubles, which is the form DecodeVector3 reads.
        hash[key] = new[] { value.x, value.y, value.z }; 
    } 

    public void Encode(string key, Quaternion value) { 
        hash[key] = new[] { value.x, value.y, value.z, value.w }; 
    } 

    public int DecodeInt(string key) { 
        object temp = hash[key]; 
        // A missing key makes the Hashtable indexer return null, giving 0. JSON numbers arrive as
        // double, so 3 unboxes as 3.0 and truncates to 3.
        if (temp != null) return (int)(double)temp; 
        return 0; 
    } 

    public string DecodeString(string key) { 
        return (string)hash[key]; 
    } 

    public bool DecodeBool(string key) { 
        object temp = hash[key]; 
        if (temp != null) return (bool)temp; 
        return false; 
    } 

    public float DecodeFloat(string key) { 
        object temp = hash[key]; 
        if (temp != null) return (float)(double)temp; 
        return 0f; 
    } 

    public T[] DecodeArray<T>(string key, T[] def) { 
        ArrayList temp = (ArrayList)hash[key]; 
        if (temp != null) { 
            List<T> result = new List<T>(); 
            foreach (object obj in temp) { 
                // Converts each element to T, for example doubles to float. Elements already of
                // type T, such as child Hashtables, pass through unchanged.
                result.Add((T)Convert.ChangeType(obj, typeof(T))); 
            } 
            return result.ToArray(); 
        } 
        return def; 
    } 

    public Coder2 DecodeCoder(string key) { 
        object temp = hash[key]; 
        if (temp != null) return new Coder2((Hashtable)temp); 
        return null; 
    } 

    public Vector3 DecodeVector3(string key) { 
        ArrayList temp = (ArrayList)hash[key]; 
        // JSON [1, 2.5, 0] becomes Vector3(1, 2.5, 0), and a missing key gives Vector3.zero.
        if (temp != null) return new Vector3((float)(double)temp[0], (float)(double)temp[1], (float)(double)temp[2]); 
        return Vector3.zero; 
    } 

    public Quaternion DecodeQuaternion(string key) { 
        ArrayList temp = (ArrayList)hash[key]; 
        // Reads x, y, z, w in the order Encode writes them. A missing key gives the identity
        // rotation.
        if (temp != null) return new Quaternion((float)(double)temp[0], (float)(double)temp[1], (float)(double)temp[2], (float)(double)temp[3]); 
        return Quaternion.identity; 
    } 
} 
