// Stand-in for Unity UI's Text: keeps its settings and measures plainly (each character half the font size
// wide, each line the font size high); draws nothing.
using System.Text.RegularExpressions;

namespace UnityEngine.UI
{
    public enum HorizontalWrapMode { Wrap, Overflow }

    public class Text : MaskableGraphic
    {
        static readonly Regex Tags = new Regex("</?(b|i|size|color|material|quad)(=[^>]*)?>", RegexOptions.IgnoreCase);

        [SerializeField] protected string m_Text = "";
        [SerializeField] Font m_Font;
        [SerializeField] int m_FontSize = 14, m_MinSize = 10, m_MaxSize = 40;
        [SerializeField] TextAnchor m_Alignment;
        [SerializeField] float m_LineSpacing = 1f;
        [SerializeField] bool m_RichText = true;
        [SerializeField] HorizontalWrapMode m_HorizontalOverflow;

        public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
        public Font font { get => m_Font; set => m_Font = value; }
        public int fontSize { get => m_FontSize; set => m_FontSize = value; }
        public TextAnchor alignment { get => m_Alignment; set => m_Alignment = value; }
        public int resizeTextMinSize { get => m_MinSize; set => m_MinSize = value; }
        public int resizeTextMaxSize { get => m_MaxSize; set => m_MaxSize = value; }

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
    }
}
