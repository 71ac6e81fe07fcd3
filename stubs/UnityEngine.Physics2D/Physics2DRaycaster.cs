// Stand-in for UnityEngine.EventSystems.Physics2DRaycaster: the EventSystem's raycaster for 2D colliders seen by
// the camera. It hits the colliders under the pointer on the layers of the camera's culling
// mask and eventMask (triggers too while Physics2D.queriesHitTriggers), top-most first: the SpriteRenderer's
// sortingOrder, then nearest the camera. Colliders under a screen-overlay canvas are not hit: in Unity they lie in
// the canvas's pixel space, not where the camera looks (the GraphicRaycaster finds those objects).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.EventSystems
{
    public class Physics2DRaycaster : BaseRaycaster
    {
        [SerializeField] LayerMask m_EventMask = -1;

        public LayerMask eventMask { get { return m_EventMask; } set { m_EventMask = value; } }

        public override Camera eventCamera
        {
            get
            {
                Camera c = GetComponent<Camera>();
                return c != null ? c : Camera.main;
            }
        }

        public int finalEventMask { get { Camera c = eventCamera; return c != null ? c.cullingMask & m_EventMask : -1; } }

        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            Camera cam = eventCamera;
            if (cam == null) return;
            Vector2 sp = eventData.position;
            if (sp.x < 0f || sp.y < 0f || sp.x > cam.pixelWidth || sp.y > cam.pixelHeight) return;
            Vector3 world = cam.ScreenToWorldPoint(new Vector3(sp.x, sp.y, 0f));
            int mask = finalEventMask;

            var hits = Physics2D.At(world, c => Physics2D.queriesHitTriggers || !c.isTrigger, mask)
                .Where(c => !OnOverlayCanvas(c.gameObject))
                .Select(c => new { Collider = c, Renderer = c.GetComponent<SpriteRenderer>() })
                .Select(h => new { h.Collider, Order = h.Renderer != null ? h.Renderer.sortingOrder : 0, Distance = h.Collider.transform.position.z - cam.transform.position.z })
                .OrderByDescending(h => h.Order).ThenBy(h => h.Distance)
                .ToList();
            foreach (var h in hits)
            {
                resultAppendList.Add(new RaycastResult
                {
                    gameObject = h.Collider.gameObject,
                    module = this,
                    distance = h.Distance,
                    index = resultAppendList.Count,
                    depth = 0,
                    sortingLayer = 0,
                    sortingOrder = h.Order,
                    worldPosition = new Vector3(world.x, world.y, h.Collider.transform.position.z),
                    worldNormal = Vector3.back,
                    screenPosition = sp
                });
            }
        }

        static bool OnOverlayCanvas(GameObject go)
        {
            Canvas canvas = go.GetComponentInParent<Canvas>(true);
            return canvas != null && canvas.rootCanvas.renderMode == RenderMode.ScreenSpaceOverlay;
        }
    }
}
