// Stand-in for UnityEngine.UI.MaskableGraphic: a Graphic that a Mask above it may clip (maskable).
namespace UnityEngine.UI
{
    public abstract class MaskableGraphic : Graphic
    {
        [SerializeField] bool m_Maskable = true;

        public bool maskable { get { return m_Maskable; } set { m_Maskable = value; } }
    }
}
