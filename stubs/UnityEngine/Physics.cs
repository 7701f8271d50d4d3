// Stand-in for Unity's UnityEngine.Physics: queries and trigger events over colliders taken as world-space
// axis-aligned boxes (see Collider.bounds); no rigid-body simulation.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum QueryTriggerInteraction { UseGlobal = 0, Ignore = 1, Collide = 2 }
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
    [Flags] public enum CollisionFlags { None = 0, Sides = 1, CollidedSides = 1, Above = 2, CollidedAbove = 2, Below = 4, CollidedBelow = 4 }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;
        /// <summary>Boxes closer than this count as touching, not overlapping.</summary>
        internal const float Eps = 1e-4f;

        static readonly Vector3 s_DefaultGravity = new Vector3(0f, -9.81f, 0f);
        public static Vector3 gravity { get; set; } = s_DefaultGravity;
        public static bool queriesHitTriggers { get; set; } = true;

        static readonly int[] s_IgnoredLayers = new int[32]; // bit j of [i]: layers i and j don't collide
        static readonly HashSet<long> s_IgnoredPairs = new HashSet<long>();
        static Dictionary<long, KeyValuePair<Collider, Collider>> s_Touching = new Dictionary<long, KeyValuePair<Collider, Collider>>();

        /// <summary>Forgets trigger contacts and ignore settings and restores the defaults (for Engine.Reset).</summary>
        internal static void Reset()
        {
            Array.Clear(s_IgnoredLayers, 0, 32);
            s_IgnoredPairs.Clear();
            s_Touching.Clear();
            gravity = s_DefaultGravity;
            queriesHitTriggers = true;
        }

        // ---- collision filtering ----
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
        {
            if (layer1 < 0 || layer1 > 31 || layer2 < 0 || layer2 > 31) throw new ArgumentException("layer numbers must be between 0 and 31");
            if (ignore) { s_IgnoredLayers[layer1] |= 1 << layer2; s_IgnoredLayers[layer2] |= 1 << layer1; }
            else { s_IgnoredLayers[layer1] &= ~(1 << layer2); s_IgnoredLayers[layer2] &= ~(1 << layer1); }
        }
        public static bool GetIgnoreLayerCollision(int layer1, int layer2) => (s_IgnoredLayers[layer1] & (1 << layer2)) != 0;
        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore)
        {
            if (collider1 == null || collider2 == null) return;
            if (ignore) s_IgnoredPairs.Add(PairKey(collider1, collider2)); else s_IgnoredPairs.Remove(PairKey(collider1, collider2));
        }

        static long PairKey(Collider a, Collider b)
        {
            int i = a.GetInstanceID(), j = b.GetInstanceID();
            if (i > j) { int t = i; i = j; j = t; }
            return ((long)i << 32) | (uint)j;
        }
        /// <summary>Whether the two may touch: their layers collide and the pair isn't ignored.</summary>
        internal static bool Collides(Collider a, Collider b)
            => !GetIgnoreLayerCollision(a.gameObject.layer, b.gameObject.layer) && !s_IgnoredPairs.Contains(PairKey(a, b));

        /// <summary>Enabled colliders on active objects, in scene order.</summary>
        internal static List<Collider> LiveColliders()
        {
            var list = new List<Collider>();
            foreach (var c in Object.FindObjectsOfType<Collider>()) if (c.live) list.Add(c);
            return list;
        }
        static List<Collider> Candidates(int layerMask, QueryTriggerInteraction qti)
        {
            bool triggers = qti == QueryTriggerInteraction.Collide || (qti == QueryTriggerInteraction.UseGlobal && queriesHitTriggers);
            var list = LiveColliders();
            list.RemoveAll(c => (layerMask & (1 << c.gameObject.layer)) == 0 || (c.isTrigger && !triggers));
            return list;
        }

        // ---- box geometry ----
        /// <summary>Overlap by more than Eps on every axis (touching faces don't count).</summary>
        internal static bool Overlaps(Bounds a, Bounds b)
        {
            Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
            return amin.x < bmax.x - Eps && amax.x > bmin.x + Eps && amin.y < bmax.y - Eps && amax.y > bmin.y + Eps
                && amin.z < bmax.z - Eps && amax.z > bmin.z + Eps;
        }
        // Slab method: where the line origin + t*dir enters the box (t may be negative if the origin is inside) and through which axis.
        static bool Slab(Bounds b, Vector3 o, Vector3 d, out float tEnter, out int axis)
        {
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            Vector3 lo = b.min, hi = b.max;
            tEnter = 0f; axis = -1;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-12f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) return false;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
                if (t1 > tmin) { tmin = t1; axis = i; }
                if (t2 < tmax) tmax = t2;
            }
            if (tmax < tmin || tmax < 0f || axis < 0) return false;
            tEnter = tmin;
            return true;
        }
        static Vector3 FaceNormal(int axis, Vector3 dir)
        {
            var n = Vector3.zero;
            n[axis] = dir[axis] > 0f ? -1f : 1f;
            return n;
        }
        /// <summary>Ray against one box; a ray starting inside the box doesn't hit it (as in Unity).</summary>
        internal static bool RayBox(Collider c, Bounds b, Vector3 origin, Vector3 direction, float maxDistance, out RaycastHit hit)
        {
            hit = default;
            Vector3 d = direction.normalized;
            if (d == Vector3.zero || !Slab(b, origin, d, out float t, out int axis) || t < 0f || t > maxDistance) return false;
            hit = new RaycastHit { m_Collider = c, point = origin + d * t, normal = FaceNormal(axis, d), distance = t };
            return true;
        }
        static Vector3 OrientedExtents(Vector3 halfExtents, Quaternion orientation)
        {
            if (orientation == Quaternion.identity) return new Vector3(Math.Abs(halfExtents.x), Math.Abs(halfExtents.y), Math.Abs(halfExtents.z));
            Vector3 e = Vector3.zero;
            for (int i = 0; i < 3; i++)
            {
                var axis = Vector3.zero;
                axis[i] = halfExtents[i];
                Vector3 r = orientation * axis;
                e += new Vector3(Math.Abs(r.x), Math.Abs(r.y), Math.Abs(r.z));
            }
            return e;
        }

        // ---- raycasts ----
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            hitInfo = default;
            bool any = false;
            foreach (var c in Candidates(layerMask, queryTriggerInteraction))
                if (RayBox(c, c.bounds, origin, direction, maxDistance, out RaycastHit h) && (!any || h.distance < hitInfo.distance)) { hitInfo = h; any = true; }
            return any;
        }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);

        /// <summary>Every collider the ray enters within maxDistance, in no particular order.</summary>
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            var hits = new List<RaycastHit>();
            foreach (var c in Candidates(layerMask, queryTriggerInteraction))
                if (RayBox(c, c.bounds, origin, direction, maxDistance, out RaycastHit h)) hits.Add(h);
            return hits.ToArray();
        }

        // ---- box casts: the moving box against each collider box grown by its extents (Minkowski sum) ----
        static List<RaycastHit> BoxCastHits(Vector3 center, Vector3 halfExtents, Vector3 direction, Quaternion orientation, float maxDistance, int layerMask, QueryTriggerInteraction qti, bool includeStartOverlaps)
        {
            var hits = new List<RaycastHit>();
            Vector3 d = direction.normalized, ext = OrientedExtents(halfExtents, orientation);
            if (d == Vector3.zero) return hits;
            var start = new Bounds(center, ext * 2f);
            foreach (var c in Candidates(layerMask, qti))
            {
                Bounds b = c.bounds;
                if (Overlaps(start, b))
                {
                    if (includeStartOverlaps) hits.Add(new RaycastHit { m_Collider = c, point = Vector3.zero, normal = -d, distance = 0f });
                    continue;
                }
                var grown = new Bounds(b.center, b.size + ext * 2f);
                if (!Slab(grown, center, d, out float t, out int axis) || t > maxDistance || t < -Eps) continue;
                t = Math.Max(t, 0f);
                hits.Add(new RaycastHit { m_Collider = c, point = b.ClosestPoint(center + d * t), normal = FaceNormal(axis, d), distance = t });
            }
            return hits;
        }
        /// <summary>The nearest collider the box meets along its path; colliders it overlaps at the start are not reported.</summary>
        public static bool BoxCast(Vector3 center, Vector3 halfExtents, Vector3 direction, out RaycastHit hitInfo, Quaternion orientation, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            hitInfo = default;
            bool any = false;
            foreach (var h in BoxCastHits(center, halfExtents, direction, orientation, maxDistance, layerMask, queryTriggerInteraction, false))
                if (!any || h.distance < hitInfo.distance) { hitInfo = h; any = true; }
            return any;
        }
        /// <summary>Every collider met along the path, in no particular order; those overlapped at the start come with distance 0 and point zero.</summary>
        public static RaycastHit[] BoxCastAll(Vector3 center, Vector3 halfExtents, Vector3 direction, Quaternion orientation, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => BoxCastHits(center, halfExtents, direction, orientation, maxDistance, layerMask, queryTriggerInteraction, true).ToArray();

        // ---- overlaps ----
        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask = AllLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            var box = new Bounds(center, OrientedExtents(halfExtents, orientation) * 2f);
            var list = Candidates(layerMask, queryTriggerInteraction);
            list.RemoveAll(c => !Overlaps(box, c.bounds));
            return list.ToArray();
        }

        // ---- trigger events, once per fixed step ----
        /// <summary>
        /// Called by the player loop after each FixedUpdate: sends OnTriggerEnter / OnTriggerStay / OnTriggerExit(Collider other)
        /// for every overlapping pair where at least one side is a trigger and one has a Rigidbody or is a
        /// CharacterController, and lets rigid bodies come to rest.
        /// </summary>
        internal static void ProcessTriggers()
        {
            foreach (var rb in Object.FindObjectsOfType<Rigidbody>()) rb.Settle();

            var cols = LiveColliders();
            var boxes = new Bounds[cols.Count];
            for (int i = 0; i < cols.Count; i++) boxes[i] = cols[i].bounds;
            var now = new Dictionary<long, KeyValuePair<Collider, Collider>>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider a = cols[i], b = cols[j];
                    if (!a.isTrigger && !b.isTrigger) continue;
                    if (a.gameObject == b.gameObject || !Collides(a, b) || !Overlaps(boxes[i], boxes[j])) continue;
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if (ra != null && ra == rb) continue; // parts of one body
                    if (ra == null && rb == null && !(a is CharacterController) && !(b is CharacterController)) continue; // as in Unity, one side needs a body
                    now[PairKey(a, b)] = new KeyValuePair<Collider, Collider>(a, b);
                }
            var before = s_Touching;
            s_Touching = now;
            foreach (var p in before)
                if (!now.ContainsKey(p.Key)) SendPair("OnTriggerExit", p.Value.Key, p.Value.Value);
            foreach (var p in now)
                SendPair(before.ContainsKey(p.Key) ? "OnTriggerStay" : "OnTriggerEnter", p.Value.Key, p.Value.Value);
        }
        static void SendPair(string message, Collider a, Collider b)
        {
            Send(message, a, b);
            Send(message, b, a);
        }
        // To the collider's object, and to its rigid body's object when that is another (a parent).
        static void Send(string message, Collider self, Collider other)
        {
            GameObject go = self.gameObject;
            if (ReferenceEquals(go, null) || go.destroyed) return;
            go.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
            Rigidbody rb = self.destroyed ? null : self.attachedRigidbody;
            if (rb != null && rb.gameObject != go) rb.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
        }
    }
}
