/*
 * Moves a content object sideways in steps when arrow buttons call ScrollOnClick. The tweened
 * target is clamped to limits derived from the content's width against its parent's width, and
 * each arrow shows only while there is room to move its way. Start records the starting x, then
 * runs CheckAspectRatio, RecalculateLimits and UpdateArrowButtons in that order, because the
 * limits and arrows read the allow flag. RefreshArrowButtons repeats the chain and is called by
 * ScrollBeachByDrag. isScrolling, together with the drag script's IsDragScrolling, keeps taps and
 * drags from overlapping.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollBeach : MonoBehaviour
{
    public ScrollBeachByDrag scrollBeachByDrag;
    /// <summary>
    /// Set to whichever instance ran Awake last; there is no duplicate check.
    /// </summary>
    public static ScrollBeach Instance;

    [Header("Limits")]
    [Tooltip("If enabled, computes scroll limits from scrollableParent bounds vs viewport.")]
    public bool autoComputeLimits = true;

    [Tooltip("Used only when autoComputeLimits is off or bounds can't be computed.")]
    public float maxOffset = 320f;

    public GameObject scrollableParent; // The container that moves horizontally

    // Optional: Arrow buttons for scrolling
    public GameObject leftArrowButton;
    public GameObject rightArrowButton;

    /// <summary>
    /// True while a click tween runs. The drag script reads it and refuses to start a drag.
    /// </summary>
    public bool isScrolling;
    public float MinX
    {
        get { return minX; }
    }
    public float MaxX
    {
        get { return maxX; }
    }
    public bool IsScrollingAllowed
    {
        get { return areArrowsAllowed; }
    }

    private float initialX;
    private float minX;
    private float maxX;

    // Control arrow buttons based on aspect ratio and current position
    private bool areArrowsAllowed = true;

    void Awake()
    {
        // Singleton setup
        Instance = this;
    }

    void Start()
    {
        // Set initial position
        initialX = scrollableParent.transform.localPosition.x;
        CheckAspectRatio();
        RecalculateLimits();
        UpdateArrowButtons();
    }

    //called from the left and right arrow buttons
    public void ScrollOnClick(int scrollAmount)
    {
        if (scrollBeachByDrag.IsDragScrolling)
            return;
        if (isScrolling)
            return;
        if (scrollAmount == 0)
            return;

        // Only the sign and magnitude of scrollAmount matter. With limits -300..300, an input of
        // -150 from x 100 targets -50, and +500 from x 100 clamps to 300.
        float direction = Mathf.Sign(scrollAmount);
        float currentX = scrollableParent.transform.localPosition.x;
        float targetX = Mathf.Clamp(currentX + Mathf.Abs(scrollAmount) * direction, minX, maxX);

        // The content is already pinned at a limit, so no tween runs and only the arrows refresh.
        if (Mathf.Approximately(targetX, currentX))
        {
            UpdateArrowButtons();
            return;
        }

        isScrolling = true;
        LeanTween
            .moveLocalX(scrollableParent, targetX, 0.2f)
            .setOnComplete(() =>
            {
                isScrolling = false;
                UpdateArrowButtons();
            });
    }

    public void CheckAspectRatio()
    {
        areArrowsAllowed = IsContentWiderThanViewport();
    }

    private bool IsContentWiderThanViewport()
    {
        if (scrollableParent == null)
            return false;

        RectTransform contentRect = scrollableParent.transform as RectTransform;
        RectTransform viewportRect = contentRect != null ? contentRect.parent as RectTransform : null;
        if (contentRect == null || viewportRect == null)
            return false;

        float viewportWidth = viewportRect.rect.width;
        float contentWidth = contentRect.rect.width;
        return contentWidth > (viewportWidth + 0.001f);
    }

    public void RefreshArrowButtons()
    {
        CheckAspectRatio();
        RecalculateLimits();
        UpdateArrowButtons();
    }

    private void RecalculateLimits()
    {
        // A fixed window around the starting x. It is kept when auto limits are off or a rect is
        // missing.
        minX = initialX - maxOffset;
        maxX = initialX + maxOffset;

        if (!autoComputeLimits)
            return;

        if (scrollableParent == null)
            return;

        RectTransform contentRect = scrollableParent.transform as RectTransform;
        RectTransform viewportRect = contentRect != null ? contentRect.parent as RectTransform : null;
        if (contentRect == null || viewportRect == null)
            return;

        float viewportWidth = viewportRect.rect.width;
        float contentWidth = contentRect.rect.width;

        if (!IsContentWiderThanViewport())
        {
            minX = initialX;
            maxX = initialX;
            return;
        }

        // Edges are measured in the parent's space from its pivot. Take a viewport 1000 wide and
        // content 1600 wide, both with pivot 0.5. The viewport spans -500..500 and the content
        // spans -800..800 around its own position. That gives computedMinX 300 and computedMaxX
        // -300, so x may range -300..300 and the content edges never enter the viewport.
        float viewportLeft = -viewportWidth * viewportRect.pivot.x;
        float viewportRight = viewportWidth * (1f - viewportRect.pivot.x);

        float contentLeft = -contentWidth * contentRect.pivot.x;
        float contentRight = contentWidth * (1f - contentRect.pivot.x);

        float computedMinX = viewportLeft - contentLeft;
        float computedMaxX = viewportRight - contentRight;

        if (computedMaxX > computedMinX)
        {
            // Widths can be equal; guard against inverted bounds.
            minX = initialX - maxOffset;
            maxX = initialX + maxOffset;
            return;
        }

        // computedMaxX is the smaller value (content shifted fully left), so the two are swapped
        // into minX and maxX.
        minX = computedMaxX;
        maxX = computedMinX;
    }

    private void UpdateArrowButtons()
    {
        if (!areArrowsAllowed)
        {
            rightArrowButton.SetActive(false);
            leftArrowButton.SetActive(false);
            return;
        }

        float currentX = scrollableParent.transform.localPosition.x;
        // The 0.01 tolerance absorbs float error after a clamped tween. The right arrow hides at
        // the minimum and the left arrow at the maximum.
        bool atMin = currentX <= (minX + 0.01f);
        bool atMax = currentX >= (maxX - 0.01f);

        rightArrowButton.SetActive(!atMin);
        leftArrowButton.SetActive(!atMax);
    }
}
