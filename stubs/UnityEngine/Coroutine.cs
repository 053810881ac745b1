// Stand-in for Unity's coroutines: Coroutine, YieldInstruction, WaitForSeconds (scaled game time), WaitForEndOfFrame.
using System;
using System.Collections;
using System.Collections.Generic;
namespace UnityEngine {
public class YieldInstruction { }
public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
public sealed class WaitForEndOfFrame : YieldInstruction { }
public sealed class Coroutine : YieldInstruction {
	internal static List<Coroutine> all = new List<Coroutine>();
	MonoBehaviour owner;
	IEnumerator routine;
	string method;
	object wait;
	double until;
	int frame;
	Coroutine waiter;
	bool done;
	internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string method) {
		if (!owner.gameObject || !owner.gameObject._active || !Engine.live(owner.gameObject)) {
			Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
			return null;
		}
		Coroutine c = new Coroutine { owner = owner, routine = routine, method = method };
		all.Add(c);
		c.step();
		return c;
	}
	void step() {
		for (;;) {
			bool more;
			try { more = routine.MoveNext(); } catch (Exception e) { Debug.LogException(e); more = false; }
			if (done) return;
			if (!more) {
				done = true; all.Remove(this);
				if (waiter != null && !waiter.done) waiter.step();
				return;
			}
			wait = routine.Current; frame = Time.frameCount;
			if (wait is WaitForSeconds) until = Time.now + ((WaitForSeconds)wait).seconds - 1e-6;
			Coroutine child = wait as Coroutine;
			if (child == null || !child.done) { if (child != null) child.waiter = this; return; }
		}
	}
	internal static void Resume(bool endOfFrame) {
		foreach (Coroutine c in all.ToArray()) {
			if (c.done || endOfFrame != c.wait is WaitForEndOfFrame || c.wait is Coroutine) continue;
			if (!endOfFrame && (c.frame >= Time.frameCount || c.wait is WaitForSeconds && Time.now < c.until)) continue;
			c.step();
		}
	}
	internal static void Stop(MonoBehaviour owner, string method) {
		all.RemoveAll(c => c.done = c.done || ReferenceEquals(c.owner, owner) && (method == null || c.method == method));
	}
	internal static void StopAll(GameObject go) {
		all.RemoveAll(c => c.done = c.done || ReferenceEquals(c.owner.gameObject, go));
	}
}
}
