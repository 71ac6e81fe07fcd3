// Stand-in for UnityEngine.InputSystem.InputAction (and its CallbackContext): an action bound to one control path,
// fed each frame from the legacy Input's device state while enabled (see InputActionUpdater).
using System;

namespace UnityEngine.InputSystem
{
    public sealed class InputAction
    {
        public struct CallbackContext
        {
            internal InputAction m_Action;
            internal InputActionPhase m_Phase;
            internal object m_Value;

            public InputAction action { get { return m_Action; } }
            public InputActionPhase phase { get { return m_Phase; } }
            public bool started { get { return m_Phase == InputActionPhase.Started; } }
            public bool performed { get { return m_Phase == InputActionPhase.Performed; } }
            public bool canceled { get { return m_Phase == InputActionPhase.Canceled; } }

            /// <summary>The control's value at the time of the callback. Throws, as Unity does, when T is not the
            /// control's value type (a float for keys, buttons and a scroll axis; a Vector2 for the whole scroll).</summary>
            public TValue ReadValue<TValue>() where TValue : struct
            {
                return InputActionUpdater.Convert<TValue>(m_Value, m_Action);
            }
        }

        readonly string m_Name;
        readonly InputActionType m_Type;
        readonly string m_Binding;
        internal InputActionMap m_Map;
        internal readonly InputActionUpdater.Control m_Control;
        internal InputActionPhase m_Phase = InputActionPhase.Disabled;
        internal object m_LastValue;

        public event Action<CallbackContext> started;
        public event Action<CallbackContext> performed;
        public event Action<CallbackContext> canceled;

        internal InputAction(string name, InputActionType type, string binding)
        {
            m_Name = name;
            m_Type = type;
            m_Binding = binding;
            m_Control = InputActionUpdater.Resolve(binding);
        }

        public string name { get { return m_Name; } }
        public InputActionType type { get { return m_Type; } }
        public InputActionMap actionMap { get { return m_Map; } }
        public InputActionPhase phase { get { return m_Phase; } }
        public bool enabled { get { return m_Phase != InputActionPhase.Disabled; } }

        public void Enable()
        {
            if (enabled) return;
            m_Phase = InputActionPhase.Waiting;
            // Buttons do not react to a control already held when they are enabled; Value actions check the control's
            // state on the next update.
            m_LastValue = m_Type == InputActionType.Value ? m_Control.Resting : m_Control.Read();
            InputActionUpdater.Add(this);
        }

        /// <summary>Disables the action; an action in progress is canceled first.</summary>
        public void Disable()
        {
            if (!enabled) return;
            if (m_Phase == InputActionPhase.Started || m_Phase == InputActionPhase.Performed)
                Raise(InputActionPhase.Canceled, m_Control.Resting);
            m_Phase = InputActionPhase.Disabled;
            InputActionUpdater.Remove(this);
        }

        /// <summary>Sets the phase and calls its listeners, each on its own: one that throws is logged and the others
        /// still run.</summary>
        internal void Raise(InputActionPhase phase, object value)
        {
            m_Phase = phase;
            Action<CallbackContext> handlers = phase == InputActionPhase.Started ? started : phase == InputActionPhase.Performed ? performed : canceled;
            if (handlers == null) return;
            CallbackContext context = new CallbackContext { m_Action = this, m_Phase = phase, m_Value = value };
            foreach (Delegate d in handlers.GetInvocationList())
            {
                try { ((Action<CallbackContext>)d)(context); }
                catch (Exception e) { Engine.Report(e); }
            }
        }

        internal void Reset() { m_Phase = InputActionPhase.Disabled; }

        public override string ToString() { return (m_Map != null ? m_Map.name + "/" : "") + m_Name + (m_Binding != null ? "[" + m_Binding + "]" : ""); }
    }
}
