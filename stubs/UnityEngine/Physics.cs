// Stand-in for the Unity engine's physics: Rigidbody, BoxCollider, SphereCollider, Collision and Physics.
// Contacts only, in the x-y plane: bodies move by their velocity and pass through each other; overlaps
// send OnTrigger/OnCollision Enter and Stay. Written for this project from the callers in src/.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity, no gravity, drag or mass act on this body: only velocity moves it, and
    /// contacts never change that velocity.
    /// </summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        public bool detectCollisions = true;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        // The shape's extent in the x-y plane around the object's position.
        internal virtual Vector2 HalfSize => new Vector2(0, 0);

        internal Vector2 Centre => transform.position;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);

        internal override Vector2 HalfSize =>
            new Vector2(Math.Abs(size.x * transform.localScale.x) / 2, Math.Abs(size.y * transform.localScale.y) / 2);
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        /// <summary>
        /// Unity scales a sphere by the largest of all three scale axes; here z is left out.
        /// </summary>
        internal float Radius => radius * Math.Max(Math.Abs(transform.localScale.x), Math.Abs(transform.localScale.y));

        internal override Vector2 HalfSize => new Vector2(Radius, Radius);
    }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
        public Collider collider { get; internal set; }
        public Vector3 relativeVelocity { get; internal set; }
    }

    /// <summary>
    /// Only point is filled; Unity's RaycastHit also gives the collider, normal and distance.
    /// </summary>
    public struct RaycastHit
    {
        public Vector3 point;
    }

    public static class Physics
    {
        static readonly bool[,] ignored = new bool[32, 32];
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            ignored[layer1, layer2] = ignored[layer2, layer1] = ignore;
        }

        internal static void Reset()
        {
            Array.Clear(ignored);
            touching.Clear();
        }

        static IEnumerable<Collider> Colliders() =>
            Engine.Live().SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled);

        static Vector3 Velocity(GameObject go) => go.GetComponent<Rigidbody>()?.velocity ?? new Vector3(0, 0, 0);

        static bool Detects(GameObject go) => go.GetComponent<Rigidbody>()?.detectCollisions == true;

        static bool Overlap(Collider a, Collider b)
        {
            Vector2 d = a.Centre - b.Centre, ha = a.HalfSize, hb = b.HalfSize;
            if (Math.Abs(d.x) > ha.x + hb.x || Math.Abs(d.y) > ha.y + hb.y) return false;
            if (a is SphereCollider sa && b is SphereCollider sb) return d.magnitude <= sa.Radius + sb.Radius;
            if (a is SphereCollider || b is SphereCollider)
            {
                (SphereCollider s, Collider box) = a is SphereCollider ? ((SphereCollider)a, b) : ((SphereCollider)b, a);
                Vector2 c = s.Centre, bc = box.Centre, h = box.HalfSize;
                Vector2 nearest = new Vector2(Mathf.Clamp(c.x, bc.x - h.x, bc.x + h.x), Mathf.Clamp(c.y, bc.y - h.y, bc.y + h.y));
                return (c - nearest).magnitude <= s.Radius;
            }
            return true;
        }

        // One fixed step: move the bodies, then report the contacts.
        internal static void Step(float dt)
        {
            foreach (Rigidbody rb in Engine.Live().SelectMany(g => g.components.OfType<Rigidbody>()).ToArray())
                if (!rb.isKinematic) rb.transform.position += rb.velocity * dt;

            Collider[] all = Colliders().OrderBy(c => c.Centre.x - c.HalfSize.x).ToArray();
            var now = new HashSet<(Collider, Collider)>();
            var events = new List<(Collider a, Collider b, bool enter)>();
            for (int i = 0; i < all.Length; i++)
            {
                Collider a = all[i];
                float right_edge = a.Centre.x + a.HalfSize.x;
                for (int j = i + 1; j < all.Length && all[j].Centre.x - all[j].HalfSize.x <= right_edge; j++)
                {
                    Collider b = all[j];
                    if (a.gameObject == b.gameObject || ignored[a.gameObject.layer, b.gameObject.layer]) continue;
                    if (!(Detects(a.gameObject) || Detects(b.gameObject)) || !Overlap(a, b)) continue;
                    var key = a.id < b.id ? (a, b) : (b, a);
                    now.Add(key);
                    events.Add((a, b, !touching.Contains(key)));
                }
            }
            // A pair that stops overlapping is just dropped from touching; Unity would send
            // OnTriggerExit or OnCollisionExit for it.
            touching = now;
            foreach (var (a, b, enter) in events)
            {
                if (a.isTrigger || b.isTrigger)
                {
                    string message = enter ? "OnTriggerEnter" : "OnTriggerStay";
                    Tell(a.gameObject, message, b);
                    Tell(b.gameObject, message, a);
                }
                else
                {
                    string message = enter ? "OnCollisionEnter" : "OnCollisionStay";
                    Tell(a.gameObject, message, Contact(a, b));
                    Tell(b.gameObject, message, Contact(b, a));
                }
            }
        }

        static Collision Contact(Collider self, Collider other) => new Collision
        {
            gameObject = other.gameObject,
            collider = other,
            relativeVelocity = Velocity(other.gameObject) - Velocity(self.gameObject),
        };

        static void Tell(GameObject go, string message, object arg)
        {
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray()) Engine.Send(b, message, arg);
        }

        /// <summary>The nearest collider along the ray in the x-y plane, skipping those that hold the origin.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit)
        {
            hit = default;
            Vector2 o = origin, dir = ((Vector2)direction).normalized;
            if (dir.sqrMagnitude == 0) return false;
            float best = float.PositiveInfinity;
            foreach (Collider c in Colliders())
            {
                float t = Entry(c, o, dir);
                if (t > 0 && t < best) best = t;
            }
            if (float.IsPositiveInfinity(best)) return false;
            hit.point = new Vector3(o.x + dir.x * best, o.y + dir.y * best, origin.z);
            return true;
        }

        // Where the ray enters the shape, or -1 if it misses it or starts inside it.
        static float Entry(Collider c, Vector2 o, Vector2 dir)
        {
            Vector2 centre = c.Centre;
            if (c is SphereCollider s)
            {
                Vector2 to = o - centre;
                float b = Vector2.Dot(to, dir), q = to.sqrMagnitude - s.Radius * s.Radius;
                if (q <= 0 || b * b - q < 0) return -1;
                return -b - Mathf.Sqrt(b * b - q);
            }
            Vector2 h = c.HalfSize;
            float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
            for (int axis = 0; axis < 2; axis++)
            {
                float p = axis == 0 ? o.x : o.y, d = axis == 0 ? dir.x : dir.y;
                float lo = (axis == 0 ? centre.x - h.x : centre.y - h.y), hi = (axis == 0 ? centre.x + h.x : centre.y + h.y);
                if (Math.Abs(d) < 1e-9f)
                {
                    if (p < lo || p > hi) return -1;
                    continue;
                }
                float t1 = (lo - p) / d, t2 = (hi - p) / d;
                enter = Math.Max(enter, Math.Min(t1, t2));
                exit = Math.Min(exit, Math.Max(t1, t2));
            }
            return enter <= exit && enter > 0 ? enter : -1;
        }
    }
}
