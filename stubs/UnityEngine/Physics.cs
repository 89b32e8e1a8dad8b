// Stand-in for the Unity engine's physics: colliders (sphere, box), Rigidbody integration, first-touch OnCollisionEnter, OverlapSphere, Raycast, layers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Unity's ForceMode also has VelocityChange, which this stub lacks.
    /// </summary>
    public enum ForceMode { Force, Acceleration, Impulse }
    public enum CollisionDetectionMode { Discrete, Continuous }

    public class Collider : Component
    {
        /// <summary>
        /// Unlike Unity's Collider, there is no isTrigger here, so no collider can act as a
        /// trigger.
        /// </summary>
        public bool enabled = true;
        public Rigidbody attachedRigidbody
        {
            get { for (var t = transform; t != null; t = t.parent) { var r = t.gameObject.GetComponent<Rigidbody>(); if (r != null) return r; } return null; }
        }
        internal virtual Physics.Shape Shape() { var p = transform.position; return Physics.Shape.Box(p, p); }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = new Vector3(0, 0, 0);
        public Vector3 size = new Vector3(1, 1, 1);
        /// <summary>
        /// A rotated box is widened to the world-axis box that encloses it, so near its corners it
        /// reaches past its real faces; Unity tests the rotated box itself.
        /// </summary>
        internal override Physics.Shape Shape() { return Physics.Shape.OrientedBox(transform, center, size); }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override Physics.Shape Shape()
        {
            var s = transform.lossyScale;
            float k = Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            return Physics.Shape.Sphere(transform.position, radius * k);
        }
    }

    public class Terrain : Component { }

    public class Rigidbody : Component
    {
        public Vector3 velocity = new Vector3(0, 0, 0);
        public float mass = 1f;
        public bool useGravity = true;
        public CollisionDetectionMode collisionDetectionMode;

        /// <summary>
        /// The velocity changes at once, scaled by Host.FrameTime for Force and Acceleration; Unity
        /// holds the force and applies it during its next physics step.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode)
        {
            float dt = Host.FrameTime;
            switch (mode)
            {
                case ForceMode.Force: velocity = velocity + force * (dt / mass); break;
                case ForceMode.Acceleration: velocity = velocity + force * dt; break;
                case ForceMode.Impulse: velocity = velocity + force * (1f / mass); break;
            }
        }
        // no rotation is simulated, so the point does not matter
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode) { AddForce(force, mode); }
    }

    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public ContactPoint[] contacts { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    /// <summary>
    /// Unity's RaycastHit also gives the point, normal and distance of the hit; here only the
    /// collider is set.
    /// </summary>
    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
    }

    public static class LayerMask
    {
        /// <summary>
        /// Layer names come from this fixed table, not from the project's layer settings as in
        /// Unity; an unknown name still gives -1, as in Unity.
        /// </summary>
        static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
                                            "Players", "Enemy_AI", "Enemy_Bullet" };
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            return Array.IndexOf(layers, layerName);
        }
    }

    public static class Physics
    {
        /// <summary>
        /// Gravity is fixed here, while Unity lets scripts set Physics.gravity.
        /// </summary>
        internal static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);
        const int DefaultRaycastLayers = ~(1 << 2);
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void Reset() { touching.Clear(); }

        // ---- shapes: a sphere or an axis-aligned box in world space ----
        internal struct Shape
        {
            public bool sphere; public Vector3 c; public float r; public Vector3 min, max;
            public static Shape Sphere(Vector3 c, float r) { return new Shape { sphere = true, c = c, r = r, min = c - new Vector3(r, r, r), max = c + new Vector3(r, r, r) }; }
            public static Shape Box(Vector3 min, Vector3 max) { return new Shape { c = (min + max) * 0.5f, min = min, max = max }; }
            public static Shape OrientedBox(Transform t, Vector3 center, Vector3 size)
            {
                var s = t.lossyScale;
                var h = new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)) * 0.5f;
                var q = t.rotation;
                // extents of the rotated box along the world axes
                Vector3 ax = q * new Vector3(h.x, 0, 0), ay = q * new Vector3(0, h.y, 0), az = q * new Vector3(0, 0, h.z);
                var e = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x),
                                    Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y),
                                    Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
                var c = t.TransformPoint(center);
                return Box(c - e, c + e);
            }
        }

        static Vector3 Clamp(Vector3 p, Vector3 min, Vector3 max)
        {
            return new Vector3(Math.Min(Math.Max(p.x, min.x), max.x), Math.Min(Math.Max(p.y, min.y), max.y), Math.Min(Math.Max(p.z, min.z), max.z));
        }
        static float Len(Vector3 v) { return (float)Math.Sqrt(v.x * v.x + v.y * v.y + v.z * v.z); }
        static float Get(Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }
        static Vector3 Axis(int i, float s) { return new Vector3(i == 0 ? s : 0, i == 1 ? s : 0, i == 2 ? s : 0); }

        // do a and b touch? point of contact, normal pointing towards a, penetration depth
        internal static bool Contact(Shape a, Shape b, out Vector3 point, out Vector3 normal, out float depth)
        {
            point = b.c; normal = new Vector3(0, 1, 0); depth = 0;
            if (a.sphere && b.sphere)
            {
                var d = a.c - b.c; float dist = Len(d);
                if (dist > a.r + b.r) return false;
                if (dist > 1e-6f) normal = d * (1f / dist);
                point = b.c + normal * b.r; depth = a.r + b.r - dist;
                return true;
            }
            if (a.sphere)
            {
                var p = Clamp(a.c, b.min, b.max); var d = a.c - p; float dist = Len(d);
                if (dist > a.r) return false;
                if (dist > 1e-6f) { normal = d * (1f / dist); point = p; depth = a.r - dist; return true; }
                InsideBox(a.c, b, out point, out normal, out depth); depth += a.r;
                return true;
            }
            if (b.sphere)
            {
                if (!Contact(b, a, out point, out normal, out depth)) return false;
                normal = normal * -1f; point = b.c + normal * b.r;
                return true;
            }
            int best = -1; float bestO = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                float o = Math.Min(Get(a.max, i), Get(b.max, i)) - Math.Max(Get(a.min, i), Get(b.min, i));
                if (o < 0) return false;
                if (o < bestO) { bestO = o; best = i; }
            }
            normal = Axis(best, Get(a.c, best) >= Get(b.c, best) ? 1 : -1);
            depth = bestO;
            var lo = new Vector3(Math.Max(a.min.x, b.min.x), Math.Max(a.min.y, b.min.y), Math.Max(a.min.z, b.min.z));
            var hi = new Vector3(Math.Min(a.max.x, b.max.x), Math.Min(a.max.y, b.max.y), Math.Min(a.max.z, b.max.z));
            point = (lo + hi) * 0.5f;
            return true;
        }
        static void InsideBox(Vector3 p, Shape b, out Vector3 point, out Vector3 normal, out float depth)
        {
            depth = float.MaxValue; normal = new Vector3(0, 1, 0); point = p;
            for (int i = 0; i < 3; i++)
                for (int s = -1; s <= 1; s += 2)
                {
                    float face = s > 0 ? Get(b.max, i) : Get(b.min, i);
                    float dd = Math.Abs(face - Get(p, i));
                    if (dd < depth) { depth = dd; normal = Axis(i, s); point = p + Axis(i, face - Get(p, i)); }
                }
        }

        static bool Usable(Collider c) { return c != null && !c.destroyed && c.enabled && c.gameObject.live; }
        static List<Collider> Colliders()
        {
            var list = new List<Collider>();
            foreach (var g in Scene.All())
                if (g.activeInHierarchy)
                    foreach (var c in g.components) if (c is Collider col && Usable(col)) list.Add(col);
            return list;
        }

        // ---- queries ----
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            var s = Shape.Sphere(position, radius);
            Vector3 p, n; float d;
            return Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && Contact(s, c.Shape(), out p, out n, out d)).ToArray();
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(origin, direction, out hitInfo, maxDistance, DefaultRaycastLayers);
        }
        static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            float len = Len(direction);
            if (len < 1e-9f) return false;
            var dir = direction * (1f / len);
            float best = maxDistance; bool found = false;
            foreach (var c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float t;
                if (!RayShape(origin, dir, c.Shape(), out t) || t > best) continue;
                best = t; found = true;
                hitInfo = new RaycastHit { collider = c };
            }
            return found;
        }
        // entry distance of a ray into a shape; a ray starting inside does not hit it, like Unity
        static bool RayShape(Vector3 o, Vector3 d, Shape s, out float t)
        {
            t = 0;
            if (s.sphere)
            {
                var m = o - s.c;
                float b = m.x * d.x + m.y * d.y + m.z * d.z, cc = m.x * m.x + m.y * m.y + m.z * m.z - s.r * s.r;
                if (cc <= 0) return false;
                float disc = b * b - cc;
                if (disc < 0) return false;
                t = -b - (float)Math.Sqrt(disc);
                return t >= 0;
            }
            float tmin = float.MinValue, tmax = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                float oi = Get(o, i), di = Get(d, i), lo = Get(s.min, i), hi = Get(s.max, i);
                if (Math.Abs(di) < 1e-9f) { if (oi < lo || oi > hi) return false; continue; }
                float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
                if (t1 > t2) { var x = t1; t1 = t2; t2 = x; }
                if (t1 > tmin) tmin = t1;
                tmax = Math.Min(tmax, t2);
                if (tmin > tmax) return false;
            }
            if (tmin < 0) return false;
            t = tmin;
            return true;
        }

        // ---- simulation step: move bodies, push them out of static colliders, report first touches ----
        class Entry { public Collider c; public Rigidbody rb; public bool dyn; public Shape shape; }

        internal static void Step(float dt)
        {
            var all = Colliders().Select(c => { var r = c.attachedRigidbody; return new Entry { c = c, rb = r, dyn = r != null, shape = c.Shape() }; }).ToList();
            foreach (var body in all.Where(e => e.dyn).Select(e => e.rb).Distinct().ToList())
            {
                if (body.useGravity) body.velocity = body.velocity + gravity * dt;
                var own = all.Where(e => e.rb == body).ToList();
                var disp = body.velocity * dt;
                float step = 0.25f;
                foreach (var e in own) step = Math.Max(step, 0.5f * Math.Min(e.shape.max.x - e.shape.min.x, Math.Min(e.shape.max.y - e.shape.min.y, e.shape.max.z - e.shape.min.z)));
                int n = Math.Min(50, Math.Max(1, (int)Math.Ceiling(Len(disp) / step)));
                for (int i = 0; i < n; i++)
                {
                    body.transform.position = body.transform.position + disp * (1f / n);
                    if (Resolve(body, own, all)) break;
                }
                foreach (var e in own) e.shape = e.c.Shape();
            }
            var now = new HashSet<(Collider, Collider)>();
            var events = new List<(Collider, Collider, Vector3, Vector3)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Entry a = all[i], b = all[j];
                    if (!a.dyn && !b.dyn || a.rb != null && a.rb == b.rb) continue;
                    Vector3 p, nrm; float d;
                    if (!Contact(a.shape, b.shape, out p, out nrm, out d)) continue;
                    now.Add((a.c, b.c));
                    // Only the first step of a touch raises an event; Unity also sends
                    // OnCollisionStay and OnCollisionExit, which are not sent here.
                    if (!touching.Contains((a.c, b.c)) && !touching.Contains((b.c, a.c))) events.Add((a.c, b.c, p, nrm));
                }
            touching = now;
            foreach (var e in events)
            {
                Send(e.Item1, e.Item2, e.Item3, e.Item4);
                Send(e.Item2, e.Item1, e.Item3, e.Item4 * -1f);
            }
        }

        // push the body out of static colliders it sinks into; true if it hit something new
        static bool Resolve(Rigidbody body, List<Entry> own, List<Entry> all)
        {
            bool hitNew = false;
            foreach (var e in own)
                foreach (var o in all)
                {
                    if (o.rb == body) continue;
                    Vector3 p, nrm; float d;
                    if (!Contact(e.c.Shape(), o.shape, out p, out nrm, out d)) continue;
                    if (!touching.Contains((e.c, o.c)) && !touching.Contains((o.c, e.c))) hitNew = true;
                    // Only static colliders push a body back, and only the part of the velocity
                    // going into the surface is removed, with no friction; Unity also resolves
                    // contacts between two rigidbodies and applies friction.
                    if (o.dyn) continue;
                    body.transform.position = body.transform.position + nrm * Math.Max(0f, d - 0.001f);
                    var v = body.velocity; float into = v.x * nrm.x + v.y * nrm.y + v.z * nrm.z;
                    if (into < 0) body.velocity = v - nrm * into;
                }
            return hitNew;
        }

        static void Send(Collider self, Collider other, Vector3 point, Vector3 normal)
        {
            var col = new Collision
            {
                collider = other,
                contacts = new[] { new ContactPoint { point = point, normal = normal } }
            };
            var targets = new List<GameObject> { self.gameObject };
            var rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != self.gameObject) targets.Add(rb.gameObject);
            foreach (var g in targets) Loop.Message(g, "OnCollisionEnter", new object[] { col }, true);
        }
    }
}
