// Stand-in for UnityEngine.Canvas: the root of a UI tree. Its graphics are drawn (and raycast by its
// GraphicRaycaster) in hierarchy order, sorted against other canvases by sortingOrder. A root canvas in a screen
// mode covers the screen, as Unity drives it (when enabled, when its settings change, and each frame): its rect
// has the screen's size. Screen Space - Overlay lies in screen pixels, centred on the screen; Screen Space - Camera
// (with a worldCamera; without one it acts as an overlay) is scaled by 2 x orthographicSize / Screen.height and
// centred planeDistance in front of its camera.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour, IEngineBehaviour
    {
        RenderMode m_RenderMode = RenderMode.ScreenSpaceOverlay;
        Camera m_Camera;
        float m_ScaleFactor = 1f;
        float m_ReferencePixelsPerUnit = 100f;
        float m_PlaneDistance = 100f;
        int m_SortingOrder;
        bool m_OverrideSorting;
        string m_SortingLayerName = "Default";

        public RenderMode renderMode { get { return m_RenderMode; } set { m_RenderMode = value; PlaceOnScreen(); } }
        public Camera worldCamera { get { return m_Camera; } set { m_Camera = value; PlaceOnScreen(); } }
        public float scaleFactor { get { return m_ScaleFactor; } set { m_ScaleFactor = value > 0f ? value : m_ScaleFactor; PlaceOnScreen(); } }
        public float referencePixelsPerUnit { get { return m_ReferencePixelsPerUnit; } set { m_ReferencePixelsPerUnit = value; } }
        public float planeDistance { get { return m_PlaneDistance; } set { m_PlaneDistance = value; PlaceOnScreen(); } }
        public bool pixelPerfect { get; set; }
        public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }
        /// <summary>A nested canvas sorts on its own sortingOrder only when this is set; otherwise it takes its root's.</summary>
        public bool overrideSorting { get { return m_OverrideSorting; } set { m_OverrideSorting = value; } }
        public string sortingLayerName { get { return m_SortingLayerName; } set { m_SortingLayerName = value ?? "Default"; } }

        /// <summary>No enabled canvas above this one.</summary>
        public bool isRootCanvas { get { return ParentCanvas() == null; } }
        public Canvas rootCanvas
        {
            get
            {
                Canvas c = this;
                for (Canvas p = ParentCanvas(); p != null; p = p.ParentCanvas()) c = p;
                return c;
            }
        }

        /// <summary>The sortingOrder the canvas is drawn with: its own when root or overriding, else its parent's.</summary>
        internal int EffectiveSortingOrder
        {
            get
            {
                Canvas c = this;
                while (!c.m_OverrideSorting)
                {
                    Canvas p = c.ParentCanvas();
                    if (p == null) break;
                    c = p;
                }
                return c.m_SortingOrder;
            }
        }

        Canvas ParentCanvas()
        {
            for (Transform t = transform.parent; t != null; t = t.parent)
                foreach (Canvas c in t.GetComponents<Canvas>())
                    if (c.enabled) return c;
            return null;
        }

        /// <summary>Rebuilds the meshes of the graphics that changed, now.</summary>
        public static void ForceUpdateCanvases() { UI.Graphic.RebuildDirty(); }

        void PlaceOnScreen()
        {
            if (m_RenderMode == RenderMode.WorldSpace || !isActiveAndEnabled || !isRootCanvas) return;
            if (!(transform is RectTransform rt)) return;
            rt.pivot = new Vector2(0.5f, 0.5f);
            rt.sizeDelta = new Vector2(Screen.width / m_ScaleFactor, Screen.height / m_ScaleFactor);
            if (m_RenderMode == RenderMode.ScreenSpaceCamera && m_Camera != null)
            {
                float scale = m_ScaleFactor * 2f * m_Camera.orthographicSize / Screen.height;
                rt.localScale = new Vector3(scale, scale, scale);
                rt.position = m_Camera.transform.position + m_Camera.transform.forward * m_PlaneDistance;
                return;
            }
            rt.localScale = new Vector3(m_ScaleFactor, m_ScaleFactor, m_ScaleFactor);
            rt.position = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, rt.position.z);
        }

        static readonly List<Canvas> s_Enabled = new List<Canvas>();

        static Canvas()
        {
            Engine.OnReset += () => s_Enabled.Clear();
            // A camera canvas follows its camera each frame.
            Engine.OnFrameStart += () => { foreach (Canvas c in s_Enabled.ToArray()) if (c.m_RenderMode == RenderMode.ScreenSpaceCamera) c.PlaceOnScreen(); };
        }

        void IEngineBehaviour.OnEngineEnable() { s_Enabled.Add(this); PlaceOnScreen(); }
        void IEngineBehaviour.OnEngineDisable() { s_Enabled.Remove(this); }
        void IEngineBehaviour.OnEngineDestroy() { s_Enabled.Remove(this); }
    }
}
