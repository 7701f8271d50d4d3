// Stand-in for Unity's 3D colliders: each is an axis-aligned box in world space that Physics tests against.
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        bool m_Enabled = true;

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public bool isTrigger { get; set; }
        public Rigidbody attachedRigidbody => gameObject != null ? gameObject.GetComponentInParent<Rigidbody>() : null;
        /// <summary>The collider's world box: its local shape scaled by lossyScale around TransformPoint(center), rotation ignored.</summary>
        public Bounds bounds => transform != null ? WorldBox() : default;

        internal bool live => !destroyed && m_Enabled && gameObject != null && !gameObject.destroyed && gameObject.activeInHierarchy;
        internal virtual Bounds WorldBox() => new Bounds(transform.position, Vector3.zero);
        internal static Bounds Box(Transform t, Vector3 center, Vector3 size)
        {
            Vector3 s = Vector3.Scale(size, t.lossyScale);
            return new Bounds(t.TransformPoint(center), new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
        }
        // A capsule along Y (or the given axis) as its enclosing box.
        internal static Bounds Capsule(Transform t, Vector3 center, float radius, float height, int direction)
        {
            var size = new Vector3(radius * 2f, radius * 2f, radius * 2f);
            size[direction] = Math.Max(height, radius * 2f);
            return Box(t, center, size);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public Vector3 size { get; set; } = Vector3.one;
        internal override Bounds WorldBox() => Box(transform, center, size);
    }

    /// <summary>What CharacterController.Move reports to OnControllerColliderHit for each collider it ran into.</summary>
    public class ControllerColliderHit
    {
        internal CharacterController m_Controller;
        internal Collider m_Collider;
        internal Vector3 m_Point, m_Normal, m_MoveDirection;
        internal float m_MoveLength;

        public GameObject gameObject => m_Collider != null ? m_Collider.gameObject : null;
    }
}
