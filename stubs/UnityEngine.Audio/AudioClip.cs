// Stand-in for UnityEngine.AudioClip: a silent placeholder (the sound files are missing) with a name and a length.
using System;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        int m_Samples;
        int m_Channels;
        int m_Frequency;

        AudioClip() { }

        public float length { get { return m_Frequency > 0 ? (float)m_Samples / m_Frequency : 0f; } }
        public int samples { get { return m_Samples; } }
        public int channels { get { return m_Channels; } }
        public int frequency { get { return m_Frequency; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            if (name == null) throw new NullReferenceException("name");
            if (lengthSamples <= 0) throw new ArgumentException("Length of created clip must be larger than 0");
            if (channels <= 0) throw new ArgumentException("Number of channels in created clip must be greater than 0");
            if (frequency <= 0) throw new ArgumentException("Frequency in created clip must be greater than 0");
            return new AudioClip { name = name, m_Samples = lengthSamples, m_Channels = channels, m_Frequency = frequency };
        }

        /// <summary>Stand-in hook (not Unity API): a silent clip of that name lasting that many seconds.</summary>
        public static AudioClip Placeholder(string name, float seconds)
        {
            return Create(name, Math.Max(1, (int)Math.Round(seconds * 44100.0)), 1, 44100, false);
        }
    }
}
