// Stand-in for Unity's Component, Behaviour and MonoBehaviour (shortcuts, messages, coroutines, Invoke).
using System;
using System.Collections;
namespace UnityEngine {
public class Component : Object {
	internal static GameObject creating;
	internal bool awoken, started, on;
	internal System.Reflection.MethodInfo[] life;
	public GameObject gameObject { get; internal set; }
	protected Component() { gameObject = creating; }
	public Transform transform { get { return gameObject ? gameObject.transform : null; } }
	public override string name { get { return gameObject ? gameObject.name : null; } set { if (gameObject) gameObject.name = value; } }
	public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
	public Renderer renderer { get { return GetComponent<Renderer>(); } }
	public Collider collider { get { return GetComponent<Collider>(); } }
	public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
	public AudioSource audio { get { return GetComponent<AudioSource>(); } }
	public Camera camera { get { return GetComponent<Camera>(); } }
	public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
	public Animation animation { get { return GetComponent<Animation>(); } }
	public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
	public Component GetComponent(Type t) { return gameObject.GetComponent(t); }
	public Component GetComponent(string t) { return gameObject.GetComponent(t); }
	public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
	public Component[] GetComponents(Type t) { return gameObject.GetComponents(t); }
	public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
	public Component GetComponentInChildren(Type t) { return gameObject.GetComponentInChildren(t); }
	public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
	public Component[] GetComponentsInChildren(Type t, bool includeInactive = false) { return gameObject.GetComponentsInChildren(t, includeInactive); }
	public void SendMessage(string m, object v = null, SendMessageOptions o = SendMessageOptions.RequireReceiver) { gameObject.SendMessage(m, v, o); }
	public void SendMessage(string m, SendMessageOptions o) { gameObject.SendMessage(m, null, o); }
	public void SendMessageUpwards(string m, object v = null, SendMessageOptions o = SendMessageOptions.RequireReceiver) { gameObject.SendMessageUpwards(m, v, o); }
	public void SendMessageUpwards(string m, SendMessageOptions o) { gameObject.SendMessageUpwards(m, null, o); }
	public void BroadcastMessage(string m, object v = null, SendMessageOptions o = SendMessageOptions.RequireReceiver) { gameObject.BroadcastMessage(m, v, o); }
	public void BroadcastMessage(string m, SendMessageOptions o) { gameObject.BroadcastMessage(m, null, o); }
}
public class Behaviour : Component {
	internal bool _enabled = true;
	public bool enabled {
		get { return _enabled; }
		set { if (_enabled == value) return; _enabled = value; if (value) Engine.enable(this); else Engine.disable(this); }
	}
}
public class MonoBehaviour : Behaviour {
	public bool useGUILayout = true;
	public static void print(object message) { Debug.Log(message); }
	public Coroutine StartCoroutine(IEnumerator routine) { return Coroutine.Start(this, routine, null); }
	public Coroutine StartCoroutine(string methodName, object value = null) {
		IEnumerator e = Engine.Call(this, methodName, value, false) as IEnumerator;
		return e == null ? null : Coroutine.Start(this, e, methodName);
	}
	public void StopCoroutine(string methodName) { Coroutine.Stop(this, methodName); }
	public void StopAllCoroutines() { Coroutine.Stop(this, null); }
	public void Invoke(string methodName, float time) { Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, due = Time.now + time, rate = -1 }); }
	public void InvokeRepeating(string methodName, float time, float rate) { Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, due = Time.now + time, rate = rate }); }
	public void CancelInvoke() { Engine.invokes.RemoveAll(i => i.owner == this); }
	public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName); }
}
}
