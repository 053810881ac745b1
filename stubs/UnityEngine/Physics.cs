// Stand-in for Unity's Physics queries (OverlapSphere, Raycast, Linecast), RaycastHit and Ray; Step() sends trigger enter/exit.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 GetPoint(float distance) { return origin + direction * distance; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        /// <summary>
        /// Gives the collider's own transform even when the collider sits under a rigidbody, where
        /// Unity gives the rigidbody's transform.
        /// </summary>
        public Transform transform { get { return collider ? collider.transform : null; } }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static readonly uint[] ignored = new uint[32];
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        // Layers the game's project settings keep apart; Scenes sets them.
        public static void IgnoreLayerCollision(int a, int b, bool ignore = true)
        {
            if (ignore) { ignored[a] |= 1u << b; ignored[b] |= 1u << a; }
            else { ignored[a] &= ~(1u << b); ignored[b] &= ~(1u << a); }
        }

        internal static List<Collider> live(int mask)
        {
            var list = new List<Collider>();
            foreach (Collider c in Object.FindObjectsOfType(typeof(Collider)))
                if (c.live && (mask & (1 << c.gameObject.layer)) != 0) list.Add(c);
            return list;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1)
        {
            return live(layerMask).FindAll(c => (c.closest(position) - position).sqrMagnitude <= radius * radius).ToArray();
        }

        /// <summary>
        /// With the default mask of -1 this casts against every layer, Ignore Raycast included,
        /// while Unity's default mask leaves that layer out.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = -1)
        {
            hitInfo = new RaycastHit { distance = float.PositiveInfinity };
            direction = direction.normalized;
            foreach (var c in live(layerMask))
                if (c.hit(origin, direction, out float t) && t <= distance && t < hitInfo.distance)
                    hitInfo = new RaycastHit { collider = c, distance = t, point = origin + direction * t };
            return hitInfo.collider != null;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = -1)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, distance, layerMask);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float distance = float.PositiveInfinity, int layerMask = -1)
        {
            return Raycast(origin, direction, out RaycastHit h, distance, layerMask);
        }

        public static bool Raycast(Ray ray, float distance = float.PositiveInfinity, int layerMask = -1)
        {
            return Raycast(ray.origin, ray.direction, out RaycastHit h, distance, layerMask);
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = -1)
        {
            return Raycast(start, end - start, out hitInfo, (end - start).magnitude, layerMask);
        }

        // Called by Engine.Step each frame: a trigger and another collider, one of them on a rigidbody,
        // get OnTriggerEnter on their first overlapping step and OnTriggerExit when they part.
        // A destroyed or disabled collider ends its overlaps silently.
        public static void Step()
        {
            var all = live(-1);
            var now = new HashSet<(Collider, Collider)>();
            var events = new List<(Collider, Collider, string)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    if (!(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject) continue;
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if ((!ra && !rb) || (ra && ra == rb) || (ignored[a.gameObject.layer] & (1u << b.gameObject.layer)) != 0) continue;
                    if (!a.overlaps(b)) continue;
                    if (touching.Contains((b, a))) (a, b) = (b, a);
                    now.Add((a, b));
                    if (!touching.Contains((a, b))) events.Add((a, b, "OnTriggerEnter"));
                }
            foreach (var p in touching)
                if (!now.Contains(p) && p.Item1.live && p.Item2.live) events.Add((p.Item1, p.Item2, "OnTriggerExit"));
            touching = now;
            // Only enter and exit messages go out; nothing like Unity's OnTriggerStay is sent
            // while a pair keeps overlapping.
            foreach (var (a, b, m) in events)
            {
                send(a, b, m);
                send(b, a, m);
            }
        }

        static void send(Collider to, Collider other, string message)
        {
            if (!to || !other) return;
            to.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
            var body = to.attachedRigidbody;
            if (body && body.gameObject != to.gameObject) body.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
        }
    }
}
