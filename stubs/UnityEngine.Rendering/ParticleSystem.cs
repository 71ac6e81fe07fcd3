// Stand-in for UnityEngine.ParticleSystem: playing state (Play/Stop, with children by default) and emitted particles
// that live for their start lifetime in game time (nothing is drawn or moved).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        const float DefaultLifetime = 5f;

        [NonSerialized] bool m_Playing;
        [NonSerialized] List<float> m_Deaths = new List<float>();

        public bool isPlaying { get { return m_Playing; } }
        /// <summary>The particles emitted and not yet at the end of their lifetime.</summary>
        public int particleCount
        {
            get
            {
                m_Deaths.RemoveAll(t => t <= Time.time);
                return m_Deaths.Count;
            }
        }

        public void Play() { Play(true); }
        public void Play(bool withChildren) { foreach (ParticleSystem p in Systems(withChildren)) p.m_Playing = true; }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { foreach (ParticleSystem p in Systems(withChildren)) p.m_Playing = false; }

        IEnumerable<ParticleSystem> Systems(bool withChildren)
        {
            return withChildren ? gameObject.GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        }

        public void Emit(int count) { Emit(new EmitParams(), count); }
        public void Emit(EmitParams emitParams, int count)
        {
            float life = emitParams.m_LifetimeSet ? emitParams.startLifetime : DefaultLifetime;
            for (int i = 0; i < count; i++) m_Deaths.Add(Time.time + life);
        }

        public struct EmitParams
        {
            float m_Lifetime;
            internal bool m_LifetimeSet;

            public Vector3 position { get; set; }
            public Vector3 velocity { get; set; }
            public float startSize { get; set; }
            public float startLifetime { get { return m_Lifetime; } set { m_Lifetime = value; m_LifetimeSet = true; } }
        }
    }
}
