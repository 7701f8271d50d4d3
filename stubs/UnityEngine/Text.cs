// Stand-in for Unity's text and immediate-mode types (Font, TextMesh, TextAsset, GUI, Gizmos): keep values; glyphs are measured plainly, nothing is drawn.

namespace UnityEngine
{
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum TextAlignment { Left, Center, Right }

    public struct CharacterInfo
    {
        public int index;
        public int size;
        public FontStyle style;
        public int advance { get; set; }
        public int glyphWidth { get; set; }
        public int glyphHeight { get; set; }
        public int bearing { get; set; }
        public int minX { get; set; }
        public int maxX { get; set; }
        public int minY { get; set; }
        public int maxY { get; set; }
    }

    /// <summary>Every glyph is half the font size wide and the font size high.</summary>
    public class Font : Object
    {
        public int fontSize { get; set; } = 16;
        public bool dynamic => true;
        public int lineHeight => fontSize;
        public string[] fontNames { get; set; } = new string[0];

        public Font() { }
        public Font(string name) { this.name = name; }

        public static Font CreateDynamicFontFromOSFont(string fontname, int size) => new Font(fontname) { fontSize = size };

        public void RequestCharactersInTexture(string characters, int size = 0, FontStyle style = FontStyle.Normal) { }
        public bool HasCharacter(char c) => true;

        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size = 0, FontStyle style = FontStyle.Normal)
        {
            if (size <= 0) size = fontSize;
            int w = Mathf.RoundToInt(size * 0.5f);
            info = new CharacterInfo
            {
                index = ch, size = size, style = style, advance = w, glyphWidth = w, glyphHeight = size,
                minX = 0, maxX = w, minY = 0, maxY = size
            };
            return true;
        }
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Font font { get; set; }
        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
        public float characterSize { get; set; } = 1f;
        public float lineSpacing { get; set; } = 1f;
        public float tabSize { get; set; } = 4f;
        public float offsetZ { get; set; }
        public bool richText { get; set; } = true;
        public TextAnchor anchor { get; set; }
        public TextAlignment alignment { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;
        public TextAsset() : this("") { }
        public TextAsset(string text) { m_Bytes = System.Text.Encoding.UTF8.GetBytes(text ?? ""); }
        public string text => System.Text.Encoding.UTF8.GetString(m_Bytes);
        public byte[] bytes => (byte[])m_Bytes.Clone();
        public override string ToString() => text;
    }

    public class GUIContent
    {
        public string text = "";
        public Texture image;
        public string tooltip = "";
        public GUIContent() { }
        public GUIContent(string text) { this.text = text; }
        public static GUIContent none => new GUIContent();
    }

    public class GUIStyleState
    {
        public Color textColor = Color.black;
        public Texture2D background;
    }

    public class GUIStyle
    {
        public string name = "";
        public Font font;
        public int fontSize;
        public FontStyle fontStyle;
        public TextAnchor alignment;
        public bool wordWrap, richText = true;
        public GUIStyleState normal = new GUIStyleState();
        public GUIStyle() { }
        public GUIStyle(GUIStyle other)
        {
            if (other == null) return;
            name = other.name; font = other.font; fontSize = other.fontSize; fontStyle = other.fontStyle; alignment = other.alignment;
            wordWrap = other.wordWrap; richText = other.richText; normal = new GUIStyleState { textColor = other.normal.textColor, background = other.normal.background };
        }
        public static GUIStyle none => new GUIStyle();
    }

    /// <summary>Immediate-mode GUI: state is kept, the calls draw nothing and buttons are never pressed.</summary>
    public static class GUI
    {
        public static Color color { get; set; } = Color.white;
        public static Color backgroundColor { get; set; } = Color.white;
        public static Color contentColor { get; set; } = Color.white;
        public static bool enabled { get; set; } = true;
        public static int depth { get; set; }
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
        public static void Label(Rect position, string text) { }
        public static void Label(Rect position, string text, GUIStyle style) { }
        public static void Label(Rect position, GUIContent content) { }
        public static void Box(Rect position, string text) { }
        public static bool Button(Rect position, string text) => false;
        public static void DrawTexture(Rect position, Texture image) { }
    }

    /// <summary>Editor gizmos: state is kept, nothing is drawn.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawRay(Vector3 from, Vector3 direction) { }
        public static void DrawRay(Ray r) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawIcon(Vector3 center, string name, bool allowScaling = true) { }
        public static void DrawMesh(Mesh mesh, Vector3 position, Quaternion rotation, Vector3 scale) { }
    }
}
