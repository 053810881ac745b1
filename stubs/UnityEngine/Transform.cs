// Stand-in for Unity's Transform: hierarchy and local/world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;
namespace UnityEngine {
public class Transform : Component, IEnumerable {
	internal Vector3 lp, ls = Vector3.one;
	internal Quaternion lr = Quaternion.identity;
	internal Transform _parent;
	internal List<Transform> children = new List<Transform>();
	public Transform parent {
		get { return _parent; }
		set {
			for (Transform t = value; t; t = t._parent) if (t == this) { Debug.LogError("Cannot parent " + name + " under itself"); return; }
			Vector3 p = position, s = lossyScale; Quaternion r = rotation;
			if (_parent) _parent.children.Remove(this);
			_parent = value;
			if (value) { value.children.Add(this); if (value.gameObject.prefab) gameObject.makePrefab(); }
			position = p; rotation = r;
			Vector3 q = value ? value.lossyScale : Vector3.one;
			ls = new Vector3(div(s.x, q.x), div(s.y, q.y), div(s.z, q.z));
		}
	}
	static float div(float a, float b) { return b == 0 ? 0 : a / b; }
	public Transform root { get { Transform t = this; while (t._parent) t = t._parent; return t; } }
	public int childCount { get { return children.Count; } }
	public int GetChildCount() { return children.Count; }
	/// <summary>
	/// An index out of range throws the list's ArgumentOutOfRangeException rather than Unity's
	/// "Transform child out of bounds" exception.
	/// </summary>
	public Transform GetChild(int i) { return children[i]; }
	/// <summary>
	/// Walks a copy of the child list, so children detached or added during a foreach are neither
	/// skipped nor visited, unlike Unity's enumerator, which reads children by index as it goes.
	/// </summary>
	public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	public Vector3 localPosition { get { return lp; } set { lp = value; } }
	public Quaternion localRotation { get { return lr; } set { lr = value; } }
	public Vector3 localScale { get { return ls; } set { ls = value; } }
	public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { lr = Quaternion.Euler(value); } }
	public Vector3 position {
		get { return _parent ? _parent.TransformPoint(lp) : lp; }
		set { lp = _parent ? _parent.InverseTransformPoint(value) : value; }
	}
	public Quaternion rotation {
		get { return _parent ? _parent.rotation * lr : lr; }
		set { lr = _parent ? Quaternion.Inverse(_parent.rotation) * value : value; }
	}
	public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
	public Vector3 lossyScale { get { return _parent ? Vector3.Scale(_parent.lossyScale, ls) : ls; } }
	public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
	public Vector3 right { get { return rotation * Vector3.right; } set { rotation = Quaternion.FromToRotation(Vector3.right, value); } }
	public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation(Vector3.up, value); } }
	public Vector3 TransformPoint(Vector3 p) { Vector3 v = lr * Vector3.Scale(ls, p) + lp; return _parent ? _parent.TransformPoint(v) : v; }
	public Vector3 InverseTransformPoint(Vector3 p) {
		Vector3 v = Quaternion.Inverse(lr) * ((_parent ? _parent.InverseTransformPoint(p) : p) - lp);
		return new Vector3(div(v.x, ls.x), div(v.y, ls.y), div(v.z, ls.z));
	}
	public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
	public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }
	public void LookAt(Transform t) { LookAt(t.position, Vector3.up); }
	public void LookAt(Transform t, Vector3 up) { LookAt(t.position, up); }
	public void LookAt(Vector3 p) { LookAt(p, Vector3.up); }
	public void LookAt(Vector3 p, Vector3 up) { if ((p - position).sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(p - position, up); }
	public void RotateAround(Vector3 point, Vector3 axis, float angle) {
		Quaternion q = Quaternion.AngleAxis(angle, axis);
		position = point + q * (position - point);
		rotation = q * rotation;
	}
	public void RotateAround(Vector3 axis, float angle) { rotation = Quaternion.AngleAxis(angle * Mathf.Rad2Deg, axis) * rotation; }
	public void RotateAroundLocal(Vector3 axis, float angle) { lr = lr * Quaternion.AngleAxis(angle * Mathf.Rad2Deg, axis); }
}
}
