// Stand-in for UnityEngine.Physics and its query results (RaycastHit, Collision, ContactPoint). Nothing is simulated:
// queries test the world bounds (Collider.bounds) of active enabled colliders whose layer is in the mask; a capsule
// cast sweeps spheres sampled along the capsule. Triggers and collisions are not detected: the host sends the messages.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
        /// <summary>
        /// Unity gives the Transform of the collider's attached Rigidbody when there is one; this
        /// stub always gives the collider's own Transform.
        /// </summary>
        public Transform transform => collider ? collider.transform : null;
        public Rigidbody rigidbody => collider ? collider.attachedRigidbody : null;
    }

    public struct ContactPoint
    {
        public Vector3 point, normal;
        public Collider thisCollider, otherCollider;
        public ContactPoint(Vector3 point, Vector3 normal, Collider thisCollider = null, Collider otherCollider = null)
        { this.point = point; this.normal = normal; this.thisCollider = thisCollider; this.otherCollider = otherCollider; }
    }

    public class Collision
    {
        GameObject go;
        Rigidbody rb;
        public Collider collider;
        public ContactPoint[] contacts = new ContactPoint[0];
        public Vector3 relativeVelocity;
        public Collision() { }
        public Collision(Collider other, params ContactPoint[] contacts) { collider = other; this.contacts = contacts; }
        public GameObject gameObject { get => go ?? (collider ? collider.gameObject : null); set => go = value; }
        public Transform transform => gameObject ? gameObject.transform : null;
        public Rigidbody rigidbody { get => rb ?? (collider ? collider.attachedRigidbody : null); set => rb = value; }
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 4, DefaultRaycastLayers = -5, AllLayers = -1;
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        internal static List<Collider> Live(int mask)
        {
            var r = new List<Collider>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
                if (c.enabled && (mask & (1 << c.gameObject.layer)) != 0) r.Add(c);
            return r;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
            Raycast(new Ray(origin, direction), out _, distance, layerMask);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
            Raycast(new Ray(origin, direction), out hitInfo, distance, layerMask);
        public static bool Raycast(Ray ray, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
            Raycast(ray, out _, distance, layerMask);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit[] all = RaycastAll(ray, distance, layerMask);
            hitInfo = default(RaycastHit);
            foreach (RaycastHit h in all) if (hitInfo.collider == null || h.distance < hitInfo.distance) hitInfo = h;
            return all.Length > 0;
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
            RaycastAll(new Ray(origin, direction), distance, layerMask);
        public static RaycastHit[] RaycastAll(Ray ray, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = new List<RaycastHit>();
            foreach (Collider c in Live(layerMask))
                if (c.bounds.IntersectRay(ray, out float d, out Vector3 n) && d >= 0f && d <= distance)
                    hits.Add(new RaycastHit { point = ray.GetPoint(d), normal = n, distance = d, collider = c });
            return hits.ToArray();
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers) =>
            Live(layerMask).FindAll(c => c.bounds.SqrDistance(position) <= radius * radius).ToArray();
        public static bool CheckSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers) =>
            OverlapSphere(position, radius, layerMask).Length > 0;

        public static bool CapsuleCast(Vector3 point1, Vector3 point2, float radius, Vector3 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
            CapsuleCast(point1, point2, radius, direction, out _, distance, layerMask);
        /// <summary>
        /// Unity's CapsuleCast does not detect colliders the capsule already overlaps at the start;
        /// this stub takes the nearest CapsuleCastAll hit, so such a collider is returned at
        /// distance 0.
        /// </summary>
        public static bool CapsuleCast(Vector3 point1, Vector3 point2, float radius, Vector3 direction, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit[] all = CapsuleCastAll(point1, point2, radius, direction, distance, layerMask);
            hitInfo = default(RaycastHit);
            foreach (RaycastHit h in all) if (hitInfo.collider == null || h.distance < hitInfo.distance) hitInfo = h;
            return all.Length > 0;
        }

        // Colliders already touching the capsule are reported at distance 0.
        public static RaycastHit[] CapsuleCastAll(Vector3 point1, Vector3 point2, float radius, Vector3 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = new List<RaycastHit>();
            Vector3 dir = direction.normalized;
            int n = Mathf.Clamp(Mathf.CeilToInt((point2 - point1).magnitude / Mathf.Max(radius, 0.01f)) + 1, 2, 64);
            foreach (Collider c in Live(layerMask))
            {
                Bounds b = c.bounds, grown = b;
                grown.Expand(radius * 2f);
                RaycastHit best = new RaycastHit { distance = float.PositiveInfinity };
                for (int i = 0; i < n; i++)
                {
                    Vector3 s = Vector3.Lerp(point1, point2, i / (float)(n - 1));
                    if (b.SqrDistance(s) <= radius * radius)
                    { best = new RaycastHit { point = b.ClosestPoint(s), normal = -dir, distance = 0f, collider = c }; break; }
                    if (grown.IntersectRay(new Ray(s, dir), out float d, out Vector3 nrm) && d >= 0f && d <= distance && d < best.distance)
                        best = new RaycastHit { point = b.ClosestPoint(s + dir * d), normal = nrm, distance = d, collider = c };
                }
                if (best.collider != null) hits.Add(best);
            }
            return hits.ToArray();
        }
    }
}
