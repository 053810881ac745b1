// Stand-in for Unity's Instantiate: copies a hierarchy with its serialized fields, references into it pointing at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
namespace UnityEngine {
static class Cloner {
	const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
	internal static Object Clone(Object original, Vector3? position, Quaternion? rotation) {
		if (!original) { Debug.LogError("The Object you want to instantiate is null."); return null; }
		GameObject root = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
		if (root == null) { Object o = original.shallowCopy(); o.destroyed = false; o.name = original.name + "(Clone)"; return o; }
		var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
		GameObject copy = null;
		Engine.Build(() => {
			copy = copyTree(root, map);
			Transform t = copy.transform, s = root.transform;
			t.lp = position ?? s.position; t.lr = rotation ?? s.rotation; t.ls = s.ls;
			copy.name = root.name + "(Clone)";
			foreach (var kv in map) if (kv.Key is Component && !(kv.Key is Transform)) copyFields(kv.Key, kv.Value, kv.Key.GetType(), map, 0);
		});
		return (Object)map[original];
	}
	static GameObject copyTree(GameObject g, Dictionary<object, object> map) {
		GameObject c = new GameObject(g.name) { layer = g.layer, tag = g.tag, isStatic = g.isStatic };
		c._active = g._active;
		map[g] = c; map[g.transform] = c.transform;
		foreach (Component k in g.components) if (!(k is Transform)) {
			Component n = c.addRaw(k.GetType());
			if (k is Behaviour) ((Behaviour)n)._enabled = ((Behaviour)k)._enabled;
			map[k] = n;
		}
		foreach (Transform t in g.transform.children) {
			Transform n = copyTree(t.gameObject, map).transform;
			n._parent = c.transform; c.transform.children.Add(n);
			n.lp = t.lp; n.lr = t.lr; n.ls = t.ls;
		}
		return c;
	}
	static void copyFields(object from, object to, Type type, Dictionary<object, object> map, int depth) {
		for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType) {
			bool engine = t.Assembly == typeof(Object).Assembly;
			foreach (FieldInfo f in t.GetFields(all)) {
				if (f.IsInitOnly || f.IsNotSerialized || !(engine || f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || !serializable(f.FieldType)) continue;
				f.SetValue(to, copy(f.GetValue(from), f.FieldType, map, depth));
			}
		}
	}
	static bool serializable(Type t) {
		if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
		// Arrays and lists of arrays or lists pass this check here, though Unity does not
		// serialize a collection nested directly inside another.
		if (t.IsArray) return t.GetArrayRank() == 1 && serializable(t.GetElementType());
		if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return serializable(t.GetGenericArguments()[0]);
		if (t.IsValueType && t.Namespace == "UnityEngine") return true;
		return (t.Attributes & TypeAttributes.Serializable) != 0 && !t.IsAbstract && !t.IsGenericType && !(t.Namespace ?? "").StartsWith("System") && !typeof(Delegate).IsAssignableFrom(t);
	}
	static object copy(object v, Type t, Dictionary<object, object> map, int depth) {
		// A null field stays null in the clone, whereas Unity gives a null field of a serializable
		// custom class a new default instance.
		if (v == null || t.IsPrimitive || t.IsEnum || v is string) return v;
		object c;
		if (v is Object) return map.TryGetValue(v, out c) ? c : v;
		if (t.IsValueType && t.Namespace == "UnityEngine") return v;
		if (depth > 7) return null;
		if (v is Array) {
			Array a = (Array)v, r = Array.CreateInstance(t.GetElementType(), a.Length);
			for (int i = 0; i < a.Length; i++) r.SetValue(copy(a.GetValue(i), t.GetElementType(), map, depth + 1), i);
			return r;
		}
		if (v is IList) {
			IList l = (IList)v, r = (IList)Activator.CreateInstance(t);
			Type e = t.GetGenericArguments()[0];
			foreach (object x in l) r.Add(copy(x, e, map, depth + 1));
			return r;
		}
		c = t.IsValueType ? v : t.GetConstructor(all, null, Type.EmptyTypes, null) != null ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
		copyFields(v, c, t, map, depth + 1);
		return c;
	}
}
}
