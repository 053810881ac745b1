// Stand-in for Unity's Random: seeded, so runs repeat; int Range excludes max, float Range includes it.
namespace UnityEngine {
public static class Random {
	static System.Random rng = new System.Random(1);
	public static int seed { set { rng = new System.Random(value); } }
	public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
	public static float Range(float min, float max) { return min + (max - min) * (float)(rng.Next(0, 1 << 24) / (double)((1 << 24) - 1)); }
	public static Vector2 insideUnitCircle { get { Vector2 v; do v = new Vector2(Range(-1f, 1f), Range(-1f, 1f)); while (v.sqrMagnitude > 1); return v; } }
	public static Vector3 insideUnitSphere { get { Vector3 v; do v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)); while (v.sqrMagnitude > 1); return v; } }
	public static Vector3 onUnitSphere { get { Vector3 v; do v = insideUnitSphere; while (v.sqrMagnitude < 1e-4f); return v.normalized; } }
}
}
