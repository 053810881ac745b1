// Stand-in for Unity's Object: names, a destroyed object equals null, Instantiate/Destroy/Find.
using System;
using System.Collections.Generic;
namespace UnityEngine {
public class Object {
	internal bool destroyed;
	string _name;
	public virtual string name { get { return _name; } set { _name = value; } }
	internal Object shallowCopy() { return (Object)MemberwiseClone(); }
	public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
	public static bool operator ==(Object a, Object b) { bool x = a, y = b; return !x || !y ? x == y : ReferenceEquals(a, b); }
	public static bool operator !=(Object a, Object b) { return !(a == b); }
	public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && !this; }
	public override int GetHashCode() { return base.GetHashCode(); }
	/// <summary>
	/// Uses the type name without its namespace, so a GameObject prints as (GameObject) rather than
	/// Unity's (UnityEngine.GameObject).
	/// </summary>
	public override string ToString() { return name + " (" + GetType().Name + ")"; }
	public static Object Instantiate(Object original) { return Cloner.Clone(original, null, null); }
	public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Clone(original, position, rotation); }
	public static void Destroy(Object obj) { Destroy(obj, 0); }
	public static void Destroy(Object obj, float t) { if (obj) Engine.destroyLater(obj, t); }
	public static void DestroyImmediate(Object obj) { if (obj) Engine.destroyNow(obj); }
	public static void DontDestroyOnLoad(Object obj) {
		GameObject go = obj as GameObject ?? (obj is Component ? ((Component)obj).gameObject : null);
		if (go) go.transform.root.gameObject.persistent = true;
	}
	public static Object FindObjectOfType(Type type) { Object[] a = FindObjectsOfType(type); return a.Length > 0 ? a[0] : null; }
	public static Object[] FindSceneObjectsOfType(Type type) { return FindObjectsOfType(type); }
	static Dictionary<Type, Object[]> found = new Dictionary<Type, Object[]>();
	static int foundVersion;
	public static Object[] FindObjectsOfType(Type type) {
		if (foundVersion != Engine.version) { found.Clear(); foundVersion = Engine.version; }
		Object[] a;
		if (!found.TryGetValue(type, out a)) found[type] = a = find(type);
		return (Object[])a.Clone();
	}
	static Object[] find(Type type) {
		List<Object> r = new List<Object>();
		foreach (GameObject go in Engine.objects) {
			if (go.destroyed || !go.active) continue;
			if (type.IsInstanceOfType(go)) r.Add(go);
			foreach (Component c in go.components) if (type.IsInstanceOfType(c)) r.Add(c);
		}
		return r.ToArray();
	}
}
}
