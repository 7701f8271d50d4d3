/*
 * Stores the settings an accordion group shares: whether sections open instantly or with a tween,
 * and how long a tween lasts, 0.3 seconds by default. The required components stack the sections
 * vertically, size the container to its content and group their toggles.
 */
using UnityEngine;

namespace UnityEngine.UI.Extensions
{
    [RequireComponent(typeof(VerticalLayoutGroup), typeof(ContentSizeFitter), typeof(ToggleGroup))]
    [AddComponentMenu("UI/Extensions/Accordion/Accordion Group")]
    public class Accordion : MonoBehaviour
    {
        public enum Transition
        {
            Instant,
            Tween
        }

        [SerializeField] private Transition m_Transition;

        [SerializeField] private float m_TransitionDuration = 0.3f;

        /// <summary>
        /// How the element should visually react.
        /// </summary>
        public Transition transition { get { return m_Transition; } set { m_Transition = value; } }

        /// <summary>
        /// The duration to transition.
        /// </summary>
        public float transitionDuration { get { return m_TransitionDuration; } set { m_TransitionDuration = value; } }
    }
}
