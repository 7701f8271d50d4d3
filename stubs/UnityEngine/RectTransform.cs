// Stand-in for Unity's RectTransform: anchors, pivot and size kept as Unity defines them, with the rect and
// anchoredPosition computed from them and the local position; no layout system runs.
namespace UnityEngine
{
    public class RectTransform : Transform
    {
        Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f), m_AnchorMax = new Vector2(0.5f, 0.5f);
        Vector2 m_Pivot = new Vector2(0.5f, 0.5f), m_SizeDelta = new Vector2(100f, 100f);

        /// <summary>The parent's rect in its local space; zero-sized at the origin when the parent is no RectTransform.</summary>
        Rect ParentRect => parent is RectTransform p ? p.rect : new Rect(0f, 0f, 0f, 0f);

        /// <summary>Where anchoredPosition is measured from, in the parent's local space.</summary>
        Vector2 AnchorReference
        {
            get
            {
                Rect pr = ParentRect;
                return new Vector2(pr.x + Mathf.Lerp(m_AnchorMin.x, m_AnchorMax.x, m_Pivot.x) * pr.width,
                                   pr.y + Mathf.Lerp(m_AnchorMin.y, m_AnchorMax.y, m_Pivot.y) * pr.height);
            }
        }

        public Vector2 anchoredPosition
        {
            get { Vector3 lp = localPosition; Vector2 r = AnchorReference; return new Vector2(lp.x - r.x, lp.y - r.y); }
            set { Vector2 r = AnchorReference; localPosition = new Vector3(r.x + value.x, r.y + value.y, localPosition.z); }
        }

        // Changing anchors, pivot or size keeps anchoredPosition, as in Unity.
        void Keep(System.Action change) { Vector2 ap = anchoredPosition; change(); anchoredPosition = ap; }
        public Vector2 anchorMin { get => m_AnchorMin; set => Keep(() => m_AnchorMin = value); }
        public Vector2 anchorMax { get => m_AnchorMax; set => Keep(() => m_AnchorMax = value); }
        public Vector2 sizeDelta { get => m_SizeDelta; set => m_SizeDelta = value; }

        /// <summary>The rect in local space: its size is the anchors' span of the parent plus sizeDelta, placed around the pivot.</summary>
        public Rect rect
        {
            get
            {
                Rect pr = ParentRect;
                float w = pr.width * (m_AnchorMax.x - m_AnchorMin.x) + m_SizeDelta.x;
                float h = pr.height * (m_AnchorMax.y - m_AnchorMin.y) + m_SizeDelta.y;
                return new Rect(-m_Pivot.x * w, -m_Pivot.y * h, w, h);
            }
        }

        public Vector2 offsetMin
        {
            get { Vector2 a = anchoredPosition; return new Vector2(a.x - m_SizeDelta.x * m_Pivot.x, a.y - m_SizeDelta.y * m_Pivot.y); }
            set
            {
                Vector2 o = offsetMin, d = new Vector2(value.x - o.x, value.y - o.y), a = anchoredPosition;
                m_SizeDelta = new Vector2(m_SizeDelta.x - d.x, m_SizeDelta.y - d.y);
                anchoredPosition = new Vector2(a.x + d.x * (1f - m_Pivot.x), a.y + d.y * (1f - m_Pivot.y));
            }
        }
    }
}
