/*
 * Pans the map container with left-button drags, clamping to ScrollMap.Instance's limits and
 * refreshing its arrows before and after each step. A drag is accepted only if the map is wider
 * than its viewport, no ScrollMap click tween is running and no hotel demolition is active. Once
 * accepted, each drag event is skipped while any of the named popup clones exists. The static
 * IsDragScrolling tells ScrollMap to ignore arrow clicks mid-drag. It is cleared when a drag ends
 * and on disable.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ScrollMapByDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    /// <summary>
    /// Static so ScrollMap reads it without a reference. Every instance of this class writes the
    /// same flag.
    /// </summary>
    public static bool IsDragScrolling;

    [SerializeField] private RectTransform scrollableParent; //Assign the content (e.g., mapBackground) here
    /// <summary>
    /// Used only when ScrollMap.Instance is absent. In that case isDragAllowed is also false, so
    /// drags are refused.
    /// </summary>
    [SerializeField] private float maxOffset = 1600f;
    [SerializeField] private float dragSensitivity = 1f;

    private float initialX;
    private Canvas rootCanvas;
    private bool isDragging;
    private bool isDragAllowed = true;

    private static bool IsLeftClickDrag(PointerEventData eventData)
    {
        return eventData != null && eventData.button == PointerEventData.InputButton.Left;
    }

    void Awake()
    {
        if (scrollableParent == null)
            scrollableParent = transform as RectTransform;
    }

    void Start()
    {
        if (scrollableParent == null)
        {
            enabled = false;
            return;
        }

        initialX = scrollableParent.localPosition.x;
        rootCanvas = scrollableParent.GetComponentInParent<Canvas>();
        CheckAspectRatio();

        if (ScrollMap.Instance != null)
        {
            ScrollMap.Instance.RefreshArrowButtons();
        }
    }

    public void CheckAspectRatio()
    {
        // Dragging follows ScrollMap's width check, refreshed in Start and on each call.
        if (ScrollMap.Instance != null)
        {
            ScrollMap.Instance.CheckAspectRatio();
            isDragAllowed = ScrollMap.Instance.IsScrollingAllowed;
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

        if (!isDragAllowed)
        {
            isDragging = false;
            IsDragScrolling = false;
            return;
        }

        // A click tween is moving the map. isDragging stays false, so OnDrag ignores this gesture.
        if (ScrollMap.Instance != null && ScrollMap.Instance.isScrolling)
        {
            isDragging = false;
            return;
        }

        // Drags do not start while a hotel demolition is in progress.
        if (GameManagerTB.Instance.isDemolishingHotel)
        {
            isDragging = false;
            IsDragScrolling = false;
            return;
        }


        isDragging = true;
        IsDragScrolling = true;
    }

    public void OnDrag(PointerEventData eventData)
    {
        // This check runs on every drag event. A popup that opens mid-drag freezes the pan without
        // ending the drag.
        if ((GameObject.Find("NewDayWarningPanel(Clone)") != null) ||
            (GameObject.Find("IdleGardeningGame(Clone)") != null) ||
            (GameObject.Find("DemolishHotelPanel(Clone)") != null) ||
            (GameObject.Find("Beach1CompletePopup(Clone)") != null) ||
            (GameObject.Find("WhistleIslandCompletePopup(Clone)") != null) ||
            (GameObject.Find("TropicalIslandCompletePopu(Clone)") != null) ||
            (GameObject.Find("VolcanicIslandCompletePopup(Clone)") != null) ||
            (GameObject.Find("TownSquareUnlockedPopup(Clone)") != null) ||
            (GameObject.Find("PostcardPanel(Clone)") != null) )
            return;


        if (!isDragging || scrollableParent == null || !IsLeftClickDrag(eventData))
            return;

        // Canvas scaling is undone. For example, a 12 px delta at scaleFactor 1.5 moves the map 8
        // units, times dragSensitivity. A missing or zero scale counts as 1.
        float scaleFactor = (rootCanvas != null && rootCanvas.scaleFactor > 0f) ? rootCanvas.scaleFactor : 1f;
        float dragDeltaX = (eventData.delta.x / scaleFactor) * dragSensitivity;

        float minX;
        float maxX;
        if (ScrollMap.Instance != null)
        {
            // Limits are refreshed before clamping so any layout change is used. The refresh after
            // the move updates the arrows.
            ScrollMap.Instance.RefreshArrowButtons();
            minX = ScrollMap.Instance.MinX;
            maxX = ScrollMap.Instance.MaxX;
        }
        else
        {
            minX = initialX - maxOffset;
            maxX = initialX + maxOffset;
        }

        Vector3 currentPos = scrollableParent.localPosition;
        currentPos.x = Mathf.Clamp(currentPos.x + dragDeltaX, minX, maxX);
        scrollableParent.localPosition = currentPos;

        if (ScrollMap.Instance != null)
        {
            ScrollMap.Instance.RefreshArrowButtons();
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // A non-left end still clears the shared flag so ScrollMap clicks are not left blocked.
        if (!IsLeftClickDrag(eventData))
        {
            isDragging = false;
            IsDragScrolling = false;
            return;
        }

        isDragging = false;
        IsDragScrolling = false;

        if (ScrollMap.Instance != null)
        {
            ScrollMap.Instance.RefreshArrowButtons();
        }
    }

    /// <summary>
    /// Clears the shared static flag so arrow clicks work again if this object is disabled
    /// mid-drag.
    /// </summary>
    private void OnDisable()
    {
        isDragging = false;
        IsDragScrolling = false;
    }
}
