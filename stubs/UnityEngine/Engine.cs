// Stand-in engine internals (not Unity API): simulated clock, frame loop, scenes, prefabs and the calls of script methods.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
namespace UnityEngine {
public static class Engine {
	public const float frameTime = 1f / 30f;
	public static bool quitRequested;
	public static string openedUrl;
	public static int errors;
	internal class Invocation { public MonoBehaviour owner; public string method; public double due; public float rate; }
	internal static List<GameObject> objects = new List<GameObject>();
	internal static List<Invocation> invokes = new List<Invocation>();
	static List<GameObject> loaded = new List<GameObject>(), prefabs = new List<GameObject>();
	static List<KeyValuePair<Object, double>> doomed = new List<KeyValuePair<Object, double>>();
	static Dictionary<int, KeyValuePair<string, Action>> scenes = new Dictionary<int, KeyValuePair<string, Action>>();
	static Dictionary<(Type, string), List<MethodInfo>> methods = new Dictionary<(Type, string), List<MethodInfo>>();
	static int loading, nextLevel = -1;
	internal static int version;
	static readonly string[] life = { "Awake", "OnEnable", "Start", "FixedUpdate", "Update", "LateUpdate", "OnGUI", "OnDisable", "OnDestroy" };
	const int AWAKE = 0, ONENABLE = 1, START = 2, FIXEDUPDATE = 3, UPDATE = 4, LATEUPDATE = 5, ONGUI = 6, ONDISABLE = 7, ONDESTROY = 8;
	static Dictionary<Type, MethodInfo[]> lives = new Dictionary<Type, MethodInfo[]>();
	public static void Reset() {
		foreach (GameObject go in objects.ToArray()) if (!go.transform._parent) destroyNow(go);
		foreach (GameObject go in objects.ToArray()) kill(go);
		foreach (GameObject go in prefabs) kill(go);
		objects.Clear(); prefabs.Clear(); loaded.Clear(); doomed.Clear(); invokes.Clear(); scenes.Clear(); Coroutine.all.Clear(); Resources.registry.Clear();
		loading = 0; nextLevel = -1; version++; Component.creating = null; quitRequested = false; openedUrl = null; errors = 0;
		Time.reset(); Random.seed = 1; Application.loadedLevel = -1; Application.loadedLevelName = null;
		Input.Reset(); GUI.Reset(); AudioSource.played.Clear();
	}
	static void kill(GameObject go) { go.destroyed = true; foreach (Component c in go.components) c.destroyed = true; }
	public static void RegisterScene(int index, string name, Action build) { scenes[index] = new KeyValuePair<string, Action>(name, build); }
	public static void LoadFirstScene() { nextLevel = 0; loadLevel(false); }
	internal static void requestLevel(int index) { nextLevel = index; }
	internal static int levelIndex(string name) {
		foreach (var kv in scenes) if (kv.Value.Key == name) return kv.Key;
		Debug.LogError("Level '" + name + "' is not in the scene list");
		return -1;
	}
	static void loadLevel(bool notify) {
		int i = nextLevel; nextLevel = -1;
		if (!scenes.ContainsKey(i)) { Debug.LogError("Level " + i + " is not in the scene list"); return; }
		foreach (GameObject go in objects.ToArray()) if (!go.destroyed && !go.transform._parent && !go.persistent) destroyNow(go);
		Application.loadedLevel = i; Application.loadedLevelName = scenes[i].Key; Time.levelStart = Time.now;
		Build(scenes[i].Value);
		if (notify) foreach (GameObject go in objects.ToArray()) go.SendMessage("OnLevelWasLoaded", i, SendMessageOptions.DontRequireReceiver);
	}
	public static void Build(Action build) {
		loading++;
		try { build(); } finally { loading--; }
		if (loading > 0) return;
		GameObject[] list = loaded.ToArray();
		loaded.Clear();
		foreach (GameObject go in list) foreach (Component c in go.components.ToArray()) awake(c);
		foreach (GameObject go in list) foreach (Component c in go.components.ToArray()) enable(c);
	}
	public static GameObject Prefab(string name) { GameObject go = new GameObject(name); go.makePrefab(); return go; }
	internal static void makePrefab(GameObject go) { go.prefab = true; version++; loaded.Remove(go); objects.Remove(go); prefabs.Add(go); }
	public static void Run(float seconds) { for (int n = (int)Math.Round(seconds / frameTime); n > 0; n--) Step(); }
	public static void Step() {
		Time.advance();
		Input.BeginFrame();
		startAll();
		Physics.Step();
		// FixedUpdate runs once per simulated frame here, after the physics step; Unity runs it on
		// its own fixed timestep, zero or more times in a frame.
		if (Time.deltaTime > 0) every(FIXEDUPDATE);
		startAll();
		every(UPDATE);
		Coroutine.Resume(false);
		invokeDue();
		every(LATEUPDATE);
		startAll();
		Renderer.UpdateVisibility();
		GUI.BeginPass();
		// OnGUI runs once per frame here, where Unity calls it once or more per frame, once for
		// each GUI event such as layout and repaint.
		every(ONGUI);
		GUI.EndPass();
		Coroutine.Resume(true);
		foreach (var kv in doomed.ToArray()) if (kv.Value <= Time.now + 1e-6) { doomed.Remove(kv); destroyNow(kv.Key); }
		if (nextLevel >= 0) loadLevel(true);
	}
	static void startAll() { for (int pass = 0; pass < 10 && starts(); pass++) { } }
	static bool starts() {
		bool any = false;
		foreach (GameObject go in objects.ToArray())
			for (int j = 0; go._active && j < go.components.Count; j++) {
				Component c = go.components[j];
				if (!c.started && c.awoken && runs(c)) { c.started = any = true; lifecycle(c, START); }
			}
		return any;
	}
	static void every(int m) {
		foreach (GameObject go in objects.ToArray())
			for (int j = 0; go._active && j < go.components.Count; j++) {
				Component c = go.components[j];
				if (c.started && lifeOf(c)[m] != null && runs(c)) lifecycle(c, m);
			}
	}
	static void invokeDue() {
		foreach (Invocation i in invokes.ToArray())
			for (int n = 0; n < 100 && i.due <= Time.now + 1e-6 && invokes.Contains(i); n++) {
				if (i.rate < 0) invokes.Remove(i); else i.due += Math.Max(i.rate, frameTime);
				if (Has(i.owner, i.method)) Call(i.owner, i.method, null, true);
				else Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
			}
	}
	internal static bool live(GameObject go) { return go && !go.prefab; }
	internal static bool runs(Component c) { return !c.destroyed && c.gameObject._active && live(c.gameObject) && (!(c is Behaviour) || ((Behaviour)c)._enabled); }
	internal static void register(GameObject go) { version++; objects.Add(go); if (loading > 0) loaded.Add(go); }
	internal static void added(GameObject go, Component c) { if (loading > 0) loaded.Add(go); else { awake(c); enable(c); } }
	internal static void activate(GameObject go) {
		if (loading > 0) { loaded.Add(go); return; }
		foreach (Component c in go.components.ToArray()) { awake(c); enable(c); }
	}
	internal static void deactivate(GameObject go) { foreach (Component c in go.components.ToArray()) disable(c); Coroutine.StopAll(go); }
	internal static void awake(Component c) { if (!c.awoken && !c.destroyed && live(c.gameObject) && c.gameObject._active) { c.awoken = true; lifecycle(c, AWAKE); } }
	internal static void enable(Component c) { if (!c.on && c.awoken && runs(c)) { c.on = true; lifecycle(c, ONENABLE); } }
	internal static void disable(Component c) { if (c.on) { c.on = false; lifecycle(c, ONDISABLE); } }
	internal static void destroyLater(Object o, float t) { doomed.Add(new KeyValuePair<Object, double>(o, Time.now + t)); }
	internal static void destroyNow(Object o) {
		if (o.destroyed) return;
		version++;
		GameObject go = o as GameObject;
		Component k = o as Component;
		if (go) {
			foreach (Transform t in go.transform.children.ToArray()) destroyNow(t.gameObject);
			foreach (Component c in go.components.ToArray()) disable(c);
			foreach (Component c in go.components.ToArray()) if (c.awoken) lifecycle(c, ONDESTROY);
			Coroutine.StopAll(go);
			invokes.RemoveAll(i => ReferenceEquals(i.owner.gameObject, go));
			objects.Remove(go); prefabs.Remove(go);
			if (go.transform._parent) go.transform._parent.children.Remove(go.transform);
			kill(go);
		} else if (k) {
			if (k is Transform) { Debug.LogError("Can't destroy Transform component of '" + k.name + "'."); return; }
			disable(k);
			if (k.awoken) lifecycle(k, ONDESTROY);
			if (k is MonoBehaviour) { Coroutine.Stop((MonoBehaviour)k, null); invokes.RemoveAll(i => ReferenceEquals(i.owner, k)); }
			k.gameObject.components.Remove(k);
			k.destroyed = true;
		} else o.destroyed = true;
	}
	static List<MethodInfo> find(Type t, string m) {
		var key = (t, m);
		List<MethodInfo> r;
		if (methods.TryGetValue(key, out r)) return r;
		r = new List<MethodInfo>();
		for (Type b = t; b != null && b != typeof(MonoBehaviour) && b != typeof(Behaviour) && b != typeof(Component); b = b.BaseType)
			foreach (MethodInfo mi in b.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (mi.Name == m && mi.GetParameters().Length <= 1 && !mi.IsGenericMethodDefinition && !r.Exists(x => same(x, mi))) r.Add(mi);
		return methods[key] = r;
	}
	static bool same(MethodInfo a, MethodInfo b) {
		ParameterInfo[] p = a.GetParameters(), q = b.GetParameters();
		return p.Length == q.Length && (p.Length == 0 || p[0].ParameterType == q[0].ParameterType);
	}
	internal static bool Has(Component c, string m) { return find(c.GetType(), m).Count > 0; }
	static MethodInfo[] lifeOf(Component c) {
		if (c.life != null) return c.life;
		if (!lives.TryGetValue(c.GetType(), out c.life))
			lives[c.GetType()] = c.life = Array.ConvertAll(life, m => find(c.GetType(), m).Find(mi => mi.GetParameters().Length == 0));
		return c.life;
	}
	static void lifecycle(Component c, int m) { MethodInfo mi = lifeOf(c)[m]; if (mi != null) invoke(c, mi, null, true); }
	internal static object Call(Component c, string m, object arg, bool coroutine) {
		List<MethodInfo> list = find(c.GetType(), m);
		MethodInfo best = list.Find(mi => mi.GetParameters().Length == 1 && arg != null && mi.GetParameters()[0].ParameterType.IsInstanceOfType(arg))
			?? list.Find(mi => mi.GetParameters().Length == 0) ?? list.Find(mi => arg == null);
		if (best == null) {
			if (list.Count > 0) Debug.LogError("Failed to call function " + m + " of class " + c.GetType().Name + " with argument " + arg);
			return null;
		}
		object[] args = null;
		if (best.GetParameters().Length == 1) {
			Type pt = best.GetParameters()[0].ParameterType;
			args = new[] { arg ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
		}
		return invoke(c, best, args, coroutine);
	}
	static object invoke(Component c, MethodInfo mi, object[] args, bool coroutine) {
		try {
			object r = mi.Invoke(c, args);
			if (coroutine && r is IEnumerator && c is MonoBehaviour) ((MonoBehaviour)c).StartCoroutine((IEnumerator)r);
			return r;
		} catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
	}
}
}
