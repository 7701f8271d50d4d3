// Stand-in for Unity's UnityEngine.Rigidbody: keeps its state and applies forces to its velocity; nothing is
// simulated, so a body comes to rest (sleeps) at the next physics step.
using System;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezePosition = 14,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezeRotation = 112, FreezeAll = 126
    }
    public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }
    public enum CollisionDetectionMode { Discrete, Continuous, ContinuousDynamic, ContinuousSpeculative }

    public class Rigidbody : Component
    {
        Vector3 m_Velocity, m_AngularVelocity;
        float m_Mass = 1f;
        bool m_Sleeping;

        public Vector3 velocity { get => m_Velocity; set { m_Velocity = value; WakeUp(); } }
        public Vector3 angularVelocity { get => m_AngularVelocity; set { m_AngularVelocity = Vector3.ClampMagnitude(value, maxAngularVelocity); WakeUp(); } }
        public float mass { get => m_Mass; set => m_Mass = Math.Max(value, 1e-7f); }
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public bool detectCollisions { get; set; } = true;
        public bool freezeRotation
        {
            get => (constraints & RigidbodyConstraints.FreezeRotation) == RigidbodyConstraints.FreezeRotation;
            set => constraints = value ? constraints | RigidbodyConstraints.FreezeRotation : constraints & ~RigidbodyConstraints.FreezeRotation;
        }
        public RigidbodyConstraints constraints { get; set; }
        public RigidbodyInterpolation interpolation { get; set; }
        public CollisionDetectionMode collisionDetectionMode { get; set; }
        public float maxAngularVelocity { get; set; } = 7f;
        public float maxDepenetrationVelocity { get; set; } = 1e32f;
        public float sleepThreshold { get; set; } = 0.005f;
        public Vector3 centerOfMass { get; set; }
        public Vector3 worldCenterOfMass => transform.TransformPoint(centerOfMass);
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }

        public void MovePosition(Vector3 position) { transform.position = position; }
        public void MoveRotation(Quaternion rot) { transform.rotation = rot; }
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
        public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force) => AddForce(new Vector3(x, y, z), mode);
        public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) => AddForce(transform.TransformDirection(force), mode);
        public void AddRelativeForce(float x, float y, float z, ForceMode mode = ForceMode.Force) => AddRelativeForce(new Vector3(x, y, z), mode);
        /// <summary>Torque treated with a unit inertia tensor.</summary>
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { if (!isKinematic) angularVelocity = m_AngularVelocity + DeltaV(torque, mode); }
        public void AddTorque(float x, float y, float z, ForceMode mode = ForceMode.Force) => AddTorque(new Vector3(x, y, z), mode);
        public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force) => AddTorque(transform.TransformDirection(torque), mode);
        public void AddRelativeTorque(float x, float y, float z, ForceMode mode = ForceMode.Force) => AddRelativeTorque(new Vector3(x, y, z), mode);
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
        {
            AddForce(force, mode);
            AddTorque(Vector3.Cross(position - worldCenterOfMass, force), mode);
        }
        /// <summary>A force away from explosionPosition that falls off linearly to zero at explosionRadius (0: no falloff).</summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
        {
            Vector3 from = explosionPosition - Vector3.up * upwardsModifier;
            Vector3 d = worldCenterOfMass - from;
            float dist = d.magnitude;
            if (explosionRadius > 0f && dist > explosionRadius) return;
            float k = explosionRadius > 0f ? 1f - dist / explosionRadius : 1f;
            AddForce((dist > 0f ? d / dist : Vector3.up) * (explosionForce * k), mode);
        }
        public Vector3 GetPointVelocity(Vector3 worldPoint) => m_Velocity + Vector3.Cross(m_AngularVelocity, worldPoint - worldCenterOfMass);
    }
}
