// Stand-in for Unity's UnityEngine.CharacterController: a box (its capsule's bounds) that Move slides axis by axis
// against the boxes of solid colliders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class CharacterController : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public float skinWidth { get; set; } = 0.08f;
        public float slopeLimit { get; set; } = 45f;
        public float stepOffset { get; set; } = 0.3f;
        public float minMoveDistance { get; set; } = 0.001f;
        public bool detectCollisions { get; set; } = true;
        public bool enableOverlapRecovery { get; set; } = true;
        public bool isGrounded { get; private set; }
        public CollisionFlags collisionFlags { get; private set; }
        public Vector3 velocity { get; private set; }

        internal override Bounds WorldBox() => Capsule(transform, center, radius, height, 1);

        /// <summary>Moves by motion along x, then y, then z, each stopping at the first face of a solid collider in the way
        /// (stepping onto ledges up to stepOffset high when grounded); reports what it ran into.</summary>
        public CollisionFlags Move(Vector3 motion)
        {
            if (!live) return CollisionFlags.None;
            bool wasGrounded = isGrounded;
            var flags = CollisionFlags.None;
            var hits = new List<ControllerColliderHit>();
            Vector3 moved = Vector3.zero;
            if (motion.magnitude >= minMoveDistance)
            {
                var solids = new List<Collider>();
                var boxes = new List<Bounds>();
                foreach (var c in Physics.LiveColliders())
                {
                    if (c.isTrigger || c.transform.IsChildOf(transform) || !Physics.Collides(this, c)) continue;
                    if (c is CharacterController cc && !cc.detectCollisions) continue;
                    solids.Add(c);
                    boxes.Add(c.bounds);
                }
                Bounds box = WorldBox();
                for (int axis = 0; axis < 3; axis++)
                {
                    float d = motion[axis];
                    if (d == 0f) continue;
                    float step = Sweep(box, axis, d, boxes, out int hit);
                    if (hit >= 0 && axis != 1 && wasGrounded)
                    {
                        // A ledge no higher than stepOffset: climb onto it if there is room above.
                        float rise = boxes[hit].max.y - box.min.y + Physics.Eps;
                        if (rise > 2f * Physics.Eps && rise <= stepOffset + Physics.Eps && Sweep(box, 1, rise, boxes, out int roof) >= rise)
                        {
                            Bounds up = box;
                            up.center += new Vector3(0f, rise, 0f);
                            float upStep = Sweep(up, axis, d, boxes, out int upHit);
                            if (Math.Abs(upStep) > Math.Abs(step) + Physics.Eps) { box = up; moved.y += rise; step = upStep; hit = upHit; }
                        }
                    }
                    Vector3 delta = Vector3.zero;
                    delta[axis] = step;
                    box.center += delta;
                    moved[axis] += step;
                    if (hit < 0) continue;
                    flags |= axis != 1 ? CollisionFlags.Sides : d < 0f ? CollisionFlags.Below : CollisionFlags.Above;
                    var normal = Vector3.zero;
                    normal[axis] = d > 0f ? -1f : 1f;
                    hits.Add(new ControllerColliderHit
                    {
                        m_Controller = this, m_Collider = solids[hit], m_Normal = normal,
                        m_Point = boxes[hit].ClosestPoint(box.center - normal * box.extents[axis]),
                        m_MoveDirection = motion.normalized, m_MoveLength = motion.magnitude
                    });
                }
                transform.position += moved;
            }
            collisionFlags = flags;
            isGrounded = (flags & CollisionFlags.Below) != 0;
            velocity = Time.deltaTime > 0f ? moved / Time.deltaTime : Vector3.zero;
            foreach (var h in hits) gameObject.SendMessage("OnControllerColliderHit", h, SendMessageOptions.DontRequireReceiver);
            return flags;
        }

        // How far the box may go along axis toward d before a face of one of the boxes it overlaps on the other two axes;
        // hit is that box (-1 if none). Boxes it already overlaps along the axis don't stop it.
        static float Sweep(Bounds box, int axis, float d, List<Bounds> boxes, out int hit)
        {
            hit = -1;
            float allowed = d;
            Vector3 lo = box.min, hi = box.max;
            int a1 = (axis + 1) % 3, a2 = (axis + 2) % 3;
            for (int i = 0; i < boxes.Count; i++)
            {
                Vector3 blo = boxes[i].min, bhi = boxes[i].max;
                if (!(lo[a1] < bhi[a1] - Physics.Eps && hi[a1] > blo[a1] + Physics.Eps && lo[a2] < bhi[a2] - Physics.Eps && hi[a2] > blo[a2] + Physics.Eps)) continue;
                if (d > 0f && hi[axis] <= blo[axis] + Physics.Eps)
                {
                    float gap = Math.Max(0f, blo[axis] - hi[axis]);
                    if (gap <= allowed) { allowed = gap; hit = i; }
                }
                else if (d < 0f && lo[axis] >= bhi[axis] - Physics.Eps)
                {
                    float gap = Math.Min(0f, bhi[axis] - lo[axis]);
                    if (gap >= allowed) { allowed = gap; hit = i; }
                }
            }
            return allowed;
        }
    }
}
