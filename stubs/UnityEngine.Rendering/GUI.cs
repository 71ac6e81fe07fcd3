// Stand-in for UnityEngine.GUI (immediate-mode GUI, with GUISkin, GUIStyle and ScaleMode): the engine calls OnGUI
// each frame; nothing is drawn, but the texts of Label are kept until the next frame's OnGUI (for the host's
// `show`); colour, depth and skin are kept.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ScaleMode { StretchToFill = 0, ScaleAndCrop = 1, ScaleToFit = 2 }

    public class GUIStyle
    {
        public int fontSize { get; set; }
    }

    public sealed class GUISkin : ScriptableObject
    {
        public GUIStyle label { get; set; } = new GUIStyle();
    }

    public static class GUI
    {
        static GUISkin s_Skin;
        static readonly List<string> s_Labels = new List<string>();

        /// <summary>The texts the labels of the last OnGUI pass showed (not a Unity API).</summary>
        public static IEnumerable<string> Labels { get { return s_Labels; } }
        internal static void BeginFrame() { s_Labels.Clear(); }

        public static int depth { get; set; }
        public static Color color { get; set; } = Color.white;
        public static GUISkin skin { get { return s_Skin ?? (s_Skin = ScriptableObject.CreateInstance<GUISkin>()); } set { s_Skin = value; } }

        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { }
        public static void Label(Rect position, string text) { s_Labels.Add(text); }
    }
}
