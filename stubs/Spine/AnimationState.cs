// Stand-in for Spine.AnimationState: plays animations on numbered tracks. Update(delta) moves the track times and
// starts queued entries; Apply(skeleton) raises the events keyed on the timelines and the completions up to the
// current time. Start, End, Complete and Event go first to the entry's listeners, then to the state's, after the
// call that caused them (as Spine queues and drains them). There is no mixing: a new entry replaces the old at once.
using System;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;

namespace Spine
{
    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);
        public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);

        enum Kind { Start, End, Complete, Event }
        struct Queued
        {
            public Kind kind;
            public TrackEntry entry;
            public Event e;
        }

        // Frame times are sums of floats: a time within this of a mark counts as reaching it.
        internal const float Epsilon = 1e-5f;

        readonly SkeletonDataAsset m_Data;
        readonly List<TrackEntry> m_Tracks = new List<TrackEntry>();
        readonly List<Queued> m_Queue = new List<Queued>();
        bool m_Draining;

        public AnimationState(SkeletonDataAsset data)
        {
            m_Data = data ?? throw new ArgumentNullException(nameof(data), "data cannot be null.");
        }

        /// <summary>Multiplies the time of every track.</summary>
        public float TimeScale { get; set; } = 1f;

        public event TrackEntryDelegate Start;
        public event TrackEntryDelegate End;
        public event TrackEntryDelegate Complete;
        public event TrackEntryEventDelegate Event;

        /// <summary>The entry playing on the track, or null if the track is empty.</summary>
        public TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex >= 0 && trackIndex < m_Tracks.Count ? m_Tracks[trackIndex] : null;
        }

        /// <summary>Plays the animation now on the track, dropping what was queued there; the old entry ends.</summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            Animation animation = Find(animationName);
            TrackEntry current = GetCurrent(trackIndex);
            if (current != null) current.Next = null;
            TrackEntry entry = new TrackEntry(trackIndex, animation, loop);
            SetCurrent(trackIndex, entry);
            Drain();
            return entry;
        }

        /// <summary>Queues the animation after the track's last entry. A delay above 0 counts from the start of
        /// the previous entry; 0 or less means at the end of the previous entry (its next loop end if it loops)
        /// plus the delay. On an empty track the entry plays at once, after the delay.</summary>
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            Animation animation = Find(animationName);
            TrackEntry entry = new TrackEntry(trackIndex, animation, loop);
            TrackEntry last = GetCurrent(trackIndex);
            if (last == null)
            {
                entry.Delay = Math.Max(0f, delay);
                SetCurrent(trackIndex, entry);
                Drain();
                return entry;
            }
            while (last.Next != null) last = last.Next;
            if (delay <= 0f)
            {
                float d = last.Animation.Duration;
                float end;
                if (d <= 0f) end = last.TrackTime;
                else if (last.Loop) end = d * (1 + (int)(last.TrackTime / d));
                else end = Math.Max(d, last.TrackTime);
                delay += end;
            }
            entry.Delay = delay;
            last.Next = entry;
            return entry;
        }

        /// <summary>Moves every track's time by delta (times the state's and the entry's time scales) and starts the
        /// queued entries whose time has come (raising what the old entry had left before it ends).</summary>
        public void Update(float delta)
        {
            delta *= TimeScale;
            for (int i = 0; i < m_Tracks.Count; i++)
            {
                TrackEntry current = m_Tracks[i];
                if (current == null) continue;
                float d = delta * current.TimeScale;
                if (current.Delay > 0f)
                {
                    current.Delay -= d;
                    if (current.Delay > Epsilon) continue;
                    d = Math.Max(0f, -current.Delay);
                    current.Delay = 0f;
                }
                current.TrackTime += d;
                while (current.Next != null && current.TrackTime + Epsilon >= current.Next.Delay)
                {
                    TrackEntry next = current.Next;
                    float carry = current.TrackTime - next.Delay;
                    QueueTimeline(current, next.Delay);
                    current.Next = null;
                    next.Delay = 0f;
                    next.TrackTime = Math.Max(0f, carry);
                    SetCurrent(i, next);
                    current = next;
                }
            }
            Drain();
        }

        /// <summary>Applies the tracks to the skeleton: raises the events keyed between the last apply and the
        /// current time, and Complete at each loop's end. Returns whether any track was applied.</summary>
        public bool Apply(Skeleton skeleton)
        {
            if (skeleton == null) throw new ArgumentNullException(nameof(skeleton), "skeleton cannot be null.");
            bool applied = false;
            foreach (TrackEntry entry in m_Tracks.ToArray())
            {
                if (entry == null || entry.Delay > 0f) continue;
                QueueTimeline(entry, entry.TrackTime);
                applied = true;
            }
            Drain();
            return applied;
        }

        Animation Find(string animationName)
        {
            if (animationName == null) throw new ArgumentNullException(nameof(animationName), "animationName cannot be null.");
            Animation animation = m_Data.FindAnimation(animationName);
            if (animation == null) throw new ArgumentException("Animation not found: " + animationName, nameof(animationName));
            return animation;
        }

        void SetCurrent(int index, TrackEntry entry)
        {
            while (m_Tracks.Count <= index) m_Tracks.Add(null);
            TrackEntry old = m_Tracks[index];
            m_Tracks[index] = entry;
            if (old != null) Enqueue(Kind.End, old, null);
            Enqueue(Kind.Start, entry, null);
        }

        // Queues the entry's events and completions between the last raised time and 'until' (track time).
        void QueueTimeline(TrackEntry entry, float until)
        {
            float from = entry.m_FiredUntil;
            until += Epsilon;
            if (until <= from) return;
            entry.m_FiredUntil = until;
            Animation animation = entry.Animation;
            float duration = animation.Duration;
            if (!entry.Loop || duration <= 0f)
            {
                foreach (Event e in animation.m_Events)
                    if (e.Time > from && e.Time <= until) Enqueue(Kind.Event, entry, e);
                if (entry.Loop && duration <= 0f) Enqueue(Kind.Complete, entry, null);
                else if (!entry.m_Completed && until >= duration)
                {
                    entry.m_Completed = true;
                    Enqueue(Kind.Complete, entry, null);
                }
                return;
            }
            int first = from < 0f ? 0 : (int)(from / duration);
            int last = (int)(until / duration);
            if (last - first > 1000) first = last - 1000;   // a huge step: only the last loops are raised
            for (int k = first; k <= last; k++)
            {
                float start = k * duration;
                foreach (Event e in animation.m_Events)
                {
                    float t = start + e.Time;
                    if (t > from && t <= until) Enqueue(Kind.Event, entry, e);
                }
                float end = start + duration;
                if (end > from && end <= until) Enqueue(Kind.Complete, entry, null);
            }
        }

        void Enqueue(Kind kind, TrackEntry entry, Event e)
        {
            m_Queue.Add(new Queued { kind = kind, entry = entry, e = e });
        }

        // Raises the queued notifications; ones caused by a listener join the same drain.
        void Drain()
        {
            if (m_Draining) return;
            m_Draining = true;
            try
            {
                for (int i = 0; i < m_Queue.Count; i++)
                {
                    Queued q = m_Queue[i];
                    switch (q.kind)
                    {
                        case Kind.Start: Call(q.entry.RaiseStart); Call(() => Start?.Invoke(q.entry)); break;
                        case Kind.End: Call(q.entry.RaiseEnd); Call(() => End?.Invoke(q.entry)); break;
                        case Kind.Complete: Call(q.entry.RaiseComplete); Call(() => Complete?.Invoke(q.entry)); break;
                        case Kind.Event: Call(() => q.entry.RaiseEvent(q.e)); Call(() => Event?.Invoke(q.entry, q.e)); break;
                    }
                }
            }
            finally
            {
                m_Queue.Clear();
                m_Draining = false;
            }
        }

        // A listener's exception is logged, as Unity logs it, and the other listeners still run.
        static void Call(Action raise)
        {
            try { raise(); }
            catch (Exception ex) { Engine.Report(ex); }
        }
    }
}
