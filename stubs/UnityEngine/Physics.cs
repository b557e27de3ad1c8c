// Stand-in for the Unity engine's physics and camera: box, sphere and capsule colliders as simple
// volumes, Physics.Raycast (nearest hit, triggers included), OnTriggerEnter when a trigger starts to
// overlap another collider and one of them has a Rigidbody, a Rigidbody that falls to the ground
// (y = 0) when it is not kinematic, and an orthographic Camera.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin;
        Vector3 dir;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; dir = direction.normalized; }
        public Vector3 direction { get { return dir; } set { dir = value.normalized; } }
        public Vector3 GetPoint(float distance) { return origin + dir * distance; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;
        public Transform transform
        {
            get
            {
                if (collider == null) return null;
                var rb = collider.attachedRigidbody;
                return rb != null ? rb.transform : collider.transform;
            }
        }
    }

    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
        public Vector3 extents { get { return size * 0.5f; } }
        public Vector3 min { get { return center - extents; } }
        public Vector3 max { get { return center + extents; } }
        public bool Intersects(Bounds o)
        {
            var a = min; var b = max; var c = o.min; var d = o.max;
            return a.x <= d.x && b.x >= c.x && a.y <= d.y && b.y >= c.y && a.z <= d.z && b.z >= c.z;
        }
    }

    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

        /// <summary>The volume in the object's local space: a box (center, size), or a capsule/sphere.</summary>
        internal abstract Vector3 LocalCenter { get; }
        internal abstract Vector3 LocalSize { get; }

        public Bounds bounds
        {
            get
            {
                var c = LocalCenter; var h = LocalSize * 0.5f;
                Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
                for (int i = 0; i < 8; i++)
                {
                    var p = transform.TransformPoint(c + new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z));
                    min = Vector3.Min(min, p); max = Vector3.Max(max, p);
                }
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }

        /// <summary>Ray against the box volume in local space (slab test).</summary>
        internal virtual bool Intersect(Ray ray, out float distance, out Vector3 normal)
        {
            distance = 0; normal = Vector3.zero;
            var rot = transform.rotation; var scale = transform.lossyScale;
            var inv = Quaternion.Inverse(rot);
            Vector3 o = inv * (ray.origin - transform.position), d = inv * ray.direction;
            o = new Vector3(o.x / scale.x, o.y / scale.y, o.z / scale.z);
            d = new Vector3(d.x / scale.x, d.y / scale.y, d.z / scale.z);
            Vector3 lo = LocalCenter - LocalSize * 0.5f, hi = LocalCenter + LocalSize * 0.5f;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity; int axis = -1; float sign = 0;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f) { if (o[i] < lo[i] || o[i] > hi[i]) return false; continue; }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                float s = -1;
                if (t1 > t2) { var tmp = t1; t1 = t2; t2 = tmp; s = 1; }
                if (t1 > tmin) { tmin = t1; axis = i; sign = s; }
                if (t2 < tmax) tmax = t2;
                if (tmin > tmax) return false;
            }
            if (tmax < 0) return false;
            // Because tmin is clamped to 0, a ray that starts inside the box hits it at distance
            // 0. Unity's raycast does not detect a collider that contains the ray's origin.
            float tl = Math.Max(tmin, 0);
            var local = o + d * tl;
            var n = Vector3.zero;
            if (axis >= 0) n[axis] = sign;
            var world = transform.TransformPoint(local);
            distance = Vector3.Distance(ray.origin, world);
            normal = (rot * n).normalized;
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override Vector3 LocalCenter { get { return center; } }
        internal override Vector3 LocalSize { get { return size; } }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal override Vector3 LocalCenter { get { return center; } }
        internal override Vector3 LocalSize { get { return Vector3.one * radius * 2; } }

        internal override bool Intersect(Ray ray, out float distance, out Vector3 normal)
        {
            var s = transform.lossyScale;
            float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            var c = transform.TransformPoint(center);
            return Physics.RaySphere(ray, c, r, out distance, out normal);
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;
        /// <summary>0 = X, 1 = Y, 2 = Z.</summary>
        public int direction = 1;
        internal override Vector3 LocalCenter { get { return center; } }
        internal override Vector3 LocalSize
        {
            get
            {
                var v = Vector3.one * radius * 2;
                v[direction] = Math.Max(height, radius * 2);
                return v;
            }
        }

        internal override bool Intersect(Ray ray, out float distance, out Vector3 normal)
        {
            var s = transform.lossyScale;
            float r = radius * Math.Max(Math.Abs(s[(direction + 1) % 3]), Math.Abs(s[(direction + 2) % 3]));
            var axis = Vector3.zero; axis[direction] = Math.Max(0, height * 0.5f - radius);
            Vector3 a = transform.TransformPoint(center - axis), b = transform.TransformPoint(center + axis);
            distance = float.PositiveInfinity; normal = Vector3.zero;
            // the cylinder between a and b
            var ab = b - a; float abLen = ab.magnitude;
            if (abLen > 1e-6f)
            {
                var u = ab / abLen;
                var ao = ray.origin - a;
                var dp = ray.direction - u * Vector3.Dot(ray.direction, u);
                var op = ao - u * Vector3.Dot(ao, u);
                float qa = Vector3.Dot(dp, dp), qb = 2 * Vector3.Dot(dp, op), qc = Vector3.Dot(op, op) - r * r;
                float disc = qb * qb - 4 * qa * qc;
                if (qa > 1e-9f && disc >= 0)
                {
                    float t = (-qb - (float)Math.Sqrt(disc)) / (2 * qa);
                    if (t < 0) t = (-qb + (float)Math.Sqrt(disc)) / (2 * qa);
                    var p = ray.GetPoint(t);
                    float along = Vector3.Dot(p - a, u);
                    if (t >= 0 && along >= 0 && along <= abLen)
                    {
                        distance = t;
                        normal = (p - (a + u * along)).normalized;
                    }
                }
            }
            foreach (var end in new[] { a, b })
                if (Physics.RaySphere(ray, end, r, out float d, out Vector3 n) && d < distance) { distance = d; normal = n; }
            return !float.IsPositiveInfinity(distance);
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public bool useGravity = true;
        public float mass = 1f;
        public Vector3 velocity;

        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (isKinematic) return;
            switch (mode)
            {
                case ForceMode.Force: velocity += force / mass * Time.fixedDeltaTime; break;
                case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                default: velocity += force; break;
            }
        }

        /// <summary>A free body falls to the ground plane and slides to a stop.</summary>
        protected internal override void EngineUpdate()
        {
            // A body with any parent is never moved here, and free bodies pass through other
            // colliders. In Unity a non-kinematic child body is still simulated and collides.
            if (isKinematic || transform.parent != null) return;
            var p = transform.position;
            if (p.y <= 0 && velocity.sqrMagnitude < 1e-8f) return;
            if (useGravity) velocity += Physics.gravity * Time.deltaTime;
            p += velocity * Time.deltaTime;
            if (p.y <= 0)
            {
                p.y = 0; velocity.y = 0;
                velocity *= Math.Max(0, 1 - 5 * Time.deltaTime);
                if (velocity.sqrMagnitude < 1e-6f) velocity = Vector3.zero;
            }
            transform.position = p;
        }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static readonly HashSet<(int, int)> touching = new HashSet<(int, int)>();

        internal static void Reset() { touching.Clear(); }

        static List<Collider> Active()
        {
            var list = new List<Collider>();
            foreach (var go in Host.Objects)
                if (go.activeInHierarchy)
                    foreach (var c in go.components)
                        if (c is Collider col && col.enabled && !col.destroyed) list.Add(col);
            return list;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.PositiveInfinity); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray, out hitInfo, maxDistance, ~0); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            float best = maxDistance;
            bool found = false;
            foreach (var c in Active())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (c.Intersect(ray, out float d, out Vector3 n) && d <= best)
                {
                    best = d; found = true;
                    hitInfo = new RaycastHit { collider = c, distance = d, normal = n, point = ray.GetPoint(d) };
                }
            }
            return found;
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { return Raycast(new Ray(origin, direction), out hitInfo); }

        internal static bool RaySphere(Ray ray, Vector3 c, float r, out float distance, out Vector3 normal)
        {
            distance = 0; normal = Vector3.zero;
            var oc = ray.origin - c;
            float b = Vector3.Dot(oc, ray.direction), cc = Vector3.Dot(oc, oc) - r * r;
            float disc = b * b - cc;
            if (disc < 0) return false;
            float t = -b - (float)Math.Sqrt(disc);
            // A ray that starts inside the sphere falls through to the far root and hits the inner
            // surface. Unity's raycast ignores colliders that contain the origin.
            if (t < 0) t = -b + (float)Math.Sqrt(disc);
            if (t < 0) return false;
            distance = t;
            normal = (ray.GetPoint(t) - c).normalized;
            return true;
        }

        /// <summary>Sends OnTriggerEnter to both sides of each pair that has started to overlap.</summary>
        internal static void Step()
        {
            // Only OnTriggerEnter is raised, and overlap is judged from axis-aligned bounds rather
            // than the true shapes. Unity also sends OnTriggerStay, OnTriggerExit and collision
            // messages.
            var cols = Active();
            var now = new HashSet<(int, int)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider a = cols[i], b = cols[j];
                    if (!a.isTrigger && !b.isTrigger) continue;
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if (ra == null && rb == null) continue;
                    if (ra != null && ra == rb) continue;
                    if (!a.bounds.Intersects(b.bounds)) continue;
                    var key = (Math.Min(a.GetInstanceID(), b.GetInstanceID()), Math.Max(a.GetInstanceID(), b.GetInstanceID()));
                    now.Add(key);
                    if (touching.Contains(key)) continue;
                    Enter(a, b); Enter(b, a);
                }
            touching.Clear();
            touching.UnionWith(now);
        }

        static void Enter(Collider self, Collider other)
        {
            if (self.destroyed || other.destroyed) return;
            var go = self.gameObject;
            go.SendMessage("OnTriggerEnter", other, SendMessageOptions.DontRequireReceiver);
            var rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != go) rb.gameObject.SendMessage("OnTriggerEnter", other, SendMessageOptions.DontRequireReceiver);
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// The default is true here. In Unity a new Camera is perspective by default.
        /// </summary>
        public bool orthographic = true;
        public float orthographicSize = 5f;

        public static Camera main
        {
            get
            {
                foreach (var go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    var cam = go.GetComponent<Camera>();
                    if (cam != null && cam.enabled) return cam;
                }
                return null;
            }
        }

        public float aspect { get { return (float)Screen.width / Screen.height; } }

        /// <summary>
        /// The orthographic flag is never read: the ray always starts on the camera plane and
        /// points along forward. Unity casts perspective rays from the camera when orthographic is
        /// false.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 pos)
        {
            float nx = pos.x / Screen.width * 2 - 1, ny = pos.y / Screen.height * 2 - 1;
            var t = transform;
            return new Ray(t.position + t.right * (nx * orthographicSize * aspect) + t.up * (ny * orthographicSize), t.forward);
        }

        /// <summary>
        /// The projection is orthographic whatever the flag says, as in ScreenPointToRay. Unity
        /// divides by depth for perspective cameras.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var t = transform;
            var v = p - t.position;
            float z = Vector3.Dot(v, t.forward);
            float h = orthographicSize;
            float nx = Vector3.Dot(v, t.right) / (h * aspect), ny = Vector3.Dot(v, t.up) / h;
            return new Vector3((nx + 1) * 0.5f * Screen.width, (ny + 1) * 0.5f * Screen.height, z);
        }

    }
}
