// Stand-in for Coffee.UIEffects.UIEffect: a mesh effect (tone, color, blur, transition...) on a UI graphic. src only
// switches it on and off (Map highlights a newly opened place); it keeps the transition rate its tweener drives.
// With no effect settings given by src, the graphic's mesh is left as it is.
using UnityEngine;
using UnityEngine.UI;

namespace Coffee.UIEffects
{
    public class UIEffect : BaseMeshEffect
    {
        [SerializeField] float m_TransitionRate = 1f;

        /// <summary>How far the transition has gone, 0 to 1 (UIEffectTweener drives it).</summary>
        public float transitionRate
        {
            get { return m_TransitionRate; }
            set { m_TransitionRate = Mathf.Clamp01(value); }
        }

        public override void ModifyMesh(VertexHelper vh)
        {
        }
    }
}
