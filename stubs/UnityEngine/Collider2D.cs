// Stand-in for Unity's 2D colliders: they keep their shape data; there is no 2D physics in the stand-in.
namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
    }

    public class EdgeCollider2D : Collider2D
    {
        Vector2[] m_Points = { new Vector2(-0.5f, 0f), new Vector2(0.5f, 0f) };
        public Vector2[] points { get => (Vector2[])m_Points.Clone(); set => m_Points = value != null && value.Length >= 2 ? (Vector2[])value.Clone() : m_Points; }
    }

    public class PolygonCollider2D : Collider2D
    {
        Vector2[][] m_Paths = { new[] { new Vector2(0f, 0.5f), new Vector2(-0.4755f, 0.1545f), new Vector2(-0.2939f, -0.4045f), new Vector2(0.2939f, -0.4045f), new Vector2(0.4755f, 0.1545f) } };

        /// <summary>The first path's points.</summary>
        public Vector2[] points { get => GetPath(0); set => SetPath(0, value); }
        public int pathCount
        {
            get => m_Paths.Length;
            set { var p = new Vector2[System.Math.Max(0, value)][]; for (int i = 0; i < p.Length; i++) p[i] = i < m_Paths.Length ? m_Paths[i] : new Vector2[0]; m_Paths = p; }
        }
        /// <summary>
        /// An index at or past pathCount gives an empty array here; Unity throws instead.
        /// </summary>
        public Vector2[] GetPath(int index) => index < m_Paths.Length ? (Vector2[])m_Paths[index].Clone() : new Vector2[0];
        public void SetPath(int index, Vector2[] points)
        {
            if (index >= m_Paths.Length) pathCount = index + 1;
            m_Paths[index] = points != null ? (Vector2[])points.Clone() : new Vector2[0];
        }
        public int GetTotalPointCount() { int n = 0; foreach (var p in m_Paths) n += p.Length; return n; }
    }
}
