// Stand-in for Unity's GameObject (3.x API: per-object active flag, SetActiveRecursively, messages).
using System;
using System.Collections.Generic;
namespace UnityEngine {
public sealed class GameObject : Object {
	internal List<Component> components = new List<Component>();
	internal bool prefab, persistent, _active = true;
	public Transform transform { get; private set; }
	public int layer;
	public string tag = "Untagged";
	public bool isStatic;
	public GameObject() : this("New Game Object") { }
	public GameObject(string name, params Type[] components) {
		this.name = name;
		transform = (Transform)addRaw(typeof(Transform));
		Engine.register(this);
		foreach (Type t in components) AddComponent(t);
	}
	internal Component addRaw(Type t) {
		Component.creating = this;
		Component c = (Component)Activator.CreateInstance(t, true);
		Component.creating = null;
		c.gameObject = this;
		components.Add(c);
		Engine.version++;
		return c;
	}
	public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
	public Component AddComponent(Type t) {
		foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), true))
			foreach (Type q in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
				if (q != null && !q.IsAbstract && GetComponent(q) == null) AddComponent(q);
		Component c = addRaw(t);
		Engine.added(this, c);
		return c;
	}
	public bool active {
		get { return _active; }
		set { if (_active == value) return; _active = value; Engine.version++; if (value) Engine.activate(this); else Engine.deactivate(this); }
	}
	public void SetActiveRecursively(bool state) {
		active = state;
		foreach (Transform t in transform.children.ToArray()) t.gameObject.SetActiveRecursively(state);
	}
	internal void makePrefab() { if (!prefab) Engine.makePrefab(this); foreach (Transform t in transform.children) t.gameObject.makePrefab(); }
	/// <summary>
	/// A name containing '/' is compared whole here, while Unity treats it as a path through the
	/// hierarchy.
	/// </summary>
	public static GameObject Find(string name) { foreach (GameObject g in Engine.objects) if (g._active && g.name == name) return g; return null; }
	public GameObject gameObject { get { return this; } }
	public Collider collider { get { return GetComponent<Collider>(); } }
	public Renderer renderer { get { return GetComponent<Renderer>(); } }
	public T GetComponent<T>() { foreach (Component c in components) if (c is T) return (T)(object)c; return default(T); }
	public Component GetComponent(Type t) { foreach (Component c in components) if (t.IsInstanceOfType(c)) return c; return null; }
	public Component GetComponent(string t) { foreach (Component c in components) if (c.GetType().Name == t) return c; return null; }
	public T[] GetComponents<T>() { return Array.ConvertAll(GetComponents(typeof(T)), c => (T)(object)c); }
	public Component[] GetComponents(Type t) { return components.FindAll(c => t.IsInstanceOfType(c)).ToArray(); }
	public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }
	public Component GetComponentInChildren(Type t) { Component[] a = GetComponentsInChildren(t); return a.Length > 0 ? a[0] : null; }
	public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return Array.ConvertAll(GetComponentsInChildren(typeof(T), includeInactive), c => (T)(object)c); }
	public Component[] GetComponentsInChildren(Type t, bool includeInactive = false) {
		List<Component> r = new List<Component>();
		collect(t, includeInactive, r);
		return r.ToArray();
	}
	void collect(Type t, bool all, List<Component> r) {
		if (!all && !_active) return;
		foreach (Component c in components) if (t.IsInstanceOfType(c)) r.Add(c);
		foreach (Transform c in transform.children) c.gameObject.collect(t, all, r);
	}
	public void SendMessage(string m, object v = null, SendMessageOptions o = SendMessageOptions.RequireReceiver) { report(send(m, v), m, o); }
	public void SendMessage(string m, SendMessageOptions o) { SendMessage(m, null, o); }
	public void SendMessageUpwards(string m, object v = null, SendMessageOptions o = SendMessageOptions.RequireReceiver) {
		bool got = false;
		for (Transform t = transform; t; t = t.parent) got |= t.gameObject.send(m, v);
		report(got, m, o);
	}
	public void SendMessageUpwards(string m, SendMessageOptions o) { SendMessageUpwards(m, null, o); }
	public void BroadcastMessage(string m, object v = null, SendMessageOptions o = SendMessageOptions.RequireReceiver) { report(broadcast(m, v), m, o); }
	public void BroadcastMessage(string m, SendMessageOptions o) { BroadcastMessage(m, null, o); }
	bool broadcast(string m, object v) {
		bool got = send(m, v);
		foreach (Transform c in transform.children.ToArray()) got |= c.gameObject.broadcast(m, v);
		return got;
	}
	bool send(string m, object v) {
		bool got = false;
		if (!_active || destroyed) return false;
		foreach (Component c in components.ToArray())
			if (c is MonoBehaviour && !c.destroyed && Engine.Has(c, m)) { got = true; Engine.Call(c, m, v, true); }
		return got;
	}
	void report(bool got, string m, SendMessageOptions o) {
		if (!got && o == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + m + " has no receiver!");
	}
}
}
