// Stand-in for UnityEngine's physics: colliders, Rigidbody, collision/trigger messages, LayerMask (overlap tests, no solver).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }
    public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }
    public enum CollisionDetectionMode { Discrete, Continuous, ContinuousDynamic, ContinuousSpeculative }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        internal Rigidbody Body
        {
            get
            {
                for (Transform t = transform; t is not null; t = t.p) { Rigidbody r = t.go.GetComponent<Rigidbody>(); if (r is not null) return r; }
                return null;
            }
        }
    }
    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
    }
    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2;
    }
    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }

    public class Rigidbody : Component
    {
        [NonSerialized] internal Vector3 v;
        [NonSerialized] internal bool sleeping;
        public Vector3 velocity { get => v; set { v = value; sleeping = false; } }
        public float drag { get; set; }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public RigidbodyInterpolation interpolation { get; set; }
        public CollisionDetectionMode collisionDetectionMode { get; set; }
        public void Sleep() { v = Vector3.zero; sleeping = true; }
        public void WakeUp() => sleeping = false;
        /// <summary>
        /// This stub has no mass, so Force and Impulse act as they would on a unit mass. The
        /// velocity changes at once rather than at the next physics step.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) =>
            velocity += mode == ForceMode.Force || mode == ForceMode.Acceleration ? force * Time.deltaTime : force;
        public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) => AddForce(transform.rotation * force, mode);
    }

    public struct ContactPoint { public Vector3 point { get; internal set; } }
    public class Collision
    {
        public GameObject gameObject { get; internal set; }
        public ContactPoint[] contacts { get; internal set; }
    }

    public struct LayerMask
    {
        /// <summary>
        /// This stub names only the built-in layers, so any project layer name gives -1.
        /// </summary>
        internal static readonly string[] names = new[] { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" }.Concat(new string[26]).ToArray();
        public static int NameToLayer(string layerName) => Array.IndexOf(names, layerName);
    }

    public static class Physics
    {
        static readonly HashSet<long> ignored = new HashSet<long>();
        static readonly Dictionary<long, (Collider a, Collider b, bool trig)> contacts = new Dictionary<long, (Collider, Collider, bool)>();
        static long Key(Collider a, Collider b) => a.id < b.id ? (long)a.id << 32 | (uint)b.id : (long)b.id << 32 | (uint)a.id;
        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
        {
            if (ignore) ignored.Add(Key(collider1, collider2)); else ignored.Remove(Key(collider1, collider2));
        }
        internal static void Reset() { ignored.Clear(); contacts.Clear(); }

        struct Shape { public Collider c; public Rigidbody rb; public Vector3 p, min, max; public float r; public bool box; }

        static Shape Make(Collider c)
        {
            Transform t = c.transform;
            Vector3 sc = t.lossyScale;
            float m = Mathf.Max(Mathf.Abs(sc.x), Mathf.Max(Mathf.Abs(sc.y), Mathf.Abs(sc.z)));
            var s = new Shape { c = c, rb = c.Body, p = t.position };
            switch (c)
            {
                case SphereCollider sp: s.p = t.TransformPoint(sp.center); s.r = sp.radius * m; break;
                // This stub treats a capsule as a sphere whose radius is the larger of its radius
                // and half its height, while Unity tests the true capsule shape.
                case CapsuleCollider cp: s.p = t.TransformPoint(cp.center); s.r = Mathf.Max(cp.radius, cp.height / 2) * m; break;
                case BoxCollider bx:
                    s.box = true;
                    s.p = t.TransformPoint(bx.center);
                    // This stub widens a rotated box to the axis-aligned box that encloses it,
                    // while Unity tests the oriented box.
                    Vector3 h = Vector3.Scale(bx.size / 2, sc), e = Vector3.zero;
                    foreach (Vector3 a in new[] { new Vector3(h.x, 0, 0), new Vector3(0, h.y, 0), new Vector3(0, 0, h.z) })
                    {
                        Vector3 w = t.rotation * a;
                        e += new Vector3(Mathf.Abs(w.x), Mathf.Abs(w.y), Mathf.Abs(w.z));
                    }
                    s.min = s.p - e; s.max = s.p + e;
                    break;
            }
            return s;
        }

        static bool Overlap(in Shape a, in Shape b)
        {
            if (a.box && b.box)
                return a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y && a.min.z < b.max.z && b.min.z < a.max.z;
            if (!a.box && !b.box) { float r = a.r + b.r; return (a.p - b.p).sqrMagnitude < r * r; }
            Shape bx = a.box ? a : b, sp = a.box ? b : a;
            var cl = new Vector3(Mathf.Clamp(sp.p.x, bx.min.x, bx.max.x), Mathf.Clamp(sp.p.y, bx.min.y, bx.max.y), Mathf.Clamp(sp.p.z, bx.min.z, bx.max.z));
            return (cl - sp.p).sqrMagnitude <= sp.r * sp.r;
        }

        static bool Moving(Rigidbody rb) => rb is not null && !rb.isKinematic;
        // A moving body touching a collider without a rigidbody stops there (this frame's move undone).
        static void Halt(Rigidbody rb, Rigidbody other, float dt)
        {
            if (!Moving(rb) || other is not null) return;
            rb.transform.position -= rb.v * dt;
            rb.v = Vector3.zero;
        }
        static bool Valid(Collider c) => !c.destroyed && c.enabled && c.go.activeInHierarchy;

        internal static void Step(List<Rigidbody> bodies, List<Collider> colliders)
        {
            float dt = Time.deltaTime;
            foreach (Rigidbody rb in bodies)
                if (!rb.destroyed && !rb.isKinematic && !rb.sleeping && rb.go.activeInHierarchy)
                {
                    // In this stub physics steps once per frame by deltaTime with a fixed downward
                    // pull, while Unity steps on a fixed timestep with the configurable
                    // Physics.gravity.
                    if (rb.useGravity) rb.v += new Vector3(0, -9.81f, 0) * dt;
                    rb.v *= Mathf.Max(0, 1 - rb.drag * dt);
                    rb.transform.position += rb.v * dt;
                }
            var s = new List<Shape>();
            foreach (Collider c in colliders) if (Valid(c)) s.Add(Make(c));
            var now = new HashSet<long>();
            var enters = new List<(Shape, Shape, bool)>();
            for (int i = 0; i < s.Count; i++)
            {
                if (s[i].rb is null) continue;
                for (int j = 0; j < s.Count; j++)
                {
                    if (i == j || (s[j].rb is not null && j < i) || ReferenceEquals(s[i].rb, s[j].rb)) continue;
                    long k = Key(s[i].c, s[j].c);
                    if (ignored.Contains(k) || !Overlap(s[i], s[j])) continue;
                    bool trig = s[i].c.isTrigger || s[j].c.isTrigger;
                    if (!trig && !Moving(s[i].rb) && !Moving(s[j].rb)) continue;
                    now.Add(k);
                    // In this stub only a collider without a rigidbody stops a body, by undoing
                    // its move, and two bodies pass through each other. Unity's solver separates
                    // and bounces them.
                    if (!trig) { Halt(s[i].rb, s[j].rb, dt); Halt(s[j].rb, s[i].rb, dt); }
                    if (contacts.TryAdd(k, (s[i].c, s[j].c, trig))) enters.Add((s[i], s[j], trig));
                }
            }
            foreach ((Shape a, Shape b, bool trig) in enters)
            {
                if (trig) { Send(a, b.c, 8); Send(b, a.c, 8); continue; }
                // This stub's single contact point is the midpoint of the two shape centres, while
                // Unity reports points on the surfaces.
                ContactPoint[] cp = { new ContactPoint { point = (a.p + b.p) / 2 } };
                Send(a, new Collision { gameObject = b.c.go, contacts = cp }, 10);
                Send(b, new Collision { gameObject = a.c.go, contacts = cp }, 10);
            }
            // In this stub only ended triggers send a message, and no per-frame message is sent
            // while contact lasts. Unity also reports the end of collisions and each frame of
            // ongoing contact.
            foreach (long k in contacts.Keys.Where(k => !now.Contains(k)).ToArray())
            {
                (Collider a, Collider b, bool trig) = contacts[k];
                contacts.Remove(k);
                if (trig && Valid(a) && Valid(b) && !ignored.Contains(k))
                {
                    Send(new Shape { c = a, rb = a.Body }, b, 9);
                    Send(new Shape { c = b, rb = b.Body }, a, 9);
                }
            }
        }

        static void Send(in Shape self, object arg, int msg)
        {
            Engine.Send(self.c.go, msg, arg);
            if (self.rb is not null && self.rb.go != self.c.go) Engine.Send(self.rb.go, msg, arg);
        }
    }
}
