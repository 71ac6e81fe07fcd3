// Stand-in for the legacy UnityEngine.Input, fed by the host's input device: the device sets what is held,
// and each frame start works out what went down or up since the last frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Previous = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Up = new HashSet<KeyCode>();
        static Vector2 s_PendingScroll;

        static Input() { Engine.OnFrameStart += BeginFrame; }

        public static Vector3 mousePosition { get; private set; }
        public static Vector2 mouseScrollDelta { get; private set; }
        public static bool anyKey { get { return s_Held.Count > 0; } }
        public static bool anyKeyDown { get { return s_Down.Count > 0; } }
        public static bool mousePresent { get { return true; } }
        /// <summary>
        /// inputString is always empty in this stub, unlike Unity, which gives the characters typed
        /// during the current frame.
        /// </summary>
        public static string inputString { get { return ""; } }

        public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }
        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
        public static float GetAxis(string axis)
        {
            // Horizontal and Vertical jump straight to -1, 0 or 1 from the held keys, with none of
            // the smoothing Unity's GetAxis applies. Any axis name not checked here gives 0,
            // whereas Unity throws an ArgumentException for an axis that is not set up.
            if (axis == "Horizontal") return (GetKey(KeyCode.D) || GetKey(KeyCode.RightArrow) ? 1f : 0f) - (GetKey(KeyCode.A) || GetKey(KeyCode.LeftArrow) ? 1f : 0f);
            if (axis == "Vertical") return (GetKey(KeyCode.W) || GetKey(KeyCode.UpArrow) ? 1f : 0f) - (GetKey(KeyCode.S) || GetKey(KeyCode.DownArrow) ? 1f : 0f);
            if (axis == "Mouse ScrollWheel") return mouseScrollDelta.y;
            return 0f;
        }
        /// <summary>
        /// GetAxisRaw returns exactly what GetAxis returns in this stub.
        /// </summary>
        public static float GetAxisRaw(string axis) { return GetAxis(axis); }

        // ---- the device (the host's and the tests' side) ----

        /// <summary>Moves the pointer to a screen point.</summary>
        public static void SetMousePosition(Vector2 p) { mousePosition = new Vector3(p.x, p.y, 0f); }
        /// <summary>Holds a key or mouse button down (KeyCode.Mouse0 is the left button) until Release.</summary>
        public static void Press(KeyCode key) { s_Held.Add(key); }
        public static void Release(KeyCode key) { s_Held.Remove(key); }
        /// <summary>Turns the mouse wheel; the next frame sees it.</summary>
        public static void Scroll(Vector2 delta) { s_PendingScroll += delta; }
        /// <summary>What is held now (for the Input System's actions).</summary>
        public static IEnumerable<KeyCode> HeldKeys { get { return s_Held; } }

        static void BeginFrame()
        {
            s_Down.Clear();
            s_Up.Clear();
            foreach (KeyCode k in s_Held) if (!s_Previous.Contains(k)) s_Down.Add(k);
            foreach (KeyCode k in s_Previous) if (!s_Held.Contains(k)) s_Up.Add(k);
            s_Previous.Clear();
            s_Previous.UnionWith(s_Held);
            mouseScrollDelta = s_PendingScroll;
            s_PendingScroll = Vector2.zero;
        }

        internal static void Reset()
        {
            s_Held.Clear(); s_Previous.Clear(); s_Down.Clear(); s_Up.Clear();
            s_PendingScroll = Vector2.zero; mouseScrollDelta = Vector2.zero; mousePosition = Vector3.zero;
        }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Quote = 39, Comma = 44, Minus = 45, Period = 46, Slash = 47,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Semicolon = 59, Equals = 61, LeftBracket = 91, Backslash = 92, RightBracket = 93, BackQuote = 96,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadPeriod = 266, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4
    }
}
