// Stand-in for UnityEngine.UI.GraphicRaycaster: the raycaster of a Canvas. It hits every active, enabled Graphic
// with raycastTarget that belongs to its canvas (graphics under a nested enabled Canvas belong to that canvas and
// need its own GraphicRaycaster, as in Unity), whose rect contains the point, facing the viewer, and that the
// CanvasGroups and masks above let through (Graphic.Raycast). Hits are appended top-most first: depth is the
// graphic's place in depth-first hierarchy order over the scene (later is drawn on top); sortingOrder is the
// canvas's (see BaseRaycaster for how RaycastAll merges raycasters).
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(Canvas))]
    public class GraphicRaycaster : BaseRaycaster
    {
        public enum BlockingObjects { None = 0, TwoD = 1, ThreeD = 2, All = 3 }

        [SerializeField] bool m_IgnoreReversedGraphics = true;
        [SerializeField] BlockingObjects m_BlockingObjects = BlockingObjects.None;

        public bool ignoreReversedGraphics { get { return m_IgnoreReversedGraphics; } set { m_IgnoreReversedGraphics = value; } }
        public BlockingObjects blockingObjects { get { return m_BlockingObjects; } set { m_BlockingObjects = value; } }

        Canvas canvas { get { return GetComponent<Canvas>(); } }

        public override Camera eventCamera
        {
            get
            {
                Canvas c = canvas;
                if (c == null || c.renderMode == RenderMode.ScreenSpaceOverlay) return null;
                if (c.renderMode == RenderMode.ScreenSpaceCamera && c.worldCamera == null) return null;
                return c.worldCamera != null ? c.worldCamera : Camera.main;
            }
        }

        public override int sortOrderPriority
        {
            get { Canvas c = canvas; return c != null && c.renderMode == RenderMode.ScreenSpaceOverlay ? c.EffectiveSortingOrder : int.MinValue; }
        }

        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            Canvas c = canvas;
            if (c == null || !c.isActiveAndEnabled) return;
            Vector2 sp = eventData.position;
            Camera cam = eventCamera;
            if (c.renderMode != RenderMode.WorldSpace && (sp.x < 0f || sp.y < 0f || sp.x > Screen.width || sp.y > Screen.height)) return;

            // The canvas's place in the scene's depth-first order, so depths compare across canvases.
            int index = 0;
            foreach (GameObject g in Engine.AllActive())
            {
                if (g == c.gameObject) break;
                index++;
            }

            List<KeyValuePair<Graphic, int>> hits = new List<KeyValuePair<Graphic, int>>();
            Collect(c.transform, true, ref index, sp, cam, hits);

            int order = c.EffectiveSortingOrder;
            Vector3 camForward = cam != null ? cam.transform.rotation * Vector3.forward : Vector3.forward;
            for (int i = hits.Count - 1; i >= 0; i--)
            {
                Graphic g = hits[i].Key;
                if (m_IgnoreReversedGraphics && Vector3.Dot(camForward, g.transform.rotation * Vector3.forward) <= 0f) continue;
                RectTransformUtility.ScreenPointToWorldPointInRectangle(g.rectTransform, sp, cam, out Vector3 world);
                resultAppendList.Add(new RaycastResult
                {
                    gameObject = g.gameObject,
                    module = this,
                    distance = cam != null ? Vector3.Dot(world - cam.transform.position, camForward) : 0f,
                    index = resultAppendList.Count,
                    depth = hits[i].Value,
                    sortingLayer = 0,
                    sortingOrder = order,
                    worldPosition = world,
                    worldNormal = -(g.transform.rotation * Vector3.forward),
                    screenPosition = sp
                });
            }
        }

        // Depth-first over the canvas's active objects, counting every object so the index matches Engine.AllActive.
        void Collect(Transform t, bool isRoot, ref int index, Vector2 sp, Camera cam, List<KeyValuePair<Graphic, int>> hits)
        {
            GameObject go = t.gameObject;
            if (!go.activeInHierarchy) return;
            int depth = index++;
            bool ownCanvas = isRoot || !HasEnabledCanvas(go);
            if (ownCanvas)
            {
                foreach (Graphic g in go.GetComponents<Graphic>())
                {
                    if (!g.isActiveAndEnabled || !g.raycastTarget || g.canvasRenderer.cull) continue;
                    if (!RectTransformUtility.RectangleContainsScreenPoint(g.rectTransform, sp, cam)) continue;
                    if (!g.Raycast(sp, cam)) continue;
                    hits.Add(new KeyValuePair<Graphic, int>(g, depth));
                }
            }
            foreach (Transform child in t)
            {
                if (ownCanvas) Collect(child, false, ref index, sp, cam, hits);
                else Skip(child, ref index);
            }
        }

        // A nested canvas's objects are not this raycaster's, but they still count in the depth order.
        static void Skip(Transform t, ref int index)
        {
            if (!t.gameObject.activeInHierarchy) return;
            index++;
            foreach (Transform child in t) Skip(child, ref index);
        }

        static bool HasEnabledCanvas(GameObject go)
        {
            foreach (Canvas c in go.GetComponents<Canvas>())
                if (c.enabled) return true;
            return false;
        }
    }
}
