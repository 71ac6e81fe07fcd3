// Stand-in for UnityEngine.Events.UnityEventBase: the persistent calls (serializable data, as a scene file keeps
// them) and their invocation by reflection. Runtime listeners live in the subclasses, in [NonSerialized] lists.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        /// <summary>The type of the argument the event passes to its listeners (null for none).</summary>
        internal abstract Type ArgumentType { get; }

        public int GetPersistentEventCount() { return m_PersistentCalls.Count; }
        public Object GetPersistentTarget(int index) { return m_PersistentCalls[index].target; }
        public string GetPersistentMethodName(int index) { return m_PersistentCalls[index].methodName; }

        /// <summary>Adds a persistent call, as a scene file wires a button: the method (with no parameter, or one
        /// taking the event's argument) on the target. Instantiate re-points the target inside cloned hierarchies.</summary>
        public void AddPersistentListener(Object target, string methodName)
        {
            Check(target, methodName, false, ArgumentType);
            m_PersistentCalls.Add(new PersistentCall { target = target, methodName = methodName });
        }

        /// <summary>Adds a persistent call with a fixed argument (int, float, string, bool or an Object).</summary>
        public void AddPersistentListener(Object target, string methodName, object argument)
        {
            Check(target, methodName, true, argument?.GetType());
            m_PersistentCalls.Add(new PersistentCall { target = target, methodName = methodName, hasArgument = true, argument = argument });
        }

        /// <summary>Gives the last persistent call a fixed argument.</summary>
        public void SetPersistentArgument(object argument)
        {
            if (m_PersistentCalls.Count == 0) throw new InvalidOperationException("No persistent call to give an argument to.");
            PersistentCall call = m_PersistentCalls[m_PersistentCalls.Count - 1];
            Check(call.target, call.methodName, true, argument?.GetType());
            call.hasArgument = true;
            call.argument = argument;
        }

        public void RemovePersistentListeners() { m_PersistentCalls.Clear(); }

        static void Check(Object target, string methodName, bool hasArgument, Type argType)
        {
            if (Object.IsNull(target)) throw new ArgumentNullException(nameof(target));
            if (PersistentCall.Find(target.GetType(), methodName, hasArgument, argType) == null)
                throw new ArgumentException("No method " + target.GetType().Name + "." + methodName + " fits this event.");
        }

        /// <summary>Runtime listeners are kept by the subclasses; this clears them (persistent calls stay).</summary>
        public abstract void RemoveAllListeners();

        protected void InvokePersistent(object[] args)
        {
            foreach (PersistentCall call in m_PersistentCalls.ToArray()) call.Invoke(args, ArgumentType);
        }

        public override string ToString() { return base.ToString() + " " + GetType().FullName; }
    }
}
