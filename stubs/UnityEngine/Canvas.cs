// Stand-in for Unity's Canvas, CanvasGroup and CanvasRenderer: keep their values, draw nothing.
namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
        public float planeDistance { get; set; } = 100f;
        public float scaleFactor { get; set; } = 1f;
        public float referencePixelsPerUnit { get; set; } = 100f;
        public bool pixelPerfect { get; set; }
        public bool overrideSorting { get; set; }
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public bool isRootCanvas => rootCanvas == this;
        /// <summary>The topmost canvas among this one and its parents.</summary>
        public Canvas rootCanvas
        {
            get
            {
                Canvas root = this;
                for (var t = transform.parent; t != null; t = t.parent)
                {
                    var c = t.GetComponent<Canvas>();
                    if (c != null) root = c;
                }
                return root;
            }
        }
        public static void ForceUpdateCanvases() { }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
    }

    /// <summary>Holds the color and alpha a UI graphic would be drawn with.</summary>
    public class CanvasRenderer : Component
    {
        Color m_Color = Color.white;
        public bool cull { get; set; }
        public bool cullTransparentMesh { get; set; }
        public bool hasMoved => false;
        public int materialCount { get; private set; }
        public int absoluteDepth => -1;

        public void SetColor(Color color) => m_Color = color;
        public Color GetColor() => m_Color;
        public void SetAlpha(float alpha) => m_Color = new Color(m_Color.r, m_Color.g, m_Color.b, alpha);
        public float GetAlpha() => m_Color.a;
        /// <summary>Drops the mesh and materials handed to it; the color stays.</summary>
        public void Clear() => materialCount = 0;
        public void SetMaterial(Material material, Texture texture) => materialCount = 1;
        public void SetTexture(Texture texture) { }
    }
}
