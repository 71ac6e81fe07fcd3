// Stand-in for Spine.Animation: a named animation of a skeleton's data, with its length and the events keyed
// on its timeline. The host declares them through SkeletonDataAsset.AddAnimation; there are no bone timelines.
using System.Collections.Generic;

namespace Spine
{
    public class Animation
    {
        internal readonly List<Event> m_Events = new List<Event>();

        public Animation(string name, float duration)
        {
            Name = name;
            Duration = duration;
        }

        public string Name { get; }
        /// <summary>The animation's length in seconds.</summary>
        public float Duration { get; set; }

        /// <summary>The events keyed on the timeline, in time order.</summary>
        public IReadOnlyList<Event> Events { get { return m_Events; } }

        internal void AddEvent(EventData data, float time)
        {
            int i = m_Events.Count;
            while (i > 0 && m_Events[i - 1].Time > time) i--;
            m_Events.Insert(i, new Event(time, data));
        }

        public override string ToString() { return Name; }
    }
}
