// Stand-in for Coffee.UIEffects.UIEffectTweener: while enabled, runs its UIEffect's transition rate from 0 to 1 over
// `duration` seconds, looping (src only switches it on and off).
using UnityEngine;

namespace Coffee.UIEffects
{
    public class UIEffectTweener : MonoBehaviour
    {
        public float duration = 1f;
        public bool loop = true;
        public bool ignoreTimeScale;

        [System.NonSerialized] float m_Time;

        void OnEnable()
        {
            m_Time = 0f;
            Apply();
        }

        void Update()
        {
            m_Time += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
            if (loop && duration > 0f) m_Time %= duration;
            Apply();
        }

        void Apply()
        {
            UIEffect effect = GetComponent<UIEffect>();
            if (effect != null) effect.transitionRate = duration > 0f ? Mathf.Clamp01(m_Time / duration) : 1f;
        }
    }
}
