// Stand-in for UnityEngine.RuntimeAnimatorController: the animator's states, built by the host in place of the
// missing controller asset: each state plays a clip and may go on to a next state when a non-looping clip ends.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        internal sealed class State
        {
            public string Name;
            public AnimationClip Clip;
            public string Next;
        }

        readonly List<State> m_States = new List<State>();

        public AnimationClip[] animationClips { get { return m_States.Select(s => s.Clip).Where(c => c != null).Distinct().ToArray(); } }

        /// <summary>Stand-in hook (not Unity API): adds a state playing clip; the first state added is the default
        /// one (entered when the Animator is enabled). A non-looping state with next goes there when its clip ends.</summary>
        public RuntimeAnimatorController AddState(string stateName, AnimationClip clip, string next = null)
        {
            if (string.IsNullOrEmpty(stateName)) throw new ArgumentException("state name is empty");
            if (clip == null) throw new ArgumentNullException(nameof(clip));
            m_States.RemoveAll(s => s.Name == stateName);
            m_States.Add(new State { Name = stateName, Clip = clip, Next = next });
            return this;
        }

        internal State Default { get { return m_States.Count > 0 ? m_States[0] : null; } }
        internal State Find(string stateName) { return m_States.FirstOrDefault(s => s.Name == stateName); }
    }
}
