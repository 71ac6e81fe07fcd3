// Stand-in for UnityEngine.GUI (immediate-mode GUI, with GUISkin, GUIStyle and ScaleMode): what OnGUI would draw is
// not drawn here (OnGUI is not called); colour, depth and skin are kept.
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

        public static int depth { get; set; }
        public static Color color { get; set; } = Color.white;
        public static GUISkin skin { get { return s_Skin ?? (s_Skin = ScriptableObject.CreateInstance<GUISkin>()); } set { s_Skin = value; } }

        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { }
        public static void Label(Rect position, string text) { }
    }
}
