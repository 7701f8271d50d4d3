// Stand-in for Unity UI's mesh effects (BaseMeshEffect, Shadow, Outline): keep their settings, change no mesh.
namespace UnityEngine.UI
{
    public abstract class BaseMeshEffect : EventSystems.UIBehaviour
    {
    }

    public class Shadow : BaseMeshEffect
    {
        [SerializeField] Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);
        public Color effectColor { get => m_EffectColor; set => m_EffectColor = value; }
    }

    public class Outline : Shadow { }
}
