// Stand-in for Unity's physics (UnityEngine): colliders by their world bounds, ray and overlap queries against them,
// rigidbodies moved by their velocity and kept out of solid colliders, trigger and collision messages, and the mouse messages
// (OnMouseEnter/Over/Exit/Down/Up) for the collider under the pointer.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider { get; internal set; }
        /// <summary>
        /// This always gives the collider's transform, unlike Unity, which gives the attached
        /// rigidbody's transform when there is one.
        /// </summary>
        public Transform transform => collider != null ? collider.transform : null;
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        public Rigidbody rigidbody => collider.attachedRigidbody;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        public Collider collider => this;
        internal bool Usable => enabled && !destroyed && gameObject.activeInHierarchy && !gameObject.isAsset;
        /// <summary>The half-size in the collider's own space, before scale and rotation.</summary>
        internal virtual Vector3 LocalExtents => Vector3.zero;
        internal virtual Vector3 LocalCenter => center;
        Bounds cachedBounds;
        int boundsVersion = -1;
        public Bounds bounds
        {
            get
            {
                if (boundsVersion == Transform.version) return cachedBounds;
                boundsVersion = Transform.version;
                return cachedBounds = ComputeBounds();
            }
        }
        Bounds ComputeBounds()
        {
            {
                Vector3 e = Vector3.Scale(LocalExtents, Abs(transform.lossyScale));
                Quaternion q = transform.rotation;
                Vector3 ax = q * Vector3.right, ay = q * Vector3.up, az = q * Vector3.forward;
                var w = new Vector3(Math.Abs(ax.x) * e.x + Math.Abs(ay.x) * e.y + Math.Abs(az.x) * e.z,
                                    Math.Abs(ax.y) * e.x + Math.Abs(ay.y) * e.y + Math.Abs(az.y) * e.z,
                                    Math.Abs(ax.z) * e.x + Math.Abs(ay.z) * e.y + Math.Abs(az.z) * e.z);
                return new Bounds { center = transform.TransformPoint(LocalCenter), extents = w };
            }
        }
        static Vector3 Abs(Vector3 v) => new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));
        /// <summary>The distance along the ray to this collider, or null when the ray misses it.</summary>
        internal virtual float? Intersect(Ray r, out Vector3 normal) => Physics.RayBox(r, bounds, out normal);
        /// <summary>The boxes that make up the collider's solid shape, in world space, that may meet the area.</summary>
        internal virtual IEnumerable<Bounds> PartsNear(Bounds area) { yield return bounds; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override Vector3 LocalExtents => size * 0.5f;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override Vector3 LocalExtents => Vector3.one * radius;
        internal override float? Intersect(Ray r, out Vector3 normal)
        {
            // The radius is the x extent, so a non-uniform scale gives a different sphere from
            // Unity, which scales the radius by the largest scale component.
            Vector3 c = bounds.center; float rad = bounds.extents.x;
            Vector3 oc = r.origin - c; float b = Vector3.Dot(oc, r.direction), q = oc.sqrMagnitude - rad * rad, disc = b * b - q;
            normal = Vector3.zero;
            if (disc < 0) return null;
            float t = -b - (float)Math.Sqrt(disc);
            if (t < 0 || q <= 0) return null;
            normal = (r.GetPoint(t) - c).normalized;
            return t;
        }
    }

    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f, height = 2;
        public int direction = 1;
        internal override Vector3 LocalExtents { get { var e = Vector3.one * radius; e[direction] = Math.Max(radius, height / 2); return e; } }
    }

    /// <summary>Collides with its mesh's triangles: rays hit the triangles, and bodies are kept out of each triangle's box.
    /// Triangles are grouped in blocks of neighbours, each with its box, so that a query skips the blocks it misses.</summary>
    public class MeshCollider : Collider
    {
        const int Block = 16;
        public Mesh sharedMesh;
        /// <summary>
        /// Convex is never read here; a convex mesh is still treated as its triangles, while Unity
        /// uses the convex hull.
        /// </summary>
        public bool convex;
        Vector3[] world;
        Bounds[] parts, blocks;
        Vector3 cachedAt;
        (int, Mesh, int) cachedFor;
        internal override Vector3 LocalExtents => sharedMesh == null ? Vector3.zero : sharedMesh.bounds.extents;
        internal override Vector3 LocalCenter => sharedMesh == null ? Vector3.zero : sharedMesh.bounds.center;
        void Cache()
        {
            var key = (Transform.version, sharedMesh, sharedMesh?.triangles.Length ?? 0);
            if (world != null && (key.Equals(cachedFor) || (key.Item2 == cachedFor.Item2 && key.Item3 == cachedFor.Item3 && transform.position == cachedAt))) { cachedFor = key; return; }
            cachedAt = transform.position;
            cachedFor = key;
            Vector3[] v = sharedMesh?.vertices ?? new Vector3[0];
            int[] t = sharedMesh?.triangles ?? new int[0];
            world = new Vector3[t.Length];
            parts = new Bounds[t.Length / 3];
            blocks = new Bounds[(parts.Length + Block - 1) / Block];
            for (int i = 0; i < t.Length; i++) world[i] = transform.TransformPoint(v[t[i]]);
            for (int i = 0; i < parts.Length; i++)
            {
                var b = new Bounds(world[3 * i], Vector3.zero);
                b.Encapsulate(world[3 * i + 1]); b.Encapsulate(world[3 * i + 2]);
                parts[i] = b;
                if (i % Block == 0) blocks[i / Block] = b;
                else { blocks[i / Block].Encapsulate(b.min); blocks[i / Block].Encapsulate(b.max); }
            }
        }
        internal override IEnumerable<Bounds> PartsNear(Bounds area)
        {
            Cache();
            for (int k = 0; k < blocks.Length; k++)
                if (blocks[k].Intersects(area))
                    for (int i = k * Block; i < Math.Min(parts.Length, (k + 1) * Block); i++) yield return parts[i];
        }
        internal override float? Intersect(Ray r, out Vector3 normal)
        {
            normal = Vector3.zero;
            if (sharedMesh == null || Physics.RayBox(r, bounds, out _, true) == null) return null;
            Cache();
            float? best = null;
            for (int k = 0; k < blocks.Length; k++)
            {
                float? near = Physics.RayBox(r, blocks[k], out _, true);
                if (near == null || (best.HasValue && near.Value > best.Value)) continue;
                for (int i = 3 * k * Block; i + 2 < Math.Min(world.Length, 3 * (k + 1) * Block); i += 3)
                {
                    Vector3 a = world[i], e1 = world[i + 1] - a, e2 = world[i + 2] - a, p = Vector3.Cross(r.direction, e2);
                    float det = Vector3.Dot(e1, p);
                    // Taking the absolute determinant lets rays hit triangles from either side,
                    // while Unity by default ignores back faces.
                    if (Math.Abs(det) < 1e-8f) continue;
                    Vector3 s = r.origin - a, q = Vector3.Cross(s, e1);
                    float u = Vector3.Dot(s, p) / det, w = Vector3.Dot(r.direction, q) / det, t = Vector3.Dot(e2, q) / det;
                    if (u < 0 || w < 0 || u + w > 1 || t < 0 || (best.HasValue && t >= best.Value)) continue;
                    best = t;
                    normal = Vector3.Cross(e1, e2).normalized;
                    if (Vector3.Dot(normal, r.direction) > 0) normal = -normal;
                }
            }
            return best;
        }
    }

    public class CharacterController : Collider
    {
        public float radius = 0.5f, height = 2, slopeLimit = 45, stepOffset = 0.3f;
        public Vector3 velocity { get; private set; }
        public bool isGrounded { get; private set; }
        public CollisionFlags collisionFlags { get; private set; }
        internal override Vector3 LocalExtents => new Vector3(radius, Math.Max(radius, height / 2), radius);
        /// <summary>
        /// SlopeLimit and stepOffset are not consulted; the controller is only pushed out of solid
        /// boxes, unlike Unity's, which climbs steps and slides along slopes.
        /// </summary>
        public CollisionFlags Move(Vector3 motion)
        {
            Vector3 before = transform.position;
            transform.position = before + motion;
            Vector3 push = Physics.PushOut(this);
            isGrounded = push.y > 0;
            collisionFlags = push.y > 0 ? CollisionFlags.Below : push.y < 0 ? CollisionFlags.Above : push.sqrMagnitude > 0 ? CollisionFlags.Sides : CollisionFlags.None;
            velocity = Time.deltaTime > 0 ? (transform.position - before) / Time.deltaTime : Vector3.zero;
            return collisionFlags;
        }
    }
    [Flags] public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public float mass = 1, drag, angularDrag = 0.05f;
        public bool isKinematic, useGravity = true, freezeRotation, detectCollisions = true;
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
        /// <summary>
        /// The position is set at once here, while Unity moves the body during the next physics
        /// step.
        /// </summary>
        public void MovePosition(Vector3 p) => transform.position = p;
        public void AddForce(Vector3 f) => AddForce(f, ForceMode.Force);
        public void AddForce(Vector3 f, ForceMode mode)
        {
            if (isKinematic) return;
            velocity += mode == ForceMode.Force ? f * (Time.fixedDeltaTime / mass) : mode == ForceMode.Acceleration ? f * Time.fixedDeltaTime : mode == ForceMode.Impulse ? f / mass : f;
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2), IgnoreRaycastLayer = 1 << 2, AllLayers = ~0;
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        internal static readonly List<Collider> colliders = new List<Collider>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static GameObject hovered;

        internal static void Reset() { colliders.Clear(); touching.Clear(); hovered = null; gravity = new Vector3(0, -9.81f, 0); }
        static List<Collider> Live(int mask)
        {
            var live = new List<Collider>(colliders.Count);
            foreach (Collider c in colliders) if (c.Usable && (mask & (1 << c.gameObject.layer)) != 0) live.Add(c);
            return live;
        }

        internal static float? RayBox(Ray r, Bounds b, out Vector3 normal) => RayBox(r, b, out normal, false);
        /// <summary>The distance at which the ray enters the box; from inside, null, or 0 when inside counts.</summary>
        internal static float? RayBox(Ray r, Bounds b, out Vector3 normal, bool insideCounts)
        {
            float tmin = 0, tmax = float.MaxValue; int axis = -1; float sign = 0;
            normal = Vector3.zero;
            for (int i = 0; i < 3; i++)
            {
                float o = r.origin[i], d = r.direction[i], lo = b.min[i], hi = b.max[i];
                if (Math.Abs(d) < 1e-9f) { if (o < lo || o > hi) return null; continue; }
                float t1 = (lo - o) / d, t2 = (hi - o) / d, s = -1;
                if (t1 > t2) { (t1, t2) = (t2, t1); s = 1; }
                if (t1 > tmin) { tmin = t1; axis = i; sign = s; }
                tmax = Math.Min(tmax, t2);
                if (tmin > tmax) return null;
            }
            if (axis < 0) return insideCounts ? 0 : (float?)null; // a ray from inside a collider does not hit it, as in Unity
            Vector3 nrm = Vector3.zero; nrm[axis] = sign; normal = nrm;
            return tmin;
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = new List<RaycastHit>();
            foreach (Collider c in Live(layerMask))
            {
                float? t = c.Intersect(ray, out Vector3 n);
                if (t.HasValue && t.Value <= maxDistance) hits.Add(new RaycastHit { collider = c, distance = t.Value, point = ray.GetPoint(t.Value), normal = n });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) => RaycastAll(new Ray(origin, direction), maxDistance, layerMask);
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit[] all = RaycastAll(ray, maxDistance, layerMask);
            hit = all.FirstOrDefault();
            return all.Length > 0;
        }
        public static bool Raycast(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) => Raycast(ray, out _, maxDistance, layerMask);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) => Raycast(new Ray(origin, direction), out hit, maxDistance, layerMask);
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) => Raycast(new Ray(origin, direction), out _, maxDistance, layerMask);
        public static bool Linecast(Vector3 a, Vector3 b, int layerMask = DefaultRaycastLayers) => Linecast(a, b, out _, layerMask);
        public static bool Linecast(Vector3 a, Vector3 b, out RaycastHit hit, int layerMask = DefaultRaycastLayers) => Raycast(new Ray(a, b - a), out hit, (b - a).magnitude, layerMask);

        static float SqrDistance(Bounds b, Vector3 p) => (Vector3.Max(b.min, Vector3.Min(b.max, p)) - p).sqrMagnitude;
        public static Collider[] OverlapSphere(Vector3 p, float radius, int layerMask = AllLayers) =>
            Live(layerMask).Where(c => SqrDistance(c.bounds, p) <= radius * radius && c.PartsNear(new Bounds(p, Vector3.one * radius * 2)).Any(b => SqrDistance(b, p) <= radius * radius)).ToArray();
        public static bool CheckSphere(Vector3 p, float radius, int layerMask = DefaultRaycastLayers) => OverlapSphere(p, radius, layerMask).Length > 0;

        /// <summary>
        /// Colliders with a rigidbody are not solid, so two rigidbodies pass through each other
        /// here, unlike Unity, where they collide.
        /// </summary>
        static bool Solid(Collider c) => !c.isTrigger && c.attachedRigidbody == null && !(c is CharacterController);
        /// <summary>Moves the collider out of every solid collider it overlaps, by the smallest moves; returns the whole move.</summary>
        internal static Vector3 PushOut(Collider mover)
        {
            Vector3 total = Vector3.zero;
            foreach (Collider c in Live(AllLayers))
            {
                if (c == mover || !Solid(c) || c.transform.IsChildOf(mover.transform)) continue;
                if (!mover.bounds.Intersects(c.bounds)) continue;
                foreach (Bounds b in c.PartsNear(mover.bounds))
                {
                    Bounds a = mover.bounds;
                    if (!a.Intersects(b)) continue;
                    int axis = 0; float best = float.MaxValue, dir = 0;
                    for (int i = 0; i < 3; i++)
                    {
                        float up = b.max[i] - a.min[i], down = a.max[i] - b.min[i];
                        if (up < best) { best = up; axis = i; dir = 1; }
                        if (down < best) { best = down; axis = i; dir = -1; }
                    }
                    if (best <= 0) continue;
                    Vector3 move = Vector3.zero; move[axis] = best * dir;
                    mover.transform.position += move;
                    total += move;
                }
            }
            return total;
        }

        static bool Dynamic(Collider c) => c.attachedRigidbody != null || c is CharacterController;
        internal static void Step(float dt)
        {
            foreach (Rigidbody rb in colliders.Where(c => c.Usable).Select(c => c.attachedRigidbody).Where(r => r != null && !r.isKinematic).Distinct().ToList())
            {
                if (rb.useGravity) rb.velocity += gravity * dt;
                if (rb.drag > 0) rb.velocity *= Math.Max(0, 1 - rb.drag * dt);
                rb.transform.position += rb.velocity * dt;
                foreach (Collider c in rb.GetComponentsInChildren<Collider>())
                {
                    if (c.isTrigger) continue;
                    Vector3 push = PushOut(c);
                    for (int i = 0; i < 3; i++) if (push[i] != 0) { Vector3 v = rb.velocity; v[i] = 0; rb.velocity = v; }
                }
            }
            List<Collider> live = Live(AllLayers).ToList();
            var now = new HashSet<(Collider, Collider)>();
            foreach (Collider a in live.Where(Dynamic))
                foreach (Collider b in live)
                {
                    if (a == b || a.attachedRigidbody != null && a.attachedRigidbody == b.attachedRigidbody) continue;
                    if (Dynamic(b) && b.GetInstanceID() < a.GetInstanceID()) continue;
                    Bounds ba = a.bounds;
                    ba.extents += Vector3.one * 0.01f;
                    if (ba.Intersects(b.bounds) && b.PartsNear(ba).Any(bb => ba.Intersects(bb))) now.Add((a, b));
                }
            foreach (var pair in now)
            {
                bool trigger = pair.Item1.isTrigger || pair.Item2.isTrigger;
                bool fresh = !touching.Contains(pair);
                if (trigger) { Notify(pair, fresh ? "OnTriggerEnter" : "OnTriggerStay"); continue; }
                // Only OnCollisionEnter is sent in this stub; unlike Unity, no OnCollisionStay or
                // OnCollisionExit follows.
                if (fresh)
                {
                    Send(pair.Item1, "OnCollisionEnter", new Collision { collider = pair.Item2 });
                    Send(pair.Item2, "OnCollisionEnter", new Collision { collider = pair.Item1 });
                }
            }
            foreach (var pair in touching.Where(p => !now.Contains(p)))
                if (pair.Item1.isTrigger || pair.Item2.isTrigger) Notify(pair, "OnTriggerExit");
            touching = now;
        }
        static void Notify((Collider a, Collider b) pair, string message)
        {
            Send(pair.a, message, pair.b);
            Send(pair.b, message, pair.a);
        }
        static void Send(Collider to, string message, object arg)
        {
            if (!to.Usable) return;
            // Disabled behaviours are skipped here, while Unity sends trigger and collision
            // messages to disabled MonoBehaviours too.
            foreach (Component c in to.gameObject.components.ToList())
                if (c is MonoBehaviour mb && mb.enabled) Messages.Call(mb, message, arg);
        }

        /// <summary>Sends the mouse messages to the collider under the pointer, through the main camera.</summary>
        internal static void MouseEvents()
        {
            Camera cam = Camera.main;
            GameObject now = null;
            if (cam != null && Raycast(cam.ScreenPointToRay(Input.mousePosition), out RaycastHit hit)) now = hit.collider.gameObject;
            if (hovered != now)
            {
                if (hovered) Mouse(hovered, "OnMouseExit");
                if (now) Mouse(now, "OnMouseEnter");
                hovered = now;
            }
            if (!now) return;
            Mouse(now, "OnMouseOver");
            if (Input.GetMouseButtonDown(0)) Mouse(now, "OnMouseDown");
            // Both messages go to whatever is under the pointer on release, unlike Unity, which
            // sends OnMouseUp to the object that was pressed and OnMouseUpAsButton only if the
            // pointer is still over it.
            if (Input.GetMouseButtonUp(0)) { Mouse(now, "OnMouseUp"); Mouse(now, "OnMouseUpAsButton"); }
        }
        static void Mouse(GameObject go, string message)
        {
            foreach (Component c in go.components.ToList())
                if (c is MonoBehaviour mb && mb.isActiveAndEnabled && Messages.Find(mb.GetType(), message, 0) != null) Messages.Call(mb, message);
        }
    }
}
