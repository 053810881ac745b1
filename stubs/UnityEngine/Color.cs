// Stand-in for Unity's Color (RGBA floats).
namespace UnityEngine {
public struct Color {
	public float r, g, b, a;
	public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	public Color(float r, float g, float b) : this(r, g, b, 1) { }
	public static Color white { get { return new Color(1, 1, 1); } }
	public static Color red { get { return new Color(1, 0, 0); } }
	public static Color blue { get { return new Color(0, 0, 1); } }
	public static Color yellow { get { return new Color(1, 0.92156863f, 0.015686275f); } }
	public static Color magenta { get { return new Color(1, 0, 1); } }
	public static Color grey { get { return new Color(0.5f, 0.5f, 0.5f); } }
	/// <summary>
	/// Each channel is compared exactly here, whereas Unity's Color equality treats colors that
	/// differ by less than a tiny tolerance as equal.
	/// </summary>
	public static bool operator ==(Color c, Color d) { return c.r == d.r && c.g == d.g && c.b == d.b && c.a == d.a; }
	public static bool operator !=(Color c, Color d) { return !(c == d); }
	public override bool Equals(object o) { return o is Color && this == (Color)o; }
	public override int GetHashCode() { return r.GetHashCode() ^ g.GetHashCode() << 2 ^ b.GetHashCode() >> 2 ^ a.GetHashCode() >> 1; }
	public override string ToString() { return string.Format("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
}
}
