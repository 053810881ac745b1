// Stand-in for Unity's Quaternion (Euler angles in Unity's Z, X, Y order, degrees).
using System;
namespace UnityEngine {
public struct Quaternion {
	public float x, y, z, w;
	public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
	public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }
	public static Quaternion AngleAxis(float angle, Vector3 axis) {
		axis = axis.normalized;
		double h = angle * Mathf.Deg2Rad * 0.5; float s = (float)Math.Sin(h);
		return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(h));
	}
	public static Quaternion Euler(float x, float y, float z) { return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward); }
	public static Quaternion Euler(Vector3 e) { return Euler(e.x, e.y, e.z); }
	public Vector3 eulerAngles {
		get {
			float m12 = 2 * (y * z - w * x), m02 = 2 * (x * z + w * y), m22 = 1 - 2 * (x * x + y * y);
			float m10 = 2 * (x * y + w * z), m11 = 1 - 2 * (x * x + z * z), m20 = 2 * (x * z - w * y), m00 = 1 - 2 * (y * y + z * z);
			float ax = (float)Math.Asin(Mathf.Clamp(-m12, -1, 1)), ay, az;
			if (Math.Abs(m12) < 0.99999f) { ay = (float)Math.Atan2(m02, m22); az = (float)Math.Atan2(m10, m11); }
			else { ay = (float)Math.Atan2(-m20, m00); az = 0; }
			return new Vector3(norm(ax), norm(ay), norm(az));
		}
		set { this = Euler(value); }
	}
	static float norm(float r) { float d = r * Mathf.Rad2Deg % 360; return d < 0 ? (d + 360) % 360 : d + 0f; }
	public static Quaternion LookRotation(Vector3 forward, Vector3 up) {
		Vector3 f = forward.normalized;
		// Returns identity silently, without the "Look rotation viewing vector is zero" message
		// Unity logs.
		if (f.sqrMagnitude < 1e-10f) return identity;
		Vector3 r = Vector3.Cross(up, f);
		if (r.sqrMagnitude < 1e-10f) return FromToRotation(Vector3.forward, f);
		r = r.normalized; Vector3 u = Vector3.Cross(f, r);
		return fromBasis(r, u, f);
	}
	public static Quaternion LookRotation(Vector3 forward) { return LookRotation(forward, Vector3.up); }
	static Quaternion fromBasis(Vector3 r, Vector3 u, Vector3 f) {
		float t = r.x + u.y + f.z; Quaternion q;
		if (t > 0) { float s = (float)Math.Sqrt(t + 1) * 2; q = new Quaternion((u.z - f.y) / s, (f.x - r.z) / s, (r.y - u.x) / s, s / 4); }
		else if (r.x > u.y && r.x > f.z) { float s = (float)Math.Sqrt(1 + r.x - u.y - f.z) * 2; q = new Quaternion(s / 4, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s); }
		else if (u.y > f.z) { float s = (float)Math.Sqrt(1 + u.y - r.x - f.z) * 2; q = new Quaternion((u.x + r.y) / s, s / 4, (f.y + u.z) / s, (f.x - r.z) / s); }
		else { float s = (float)Math.Sqrt(1 + f.z - r.x - u.y) * 2; q = new Quaternion((f.x + r.z) / s, (f.y + u.z) / s, s / 4, (r.y - u.x) / s); }
		return q.normal();
	}
	public static Quaternion FromToRotation(Vector3 a, Vector3 b) {
		a = a.normalized; b = b.normalized;
		Vector3 c = Vector3.Cross(a, b); float d = Vector3.Dot(a, b);
		if (d < -0.999999f) { Vector3 ax = Vector3.Cross(Vector3.right, a); if (ax.sqrMagnitude < 1e-6f) ax = Vector3.Cross(Vector3.up, a); return AngleAxis(180, ax); }
		return new Quaternion(c.x, c.y, c.z, 1 + d).normal();
	}
	Quaternion normal() { float m = (float)Math.Sqrt(Dot(this, this)); return m < 1e-10f ? identity : new Quaternion(x / m, y / m, z / m, w / m); }
	public static float Dot(Quaternion a, Quaternion b) { return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w; }
	public static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }
	public static float Angle(Quaternion a, Quaternion b) { return (float)Math.Acos(Math.Min(Math.Abs(Dot(a, b)), 1)) * 2 * Mathf.Rad2Deg; }
	public static Quaternion Lerp(Quaternion a, Quaternion b, float t) {
		t = Mathf.Clamp01(t); if (Dot(a, b) < 0) b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
		return new Quaternion(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t, a.w + (b.w - a.w) * t).normal();
	}
	public static Quaternion operator *(Quaternion a, Quaternion b) {
		return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
			a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
	}
	public static Vector3 operator *(Quaternion q, Vector3 v) {
		Vector3 u = new Vector3(q.x, q.y, q.z), t = 2f * Vector3.Cross(u, v);
		return v + q.w * t + Vector3.Cross(u, t);
	}
	public static bool operator ==(Quaternion a, Quaternion b) { return Dot(a, b) > 0.999999f; }
	public static bool operator !=(Quaternion a, Quaternion b) { return !(a == b); }
	public override bool Equals(object o) { return o is Quaternion && this == (Quaternion)o; }
	public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() << 2 ^ z.GetHashCode() >> 2 ^ w.GetHashCode() >> 1; }
	public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w); }
}
}
