// Stand-in for Unity UI's Image and RawImage: keep sprite, fill and texture settings, draw nothing.
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }

        [SerializeField] Sprite m_Sprite;
        [SerializeField] Type m_Type;
        [SerializeField] FillMethod m_FillMethod = FillMethod.Radial360;
        [SerializeField] float m_FillAmount = 1f;
        [SerializeField] bool m_PreserveAspect, m_FillCenter = true, m_FillClockwise = true;
        [SerializeField] int m_FillOrigin;
        Sprite m_OverrideSprite;

        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public Sprite overrideSprite { get => m_OverrideSprite != null ? m_OverrideSprite : m_Sprite; set => m_OverrideSprite = value; }
        public Type type { get => m_Type; set => m_Type = value; }
        public FillMethod fillMethod { get => m_FillMethod; set => m_FillMethod = value; }
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
        public bool fillCenter { get => m_FillCenter; set => m_FillCenter = value; }
        public bool fillClockwise { get => m_FillClockwise; set => m_FillClockwise = value; }
        public int fillOrigin { get => m_FillOrigin; set => m_FillOrigin = value; }
        public bool preserveAspect { get => m_PreserveAspect; set => m_PreserveAspect = value; }
        public float alphaHitTestMinimumThreshold { get; set; }
        public override Texture mainTexture => overrideSprite != null ? overrideSprite.texture : null;

        /// <summary>Sprite pixels per canvas reference pixel.</summary>
        public float pixelsPerUnit
        {
            get
            {
                float spritePpu = overrideSprite != null ? overrideSprite.pixelsPerUnit : 100f;
                var c = canvas;
                return spritePpu / (c != null ? c.referencePixelsPerUnit : 100f);
            }
        }

        public float preferredWidth => overrideSprite != null ? overrideSprite.rect.width / pixelsPerUnit : 0f;
        public float preferredHeight => overrideSprite != null ? overrideSprite.rect.height / pixelsPerUnit : 0f;

        /// <summary>Sizes the rect to the sprite's pixel size.</summary>
        public void SetNativeSize()
        {
            var rt = rectTransform;
            if (overrideSprite == null || rt == null) return;
            rt.anchorMax = rt.anchorMin;
            rt.sizeDelta = new Vector2(preferredWidth, preferredHeight);
        }
    }

    public class RawImage : MaskableGraphic
    {
        [SerializeField] Texture m_Texture;
        [SerializeField] Rect m_UVRect = new Rect(0f, 0f, 1f, 1f);
        public Texture texture { get => m_Texture; set => m_Texture = value; }
        public Rect uvRect { get => m_UVRect; set => m_UVRect = value; }
        public override Texture mainTexture => m_Texture;

        public void SetNativeSize()
        {
            var rt = rectTransform;
            if (m_Texture == null || rt == null) return;
            rt.anchorMax = rt.anchorMin;
            rt.sizeDelta = new Vector2(m_Texture.width * m_UVRect.width, m_Texture.height * m_UVRect.height);
        }
    }
}
