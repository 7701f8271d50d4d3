// Stand-in for Unity's text and immediate-mode types (Font, TextMesh, TextAsset, GUI, Gizmos): keep values; glyphs are measured plainly, nothing is drawn.

namespace UnityEngine
{
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public struct CharacterInfo
    {
        public int index;
        public int size;
        public FontStyle style;
        public int advance { get; set; }
        public int glyphWidth { get; set; }
        public int glyphHeight { get; set; }
        public int minX { get; set; }
        public int maxX { get; set; }
        public int minY { get; set; }
        public int maxY { get; set; }
    }

    /// <summary>Every glyph is half the font size wide and the font size high.</summary>
    public class Font : Object
    {
        public int fontSize { get; set; } = 16;

        public Font() { }
        public Font(string name) { this.name = name; }

        public void RequestCharactersInTexture(string characters, int size = 0, FontStyle style = FontStyle.Normal) { }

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
        public Color color { get; set; } = Color.white;
    }

    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;
        public TextAsset() : this("") { }
        public TextAsset(string text) { m_Bytes = System.Text.Encoding.UTF8.GetBytes(text ?? ""); }
        public string text => System.Text.Encoding.UTF8.GetString(m_Bytes);
        public override string ToString() => text;
    }

    /// <summary>Immediate-mode GUI: state is kept, the calls draw nothing and buttons are never pressed.</summary>
    public static class GUI
    {
        public static Color color { get; set; } = Color.white;
        public static void Label(Rect position, string text) { }
    }

    /// <summary>Editor gizmos: state is kept, nothing is drawn.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawRay(Vector3 from, Vector3 direction) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}
