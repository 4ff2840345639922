// Stand-in for UnityEngine's Physics, RaycastHit, Collider (Box, Sphere, Mesh), Rigidbody, RigidbodyConstraints
// and ForceMode: rays hit the box, sphere and mesh colliders of active objects, nearest first, within the layer
// mask; a rigidbody falls under gravity and moves by its velocity on each fixed step. No contacts are solved.
using System.Collections.Generic;
namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Vector2 textureCoord, textureCoord2;
        internal Vector3 barycentric;
        internal int triangle;
        public Collider collider { get; internal set; }
        /// <summary>
        /// This is always the hit collider's transform here; Unity gives the transform of the
        /// collider's attached Rigidbody when it has one.
        /// </summary>
        public Transform transform => collider != null ? collider.transform : null;
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 4, DefaultRaycastLayers = ~IgnoreRaycastLayer;
        /// <summary>
        /// Gravity is fixed and internal here, while Unity's Physics.gravity can be read and set by
        /// scripts.
        /// </summary>
        internal static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = new List<RaycastHit>();
            Collider.all.RemoveAll(c => c == null);
            foreach (var c in Collider.all.ToArray())
                if (c.enabled && c.InScene() && (layerMask & (1 << c.gameObject.layer)) != 0
                    && c.Raycast(ray, out var h, maxDistance))
                    hits.Add(h);
            // Hits come back sorted nearest first here; Unity leaves the order of RaycastAll
            // results undefined.
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var all = RaycastAll(ray, maxDistance, layerMask);
            hitInfo = all.Length > 0 ? all[0] : default;
            return all.Length > 0;
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
            => Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);

        // One fixed step of the simulation: gravity, pending forces, velocity.
        public static void Simulate(float step)
        {
            Rigidbody.all.RemoveAll(r => r == null);
            foreach (var r in Rigidbody.all.ToArray())
                if (r.InScene()) r.Step(step);
        }
    }

    public class Collider : Component
    {
        internal static readonly List<Collider> all = new List<Collider>();
        public Collider() { all.Add(this); }
        public bool enabled = true;

        // The ray is taken into local space, tested there, and the hit is brought back to world space.
        internal bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            var w2l = transform.worldToLocalMatrix;
            Vector3 o = w2l.MultiplyPoint3x4(ray.origin), d = w2l.MultiplyVector(ray.direction);
            if (!LocalHit(o, d, ref hitInfo, out float t, out Vector3 n)) return false;
            var l2w = transform.localToWorldMatrix;
            hitInfo.point = l2w.MultiplyPoint3x4(o + d * t);
            hitInfo.distance = Vector3.Distance(ray.origin, hitInfo.point);
            if (hitInfo.distance > maxDistance) return false;
            // Normals go by the inverse transpose.
            hitInfo.normal = new Vector3(w2l.m00 * n.x + w2l.m10 * n.y + w2l.m20 * n.z,
                w2l.m01 * n.x + w2l.m11 * n.y + w2l.m21 * n.z, w2l.m02 * n.x + w2l.m12 * n.y + w2l.m22 * n.z).normalized;
            hitInfo.collider = this;
            return true;
        }
        // Nearest entering hit at o + d * t (t >= 0) with its local normal.
        internal virtual bool LocalHit(Vector3 o, Vector3 d, ref RaycastHit h, out float t, out Vector3 n) { t = 0; n = Vector3.zero; return false; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override bool LocalHit(Vector3 o, Vector3 d, ref RaycastHit h, out float t, out Vector3 n)
        {
            Vector3 min = center - size * 0.5f, max = center + size * 0.5f;
            float tin = float.NegativeInfinity, tout = float.PositiveInfinity;
            n = Vector3.zero; t = 0;
            for (int a = 0; a < 3; a++)
            {
                if (Mathf.Abs(d[a]) < 1e-9f) { if (o[a] < min[a] || o[a] > max[a]) return false; continue; }
                float t1 = (min[a] - o[a]) / d[a], t2 = (max[a] - o[a]) / d[a];
                var an = Vector3.zero; an[a] = -Mathf.Sign(d[a]);
                if (t1 > t2) (t1, t2) = (t2, t1);
                if (t1 > tin) { tin = t1; n = an; }
                tout = Mathf.Min(tout, t2);
            }
            t = tin;
            return tin <= tout && tin >= 0;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        /// <summary>
        /// The sphere is tested in the collider's local space, so a non-uniformly scaled object
        /// gives an ellipsoid here; Unity keeps a true sphere and scales the radius by the largest
        /// scale axis.
        /// </summary>
        internal override bool LocalHit(Vector3 o, Vector3 d, ref RaycastHit h, out float t, out Vector3 n)
        {
            var oc = o - center;
            float a = Vector3.Dot(d, d), b = Vector3.Dot(oc, d), c = Vector3.Dot(oc, oc) - radius * radius, disc = b * b - a * c;
            t = disc < 0 ? -1 : (-b - Mathf.Sqrt(disc)) / a;
            n = (oc + d * t).normalized;
            return t >= 0;
        }
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;
        // Front faces only (clockwise seen from the ray); barycentric texture coordinates from the uv sets.
        internal override bool LocalHit(Vector3 o, Vector3 d, ref RaycastHit h, out float t, out Vector3 n)
        {
            t = float.PositiveInfinity; n = Vector3.zero;
            if (sharedMesh == null) return false;
            var v = sharedMesh.vertices; var tri = sharedMesh.triangles;
            for (int i = 0; i + 2 < tri.Length; i += 3)
            {
                Vector3 a = v[tri[i]], e1 = v[tri[i + 1]] - a, e2 = v[tri[i + 2]] - a, fn = Vector3.Cross(e1, e2);
                if (Vector3.Dot(fn, d) >= 0) continue;
                var p = Vector3.Cross(d, e2);
                float det = Vector3.Dot(e1, p), inv = 1f / det;
                var s = o - a;
                float u = Vector3.Dot(s, p) * inv;
                if (u < 0 || u > 1) continue;
                var q = Vector3.Cross(s, e1);
                float w = Vector3.Dot(d, q) * inv, tt = Vector3.Dot(e2, q) * inv;
                if (w < 0 || u + w > 1 || tt < 0 || tt >= t) continue;
                t = tt; n = fn; h.triangle = i / 3;
                h.barycentric = new Vector3(1 - u - w, u, w);
            }
            if (float.IsPositiveInfinity(t)) return false;
            h.textureCoord = Interp(sharedMesh.uv, tri, h);
            h.textureCoord2 = Interp(sharedMesh.uv2, tri, h);
            return true;
        }
        static Vector2 Interp(Vector2[] uv, int[] tri, RaycastHit h)
        {
            int i = h.triangle * 3;
            if (uv.Length <= Mathf.Max(tri[i], Mathf.Max(tri[i + 1], tri[i + 2]))) return Vector2.zero;
            var b = h.barycentric;
            return uv[tri[i]] * b.x + uv[tri[i + 1]] * b.y + uv[tri[i + 2]] * b.z;
        }
    }

    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1 }

    [System.Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        /// <summary>
        /// Unity also defines the combined values FreezePosition, FreezeRotation and FreezeAll,
        /// which this enum lacks; the rotation flags have no effect here because nothing rotates.
        /// </summary>
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64
    }

    public class Rigidbody : Component
    {
        internal static readonly List<Rigidbody> all = new List<Rigidbody>();
        public Rigidbody() { all.Add(this); }
        public Vector3 velocity;
        public float mass = 1f;
        public bool useGravity = true;
        public RigidbodyConstraints constraints;
        [System.NonSerialized] Vector3 pendingAcceleration;

        // Impulse and velocity change act at once; force and acceleration on the next step.
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            switch (mode)
            {
                case ForceMode.Force: pendingAcceleration += force / mass; break;
                case ForceMode.Acceleration: pendingAcceleration += force; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                // Any other mode, such as Unity's VelocityChange (value 2, not declared in this
                // enum), adds the vector to velocity as it is, ignoring mass, which is what Unity
                // does for VelocityChange.
                default: velocity += force; break;
            }
            Freeze();
        }

        internal void Step(float dt)
        {
            velocity += (pendingAcceleration + (useGravity ? Physics.gravity : Vector3.zero)) * dt;
            pendingAcceleration = Vector3.zero;
            Freeze();
            transform.position += velocity * dt;
        }

        void Freeze()
        {
            if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) velocity.x = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) velocity.y = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) velocity.z = 0;
        }
    }
}
