// Stand-in for Unity's Collider, SphereCollider and BoxCollider: shapes for the Physics queries and triggers.
namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        internal bool live { get { return this && enabled && gameObject.active; } }

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (var t = transform; t; t = t.parent)
                {
                    var r = t.GetComponent<Rigidbody>();
                    if (r) return r;
                }
                return null;
            }
        }

        public abstract Bounds bounds { get; }
        // World point of this shape nearest p (p itself when inside).
        internal abstract Vector3 closest(Vector3 p);
        // Distance along a unit ray to where it enters the shape; false when it misses or starts inside.
        internal abstract bool hit(Vector3 origin, Vector3 direction, out float distance);

        internal bool overlaps(Collider other)
        {
            var s = this as SphereCollider ?? other as SphereCollider;
            // Two boxes are compared by their world axis-aligned bounds here, so rotated boxes can
            // count as touching where Unity, which tests the oriented shapes, finds no contact.
            if (s == null) return bounds.Intersects(other.bounds);
            var o = s == this ? other : this;
            Vector3 c = s.worldCenter;
            float r = s.worldRadius;
            return (o.closest(c) - c).sqrMagnitude <= r * r;
        }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            hitInfo = new RaycastHit();
            if (!live || !hit(ray.origin, ray.direction, out float t) || t > distance) return false;
            // Only the collider, distance and point are set here, while Unity's hit also reports
            // the surface normal at that point.
            hitInfo = new RaycastHit { collider = this, distance = t, point = ray.GetPoint(t) };
            return true;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        internal Vector3 worldCenter { get { return transform.TransformPoint(center); } }
        internal float worldRadius
        {
            get { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))); }
        }

        public override Bounds bounds { get { return new Bounds(worldCenter, Vector3.one * (2 * worldRadius)); } }

        internal override Vector3 closest(Vector3 p)
        {
            Vector3 d = p - worldCenter;
            return d.magnitude <= worldRadius ? p : worldCenter + d.normalized * worldRadius;
        }

        internal override bool hit(Vector3 origin, Vector3 direction, out float distance)
        {
            distance = 0;
            Vector3 m = origin - worldCenter;
            float r = worldRadius, b = Vector3.Dot(m, direction), c = m.sqrMagnitude - r * r, disc = b * b - c;
            if (c <= 0 || b > 0 || disc < 0) return false;
            distance = -b - Mathf.Sqrt(disc);
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        public override Bounds bounds
        {
            get
            {
                Vector3 h = size * 0.5f;
                var b = new Bounds(transform.TransformPoint(center), Vector3.zero);
                for (int i = 0; i < 8; i++)
                    b.Encapsulate(transform.TransformPoint(center + new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z)));
                return b;
            }
        }

        internal override Vector3 closest(Vector3 p)
        {
            Vector3 l = transform.InverseTransformPoint(p) - center, h = size * 0.5f;
            var c = new Vector3(Mathf.Clamp(l.x, -h.x, h.x), Mathf.Clamp(l.y, -h.y, h.y), Mathf.Clamp(l.z, -h.z, h.z));
            return c == l ? p : transform.TransformPoint(c + center);
        }

        internal override bool hit(Vector3 origin, Vector3 direction, out float distance)
        {
            Vector3 o = transform.InverseTransformPoint(origin), d = transform.InverseTransformPoint(origin + direction) - o, h = size * 0.5f;
            o -= center;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            distance = 0;
            if (!slab(o.x, d.x, h.x, ref near, ref far) || !slab(o.y, d.y, h.y, ref near, ref far) || !slab(o.z, d.z, h.z, ref near, ref far)) return false;
            if (near > far || near < 0) return false;
            distance = near;
            return true;
        }

        static bool slab(float o, float d, float h, ref float near, ref float far)
        {
            if (Mathf.Abs(d) < 1e-9f) return Mathf.Abs(o) <= h;
            float a = (-h - o) / d, b = (h - o) / d;
            near = Mathf.Max(near, Mathf.Min(a, b));
            far = Mathf.Min(far, Mathf.Max(a, b));
            return true;
        }
    }
}
