// Stand-in for Unity's UnityEngine.Rigidbody: keeps its state and applies forces to its velocity; nothing is
// simulated, so a body comes to rest (sleeps) at the next physics step.

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        Vector3 m_Velocity, m_AngularVelocity;
        float m_Mass = 1f;
        bool m_Sleeping;

        public Vector3 velocity { get => m_Velocity; set { m_Velocity = value; WakeUp(); } }
        public Vector3 angularVelocity { get => m_AngularVelocity; set { m_AngularVelocity = Vector3.ClampMagnitude(value, maxAngularVelocity); WakeUp(); } }
        public bool isKinematic { get; set; }
        public float maxAngularVelocity { get; set; } = 7f;

        public void Sleep() { m_Sleeping = true; m_Velocity = Vector3.zero; m_AngularVelocity = Vector3.zero; }
        public bool IsSleeping() => m_Sleeping;
        public void WakeUp() { m_Sleeping = false; }
        // Nothing moves the body between steps, so whatever woke it has come to rest by the next one.
        internal void Settle() { if (!m_Sleeping) Sleep(); }

        // Change of velocity a force causes over one fixed step, by mode.
        Vector3 DeltaV(Vector3 f, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Force: return f * (Time.fixedDeltaTime / m_Mass);
                case ForceMode.Acceleration: return f * Time.fixedDeltaTime;
                case ForceMode.Impulse: return f / m_Mass;
                default: return f;
            }
        }
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) { if (!isKinematic) velocity = m_Velocity + DeltaV(force, mode); }
        /// <summary>Torque treated with a unit inertia tensor.</summary>
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { if (!isKinematic) angularVelocity = m_AngularVelocity + DeltaV(torque, mode); }
        public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force) => AddTorque(transform.TransformDirection(torque), mode);
    }
}
