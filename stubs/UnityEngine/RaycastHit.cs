// Stand-in for Unity's UnityEngine.RaycastHit: the result of a physics query against the stand-in's boxes.
namespace UnityEngine
{
    public struct RaycastHit
    {
        internal Collider m_Collider;
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider => m_Collider;
        public Transform transform => m_Collider != null ? m_Collider.transform : null;
    }
}
