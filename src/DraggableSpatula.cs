/*
 * Pointer events on the spatula move it in world space and pass each event on to the manager;
 * nothing responds until Initialize supplies the manager.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Drag handle on the oyster spatula. While dragged it moves the spatula with the pointer, keeps it
/// inside the boundaries, and forwards pointer down, up and drag to the minigame manager, which
/// works out the path progress.
/// </summary>
public class DraggableSpatula : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
{
    private OysterOpeningMinigameManager manager;
    private RectTransform rectTransform;
    private Vector3 grabOffset;

    /// <summary>
    /// Must run first: until then every handler returns early, and with no rectTransform no pointer
    /// position is ever found.
    /// </summary>
    public void Initialize(OysterOpeningMinigameManager minigameManager)
    {
        manager = minigameManager;
        rectTransform = GetComponent<RectTransform>();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (manager == null || !manager.IsMinigameActive)
        {
            return;
        }

        if (TryGetPointerWorldPosition(eventData, out Vector3 pointerWorld))
        {
            // Keeps the spatula from jumping to the pointer: a spatula at (2, 1) pressed at (1.5,
            // 1) stores (0.5, 0) and stays that far from the pointer while dragged.
            grabOffset = transform.position - pointerWorld;
        }
        manager.OnSpatulaPointerDown(eventData);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // Release is forwarded even after the minigame stops being active.
        if (manager == null)
        {
            return;
        }
        manager.OnSpatulaPointerUp(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (manager == null || !manager.IsMinigameActive)
        {
            return;
        }

        if (TryGetPointerWorldPosition(eventData, out Vector3 pointerWorld))
        {
            Vector3 target = pointerWorld + grabOffset;
            // Only x and y follow the pointer; z stays as it was.
            transform.position = new Vector3(target.x, target.y, transform.position.z);
            manager.SyncProgressIndicatorPosition();
            manager.ClampSpatulaToBoundaries();
        }
        manager.OnSpatulaDrag(eventData);
    }

    private bool TryGetPointerWorldPosition(PointerEventData eventData, out Vector3 worldPosition)
    {
        RectTransform parentRect = rectTransform != null ? rectTransform.parent as RectTransform : null;
        if (parentRect == null)
        {
            worldPosition = Vector3.zero;
            return false;
        }
        // The screen point is projected onto the parent's plane; with no RectTransform parent the
        // spatula does not move.
        return RectTransformUtility.ScreenPointToWorldPointInRectangle(parentRect, eventData.position, eventData.pressEventCamera, out worldPosition);
    }
}
