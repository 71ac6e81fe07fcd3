// Stand-in machinery for the Input System's update (not a Unity API): resolves binding paths to the legacy Input's
// keys, mouse buttons and wheel, and at each frame start (after Input has worked out what went down and up) moves
// every enabled action through its phases and raises started / performed / canceled.
using System;
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    internal static class InputActionUpdater
    {
        /// <summary>A control a binding path resolves to: keys or mouse buttons (a float, 1 while any is held), a wheel
        /// axis (a float) or the whole wheel (a Vector2). A path that matches no control reads its resting value.</summary>
        internal sealed class Control
        {
            public KeyCode[] Keys = new KeyCode[0];
            public int ScrollAxis = -1;      // 0 x, 1 y
            public bool Scroll;              // the whole wheel
            public string Path;

            public object Resting { get { return Scroll ? (object)Vector2.zero : 0f; } }

            public object Read()
            {
                if (Scroll) return Input.mouseScrollDelta;
                if (ScrollAxis >= 0) return ScrollAxis == 0 ? Input.mouseScrollDelta.x : Input.mouseScrollDelta.y;
                foreach (KeyCode k in Keys) if (Input.GetKey(k)) return 1f;
                return 0f;
            }
        }

        static readonly List<InputAction> s_Enabled = new List<InputAction>();

        static readonly Dictionary<string, KeyCode[]> s_KeyboardNames = new Dictionary<string, KeyCode[]>(StringComparer.OrdinalIgnoreCase)
        {
            { "escape", new[] { KeyCode.Escape } }, { "enter", new[] { KeyCode.Return } }, { "space", new[] { KeyCode.Space } },
            { "backspace", new[] { KeyCode.Backspace } }, { "tab", new[] { KeyCode.Tab } }, { "delete", new[] { KeyCode.Delete } },
            { "equals", new[] { KeyCode.Equals } }, { "minus", new[] { KeyCode.Minus } }, { "period", new[] { KeyCode.Period } },
            { "comma", new[] { KeyCode.Comma } }, { "slash", new[] { KeyCode.Slash } }, { "backslash", new[] { KeyCode.Backslash } },
            { "semicolon", new[] { KeyCode.Semicolon } }, { "quote", new[] { KeyCode.Quote } }, { "backquote", new[] { KeyCode.BackQuote } },
            { "leftBracket", new[] { KeyCode.LeftBracket } }, { "rightBracket", new[] { KeyCode.RightBracket } },
            { "upArrow", new[] { KeyCode.UpArrow } }, { "downArrow", new[] { KeyCode.DownArrow } },
            { "leftArrow", new[] { KeyCode.LeftArrow } }, { "rightArrow", new[] { KeyCode.RightArrow } },
            { "home", new[] { KeyCode.Home } }, { "end", new[] { KeyCode.End } }, { "insert", new[] { KeyCode.Insert } },
            { "pageUp", new[] { KeyCode.PageUp } }, { "pageDown", new[] { KeyCode.PageDown } }, { "pause", new[] { KeyCode.Pause } },
            { "leftShift", new[] { KeyCode.LeftShift } }, { "rightShift", new[] { KeyCode.RightShift } },
            { "shift", new[] { KeyCode.LeftShift, KeyCode.RightShift } },
            { "leftCtrl", new[] { KeyCode.LeftControl } }, { "rightCtrl", new[] { KeyCode.RightControl } },
            { "ctrl", new[] { KeyCode.LeftControl, KeyCode.RightControl } },
            { "leftAlt", new[] { KeyCode.LeftAlt } }, { "rightAlt", new[] { KeyCode.RightAlt } },
            { "alt", new[] { KeyCode.LeftAlt, KeyCode.RightAlt } },
            { "numpadEnter", new[] { KeyCode.KeypadEnter } }, { "numpadPlus", new[] { KeyCode.KeypadPlus } },
            { "numpadMinus", new[] { KeyCode.KeypadMinus } }, { "numpadMultiply", new[] { KeyCode.KeypadMultiply } },
            { "numpadDivide", new[] { KeyCode.KeypadDivide } }, { "numpadPeriod", new[] { KeyCode.KeypadPeriod } },
            { "numpadEquals", new[] { KeyCode.KeypadEquals } },
        };

        static readonly Dictionary<string, KeyCode> s_MouseButtons = new Dictionary<string, KeyCode>(StringComparer.OrdinalIgnoreCase)
        {
            { "leftButton", KeyCode.Mouse0 }, { "rightButton", KeyCode.Mouse1 }, { "middleButton", KeyCode.Mouse2 },
            { "backButton", KeyCode.Mouse3 }, { "forwardButton", KeyCode.Mouse4 },
        };

        static InputActionUpdater()
        {
            // Input works out the frame's downs and ups on Engine.OnFrameStart from its static constructor: touch it first
            // so that it is subscribed before this, and the actions see this frame's state.
            bool unused = Input.anyKey;
            Engine.OnFrameStart += Update;
            Engine.OnReset += Reset;
        }

        internal static void Add(InputAction action) { if (!s_Enabled.Contains(action)) s_Enabled.Add(action); }
        internal static void Remove(InputAction action) { s_Enabled.Remove(action); }

        /// <summary>"&lt;Keyboard&gt;/x", "&lt;Keyboard&gt;/f1", "&lt;Keyboard&gt;/1", "&lt;Mouse&gt;/leftButton",
        /// "&lt;Mouse&gt;/scroll", "&lt;Mouse&gt;/scroll/y"... (case does not matter).</summary>
        internal static Control Resolve(string path)
        {
            Control c = new Control { Path = path };
            if (string.IsNullOrEmpty(path)) return c;
            int slash = path.IndexOf('/');
            if (slash < 0) return c;
            string device = path.Substring(0, slash).Trim('<', '>');
            string control = path.Substring(slash + 1);
            // Only Keyboard, Mouse and Pointer paths resolve here. A path on any other device,
            // such as a gamepad or a touchscreen, gives a control that always reads its resting
            // value, whereas the Input System binds to those devices.
            if (device.Equals("Keyboard", StringComparison.OrdinalIgnoreCase))
            {
                if (s_KeyboardNames.TryGetValue(control, out KeyCode[] keys)) c.Keys = keys;
                else if (control.Length == 1 && char.IsLetter(control[0])) c.Keys = new[] { KeyCode.A + (char.ToLowerInvariant(control[0]) - 'a') };
                else if (control.Length == 1 && char.IsDigit(control[0])) c.Keys = new[] { KeyCode.Alpha0 + (control[0] - '0') };
                else if (control.Length >= 2 && (control[0] == 'f' || control[0] == 'F') && int.TryParse(control.Substring(1), out int f) && f >= 1 && f <= 12)
                    c.Keys = new[] { KeyCode.F1 + (f - 1) };
                else if (control.StartsWith("numpad", StringComparison.OrdinalIgnoreCase) && control.Length == 7 && char.IsDigit(control[6]))
                    c.Keys = new[] { KeyCode.Keypad0 + (control[6] - '0') };
            }
            else if (device.Equals("Mouse", StringComparison.OrdinalIgnoreCase) || device.Equals("Pointer", StringComparison.OrdinalIgnoreCase))
            {
                // A Pointer path is read from the mouse buttons and wheel, so touch and pen never
                // drive it here, unlike the Input System, where Pointer also covers those devices.
                if (s_MouseButtons.TryGetValue(control, out KeyCode button)) c.Keys = new[] { button };
                else if (control.Equals("scroll", StringComparison.OrdinalIgnoreCase)) c.Scroll = true;
                else if (control.Equals("scroll/x", StringComparison.OrdinalIgnoreCase)) c.ScrollAxis = 0;
                else if (control.Equals("scroll/y", StringComparison.OrdinalIgnoreCase)) c.ScrollAxis = 1;
            }
            return c;
        }

        static float Magnitude(object value) { return value is Vector2 v ? v.magnitude : Math.Abs((float)value); }

        /// <summary>
        /// Actions move through their phases only here, once at frame start, from polled legacy
        /// Input state. A key that goes down and up between two frames is therefore never seen,
        /// whereas the Input System processes every queued event.
        /// </summary>
        static void Update()
        {
            foreach (InputAction action in s_Enabled.ToArray())
            {
                if (!action.enabled) continue;
                object value = action.m_Control.Read();
                object last = action.m_LastValue;
                action.m_LastValue = value;
                bool changed = !Equals(value, last);
                switch (action.type)
                {
                    case InputActionType.Button:
                        // Only a press seen while enabled starts the action: a control already held at Enable does not.
                        bool pressed = Magnitude(value) >= 0.5f;
                        if (pressed && Magnitude(last) < 0.5f && action.phase == InputActionPhase.Waiting)
                        {
                            action.Raise(InputActionPhase.Started, value);
                            if (action.enabled) action.Raise(InputActionPhase.Performed, value);
                        }
                        else if (!pressed && (action.phase == InputActionPhase.Started || action.phase == InputActionPhase.Performed))
                        {
                            action.Raise(InputActionPhase.Canceled, value);
                            if (action.enabled) action.m_Phase = InputActionPhase.Waiting;
                        }
                        break;
                    case InputActionType.Value:
                        bool active = Magnitude(value) > 0f;
                        if (active && action.phase == InputActionPhase.Waiting)
                        {
                            action.Raise(InputActionPhase.Started, value);
                            if (action.enabled) action.Raise(InputActionPhase.Performed, value);
                        }
                        else if (active && changed) action.Raise(InputActionPhase.Performed, value);
                        else if (!active && (action.phase == InputActionPhase.Started || action.phase == InputActionPhase.Performed))
                        {
                            action.Raise(InputActionPhase.Canceled, value);
                            if (action.enabled) action.m_Phase = InputActionPhase.Waiting;
                        }
                        break;
                    case InputActionType.PassThrough:
                        if (changed) action.Raise(InputActionPhase.Performed, value);
                        break;
                }
            }
        }

        internal static TValue Convert<TValue>(object value, InputAction action) where TValue : struct
        {
            if (value is TValue v) return v;
            throw new InvalidOperationException($"Cannot read value of type '{typeof(TValue).Name}' from control '{action?.m_Control.Path}' bound to action '{action}' (value type '{value?.GetType().Name}')");
        }

        static void Reset()
        {
            foreach (InputAction a in s_Enabled) a.Reset();
            s_Enabled.Clear();
        }
    }
}
