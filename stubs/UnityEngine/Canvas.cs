// Stand-in for Unity's Canvas, CanvasGroup and CanvasRenderer: keep their values, draw nothing.
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }

    /// <summary>Holds the color and alpha a UI graphic would be drawn with.</summary>
    public class CanvasRenderer : Component
    {
        Color m_Color = Color.white;
        public int materialCount { get; private set; }

        public void SetAlpha(float alpha) => m_Color = new Color(m_Color.r, m_Color.g, m_Color.b, alpha);
        /// <summary>Drops the mesh and materials handed to it; the color stays.</summary>
        public void Clear() => materialCount = 0;
    }
}
