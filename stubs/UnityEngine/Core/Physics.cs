// Stand-in for the Unity engine's physics, kept plain: colliders are axis-aligned boxes or spheres
// in world space, bodies move by velocity and forces and stop against solid colliders, and trigger
// and collision enter messages go to both sides when a body starts to overlap a collider.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parentValue)
                {
                    Rigidbody rb = t.gameObject.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        public virtual Bounds bounds { get { return new Bounds(transform.position, new Vector3(0f, 0f, 0f)); } }

        internal bool Live { get { return enabled && !destroyed && gameObject.activeInHierarchy; } }

        internal virtual bool IsSphere { get { return false; } }
        internal virtual float WorldRadius { get { return 0f; } }

        // Entry distance of a ray into this collider, or -1 (rays starting inside do not hit it).
        internal virtual float Raycast(Vector3 origin, Vector3 dir, out Vector3 normal)
        {
            Bounds b = bounds;
            Vector3 min = b.min, max = b.max;
            float tMin = 0f, tMax = float.MaxValue;
            int axis = -1;
            bool negative = false;
            for (int i = 0; i < 3; i++)
            {
                float o = i == 0 ? origin.x : i == 1 ? origin.y : origin.z, d = i == 0 ? dir.x : i == 1 ? dir.y : dir.z;
                float lo = i == 0 ? min.x : i == 1 ? min.y : min.z, hi = i == 0 ? max.x : i == 1 ? max.y : max.z;
                if (Math.Abs(d) < 1e-8f)
                {
                    if (o < lo || o > hi) { normal = default(Vector3); return -1f; }
                    continue;
                }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                bool neg = true;
                if (t1 > t2) { float s = t1; t1 = t2; t2 = s; neg = false; }
                if (t1 > tMin) { tMin = t1; axis = i; negative = neg; }
                if (t2 < tMax) tMax = t2;
                if (tMin > tMax) { normal = default(Vector3); return -1f; }
            }
            normal = default(Vector3);
            if (axis < 0) return -1f;
            float n = negative ? -1f : 1f;
            normal = new Vector3(axis == 0 ? n : 0f, axis == 1 ? n : 0f, axis == 2 ? n : 0f);
            return tMin;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = new Vector3(1f, 1f, 1f);

        public override Bounds bounds
        {
            get
            {
                Vector3 s = QMath.Scale(size, transform.lossyScale);
                return new Bounds(transform.TransformPoint(center), new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
            }
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        internal override bool IsSphere { get { return true; } }

        internal override float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            }
        }

        public override Bounds bounds
        {
            get { float d = WorldRadius * 2f; return new Bounds(transform.TransformPoint(center), new Vector3(d, d, d)); }
        }

        internal override float Raycast(Vector3 origin, Vector3 dir, out Vector3 normal)
        {
            Vector3 c = bounds.center, m = origin - c;
            float r = WorldRadius, b = QMath.Dot(m, dir), cc = QMath.Dot(m, m) - r * r;
            normal = default(Vector3);
            if (cc <= 0f) return -1f;
            float disc = b * b - cc;
            if (b > 0f || disc < 0f) return -1f;
            float t = -b - (float)Math.Sqrt(disc);
            Vector3 p = origin + dir * t - c;
            normal = p * (1f / Math.Max(r, 1e-6f));
            return t;
        }
    }

    public class MeshCollider : Collider
    {
        /// <summary>
        /// A mesh collider here is only the axis-aligned box of the renderer's bounds (or a point
        /// at the transform without a renderer), while Unity collides against the mesh shape.
        /// </summary>
        public override Bounds bounds
        {
            get
            {
                Renderer r = GetComponent<Renderer>();
                return r != null ? r.bounds : base.bounds;
            }
        }
    }

    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16,
        FreezeRotationY = 32, FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

    public class Rigidbody : Component
    {
        internal Vector3 force, acceleration;

        public Vector3 velocity { get; set; }
        /// <summary>
        /// Nothing in this stub reads angular velocity, so bodies never rotate from it.
        /// </summary>
        public Vector3 angularVelocity { get; set; }
        public float mass { get; set; } = 1f;
        /// <summary>
        /// This stub stores drag but never applies it, while Unity damps the velocity by it each
        /// step.
        /// </summary>
        public float drag { get; set; }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public bool detectCollisions { get; set; } = true;
        public RigidbodyConstraints constraints { get; set; }
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
        public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z), ForceMode.Force); }

        public void AddForce(Vector3 force, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Force: this.force = this.force + force; break;
                case ForceMode.Acceleration: acceleration = acceleration + force; break;
                case ForceMode.Impulse: velocity = velocity + force * (1f / mass); break;
                default: velocity = velocity + force; break;
            }
        }

        /// <summary>
        /// This stub moves the transform at once, while Unity applies the move during the next
        /// physics step.
        /// </summary>
        public void MovePosition(Vector3 position) { transform.position = position; }
        public void MoveRotation(Quaternion rot) { transform.rotation = rot; }
        /// <summary>
        /// Sleep and WakeUp have empty bodies here, so bodies never sleep, while Unity stops
        /// simulating a sleeping body until something wakes it.
        /// </summary>
        public void Sleep() { }
        public void WakeUp() { }
    }

    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public Collider thisCollider { get; internal set; }
        public Collider otherCollider { get; internal set; }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
        public GameObject gameObject { get { Rigidbody rb = rigidbody; return rb != null ? rb.gameObject : collider?.gameObject; } }
        public Transform transform { get { GameObject go = gameObject; return go != null ? go.transform : null; } }
        public ContactPoint[] contacts { get; internal set; }
        /// <summary>
        /// This stub sets this to the velocity of the moving body after its push-out, which may
        /// already have lost its component into the surface, while Unity gives the relative
        /// velocity of the two colliding objects.
        /// </summary>
        public Vector3 relativeVelocity { get; internal set; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 4;
        public const int DefaultRaycastLayers = -5;
        public const int AllLayers = -1;
        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        private static readonly bool[,] ignored = new bool[32, 32];

        internal static void Reset()
        {
            gravity = new Vector3(0f, -9.81f, 0f);
            touching.Clear();
            Array.Clear(ignored, 0, ignored.Length);
        }

        /// <summary>The layer collision matrix of the project's physics settings (the host sets it).</summary>
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            ignored[layer1, layer2] = ignored[layer2, layer1] = ignore;
        }

        public static bool GetIgnoreLayerCollision(int layer1, int layer2) { return ignored[layer1, layer2]; }

        // ---- raycasts ----

        public static bool Raycast(Vector3 origin, Vector3 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(new Ray(origin, direction), out _, distance, layerMask);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, distance, layerMask);
        }

        public static bool Raycast(Ray ray, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(ray, out _, distance, layerMask);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit[] hits = RaycastAll(ray, distance, layerMask);
            hitInfo = hits.Length > 0 ? hits[0] : default(RaycastHit);
            return hits.Length > 0;
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return RaycastAll(new Ray(origin, direction), distance, layerMask);
        }

        /// <summary>Hits sorted nearest first.</summary>
        public static RaycastHit[] RaycastAll(Ray ray, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            Vector3 origin = ray.origin, dir = ray.direction;
            foreach (Collider c in Engine.colliders)
            {
                if (!c.Live || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float t = c.Raycast(origin, dir, out Vector3 normal);
                if (t < 0f || t > distance) continue;
                hits.Add(new RaycastHit { point = origin + dir * t, normal = normal, distance = t, collider = c });
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        public static bool Linecast(Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers)
        {
            return Linecast(start, end, out _, layerMask);
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers)
        {
            Vector3 d = end - start;
            return Raycast(start, d, out hitInfo, QMath.Length(d), layerMask);
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            // Sphere colliders are tested by their axis-aligned bounds box here, so a point near a
            // box corner can count as inside the sphere, while Unity uses the actual shape.
            return Engine.colliders.FindAll(c => c.Live && (layerMask & (1 << c.gameObject.layer)) != 0
                && Distance(Closest(c.bounds, position), position) <= radius).ToArray();
        }

        // ---- simulation ----

        internal static void Simulate(float dt)
        {
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            List<KeyValuePair<(Collider, Collider), Vector3>> entered = new List<KeyValuePair<(Collider, Collider), Vector3>>();
            Collider[] all = Engine.colliders.ToArray();
            foreach (Rigidbody rb in Engine.bodies.ToArray())
            {
                if (rb.destroyed || !rb.gameObject.activeInHierarchy) continue;
                Vector3 previous = rb.transform.position;
                if (!rb.isKinematic) Move(rb, dt);
                rb.force = rb.acceleration = new Vector3(0f, 0f, 0f);
                if (!rb.detectCollisions) continue;
                foreach (Collider own in rb.GetComponentsInChildren<Collider>())
                {
                    if (!own.Live || own.attachedRigidbody != rb) continue;
                    foreach (Collider other in all)
                    {
                        if (!other.Live || !own.Live || other.attachedRigidbody == rb || ignored[own.gameObject.layer, other.gameObject.layer]) continue;
                        bool solid = !own.isTrigger && !other.isTrigger;
                        Rigidbody otherBody = other.attachedRigidbody;
                        if (solid && rb.isKinematic && (otherBody == null || otherBody.isKinematic)) continue;
                        if (solid && !rb.isKinematic) PushOut(rb, own, other, previous);
                        if (!Overlap(own.bounds, other, own, solid ? 0.001f : 0f)) continue;
                        (Collider, Collider) key = Key(own, other);
                        if (!now.Add(key) || touching.Contains(key)) continue;
                        entered.Add(new KeyValuePair<(Collider, Collider), Vector3>(key, rb.velocity));
                    }
                }
            }
            touching = now;
            foreach (KeyValuePair<(Collider, Collider), Vector3> e in entered) Enter(e.Key.Item1, e.Key.Item2, e.Value);
        }

        private static void Move(Rigidbody rb, float dt)
        {
            Vector3 v = rb.velocity + (rb.force * (1f / rb.mass) + rb.acceleration + (rb.useGravity ? gravity : new Vector3(0f, 0f, 0f))) * dt;
            RigidbodyConstraints c = rb.constraints;
            if ((c & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0f;
            if ((c & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0f;
            if ((c & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0f;
            rb.velocity = v;
            rb.transform.position = rb.transform.position + v * dt;
        }

        // Pushes the body out of a solid collider along an axis it was clear of before this step's
        // move (else the axis of least penetration) and drops the velocity into the surface.
        private static void PushOut(Rigidbody rb, Collider own, Collider other, Vector3 previous)
        {
            Bounds a = own.bounds, b = other.bounds;
            if (!Overlap(a, other, own, 0f)) return;
            Vector3 back = previous - rb.transform.position;
            float[] push = new float[3];
            int axis = -1;
            float best = float.MaxValue;
            bool bestClear = false;
            for (int i = 0; i < 3; i++)
            {
                float aMin = Get(a.min, i), aMax = Get(a.max, i), bMin = Get(b.min, i), bMax = Get(b.max, i), s = Get(back, i);
                float up = bMax - aMin, down = aMax - bMin;
                bool above = aMin + s >= bMax - 0.001f, below = aMax + s <= bMin + 0.001f;
                push[i] = above ? up : below ? -down : up < down ? up : -down;
                if (Get(a.size, i) == 0f || Get(b.size, i) == 0f) continue;
                bool clear = above || below;
                float cost = Math.Abs(push[i]) + (i == 1 ? 0f : 1e-4f);
                if ((clear && !bestClear) || (clear == bestClear && cost < best)) { best = cost; axis = i; bestClear = clear; }
            }
            if (axis < 0) return;
            Vector3 delta = new Vector3(axis == 0 ? push[0] : 0f, axis == 1 ? push[1] : 0f, axis == 2 ? push[2] : 0f);
            rb.transform.position = rb.transform.position + delta;
            Vector3 v = rb.velocity;
            float into = Get(v, axis);
            if (into * Get(delta, axis) < 0f) v = Set(v, axis, 0f);
            rb.velocity = v;
        }

        /// <summary>
        /// Only enter messages exist in this stub, while Unity also sends OnTriggerStay,
        /// OnTriggerExit, OnCollisionStay and OnCollisionExit.
        /// </summary>
        private static void Enter(Collider a, Collider b, Vector3 velocity)
        {
            if (a.isTrigger || b.isTrigger)
            {
                Send(a, "OnTriggerEnter", b);
                Send(b, "OnTriggerEnter", a);
                return;
            }
            Vector3 point = Closest(b.bounds, a.bounds.center);
            Send(a, "OnCollisionEnter", MakeCollision(b, a, point, velocity));
            Send(b, "OnCollisionEnter", MakeCollision(a, b, point, velocity));
        }

        private static Collision MakeCollision(Collider other, Collider self, Vector3 point, Vector3 velocity)
        {
            Vector3 n = self.bounds.center - point;
            float len = QMath.Length(n);
            // This stub builds one contact at the closest point on the other collider's bounds,
            // while Unity reports the actual contact points of the collision.
            ContactPoint contact = new ContactPoint { point = point, normal = len > 0f ? n * (1f / len) : n, thisCollider = self, otherCollider = other };
            return new Collision { collider = other, contacts = new[] { contact }, relativeVelocity = velocity };
        }

        // To the collider's object, and to its body's object when that is another one (disabled scripts too, as in Unity).
        private static void Send(Collider c, string message, object arg)
        {
            if (!c.Live) return;
            SendTo(c.gameObject, message, arg);
            Rigidbody rb = c.attachedRigidbody;
            if (rb != null && rb.gameObject != c.gameObject) SendTo(rb.gameObject, message, arg);
        }

        private static void SendTo(GameObject go, string message, object arg)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed && go.activeInHierarchy) Engine.SendTo(mb, message, arg);
        }

        private static bool Overlap(Bounds a, Collider other, Collider own, float slack)
        {
            Bounds b = other.bounds;
            if (own.IsSphere || other.IsSphere)
            {
                Collider sphere = own.IsSphere ? own : other;
                Bounds box = own.IsSphere ? b : a, round = own.IsSphere ? a : b;
                float r = sphere.WorldRadius + slack;
                if (own.IsSphere && other.IsSphere) return Distance(a.center, b.center) <= own.WorldRadius + other.WorldRadius + slack;
                return Distance(Closest(box, round.center), round.center) <= r;
            }
            Vector3 aMin = a.min, aMax = a.max, bMin = b.min, bMax = b.max;
            return aMin.x <= bMax.x + slack && aMax.x + slack >= bMin.x && aMin.y <= bMax.y + slack && aMax.y + slack >= bMin.y
                && aMin.z <= bMax.z + slack && aMax.z + slack >= bMin.z;
        }

        private static (Collider, Collider) Key(Collider a, Collider b)
        {
            return a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a);
        }

        private static Vector3 Closest(Bounds b, Vector3 p)
        {
            Vector3 min = b.min, max = b.max;
            return new Vector3(Math.Max(min.x, Math.Min(p.x, max.x)), Math.Max(min.y, Math.Min(p.y, max.y)), Math.Max(min.z, Math.Min(p.z, max.z)));
        }

        private static float Distance(Vector3 a, Vector3 b) { return QMath.Length(a - b); }
        private static float Get(Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }
        private static Vector3 Set(Vector3 v, int i, float f) { if (i == 0) v.x = f; else if (i == 1) v.y = f; else v.z = f; return v; }
    }
}
