/*
 * Scrolls a ScrollRect with the mouse wheel, but only while the pointer is over its viewport. The
 * vertical wheel axis drives both scroll directions.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(ScrollRect))]
public class MouseWheelScroll : MonoBehaviour
{
    public float scrollSpeed = 0.1f;

    private ScrollRect scrollRect;
    private RectTransform scrollArea;

    void Awake()
    {
        scrollRect = GetComponent<ScrollRect>();
        // Falls back to this object's own rect when the ScrollRect has no viewport.
        scrollArea = scrollRect.viewport != null ? scrollRect.viewport : (RectTransform)transform;
    }

    void Update()
    {
        if (!IsPointerOverScrollArea())
        {
            return;
        }

        Vector2 scrollDelta = Input.mouseScrollDelta;
        if (scrollRect.vertical && scrollDelta.y != 0)
        {
            // One wheel notch with delta 1 and speed 0.1 moves the view by 10% of the scrollable
            // range. The result is clamped to 0..1, and a positive delta moves toward the top.
            scrollRect.verticalNormalizedPosition += scrollDelta.y * scrollSpeed;
            scrollRect.verticalNormalizedPosition = Mathf.Clamp01(scrollRect.verticalNormalizedPosition);
        }

        // Horizontal scrolling also reads the y delta, so an ordinary wheel scrolls horizontal
        // lists. When both axes are enabled, both move.
        if (scrollRect.horizontal && scrollDelta.y != 0)
        {
            scrollRect.horizontalNormalizedPosition += scrollDelta.y * scrollSpeed;
            scrollRect.horizontalNormalizedPosition = Mathf.Clamp01(scrollRect.horizontalNormalizedPosition);
        }
    }

    private bool IsPointerOverScrollArea()
    {
        if (!scrollArea.gameObject.activeInHierarchy)
        {
            return false;
        }

        Camera cam = null;
        Canvas canvas = scrollRect.GetComponentInParent<Canvas>();
        // Overlay canvases need a null camera for the hit test, while other render modes use the
        // canvas's world camera.
        if (canvas != null && canvas.renderMode != RenderMode.ScreenSpaceOverlay)
        {
            cam = canvas.worldCamera;
        }

        return RectTransformUtility.RectangleContainsScreenPoint(scrollArea, Input.mousePosition, cam);
    }
}
