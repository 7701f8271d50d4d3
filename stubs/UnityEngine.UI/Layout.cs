// Stand-in for Unity UI's layout components (layout groups, ContentSizeFitter) and ToggleGroup: keep their settings; no layout pass runs.
namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : EventSystems.UIBehaviour
    {
        [SerializeField] protected RectOffset m_Padding = new RectOffset();
        /// <summary>
        /// Setting padding here only stores it, while Unity's LayoutGroup also marks its layout for
        /// rebuild when the value changes.
        /// </summary>
        public RectOffset padding { get => m_Padding; set => m_Padding = value; }
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        [SerializeField] protected float m_Spacing;
        public float spacing { get => m_Spacing; set => m_Spacing = value; }
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

    [RequireComponent(typeof(RectTransform))]
    public class ContentSizeFitter : EventSystems.UIBehaviour
    {
    }

    public class ToggleGroup : EventSystems.UIBehaviour
    {
    }
}
