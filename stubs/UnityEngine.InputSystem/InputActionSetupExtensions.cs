// Stand-in for UnityEngine.InputSystem.InputActionSetupExtensions: building action maps in code.
using System;

namespace UnityEngine.InputSystem
{
    public static class InputActionSetupExtensions
    {
        /// <summary>Adds an action bound to one control path (e.g. "&lt;Keyboard&gt;/escape", "&lt;Mouse&gt;/scroll/y").
        /// Throws, as Unity does, for an empty or duplicate name or while the map is enabled.</summary>
        public static InputAction AddAction(this InputActionMap map, string name, InputActionType type = default(InputActionType), string binding = null)
        {
            if (map == null) throw new ArgumentNullException(nameof(map));
            if (string.IsNullOrEmpty(name)) throw new ArgumentException("Action must have name", nameof(name));
            if (map.enabled) throw new InvalidOperationException($"Cannot add action '{name}' to map '{map.name}' while the map is enabled");
            if (map.m_Actions.Exists(a => string.Equals(a.name, name, StringComparison.OrdinalIgnoreCase)))
                throw new InvalidOperationException($"Cannot add action with duplicate name '{name}' to set '{map.name}'");
            InputAction action = new InputAction(name, type, binding) { m_Map = map };
            map.m_Actions.Add(action);
            return action;
        }
    }
}
