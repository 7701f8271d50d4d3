// Stand-in for TextMesh Pro (TMPro): text components keep text, font and colour, measure plainly and draw nothing.
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        static readonly Regex RichTextTag = new Regex(@"<(/?[A-Za-z#][^<>]*)>");

        [SerializeField] protected string m_text = "";
        [SerializeField] protected TMP_FontAsset m_fontAsset;
        [SerializeField] protected Material m_sharedMaterial;
        [SerializeField] protected float m_fontSize = 36f;

        public virtual string text { get { return m_text; } set { m_text = value; } }

        /// <summary>Setting a font also takes its material, as TextMesh Pro does.</summary>
        public TMP_FontAsset font
        {
            get { return m_fontAsset; }
            set
            {
                m_fontAsset = value;
                if (value != null && value.material != null) m_sharedMaterial = value.material;
            }
        }

        public virtual Material fontSharedMaterial { get { return m_sharedMaterial; } set { m_sharedMaterial = value; } }
        public float fontSize { get { return m_fontSize; } set { m_fontSize = value; } }
        public virtual float preferredWidth { get { return GetPreferredValues().x; } }
        public virtual float preferredHeight { get { return GetPreferredValues().y; } }

        /// <summary>Size of the text without rich-text tags: the longest line's characters times fontSize * 0.5
        /// wide, the line count times fontSize high.</summary>
        public Vector2 GetPreferredValues()
        {
            if (string.IsNullOrEmpty(m_text)) return new Vector2(0f, 0f);
            string[] lines = RichTextTag.Replace(m_text, "").Split('\n');
            int longest = 0;
            foreach (string line in lines) longest = Mathf.Max(longest, line.TrimEnd('\r').Length);
            return new Vector2(longest * m_fontSize * 0.5f, lines.Length * m_fontSize);
        }
    }

    /// <summary>The UI (canvas) text component.</summary>
    public class TextMeshProUGUI : TMP_Text { }

    /// <summary>Font face metrics; LineHeight and PointSize are in the same units.</summary>
    [System.Serializable]
    public class FaceInfo
    {
        public float PointSize = 36f;
        public float LineHeight = 36f;
    }

    public class TMP_FontAsset : ScriptableObject
    {
        public FaceInfo fontInfo = new FaceInfo();
        public Material material;
    }
}
