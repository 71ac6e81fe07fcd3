/*
 * Works like ScrollBeach's arrow scrolling for a map container, but takes its limits from the
 * mapBackground image's width and local position rather than the container's own rect. Clicks are
 * refused when any of several named popup clones exists in the scene, when ScrollMapByDrag's
 * static IsDragScrolling is set, or when GameManagerTB reports a hotel demolition. Start records
 * the starting x and then runs the allow check, limit computation and arrow update in that order.
 * RefreshArrowButtons repeats them and is called by ScrollMapByDrag around each drag step.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollMap : MonoBehaviour
{
    /// <summary>
    /// Set to whichever instance ran Awake last. ScrollMapByDrag reaches this class only through
    /// it.
    /// </summary>
    public static ScrollMap Instance;

    [Header("Limits")]
    [Tooltip("If enabled, computes scroll limits from mapBackground bounds vs viewport.")]
    public bool autoComputeLimits = true;

    [Tooltip("Used only when autoComputeLimits is off or bounds can't be computed.")]
    public float fallbackMaxOffset = 320f;

    /// <summary>
    /// If unassigned, both width checks return false, so arrows stay hidden and drag scrolling
    /// stays off.
    /// </summary>
    public Image mapBackground; // Assign the main map Image here (optional, used for bounds)
    public GameObject scrollableParent; // The container that moves horizontally

    // Optional: Arrow buttons for scrolling
    public GameObject leftArrowButton;
    public GameObject rightArrowButton;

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
        // If any of these popup clones is found by exact name in the scene, the click is ignored.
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

        if (ScrollMapByDrag.IsDragScrolling )
            return;

        if (isScrolling)
            return;

        if (scrollAmount == 0)
            return;

        // No scrolling while a hotel demolition is in progress.
        if(GameManagerTB.Instance.isDemolishingHotel)
            return;

        // Only the sign and magnitude are used. For example, -200 from x 0 with limits -400..200
        // targets -200, while +500 clamps to 200.
        float direction = Mathf.Sign(scrollAmount);
        float currentX = scrollableParent.transform.localPosition.x;
        float targetX = Mathf.Clamp(currentX + Mathf.Abs(scrollAmount) * direction, minX, maxX);

        // The content is already at a limit, so only the arrows refresh.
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
        if (mapBackground == null || scrollableParent == null)
            return false;

        RectTransform contentRect = scrollableParent.transform as RectTransform;
        RectTransform mapRect = mapBackground.rectTransform;
        RectTransform viewportRect = contentRect != null ? contentRect.parent as RectTransform : null;
        if (contentRect == null || mapRect == null || viewportRect == null)
            return false;

        float viewportWidth = viewportRect.rect.width;
        // The width comes from the map image, not the container, so the container's own size does
        // not affect the limits.
        float contentWidth = mapRect.rect.width;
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
        minX = initialX - fallbackMaxOffset;
        maxX = initialX + fallbackMaxOffset;

        if (!autoComputeLimits)
            return;

        if (mapBackground == null || scrollableParent == null)
            return;

        RectTransform contentRect = scrollableParent.transform as RectTransform;
        RectTransform mapRect = mapBackground.rectTransform;
        RectTransform viewportRect = contentRect != null ? contentRect.parent as RectTransform : null;
        if (contentRect == null || mapRect == null || viewportRect == null)
            return;

        float viewportWidth = viewportRect.rect.width;
        float contentWidth = mapRect.rect.width;

        if (!IsContentWiderThanViewport())
        {
            minX = initialX;
            maxX = initialX;
            return;
        }

        float viewportLeft = -viewportWidth * viewportRect.pivot.x;
        float viewportRight = viewportWidth * (1f - viewportRect.pivot.x);

        // The map's local x shifts both of its edges. Take a viewport 1000 wide and a map 1600
        // wide, both with pivot 0.5, with the map at local x 100. The map spans -700..900, so
        // computedMinX = -500 + 700 = 200 and computedMaxX = 500 - 900 = -400. The container's x
        // limits are therefore -400..200.
        float mapLocalX = mapRect.localPosition.x;
        float contentLeft = mapLocalX - (contentWidth * mapRect.pivot.x);
        float contentRight = mapLocalX + (contentWidth * (1f - mapRect.pivot.x));

        float computedMinX = viewportLeft - contentLeft;
        float computedMaxX = viewportRight - contentRight;

        // If the computed bounds come out inverted, the fixed fallback window is used instead.
        if (computedMaxX > computedMinX)
        {
            minX = initialX - fallbackMaxOffset;
            maxX = initialX + fallbackMaxOffset;
            return;
        }

        // computedMaxX is the leftmost allowed position, so the names swap.
        minX = computedMaxX;
        maxX = computedMinX;
    }

    private void UpdateArrowButtons()
    {
        // The arrows are optional; an unassigned one is skipped.
        if (!areArrowsAllowed)
        {
            if (rightArrowButton != null) rightArrowButton.SetActive(false);
            if (leftArrowButton != null) leftArrowButton.SetActive(false);
            return;
        }

        float currentX = scrollableParent.transform.localPosition.x;
        // The 0.01 tolerance absorbs float error at the limits. The right arrow hides at the
        // minimum and the left arrow at the maximum.
        bool atMin = currentX <= (minX + 0.01f);
        bool atMax = currentX >= (maxX - 0.01f);

        if (rightArrowButton != null) rightArrowButton.SetActive(!atMin);
        if (leftArrowButton != null) leftArrowButton.SetActive(!atMax);
    }
}
