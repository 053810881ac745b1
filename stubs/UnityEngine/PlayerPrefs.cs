// Stand-in for Unity's PlayerPrefs: a JSON file at $PLAYERPREFS_PATH (default LocalApplicationData/SeaGame/PlayerPrefs.json).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;
namespace UnityEngine {
public static class PlayerPrefs {
	class Store {
		public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
		public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
		public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
	}
	static readonly JsonSerializerOptions options = new JsonSerializerOptions { NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals };
	static Store store;
	static string loadedPath;
	static string path {
		get {
			string p = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH");
			return string.IsNullOrEmpty(p) ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SeaGame", "PlayerPrefs.json") : p;
		}
	}
	static Store s {
		get {
			string p = path;
			if (store != null && p == loadedPath) return store;
			loadedPath = p; store = null;
			try { if (File.Exists(p)) store = JsonSerializer.Deserialize<Store>(File.ReadAllText(p), options); }
			catch (Exception e) { Debug.LogWarning("PlayerPrefs: cannot read " + p + ": " + e.Message); }
			return store = store ?? new Store();
		}
	}
	static void drop(string k) { s.ints.Remove(k); s.floats.Remove(k); s.strings.Remove(k); }
	public static int GetInt(string key, int defaultValue = 0) { int v; return s.ints.TryGetValue(key, out v) ? v : defaultValue; }
	public static float GetFloat(string key, float defaultValue = 0) { float v; return s.floats.TryGetValue(key, out v) ? v : defaultValue; }
	public static string GetString(string key, string defaultValue = "") { string v; return s.strings.TryGetValue(key, out v) ? v : defaultValue; }
	/// <summary>
	/// Every set, delete and delete-all writes the file at once, where Unity keeps changes in
	/// memory until Save or quit.
	/// </summary>
	public static void SetInt(string key, int value) { drop(key); s.ints[key] = value; Save(); }
	public static void SetFloat(string key, float value) { drop(key); s.floats[key] = value; Save(); }
	public static void SetString(string key, string value) { drop(key); s.strings[key] = value ?? ""; Save(); }
	public static bool HasKey(string key) { return s.ints.ContainsKey(key) || s.floats.ContainsKey(key) || s.strings.ContainsKey(key); }
	public static void DeleteKey(string key) { drop(key); Save(); }
	public static void DeleteAll() { store = new Store(); loadedPath = path; Save(); }
	public static void Save() {
		Store st = s;
		try {
			string dir = Path.GetDirectoryName(Path.GetFullPath(loadedPath));
			Directory.CreateDirectory(dir);
			File.WriteAllText(loadedPath, JsonSerializer.Serialize(st, options));
		} catch (Exception e) { Debug.LogWarning("PlayerPrefs: cannot write " + loadedPath + ": " + e.Message); }
	}
}
}
