/*
 * Runs a drag minigame in which the player moves a spatula along a polyline of UI path points to
 * open an oyster. Awake measures the path, places the spatula on the first point and prepares the
 * boundary polygon, the fill-based path reveal, fade groups, the drag handle and the progress
 * indicator's parenting and draw order. Start then picks the item being worked on and matching
 * oyster sprites. While dragging, the indicator's position is projected onto the nearest path
 * segment to set progress, which drives the reveal fill, spatula rotation and indicator placement.
 * At 0.999 progress, Complete fades the visuals, raises OnMinigameCompleted once every fade has
 * ended, and a second later swaps the started item for its pearl item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class OysterOpeningMinigameManager : MonoBehaviour
{
    [Header("References")]
    [SerializeField] private RectTransform canvasRect;
    [SerializeField] private RectTransform spatula;
    [SerializeField] private RectTransform progressIndicator;
    [SerializeField] private CanvasGroup oyster;
    public Image oysterImage;
    public Image oysterImageOpen;

    [Header("Path")]
    [SerializeField] private RectTransform[] pathPoints;
    [SerializeField] private Image pathThick;

    [Header("Settings")]
    [SerializeField] private float pathTolerance = 50f;
    [SerializeField] private bool rotateSpatula = true;
    [SerializeField] private float oysterFadeDuration = 0.5f;

    [Header("Boundaries")]
    [SerializeField] private GameObject boundaries;
    /// <summary>
    /// Raised after the completion fades end, or at once if no fade group exists.
    /// </summary>
    public Action OnMinigameCompleted;

    private bool dragging;
    private bool completed;
    /// <summary>
    /// Fraction of the total path length travelled, kept within 0 to 1.
    /// </summary>
    private float progress;

    private float totalLength;
    /// <summary>
    /// Entry i holds the distance from path point i to point i + 1.
    /// </summary>
    private float[] segmentLengths;
    private PolygonCollider2D boundaryCollider;
    /// <summary>
    /// Indicator position in the spatula's local space, so it follows the spatula's movement and
    /// rotation.
    /// </summary>
    private Vector3 indicatorLocalOffset;
    private CanvasGroup pathThinCanvasGroup;
    private CanvasGroup pathThickCanvasGroup;
    private CanvasGroup spatulaCanvasGroup;
    private CanvasGroup progressIndicatorCanvasGroup;

    /// <summary>
    /// Turns false once Complete runs and never turns back.
    /// </summary>
    internal bool IsMinigameActive => !completed;

    public List<Sprite> oysterSprites = new List<Sprite>();
    public List<Sprite> oysterSpritesOpen = new List<Sprite>();
    public CanvasGroup frameCanvasGroup;
    public GameObject itemThatStartedMinigame;
    public CloseButton closeButton;

    private void OnDestroy()
    {
        CancelCompletionFadeTweens();
    }

    /// <summary>
    /// Stops LeanTween tweens on these objects so their completion callbacks, which deactivate
    /// objects and count down toward OnMinigameCompleted, cannot fire after the manager is gone.
    /// </summary>
    private void CancelCompletionFadeTweens()
    {
        if (oyster != null)
            LeanTween.cancel(oyster.gameObject);

        if (spatula != null)
            LeanTween.cancel(spatula.gameObject);

        if (progressIndicator != null)
            LeanTween.cancel(progressIndicator.gameObject);

        if (pathThinCanvasGroup != null)
            LeanTween.cancel(pathThinCanvasGroup.gameObject);

        if (pathThickCanvasGroup != null)
            LeanTween.cancel(pathThickCanvasGroup.gameObject);
    }

    private void Start()
    {
        GameManagerTB.Instance.isMinigameInProgress = true;
        GameManagerTB.Instance.currentMinigame = this.gameObject;
        // Uses the first child of RestorationSlot when a BeachItemInfo exists under it; otherwise
        // falls back to the item stored on GameManagerTB.
        itemThatStartedMinigame = GameObject.Find("RestorationSlot").transform.GetComponentInChildren<BeachItemInfo>() == null ? 
            GameManagerTB.Instance.itemThatStartedMinigame : GameObject.Find("RestorationSlot").transform.GetChild(0).gameObject;

        // Picks the first sprite whose name starts with the item's Name; FirstOrDefault leaves the
        // sprite null if none matches.
        oysterImage.sprite = oysterSprites.Where(sprite => sprite.name.StartsWith(itemThatStartedMinigame.GetComponent<BeachItemInfo>().item.Name)).FirstOrDefault();
        oysterImage.SetNativeSize();
        oysterImageOpen.sprite = oysterSpritesOpen.Where(sprite => sprite.name.StartsWith(itemThatStartedMinigame.GetComponent<BeachItemInfo>().item.Name)).FirstOrDefault();
        oysterImageOpen.SetNativeSize();
    }

    private void Awake()
    {
        // BuildPath must run first because the spatula placement and UpdateVisuals below read the
        // path points and segment lengths.
        BuildPath();
        progress = 0f;
        Vector2 startPos = pathPoints[0].anchoredPosition;
        spatula.anchoredPosition = startPos;
        ResolveBoundaries();
        InitializePathThickReveal();
        InitializeCompletionFadeGroups();
        EnsureSpatulaDragHandle();
        // Reparents the indicator beside the spatula before MaintainRenderOrder moves both under
        // the oyster's parent.
        SetupProgressIndicatorFollow();
        MaintainRenderOrder();
        DisableProgressIndicatorRaycast();
        // Needs boundaryCollider from ResolveBoundaries and the indicator offset from
        // SetupProgressIndicatorFollow.
        ClampSpatulaToBoundaries();
        UpdateVisuals();
    }

    private void ResolveBoundaries()
    {
        if (boundaries == null)
        {
            // Includes inactive children, so a disabled "Boundaries" object is still found; the
            // first match wins.
            Transform[] transforms = GetComponentsInChildren<Transform>(true);
            for (int i = 0; i < transforms.Length; i++)
            {
                if (transforms[i].name == "Boundaries")
                {
                    boundaries = transforms[i].gameObject;
                    break;
                }
            }
        }

        if (boundaries != null)
            boundaryCollider = boundaries.GetComponent<PolygonCollider2D>();
    }

    internal void ClampSpatulaToBoundaries()
    {
        if (boundaryCollider == null || progressIndicator == null || spatula == null)
            return;

        // Pushes pending transform changes into the physics scene so the collider and ClosestPoint
        // use current positions.
        Physics2D.SyncTransforms();
        Vector2 indicatorPosition = progressIndicator.position;
        // ClosestPoint returns the input point itself when it lies inside the polygon, so the
        // correction is zero and the spatula stays put.
        Vector2 closestBoundaryPoint = boundaryCollider.ClosestPoint(indicatorPosition);
        Vector2 correction = closestBoundaryPoint - indicatorPosition;
        if (correction.sqrMagnitude < 0.0001f)
            return;

        // Moves the whole spatula by the offset that would put the indicator on the polygon edge,
        // then re-places the indicator from the offset.
        spatula.position += new Vector3(correction.x, correction.y, 0f);
        SyncProgressIndicatorPosition();
    }

    private void EnsureSpatulaDragHandle()
    {
        if (spatula == null)
            return;

        var dragHandle = spatula.GetComponent<DraggableSpatula>();
        if (dragHandle == null)
            dragHandle = spatula.gameObject.AddComponent<DraggableSpatula>();

        // Hands this manager to the drag component, which is added if the spatula lacks one.
        dragHandle.Initialize(this);
    }

    private void SetupProgressIndicatorFollow()
    {
        if (spatula == null || progressIndicator == null)
            return;

        Transform spatulaParent = spatula.parent;
        if (spatulaParent == null)
            return;

        // Takes the offset directly when the indicator is a child of the spatula; otherwise
        // derives it from world positions unless an offset was already set.
        if (progressIndicator.parent == spatula)
            indicatorLocalOffset = progressIndicator.localPosition;
        else if (indicatorLocalOffset == Vector3.zero)
            indicatorLocalOffset = spatula.InverseTransformPoint(progressIndicator.position);

        Vector3 worldPosition = progressIndicator.position;
        // Keeps the world position while reparenting so the indicator does not jump.
        progressIndicator.SetParent(spatulaParent, true);
        progressIndicator.position = worldPosition;
        SyncProgressIndicatorPosition();
    }

    internal void SyncProgressIndicatorPosition()
    {
        if (spatula == null || progressIndicator == null)
            return;

        // Transforming the offset through the spatula means a rotated spatula swings the indicator
        // around with it.
        progressIndicator.position = spatula.TransformPoint(indicatorLocalOffset);
    }

    internal void MaintainRenderOrder()
    {
        if (spatula == null || progressIndicator == null || oyster == null)
            return;

        Transform oysterTransform = oyster.transform;
        Transform globalParent = oysterTransform.parent;
        if (globalParent == null)
            return;

        // UI children draw in sibling order, so all three must share a parent for the order below
        // to hold.
        if (spatula.parent != globalParent)
            spatula.SetParent(globalParent, true);

        if (progressIndicator.parent != globalParent)
            progressIndicator.SetParent(globalParent, true);

        int spatulaSiblingIndex = spatula.GetSiblingIndex();
        int oysterSiblingIndex = oysterTransform.GetSiblingIndex();
        int indicatorSiblingIndex = progressIndicator.GetSiblingIndex();

        // Wanted order is spatula, then oyster, then indicator: spatula drawn under the oyster and
        // indicator on top.
        if (spatulaSiblingIndex < oysterSiblingIndex && oysterSiblingIndex < indicatorSiblingIndex)
            return;

        // Example: oyster 0, spatula 1, indicator 2 becomes spatula 0, oyster 1, and the indicator
        // goes to 2.
        spatula.SetSiblingIndex(oysterSiblingIndex);
        progressIndicator.SetSiblingIndex(oysterTransform.GetSiblingIndex() + 1);
    }

    private void DisableProgressIndicatorRaycast()
    {
        if (progressIndicator == null)
            return;

        Image indicatorImage = progressIndicator.GetComponent<Image>();
        if (indicatorImage != null)
            indicatorImage.raycastTarget = false;
    }

    private void InitializePathThickReveal()
    {
        if (pathThick == null)
            return;

        pathThick.type = Image.Type.Filled;
        pathThick.fillMethod = Image.FillMethod.Horizontal;
        // Fill starts from the right edge; UpdateVisuals sets fillAmount to progress, so at 0.5
        // the right half of the image shows.
        pathThick.fillOrigin = (int)Image.OriginHorizontal.Right;
        pathThick.fillAmount = 0f;
    }

    private void InitializeCompletionFadeGroups()
    {
        if (spatula != null)
            spatulaCanvasGroup = EnsureCanvasGroup(spatula.gameObject);

        if (progressIndicator != null)
            progressIndicatorCanvasGroup = EnsureCanvasGroup(progressIndicator.gameObject);

        RectTransform pathParent = PathParent;
        if (pathParent != null)
            pathThinCanvasGroup = EnsureCanvasGroup(pathParent.gameObject);

        if (pathThick != null)
            pathThickCanvasGroup = EnsureCanvasGroup(pathThick.gameObject);
    }

    private static CanvasGroup EnsureCanvasGroup(GameObject target)
    {
        if (target == null)
            return null;

        CanvasGroup canvasGroup = target.GetComponent<CanvasGroup>();
        if (canvasGroup == null)
            canvasGroup = target.AddComponent<CanvasGroup>();

        return canvasGroup;
    }

    private void BuildPath()
    {
        if (pathPoints == null || pathPoints.Length < 2)
        {
            Debug.LogError("At least 2 path points are required.");
            return;
        }

        // Example: points (0,0), (30,40), (30,100) give lengths 50 and 60, total 110.
        segmentLengths = new float[pathPoints.Length - 1];
        totalLength = 0f;

        for (int i = 0; i < pathPoints.Length - 1; i++)
        {
            float length = Vector2.Distance(pathPoints[i].anchoredPosition, pathPoints[i + 1].anchoredPosition);
            segmentLengths[i] = length;
            totalLength += length;
        }
    }

    private RectTransform PathParent
    {
        get
        {
            if (pathPoints == null || pathPoints.Length == 0)
                return null;

            // The first point's parent is the space used for indicator conversion and serves as
            // the thin path's fade target.
            return pathPoints[0].parent as RectTransform;
        }
    }

    private Vector2 GetIndicatorPathPosition()
    {
        if (progressIndicator == null || PathParent == null)
            return Vector2.zero;

        // Screen Space Overlay canvases convert without a camera, so eventCamera stays null for
        // them.
        Camera eventCamera = null;
        Canvas canvas = PathParent.GetComponentInParent<Canvas>();
        if (canvas != null && canvas.renderMode != RenderMode.ScreenSpaceOverlay)
            eventCamera = canvas.worldCamera;

        Vector2 screenPoint = RectTransformUtility.WorldToScreenPoint(eventCamera, progressIndicator.position);
        // Converts world to screen to the path parent's local space, the space the path points'
        // anchored positions are compared in.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(PathParent, screenPoint, eventCamera, out Vector2 localPoint);
        return localPoint;
    }

    internal void OnSpatulaPointerDown(PointerEventData eventData)
    {
        if (completed || spatula == null)
            return;

        dragging = true;
    }

    internal void OnSpatulaPointerUp(PointerEventData eventData)
    {
        dragging = false;
    }

    internal void OnSpatulaDrag(PointerEventData eventData)
    {
        // Spatula position is not set here; while dragging, UpdateVisuals leaves position alone
        // and only updates rotation, indicator and fill.
        if (!dragging || completed)
            return;

        UpdatePathProgressFromIndicator();
        UpdateVisuals();

        // Checks just under 1 since progress comes from float projection and may not reach exactly
        // 1.
        if (progress >= 0.999f)
            Complete();
    }

    private void UpdatePathProgressFromIndicator()
    {
        if (progressIndicator == null || pathPoints == null || pathPoints.Length < 2)
            return;

        Vector2 indicatorPathPosition = GetIndicatorPathPosition();
        if (!TryGetClosestPathProgress(indicatorPathPosition, progress, out float closestProgress, out float _))
            return;

        // Progress can move backward as well as forward, following whichever path point is
        // nearest.
        progress = Mathf.Clamp01(closestProgress);
    }

    private bool TryGetClosestPathProgress(Vector2 point, float currentProgress, out float closestProgress, out float closestDistance)
    {
        // Defaults let a failed search leave the caller's progress unchanged.
        closestProgress = currentProgress;
        closestDistance = float.MaxValue;

        if (segmentLengths == null || segmentLengths.Length == 0)
            return false;

        bool foundPoint = false;

        float accumulatedLength = 0f;
        for (int i = 0; i < segmentLengths.Length; i++)
        {
            Vector2 start = pathPoints[i].anchoredPosition;
            Vector2 end = pathPoints[i + 1].anchoredPosition;
            Vector2 segment = end - start;
            float segmentLength = segmentLengths[i];

            // Zero-length segments cannot be projected onto, so they are skipped; their length
            // still adds to the running total.
            if (segmentLength < 0.0001f)
            {
                accumulatedLength += segmentLength;
                continue;
            }

            // Projects the point onto the segment and clamps so the closest point stays between
            // its ends.
            float t = Mathf.Clamp01(Vector2.Dot(point - start, segment) / (segmentLength * segmentLength));
            Vector2 closestPoint = Vector2.Lerp(start, end, t);
            float distance = Vector2.Distance(point, closestPoint);
            // Example with lengths 50 and 60: point (30,70) hits segment 1 at t 0.5, distance 0,
            // progress (50 + 30) / 110 ≈ 0.727; segment 0 clamps to (30,40) at distance 30.
            float candidateProgress = (accumulatedLength + t * segmentLength) / totalLength;

            // A candidate wins if it is first, over 1 unit closer, or within 1 unit of the best
            // and nearer the current progress, which holds progress steady at corners and where
            // the path passes close to itself.
            if (!foundPoint
                || distance < closestDistance - 1f
                || (Mathf.Abs(distance - closestDistance) <= 1f
                    && Mathf.Abs(candidateProgress - currentProgress) < Mathf.Abs(closestProgress - currentProgress)))
            {
                foundPoint = true;
                closestDistance = distance;
                closestProgress = candidateProgress;
            }

            accumulatedLength += segmentLength;
        }

        // Fails when even the nearest point lies beyond pathTolerance, so an indicator far off the
        // path leaves progress unchanged.
        return foundPoint && closestDistance <= pathTolerance;
    }

    private void Complete()
    {
        if (completed)
            return;

        completed = true;
        dragging = false;
        // Forcing exactly 1 lets UpdateVisuals fill the path completely.
        progress = 1f;
        UpdateVisuals();
        Debug.Log("Oyster opened!");
        FadeOutCompletionVisuals();
        LeanTween.delayedCall(1f, () =>
        {
            if (closeButton != null)
                closeButton.ClosePanel();
            // Spawned under RestorationSlot, then given the item named by the started item's
            // PearlMatch.
            GameObject item = GameObject.Instantiate(ItemSpawner.instance.itemPrefab, GameObject.Find("RestorationSlot").transform);
            item.GetComponent<BeachItemInfo>().item = GameManagerTB.Instance.beachItems.GetItemByName(itemThatStartedMinigame.GetComponent<BeachItemInfo>().item.PearlMatch);
            item.transform.localScale = Vector3.one * 0.5f;
            item.transform.localPosition = Vector3.zero;
            item.GetComponent<CanvasGroup>().alpha = 0f;
            LeanTween.alphaCanvas(item.GetComponent<CanvasGroup>(), 1f, 0.125f);
            // Destroyed only after its PearlMatch was read above.
            Destroy(itemThatStartedMinigame);
            LeanTween.delayedCall(0.1f, () => HomeManager.Instance.FilterAvailableRestorationTools());
        });
    }

    private void FadeOutCompletionVisuals()
    {
        // Each started fade adds one; the completion callback that brings the count to zero raises
        // OnMinigameCompleted.
        int pendingFades = 0;

        void HandleFadeComplete()
        {
            pendingFades--;
            if (pendingFades <= 0)
                OnMinigameCompleted?.Invoke();
        }

        void StartGroupFade(CanvasGroup canvasGroup, bool deactivateOnComplete)
        {
            if (canvasGroup == null)
                return;

            pendingFades++;
            // Turns off interaction and raycast blocking at once so the fading objects take no
            // further input.
            canvasGroup.interactable = false;
            canvasGroup.blocksRaycasts = false;
            LeanTween.alphaCanvas(canvasGroup, 0f, oysterFadeDuration)
                .setOnComplete(() =>
                {
                    if (deactivateOnComplete)
                        canvasGroup.gameObject.SetActive(false);

                    HandleFadeComplete();
                });
        }

        StartGroupFade(oyster, true);
        StartGroupFade(spatulaCanvasGroup, true);
        StartGroupFade(progressIndicatorCanvasGroup, true);
        StartGroupFade(pathThinCanvasGroup, true);
        StartGroupFade(pathThickCanvasGroup, true);
        StartGroupFade(frameCanvasGroup, true);

        // Covers the case where every group was null and no callback will ever fire.
        if (pendingFades == 0)
            OnMinigameCompleted?.Invoke();
    }

    private void UpdateVisuals()
    {
        // Only when not dragging is the spatula snapped onto the path at the current progress and
        // clamped to the boundary.
        if (!dragging)
            spatula.anchoredPosition = GetPosition(progress);

        if (rotateSpatula)
        {
            float rotation = GetRotation(progress);
            spatula.localEulerAngles = new Vector3(0f, 0f, rotation);
        }

        if (!dragging)
            ClampSpatulaToBoundaries();

        // Runs after the rotation is set because the indicator offset rotates with the spatula.
        SyncProgressIndicatorPosition();

        if (pathThick != null)
            pathThick.fillAmount = progress;
    }

    private Vector2 GetPosition(float normalizedProgress)
    {
        normalizedProgress = Mathf.Clamp01(normalizedProgress);
        float targetLength = normalizedProgress * totalLength;
        float accumulated = 0f;

        // Walks segments until the running length reaches the target; example with lengths 50 and
        // 60, progress 0.5 gives target 55, landing in segment 1 at localT 5/60.
        for (int i = 0; i < segmentLengths.Length; i++)
        {
            float segment = segmentLengths[i];

            if (accumulated + segment >= targetLength)
            {
                float localT = (targetLength - accumulated) / segment;
                return Vector2.Lerp(pathPoints[i].anchoredPosition, pathPoints[i + 1].anchoredPosition, localT);
            }

            accumulated += segment;
        }

        return pathPoints[pathPoints.Length - 1].anchoredPosition;
    }

    private Vector2 GetTangent(float normalizedProgress)
    {
        Vector2 current = GetPosition(normalizedProgress);
        // Looks 0.01 of the path ahead; at progress 1 the clamp returns the same point, so the
        // tangent falls back to Vector2.right and rotation becomes 0.
        Vector2 forward = GetPosition(Mathf.Clamp01(normalizedProgress + 0.01f)) - current;

        if (forward.sqrMagnitude < 0.0001f)
            return Vector2.right;

        return forward.normalized;
    }

    private float GetRotation(float normalizedProgress)
    {
        Vector2 tangent = GetTangent(normalizedProgress);

        if (tangent.sqrMagnitude < 0.0001f)
            return spatula.localEulerAngles.z;

        // Angle in degrees counterclockwise from +x; a tangent of (0,1) gives 90.
        return Mathf.Atan2(tangent.y, tangent.x) * Mathf.Rad2Deg;
    }
    private void CompleteMinigame()
    {
        // After 0.25 seconds closes the panel via a CloseButton on this object, then marks the
        // first RestorationSlot child fully restored.
        LeanTween.delayedCall(0.25f, () =>
        {
            CloseButton button = GetComponent<CloseButton>();
            if (button != null)
                button.ClosePanel();
            GameObject restorationSlot = GameObject.Find("RestorationSlot");
            if (restorationSlot != null && restorationSlot.transform.childCount > 0)
            {
                Transform fullyRestoredItem = restorationSlot.transform.GetChild(0);
                BeachItemInfo restoredInfo = fullyRestoredItem.GetComponent<BeachItemInfo>();
                if (restoredInfo != null)
                {
                    restoredInfo.isFullyRestored = true;
                    // Sparkle plays a further 0.25 seconds later on the restored item.
                    LeanTween.delayedCall(0.25f, () => GameManagerTB.Instance.PlayFullyRestoredSparkle(fullyRestoredItem));
                    GameManagerTB.Instance.totalNumOfItemsFullyRestored++;
                    // Comparisons are at-least, so Achieve is called again on every later
                    // restoration past each threshold.
                    if (GameManagerTB.Instance.totalNumOfItemsFullyRestored >= 50)
                        SteamAchievementManager.Instance.Achieve("ach26");
                    if (GameManagerTB.Instance.totalNumOfItemsFullyRestored >= 100)
                        SteamAchievementManager.Instance.Achieve("ach27");
                    fullyRestoredItem.GetComponent<LanleLor.TooltipDemo.ReactToPointer>().TooltipMessage = "<color=white>" + restoredInfo.localizedName + "</color><br>" + "<color=#E1D798>" + GameManagerTB.Instance.localizedRestoredText + "</color>";
                }
            }
            HomeManager.Instance.FilterAvailableRestorationTools();
        });
    }
}
