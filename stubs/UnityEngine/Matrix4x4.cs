// Stand-in for Unity's Matrix4x4 (only the scale matrix GUI scaling needs).
namespace UnityEngine {
public struct Matrix4x4 {
	public float m00, m01, m02, m03, m10, m11, m12, m13, m20, m21, m22, m23, m30, m31, m32, m33;
	public static Matrix4x4 Scale(Vector3 v) { return new Matrix4x4 { m00 = v.x, m11 = v.y, m22 = v.z, m33 = 1 }; }
}
}
