/*
 * Scrolls the current beach while an item is dragged over this zone. On each frame with an item in
 * hand, the pointer inside the zone and the item's screen rectangle overlapping it, it calls
 * ScrollOnClick with +64 or -64, depending on whether the linked button's name contains Left or
 * Right. A scroll already in progress blocks the next one, so hovering over the zone repeats one
 * step as each scroll ends.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class AutoScrollZone : MonoBehaviour
{
    public BeachScrollButton beachScrollButton;

    private RectTransform zoneRect;
    private Camera eventCamera;
    private RectTransform itemInHandRect;

    private void Awake()
    {
        zoneRect = (RectTransform)transform;

        var canvas = GetComponentInParent<Canvas>();
        // Overlay canvases leave eventCamera null, which RectangleContainsScreenPoint treats as
        // plain screen space.
        if (canvas != null && canvas.renderMode != RenderMode.ScreenSpaceOverlay) eventCamera = canvas.worldCamera;
    }

    private void Update()
    {
        if (!GameManagerTB.Instance.hasItemInHand) return;
        if (!IsPointerOverZone()) return;
        if (!IsItemInHandOverZone()) return;

        var scrollBeach = GameManagerTB.Instance.currentBeachParent.GetComponent<ScrollBeach>();
        if (scrollBeach.isScrolling) return;

        // Left is tested first, so a name containing both words scrolls by +64 only.
        if (beachScrollButton.transform.name.Contains("Left"))
        {
            scrollBeach.ScrollOnClick(64);
            return;
        }

        if (beachScrollButton.transform.name.Contains("Right"))
        {
            scrollBeach.ScrollOnClick(-64);
        }
    }

    private bool IsPointerOverZone()
    {
        if (!gameObject.activeInHierarchy) return false;
        return RectTransformUtility.RectangleContainsScreenPoint(zoneRect, Input.mousePosition, eventCamera);
    }

    private bool IsItemInHandOverZone()
    {
        if (!gameObject.activeInHierarchy) return false;

        var gm = GameManagerTB.Instance;
        if (gm == null || !gm.hasItemInHand || gm.itemInHand == null) return false;

        // The cached RectTransform is refreshed only when the held object changes.
        if (itemInHandRect == null || itemInHandRect.gameObject != gm.itemInHand) itemInHandRect = gm.itemInHand.GetComponent<RectTransform>();

        // WorldToScreenPoint is given Camera.main when the canvas has no event camera.
        var cam = eventCamera != null ? eventCamera : Camera.main;

        if (itemInHandRect != null && itemInHandRect.gameObject.activeInHierarchy && TryGetScreenRect(zoneRect, cam, out Rect zoneScreen) && TryGetScreenRect(itemInHandRect, cam, out Rect itemScreen))
        {
            return zoneScreen.Overlaps(itemScreen);
        }

        // Used when either screen rect can't be built; it tests only the item's world position.
        var point = RectTransformUtility.WorldToScreenPoint(cam, gm.itemInHand.transform.position);

        return RectTransformUtility.RectangleContainsScreenPoint(zoneRect, point, eventCamera);
    }

    /// <summary>
    /// Projects the bottom-left and top-right world corners (indices 0 and 2) to screen space; the
    /// min/max keeps the rect valid if the projection flips an axis. Returns false only for a null
    /// transform.
    /// </summary>
    private static bool TryGetScreenRect(RectTransform rt, Camera cam, out Rect rect)
    {
        rect = default;

        if (rt == null) return false;

        var corners = new Vector3[4];
        rt.GetWorldCorners(corners);

        var min = RectTransformUtility.WorldToScreenPoint(cam, corners[0]);
        var max = RectTransformUtility.WorldToScreenPoint(cam, corners[2]);

        float left = Mathf.Min(min.x, max.x);
        float bottom = Mathf.Min(min.y, max.y);
        float right = Mathf.Max(min.x, max.x);
        float top = Mathf.Max(min.y, max.y);

        rect = Rect.MinMaxRect(left, bottom, right, top);

        return true;
    }
}
