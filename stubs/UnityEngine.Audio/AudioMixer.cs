// Stand-in for UnityEngine.Audio.AudioMixer and AudioMixerGroup: the mixer's exposed parameters hold their values
// (nothing is mixed).
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> m_Values = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            if (string.IsNullOrEmpty(name)) return false;
            m_Values[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) { return m_Values.TryGetValue(name ?? "", out value); }
    }

    public class AudioMixerGroup : Object
    {
        public AudioMixer audioMixer { get; internal set; }
    }
}
