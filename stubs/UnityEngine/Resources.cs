// Stand-in for Unity's Resources: Load hands out the prefabs the start registered.
using System;
using System.Collections.Generic;
namespace UnityEngine {
public static class Resources {
	internal static Dictionary<string, Object> registry = new Dictionary<string, Object>();
	public static void Register(string path, Object prefab) { registry[path] = prefab; }
	public static Object Load(string path) { Object o; return registry.TryGetValue(path, out o) ? o : null; }
	public static Object Load(string path, Type type) {
		Object o = Load(path);
		if (o is Component && type == typeof(GameObject)) o = ((Component)o).gameObject;
		else if (o is GameObject && typeof(Component).IsAssignableFrom(type)) o = ((GameObject)o).GetComponent(type);
		return o && type.IsInstanceOfType(o) ? o : null;
	}
	/// <summary>
	/// Does nothing and returns nothing; Unity unloads unreferenced assets and returns an
	/// operation.
	/// </summary>
	public static void UnloadUnusedAssets() { }
}
}
