// Stand-in for Unity UI's Image: keeps the sprite, draws nothing.
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        [SerializeField] Sprite m_Sprite;

        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
    }
}
