/*
 * Fades a pair of arrow buttons in and out beside a horizontal ScrollRect, and offers
 * ScrollToStart and ScrollToEnd, which tween the normalized position to either end. Whether an
 * arrow shows depends on the content being wider than the viewport and on how far it has scrolled.
 * UpdateArrows decides this and is called from the ScrollRect's value-changed listener, which
 * OnEnable registers, and from every tween frame. It starts a fade only when an arrow's wanted
 * visibility differs from the last value it cached.
 */
using UnityEngine;
using UnityEngine.UI;

public class HorizontalScrollController : MonoBehaviour
{
    public ScrollRect scrollRect;
    public Button leftArrow;
    public Button rightArrow;
    public float tweenDuration = 0.4f;

    /// <summary>
    /// Kept as a field so OnDisable removes the same delegate instance that OnEnable added.
    /// </summary>
    private UnityEngine.Events.UnityAction<Vector2> onScrollValueChanged;

    /// <summary>
    /// Null means unknown, which forces the next UpdateArrows to fade that arrow whatever its
    /// current alpha.
    /// </summary>
    private bool? lastLeftShouldBeVisible;
    private bool? lastRightShouldBeVisible;

    void OnEnable()
    {
        if (scrollRect == null)
            return;

        // Cleared on each enable so both arrows are re-synced, even if layout or position changed
        // while disabled.
        lastLeftShouldBeVisible = null;
        lastRightShouldBeVisible = null;

        onScrollValueChanged = _ => UpdateArrows();
        scrollRect.onValueChanged.AddListener(onScrollValueChanged);

        UpdateArrows();
    }

    void OnDisable()
    {
        if (scrollRect != null && onScrollValueChanged != null)
            scrollRect.onValueChanged.RemoveListener(onScrollValueChanged);

        if (leftArrow != null)
            LeanTween.cancel(leftArrow.gameObject);
        if (rightArrow != null)
            LeanTween.cancel(rightArrow.gameObject);
    }

    public void ScrollToStart()
    {
        // Cancels any earlier scroll tween on this object so rapid presses never leave two tweens
        // writing the position.
        LeanTween.cancel(gameObject);

        LeanTween.value(gameObject, scrollRect.horizontalNormalizedPosition, 0f, tweenDuration)
            .setEaseOutCubic()
            .setOnUpdate((float val) =>
            {
                scrollRect.horizontalNormalizedPosition = val;
                UpdateArrows();
            });
    }

    public void ScrollToEnd()
    {
        LeanTween.cancel(gameObject);

        LeanTween.value(gameObject, scrollRect.horizontalNormalizedPosition, 1f, tweenDuration)
            .setEaseOutCubic()
            .setOnUpdate((float val) =>
            {
                scrollRect.horizontalNormalizedPosition = val;
                UpdateArrows();
            });
    }

    public void UpdateArrows()
    {
        // The 0.001 and 0.999 margins treat near-ends as ends. For example, a position of 0.9995
        // hides the right arrow.
        float h = Mathf.Clamp01(scrollRect.horizontalNormalizedPosition);
        bool contentMovable = ContentExceedsViewportHorizontally();

        bool showLeft = contentMovable && h > 0.001f;
        if (lastLeftShouldBeVisible is not bool leftLast || leftLast != showLeft)
        {
            lastLeftShouldBeVisible = showLeft;
            TweenArrowVisibility(leftArrow, showLeft);
        }

        bool showRight = contentMovable && h < 0.999f;
        if (lastRightShouldBeVisible is not bool rightLast || rightLast != showRight)
        {
            lastRightShouldBeVisible = showRight;
            TweenArrowVisibility(rightArrow, showRight);
        }
    }

    private void TweenArrowVisibility(Button arrow, bool visible)
    {
        // The CanvasGroup is looked up on each call, and the fade targets its alpha.
        CanvasGroup cg = arrow.GetComponent<CanvasGroup>();

        LeanTween.cancel(arrow.gameObject);
        LeanTween.alphaCanvas(cg, visible ? 1f : 0f, tweenDuration)
            .setEaseOutCubic()
            .setOnComplete(() =>
            {
                if (cg == null)
                    return;

                if (visible)
                {
                    cg.blocksRaycasts = true;
                    arrow.interactable = true;
                }
            });

        // When showing, the arrow blocks raycasts at once but stays non-interactable until the
        // fade-in callback enables it. When hiding, both are switched off immediately, so a fading
        // arrow cannot be clicked.
        if (visible)
        {
            cg.blocksRaycasts = true;
            arrow.interactable = false;
        }
        else
        {
            cg.blocksRaycasts = false;
            arrow.interactable = false;
        }
    }

    private bool ContentExceedsViewportHorizontally()
    {
        if (scrollRect == null || scrollRect.content == null)
            return false;

        // Falls back to the ScrollRect's own rect when no viewport is set. The 0.5 unit slack
        // stops rounding from showing arrows for content that only just fits.
        RectTransform viewport = scrollRect.viewport != null ? scrollRect.viewport : (RectTransform)scrollRect.transform;
        return scrollRect.content.rect.width > (viewport.rect.width + 0.5f);
    }
}
