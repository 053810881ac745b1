// Stand-in for Unity's Rect (screen rectangle, y down as GUI uses it).
namespace UnityEngine {
public struct Rect {
	public float x, y, width, height;
	public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	public float xMin { get { return x; } set { width += x - value; x = value; } }
	public float yMin { get { return y; } set { height += y - value; y = value; } }
	public float xMax { get { return x + width; } set { width = value - x; } }
	public float yMax { get { return y + height; } set { height = value - y; } }
	public Vector2 size { get { return new Vector2(width, height); } }
	public bool Contains(Vector2 p) { return p.x >= x && p.x < xMax && p.y >= y && p.y < yMax; }
	public bool Contains(Vector3 p) { return Contains((Vector2)p); }
	public static bool operator ==(Rect a, Rect b) { return a.x == b.x && a.y == b.y && a.width == b.width && a.height == b.height; }
	public static bool operator !=(Rect a, Rect b) { return !(a == b); }
	public override bool Equals(object o) { return o is Rect && this == (Rect)o; }
	public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() << 2 ^ width.GetHashCode() >> 2 ^ height.GetHashCode() >> 1; }
	public override string ToString() { return string.Format("(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height); }
}
}
