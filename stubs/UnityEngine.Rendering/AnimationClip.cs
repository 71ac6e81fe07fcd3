// Stand-in for UnityEngine.AnimationClip and AnimationEvent: a clip is a placeholder (the art is missing) with a
// name, a length, looping, and the events (function names at times) the Animator sends while it plays.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class AnimationClip : Object
    {
        float m_Length;
        bool m_Loop;
        List<AnimationEvent> m_Events = new List<AnimationEvent>();

        public float length { get { return m_Length; } }
        public bool isLooping { get { return m_Loop; } }
        public AnimationEvent[] events
        {
            get { return m_Events.ToArray(); }
            set { m_Events = value == null ? new List<AnimationEvent>() : value.OrderBy(e => e.time).ToList(); }
        }
        public void AddEvent(AnimationEvent evt)
        {
            if (evt == null) throw new ArgumentNullException(nameof(evt));
            m_Events.Add(evt);
            m_Events = m_Events.OrderBy(e => e.time).ToList();
        }

        /// <summary>Stand-in hook (not Unity API): a placeholder clip of that name and length in seconds.</summary>
        public static AnimationClip Placeholder(string name, float length, bool loop = false)
        {
            if (length < 0f) throw new ArgumentException("length must not be negative");
            return new AnimationClip { name = name, m_Length = length, m_Loop = loop };
        }
    }

    [Serializable]
    public sealed class AnimationEvent
    {
        public float time;
        public string functionName;
        public string stringParameter;
        public float floatParameter;
        public int intParameter;
        public Object objectReferenceParameter;

        public AnimationEvent() { }
        public AnimationEvent(float time, string functionName) { this.time = time; this.functionName = functionName; }
    }
}
