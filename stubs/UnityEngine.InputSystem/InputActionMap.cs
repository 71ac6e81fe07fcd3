// Stand-in for UnityEngine.InputSystem.InputActionMap: a named set of actions enabled and disabled together.
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    public sealed class InputActionMap
    {
        readonly string m_Name;
        internal readonly List<InputAction> m_Actions = new List<InputAction>();

        public InputActionMap(string name = null) { m_Name = name; }

        public string name { get { return m_Name; } }
        public IReadOnlyList<InputAction> actions { get { return m_Actions; } }
        /// <summary>True while any of its actions is enabled.</summary>
        public bool enabled { get { return m_Actions.Exists(a => a.enabled); } }

        public void Enable() { foreach (InputAction a in m_Actions) a.Enable(); }
        public void Disable() { foreach (InputAction a in m_Actions) a.Disable(); }

        public override string ToString() { return m_Name ?? "<Unnamed Action Map>"; }
    }
}
