// Stand-in for Unity UI's Text: keeps its settings and measures plainly (each character half the font size
// wide, each line the font size high); draws nothing.
using System.Text.RegularExpressions;

namespace UnityEngine.UI
{
    public enum HorizontalWrapMode { Wrap, Overflow }
    public enum VerticalWrapMode { Truncate, Overflow }

    public class Text : MaskableGraphic
    {
        static readonly Regex Tags = new Regex("</?(b|i|size|color|material|quad)(=[^>]*)?>", RegexOptions.IgnoreCase);

        [SerializeField] protected string m_Text = "";
        [SerializeField] Font m_Font;
        [SerializeField] int m_FontSize = 14, m_MinSize = 10, m_MaxSize = 40;
        [SerializeField] FontStyle m_FontStyle;
        [SerializeField] TextAnchor m_Alignment;
        [SerializeField] float m_LineSpacing = 1f;
        [SerializeField] bool m_RichText = true, m_BestFit, m_AlignByGeometry;
        [SerializeField] HorizontalWrapMode m_HorizontalOverflow;
        [SerializeField] VerticalWrapMode m_VerticalOverflow;

        public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
        public Font font { get => m_Font; set => m_Font = value; }
        public int fontSize { get => m_FontSize; set => m_FontSize = value; }
        public FontStyle fontStyle { get => m_FontStyle; set => m_FontStyle = value; }
        public TextAnchor alignment { get => m_Alignment; set => m_Alignment = value; }
        public float lineSpacing { get => m_LineSpacing; set => m_LineSpacing = value; }
        public bool supportRichText { get => m_RichText; set => m_RichText = value; }
        public bool resizeTextForBestFit { get => m_BestFit; set => m_BestFit = value; }
        public int resizeTextMinSize { get => m_MinSize; set => m_MinSize = value; }
        public int resizeTextMaxSize { get => m_MaxSize; set => m_MaxSize = value; }
        public bool alignByGeometry { get => m_AlignByGeometry; set => m_AlignByGeometry = value; }
        public HorizontalWrapMode horizontalOverflow { get => m_HorizontalOverflow; set => m_HorizontalOverflow = value; }
        public VerticalWrapMode verticalOverflow { get => m_VerticalOverflow; set => m_VerticalOverflow = value; }
        public override Texture mainTexture => null;
        public float pixelsPerUnit => 1f;

        string[] Lines => (m_RichText ? Tags.Replace(m_Text, "") : m_Text).Split('\n');
        float CharWidth => m_FontSize * 0.5f;

        /// <summary>Width of the longest line, unwrapped.</summary>
        public virtual float preferredWidth
        {
            get { int longest = 0; foreach (var l in Lines) longest = Mathf.Max(longest, l.TrimEnd('\r').Length); return longest * CharWidth; }
        }

        /// <summary>Lines times font size (times line spacing), with lines wrapped at the rect's width when wrapping.</summary>
        public virtual float preferredHeight
        {
            get
            {
                var rt = rectTransform;
                float width = rt != null ? rt.rect.width : 0f;
                int lines = 0;
                foreach (var l in Lines)
                {
                    float w = l.TrimEnd('\r').Length * CharWidth;
                    lines += m_HorizontalOverflow == HorizontalWrapMode.Wrap && width > 0f && w > width ? Mathf.CeilToInt(w / width) : 1;
                }
                return lines * m_FontSize * m_LineSpacing;
            }
        }

        public float minWidth => 0f;
        public float minHeight => 0f;
        public float flexibleWidth => -1f;
        public float flexibleHeight => -1f;
    }
}
