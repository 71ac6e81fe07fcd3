/*
 * Lets a left-button drag pan the same content that ScrollBeach moves. Pointer deltas are
 * converted from screen pixels to canvas units and clamped to ScrollBeach's limits. OnBeginDrag
 * accepts a drag only if the content is wider than its viewport and no Rake is held or click tween
 * running. OnDrag then moves the content while isDragging holds. IsDragScrolling is public so
 * ScrollBeach can ignore arrow clicks mid-drag. It is cleared when a drag ends and on disable.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ScrollBeachByDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    [SerializeField] private RectTransform scrollableParent; //Assign the content here 
    [SerializeField] private float maxOffset = 320f;
    [SerializeField] private float dragSensitivity = 1f;
    public bool IsDragScrolling;

    public ScrollBeach scrollBeach;
    [SerializeField] private Rake rake;

    private float initialX;
    private Canvas rootCanvas;
    private bool isDragging;
    private bool isDragAllowed = true;

    private bool IsRakeInHand()
    {
        return rake != null && rake.isBeingHeld;
    }

    private static bool IsLeftClickDrag(PointerEventData eventData)
    {
        return eventData != null && eventData.button == PointerEventData.InputButton.Left;
    }

    void Awake()
    {
        // Defaults to this object's own RectTransform when nothing is assigned.
        if (scrollableParent == null)
            scrollableParent = transform as RectTransform;

        if (rake == null)
        {
            // Looked up by scene object name when not assigned. If nothing is found the field
            // stays null, and the rake check then never blocks a drag.
            GameObject rakeObj = GameObject.Find("Rake");
            if (rakeObj != null)
                rake = rakeObj.GetComponent<Rake>();
        }
    }

    void Start()
    {
        if (scrollableParent == null)
        {
            // With nothing to move, the component disables itself and skips the rest of setup.
            enabled = false;
            return;
        }

        initialX = scrollableParent.localPosition.x;
        rootCanvas = scrollableParent.GetComponentInParent<Canvas>();
        CheckAspectRatio();

        if (scrollBeach != null)
        {
            scrollBeach.RefreshArrowButtons();
        }
    }

    public void CheckAspectRatio()
    {
        // Reuses ScrollBeach's width check. Without a ScrollBeach, drags are refused.
        if (scrollBeach != null)
        {
            scrollBeach.CheckAspectRatio();
            isDragAllowed = scrollBeach.IsScrollingAllowed;
            return;
        }

        isDragAllowed = false;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (!IsLeftClickDrag(eventData))
        {
            isDragging = false;
            IsDragScrolling = false;
            return;
        }

        if (IsRakeInHand())
        {
            isDragging = false;
            IsDragScrolling = false;
            return;
        }

        if (!isDragAllowed)
        {
            isDragging = false;
            IsDragScrolling = false;
            return;
        }

        // A click tween is moving the content. isDragging stays false, so OnDrag ignores this
        // gesture.
        if (scrollBeach != null && scrollBeach.isScrolling)
        {
            isDragging = false;
            return;
        }

        isDragging = true;
        IsDragScrolling = true;
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!isDragging || scrollableParent == null || !IsLeftClickDrag(eventData))
            return;

        if (IsRakeInHand())
            return;

        // Canvas scaling is undone. For example, a 10 px delta with scaleFactor 2 moves the
        // content 5 units, times dragSensitivity. A missing or zero scale counts as 1.
        float scaleFactor = (rootCanvas != null && rootCanvas.scaleFactor > 0f) ? rootCanvas.scaleFactor : 1f;
        float dragDeltaX = (eventData.delta.x / scaleFactor) * dragSensitivity;

        float minX;
        float maxX;
        if (scrollBeach != null)
        {
            // Refreshing before clamping picks up any layout change in the limits. The second
            // refresh updates the arrows for the new position.
            scrollBeach.RefreshArrowButtons();
            minX = scrollBeach.MinX;
            maxX = scrollBeach.MaxX;
        }
        else
        {
            minX = initialX - maxOffset;
            maxX = initialX + maxOffset;
        }

        Vector3 currentPos = scrollableParent.localPosition;
        currentPos.x = Mathf.Clamp(currentPos.x + dragDeltaX, minX, maxX);
        scrollableParent.localPosition = currentPos;

        if (scrollBeach != null)
        {
            scrollBeach.RefreshArrowButtons();
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // Any non-left end still clears both flags, so a stray release cannot leave clicks
        // blocked.
        if (!IsLeftClickDrag(eventData))
        {
            isDragging = false;
            IsDragScrolling = false;
            return;
        }

        isDragging = false;
        IsDragScrolling = false;

        if (scrollBeach != null)
        {
            scrollBeach.RefreshArrowButtons();
        }
    }

    private void OnDisable()
    {
        isDragging = false;
        IsDragScrolling = false;
    }
}
