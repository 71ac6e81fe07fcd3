// Stand-in for UnityEngine.Gradient (with GradientColorKey, GradientAlphaKey, GradientMode): colour and alpha keys
// over 0..1, evaluated by blending between the keys (or stepping, in Fixed mode).
using System;
using System.Linq;

namespace UnityEngine
{
    public enum GradientMode { Blend = 0, Fixed = 1 }

    [Serializable]
    public struct GradientColorKey
    {
        public Color color;
        public float time;
        public GradientColorKey(Color col, float time) { color = col; this.time = time; }
    }

    [Serializable]
    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;
        public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
    }

    [Serializable]
    public class Gradient
    {
        GradientColorKey[] m_ColorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
        GradientAlphaKey[] m_AlphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

        public GradientMode mode { get; set; }

        /// <summary>
        /// Setting keys here takes any number of them and only sorts them by time, whereas Unity's
        /// Gradient holds at most eight colour keys and eight alpha keys.
        /// </summary>
        public GradientColorKey[] colorKeys
        {
            get { return (GradientColorKey[])m_ColorKeys.Clone(); }
            set { m_ColorKeys = value == null ? new GradientColorKey[0] : value.OrderBy(k => k.time).ToArray(); }
        }
        public GradientAlphaKey[] alphaKeys
        {
            get { return (GradientAlphaKey[])m_AlphaKeys.Clone(); }
            set { m_AlphaKeys = value == null ? new GradientAlphaKey[0] : value.OrderBy(k => k.time).ToArray(); }
        }

        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            this.colorKeys = colorKeys;
            this.alphaKeys = alphaKeys;
        }

        public Color Evaluate(float time)
        {
            Color c = Color.white;
            if (m_ColorKeys.Length > 0)
            {
                int i = Segment(m_ColorKeys.Select(k => k.time).ToArray(), time, out float f);
                c = i < 0 ? m_ColorKeys[0].color : i >= m_ColorKeys.Length - 1 ? m_ColorKeys[m_ColorKeys.Length - 1].color
                    : mode == GradientMode.Fixed ? m_ColorKeys[i + 1].color : Color.LerpUnclamped(m_ColorKeys[i].color, m_ColorKeys[i + 1].color, f);
            }
            float a = 1f;
            if (m_AlphaKeys.Length > 0)
            {
                int i = Segment(m_AlphaKeys.Select(k => k.time).ToArray(), time, out float f);
                a = i < 0 ? m_AlphaKeys[0].alpha : i >= m_AlphaKeys.Length - 1 ? m_AlphaKeys[m_AlphaKeys.Length - 1].alpha
                    : mode == GradientMode.Fixed ? m_AlphaKeys[i + 1].alpha : m_AlphaKeys[i].alpha + (m_AlphaKeys[i + 1].alpha - m_AlphaKeys[i].alpha) * f;
            }
            return new Color(c.r, c.g, c.b, a);
        }

        // The key index i with times[i] <= t < times[i+1] (-1 before the first, last index after the last) and the
        // fraction of the way to the next key.
        static int Segment(float[] times, float t, out float f)
        {
            f = 0f;
            if (t <= times[0]) return -1;
            for (int i = 0; i < times.Length - 1; i++)
            {
                if (t < times[i + 1])
                {
                    float span = times[i + 1] - times[i];
                    f = span > 0f ? (t - times[i]) / span : 1f;
                    return i;
                }
            }
            return times.Length - 1;
        }

        internal Gradient Copy()
        {
            return new Gradient { m_ColorKeys = (GradientColorKey[])m_ColorKeys.Clone(), m_AlphaKeys = (GradientAlphaKey[])m_AlphaKeys.Clone(), mode = mode };
        }
    }
}
