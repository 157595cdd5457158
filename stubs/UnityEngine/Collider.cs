// Stand-in for UnityEngine.Collider and its shapes. A collider only has world bounds for the physics queries;
// nothing collides (the host sends trigger and collision messages).
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent) { Rigidbody rb = t.GetComponent<Rigidbody>(); if (rb) return rb; }
                return null;
            }
        }

        /// <summary>
        /// This box ignores enabled and whether the object is active, while Unity returns an empty
        /// box for a disabled collider or an inactive object.
        /// </summary>
        public Bounds bounds => WorldBounds();
        public Vector3 ClosestPointOnBounds(Vector3 position) => bounds.ClosestPoint(position);
        internal virtual Bounds WorldBounds() => Box(transform, Vector3.zero, Vector3.one);

        // World AABB of a local box (center, size) under the transform's position, rotation and scale.
        internal static Bounds Box(Transform t, Vector3 center, Vector3 size)
        {
            Bounds b = new Bounds(t.TransformPoint(center), Vector3.zero);
            Vector3 h = size * 0.5f;
            for (int i = 0; i < 8; i++)
                b.Encapsulate(t.TransformPoint(center + new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z)));
            return b;
        }
        internal static float MaxAbs(float a, float b) => Mathf.Max(Mathf.Abs(a), Mathf.Abs(b));
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero, size = Vector3.one;
        internal override Bounds WorldBounds() => Box(transform, center, size);
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        internal override Bounds WorldBounds()
        {
            Vector3 s = transform.lossyScale;
            float r = radius * MaxAbs(MaxAbs(s.x, s.y), s.z);
            return new Bounds(transform.TransformPoint(center), new Vector3(r, r, r) * 2f);
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f, height = 2f;
        public int direction = 1;
        internal override Bounds WorldBounds()
        {
            Vector3 s = transform.lossyScale, axis = Vector3.zero;
            axis[direction] = 1f;
            float r = radius * MaxAbs(s[(direction + 1) % 3], s[(direction + 2) % 3]);
            Vector3 half = axis * Mathf.Max(0f, height * 0.5f - radius);
            Bounds b = new Bounds(transform.TransformPoint(center - half), Vector3.one * 2f * r);
            b.Encapsulate(new Bounds(transform.TransformPoint(center + half), Vector3.one * 2f * r));
            return b;
        }
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;
        public bool convex;
        internal override Bounds WorldBounds() =>
            sharedMesh != null ? Box(transform, sharedMesh.bounds.center, sharedMesh.bounds.size) : base.WorldBounds();
    }
}
