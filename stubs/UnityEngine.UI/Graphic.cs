// Stand-in for Unity UI's UIBehaviour, Graphic and MaskableGraphic: keep color and material; cross-fades apply at once, nothing is drawn.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform), typeof(CanvasRenderer))]
    public abstract class Graphic : EventSystems.UIBehaviour
    {
        [SerializeField] Color m_Color = Color.white;

        public virtual Color color { get => m_Color; set => m_Color = value; }
        public RectTransform rectTransform => transform as RectTransform;

        public CanvasRenderer canvasRenderer => GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>();
    }

    public abstract class MaskableGraphic : Graphic
    {
    }
}
