// Stand-in for UnityEngine.Rigidbody: keeps its state; at each fixed step a non-kinematic awake body takes gravity
// (when useGravity) and drag into its velocity and moves its transform by it. Nothing collides.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        Vector3 m_Velocity;
        bool sleeping;
        public Vector3 angularVelocity;
        public bool isKinematic, useGravity = true, detectCollisions = true, freezeRotation;
        public float mass = 1f, drag, angularDrag = 0.05f;
        public Vector3 centerOfMass;

        public Vector3 velocity { get => m_Velocity; set { m_Velocity = value; sleeping = false; } }
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
        public Vector3 worldCenterOfMass => transform.TransformPoint(centerOfMass);

        /// <summary>
        /// The transform moves at once in this stub, unlike Unity, where MovePosition moves the
        /// body during the next physics step.
        /// </summary>
        public void MovePosition(Vector3 p) { transform.position = p; }
        public void MoveRotation(Quaternion r) { transform.rotation = r; }
        public bool IsSleeping() => sleeping;
        public void Sleep() { sleeping = true; m_Velocity = Vector3.zero; angularVelocity = Vector3.zero; }
        public void WakeUp() { sleeping = false; }

        public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force) => AddForce(new Vector3(x, y, z), mode);
        /// <summary>
        /// The change goes into velocity at once in this stub, unlike Unity, which applies added
        /// forces at the next physics step.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            float dt = Time.fixedDeltaTime;
            switch (mode)
            {
                case ForceMode.Force: velocity += force / mass * dt; break;
                case ForceMode.Acceleration: velocity += force * dt; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                default: velocity += force; break;
            }
        }

        internal override void EngineFixedStep(float dt)
        {
            if (isKinematic || sleeping) return;
            if (useGravity) m_Velocity += Physics.gravity * dt;
            m_Velocity *= Mathf.Clamp01(1f - drag * dt);
            transform.position += m_Velocity * dt;
            if (!freezeRotation && angularVelocity.sqrMagnitude > 0f)
                transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
        }
    }
}
