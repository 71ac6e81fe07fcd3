// Stand-in for UnityEngine.Animator: plays the states of its RuntimeAnimatorController (built by the host) on the
// frame loop: enters the default state when enabled, Play switches state, time runs by updateMode (or by a manual
// Update), and the clips' events are sent to the GameObject's scripts as they are passed. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// AnimatePhysics is stepped like Normal here, on the update loop with Time.deltaTime, whereas
    /// Unity advances such an animator in the physics step with the fixed time step.
    /// </summary>
    public enum AnimatorUpdateMode { Normal = 0, AnimatePhysics = 1, UnscaledTime = 2 }

    public struct AnimatorStateInfo
    {
        internal string m_Name;
        public float length { get; internal set; }
        /// <summary>Time in the state over the clip's length (above 1 once a clip has looped or ended).</summary>
        public float normalizedTime { get; internal set; }
        /// <summary>
        /// IsName here matches only the bare state name, while Unity also accepts the
        /// layer-qualified path of the state as a match.
        /// </summary>
        public bool IsName(string name) { return m_Name != null && m_Name == name; }
    }

    public class Animator : Behaviour, IEngineBehaviour
    {
        static readonly List<Animator> s_Live = new List<Animator>();
        static bool s_Hooked;

        RuntimeAnimatorController m_Controller;
        [NonSerialized] RuntimeAnimatorController.State m_State;
        [NonSerialized] float m_Time;
        [NonSerialized] float m_Loops;
        [NonSerialized] bool m_Entered;

        public AnimatorUpdateMode updateMode { get; set; }
        public float speed { get; set; } = 1f;
        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return m_Controller; }
            set { m_Controller = value; m_State = null; if (isActiveAndEnabled) EnterDefault(); }
        }

        public void Play(string stateName) { Play(stateName, -1, 0f); }
        public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }
        /// <summary>
        /// The layer argument is ignored here because one state machine serves every layer, unlike
        /// Unity, where each layer plays its own state.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime)
        {
            if (m_Controller == null) { Debug.LogWarning("Animator is not playing an AnimatorController"); return; }
            RuntimeAnimatorController.State s = m_Controller.Find(stateName);
            if (s == null) { Debug.LogWarning("Animator.GotoState: State could not be found"); return; }
            Enter(s, float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime * s.Clip.length);
        }

        /// <summary>Advances the animator by deltaTime seconds now (sending the events passed).</summary>
        public void Update(float deltaTime) { Advance(deltaTime * speed); }

        /// <summary>
        /// layerIndex is ignored as well, so every index reports the same current state.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            if (m_State == null) return new AnimatorStateInfo();
            float len = m_State.Clip.length;
            return new AnimatorStateInfo { m_Name = m_State.Name, length = len, normalizedTime = len > 0f ? m_Loops + m_Time / len : 1f };
        }

        void Enter(RuntimeAnimatorController.State s, float time)
        {
            m_State = s;
            m_Time = time;
            m_Loops = 0f;
            m_Entered = true;
        }

        void EnterDefault()
        {
            RuntimeAnimatorController.State d = m_Controller?.Default;
            if (d != null) Enter(d, 0f);
        }

        /// <summary>
        /// Only the clip time and its events move here. No curve is sampled, so transforms and
        /// animated properties keep their values, unlike Unity, which writes the clip's curves on
        /// each step.
        /// </summary>
        void Advance(float dt)
        {
            if (m_State == null || dt < 0f) return;
            RuntimeAnimatorController.State state = m_State;
            AnimationClip clip = state.Clip;
            float from = m_Time, to = m_Time + dt, len = clip.length;
            bool inclusiveStart = m_Entered;
            m_Entered = false;
            while (true)
            {
                float end = Math.Min(to, len);
                SendEvents(clip, from, end, inclusiveStart);
                if (m_State != state || !isActiveAndEnabled) return;
                if (to < len || (len <= 0f && !clip.isLooping && state.Next == null)) { m_Time = Math.Min(to, Math.Max(len, 0f)); return; }
                if (clip.isLooping && len > 0f)
                {
                    m_Loops += 1f;
                    to -= len;
                    from = 0f;
                    inclusiveStart = true;
                    continue;
                }
                if (state.Next != null && m_Controller != null && m_Controller.Find(state.Next) != null)
                {
                    Enter(m_Controller.Find(state.Next), 0f);
                    Advance(to - len);
                    return;
                }
                m_Time = len;
                return;
            }
        }

        void SendEvents(AnimationClip clip, float from, float to, bool inclusiveStart)
        {
            foreach (AnimationEvent e in clip.events)
            {
                bool hit = inclusiveStart ? e.time >= from && e.time <= to : e.time > from && e.time <= to;
                if (!hit) continue;
                if (!isActiveAndEnabled) return;
                Send(clip, e);
            }
        }

        void Send(AnimationClip clip, AnimationEvent e)
        {
            bool received = false;
            foreach (MonoBehaviour mb in gameObject.GetComponents<MonoBehaviour>())
            {
                MethodInfo m = Engine.FindMethod(mb.GetType(), e.functionName);
                if (m == null) continue;
                received = true;
                ParameterInfo[] ps = m.GetParameters();
                object arg = null;
                if (ps.Length == 1)
                {
                    Type t = ps[0].ParameterType;
                    arg = t == typeof(string) ? e.stringParameter : t == typeof(float) ? e.floatParameter : t == typeof(int) ? e.intParameter
                        : t == typeof(AnimationEvent) ? e : (object)e.objectReferenceParameter;
                }
                Engine.CallMessage(mb, e.functionName, arg);
            }
            if (!received) Debug.LogError("AnimationEvent '" + e.functionName + "' on animation '" + clip.name + "' has no receiver! Are you missing a component?");
        }

        void IEngineBehaviour.OnEngineEnable()
        {
            Hook();
            if (!s_Live.Contains(this)) s_Live.Add(this);
            EnterDefault();
        }
        void IEngineBehaviour.OnEngineDisable() { s_Live.Remove(this); m_State = null; }
        void IEngineBehaviour.OnEngineDestroy() { s_Live.Remove(this); }

        static void Hook()
        {
            if (s_Hooked) return;
            s_Hooked = true;
            Engine.OnUpdate += () =>
            {
                foreach (Animator a in s_Live.ToArray())
                    if (!a.m_Destroyed && a.isActiveAndEnabled)
                        a.Advance((a.updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime) * a.speed);
            };
            Engine.OnReset += () => s_Live.Clear();
        }
    }
}
