// Stand-in for UnityEngine.AudioSource: nothing is heard, but playing is real in time: Play makes isPlaying true
// for the clip's length (scaled by pitch) or until Stop when looping; PlayOneShot plays over it; audio time runs
// unscaled, as Unity's does. Play on awake (when enabled) and stop on disable, as in Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioSource : Behaviour, IEngineBehaviour
    {
        float m_Volume = 1f;
        float m_Pitch = 1f;
        [NonSerialized] bool m_Playing;
        [NonSerialized] float m_StartTime;
        [NonSerialized] List<float> m_OneShotEnds = new List<float>();

        /// <summary>Stand-in hook (not Unity API): told of every sound started (Play and PlayOneShot), for the host's
        /// print-out and the tests.</summary>
        public static event Action<AudioSource, AudioClip> OnPlayed;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
        public float pitch { get { return m_Pitch; } set { m_Pitch = Mathf.Clamp(value, -3f, 3f); } }

        static float Now { get { return Time.unscaledTime; } }

        public bool isPlaying
        {
            get
            {
                m_OneShotEnds.RemoveAll(t => t <= Now);
                return MainPlaying || m_OneShotEnds.Count > 0;
            }
        }

        bool MainPlaying
        {
            get
            {
                if (!m_Playing || clip == null) return false;
                if (loop || m_Pitch == 0f) return true;
                return (Now - m_StartTime) * Math.Abs(m_Pitch) < clip.length;
            }
        }

        public void Play()
        {
            if (!isActiveAndEnabled) { Debug.LogWarning("Can not play a disabled audio source"); return; }
            if (clip == null) { m_Playing = false; return; }
            m_Playing = true;
            m_StartTime = Now;
            OnPlayed?.Invoke(this, clip);
        }

        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null) { Debug.LogError("PlayOneShot was called with a null AudioClip."); return; }
            if (!isActiveAndEnabled) { Debug.LogWarning("Can not play a disabled audio source"); return; }
            m_OneShotEnds.Add(m_Pitch == 0f ? float.PositiveInfinity : Now + clip.length / Math.Abs(m_Pitch));
            OnPlayed?.Invoke(this, clip);
        }

        /// <summary>Stops the clip and the one-shots.</summary>
        public void Stop()
        {
            m_Playing = false;
            m_OneShotEnds.Clear();
        }

        void IEngineBehaviour.OnEngineEnable() { if (playOnAwake && clip != null) Play(); }
        void IEngineBehaviour.OnEngineDisable() { Stop(); }
        void IEngineBehaviour.OnEngineDestroy() { Stop(); }
    }
}
