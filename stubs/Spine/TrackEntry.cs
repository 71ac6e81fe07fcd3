// Stand-in for Spine.TrackEntry: one animation played (or queued) on a track of an AnimationState, with its own
// time, time scale, delay, loop flag and listeners (Start, End, Complete, Event), which hear only this entry.
namespace Spine
{
    public class TrackEntry
    {
        internal float m_FiredUntil = -1f;   // the track time up to which events and completions were raised
        internal bool m_Completed;           // a non-looping entry completes once

        internal TrackEntry(int trackIndex, Animation animation, bool loop)
        {
            TrackIndex = trackIndex;
            Animation = animation;
            Loop = loop;
        }

        public int TrackIndex { get; }
        public Animation Animation { get; }
        public bool Loop { get; set; }
        /// <summary>Seconds this entry has played (grows past the duration; loops count on).</summary>
        public float TrackTime { get; set; }
        public float TimeScale { get; set; } = 1f;
        /// <summary>While queued: the previous entry's track time at which this one starts. While current: seconds
        /// still to wait before the track time moves.</summary>
        public float Delay { get; set; }
        /// <summary>The entry queued to play after this one, or null.</summary>
        public TrackEntry Next { get; internal set; }
        /// <summary>True once at least one loop (or the whole animation) has been played.</summary>
        public bool IsComplete { get { return TrackTime + AnimationState.Epsilon >= Animation.Duration; } }

        public event AnimationState.TrackEntryDelegate Start;
        public event AnimationState.TrackEntryDelegate End;
        public event AnimationState.TrackEntryDelegate Complete;
        public event AnimationState.TrackEntryEventDelegate Event;

        internal void RaiseStart() { Start?.Invoke(this); }
        internal void RaiseEnd() { End?.Invoke(this); }
        internal void RaiseComplete() { Complete?.Invoke(this); }
        internal void RaiseEvent(Event e) { Event?.Invoke(this, e); }

        public override string ToString() { return Animation.Name; }
    }
}
