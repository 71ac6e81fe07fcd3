/*
 * Drives the draggable hair-dryer tool of the sand-cleaning minigame. By default the player picks
 * it up by dragging; when the saved ClickToHoldToggle is 1, a click picks it up, Update makes it
 * follow the mouse, and the next click drops it. Each move frame places the tool under the
 * pointer, tilts it toward the motion and paints through blowerIndicator while
 * GetPaintedPercentage stays above 20. Once that value is 20 or less, the item is marked
 * sand-cleaned, its layer fades out, counters and the restoration slot update, and the tool tweens
 * back to its saved position and parent.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Blower : MonoBehaviour, IDragHandler, IPointerUpHandler, IBeginDragHandler, IPointerDownHandler, IEndDragHandler
{
    /// <summary>
    /// Offset from the pointer's local point to the tool's anchored position at pickup, so the tool
    /// keeps its grab point instead of snapping its pivot to the cursor.
    /// </summary>
    private Vector2 dragGrabOffset = Vector2.zero;
    [HideInInspector] public bool isBeingHeld = false;
    [HideInInspector] public bool isDraggable = false;
    [HideInInspector] public BlowerIndicator blowerIndicator;
    public bool isReturningToOrgPos;

    [Header("Rotation Settings")]
    public float rotationSpeed = 5f;     // Controls how fast it turns toward direction
    public float maxRotationAngle = 30f; // Optional clamp so it doesn't spin randomly

    private Vector3 orgPos;
    private Transform orgParent;
    [Header("External References")]
    [SerializeField] private CloseButton closeButton;
    [SerializeField] private Transform holder;
    public GameObject targetCanvas;
    private RectTransform rect;
    private Canvas canvas;
    private Camera mainCam;
    private CanvasGroup selfCanvasGroup;
    private PaintingManager paintingManager;
    private BeachItemInfo beachItemInfo;
    private RectTransform activeCanvasRect;
    private CanvasGroup activeCanvasGroup;
    private float paintCooldown = 0f;
    private const float paintInterval = 0.01f;
    /// <summary>
    /// Null means there is no previous move frame, so the first frame of a hold skips the tilt
    /// step.
    /// </summary>
    private Vector2? lastDragPos = null;
    /// <summary>
    /// Frame on which the hold began; Update ignores a mouse press on that same frame so the click
    /// that picks up the tool does not also drop it.
    /// </summary>
    private int _holdStartedFrame = -1;
    /// <summary>
    /// Guards HandleCleaningComplete against running twice for one canvas; CacheCanvasReferences
    /// resets it whenever the canvas changes.
    /// </summary>
    private bool _sandCleaningCompletionHandled;
    private static bool IsPrimaryPointer(PointerEventData eventData)
    {
        // Only the left or primary button counts, and a null event is rejected.
        return eventData != null && eventData.button == PointerEventData.InputButton.Left;
    }

    private bool IsClickToHoldEnabled()
    {
        // Click-to-hold mode is off when Save.instance is null or the stored value is missing
        // (default 0).
        return Save.instance != null && Save.instance.PlayerPrefs.GetInt("ClickToHoldToggle", 0) == 1;
    }

    private void StopHoldingAndReturn()
    {
        isBeingHeld = false;
        lastDragPos = null;
        dragGrabOffset = Vector2.zero;

        // Raycasts stay off while the return tween runs, so the tool cannot be grabbed mid-flight;
        // the tween's completion turns them back on.
        if (selfCanvasGroup != null)
        {
            selfCanvasGroup.blocksRaycasts = false;
            selfCanvasGroup.interactable = false;
        }

        ReturnToOriginalPosition();
    }

    private void BeginHoldFromScreen(Vector2 screenPos)
    {
        // The return target is re-saved on every pickup.
        orgPos = transform.position;
        orgParent = transform.parent;

        GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("GrabHairdryer").GetComponent<AudioSource>());
        AudioSource hairDryerStart = GameObject.Find("Audio").transform.Find("HairDryerStartWorking").GetComponent<AudioSource>();
        // Stop before Play restarts the start sound from its beginning even if it is still
        // playing.
        hairDryerStart.Stop();
        hairDryerStart.Play();
        GameObject.Find("Audio").transform.Find("HairDryerWorkingLoop").GetComponent<AudioSource>().Play();

        Vector2 localPoint;
        RectTransformUtility.ScreenPointToLocalPointInRectangle((RectTransform)canvas.transform, screenPos, canvas.worldCamera, out localPoint);
        // Example: an anchored position of (100,50) and a pointer at (90,40) give an offset of
        // (10,10), so later frames put the tool at pointer + (10,10).
        dragGrabOffset = rect.anchoredPosition - localPoint;

        lastDragPos = screenPos;
        isBeingHeld = true;
        _holdStartedFrame = Time.frameCount;
        LeanTween.rotateZ(gameObject, 0f, 0.25f);
        // The child shown here, and its faded-in CanvasGroup, are hidden and faded out again by
        // ReturnToOriginalPosition.
        transform.GetChild(0).gameObject.SetActive(true);
        LeanTween.alphaCanvas(transform.GetChild(0).GetChild(0).GetComponent<CanvasGroup>(), 0.5f, 0.25f);
    }

    private void ProcessBlowerDragFrame(Vector2 screenPos)
    {
        transform.SetAsLastSibling();

        Vector2 localPoint;
        RectTransformUtility.ScreenPointToLocalPointInRectangle((RectTransform)canvas.transform, screenPos, canvas.worldCamera, out localPoint);
        // The pointer is mapped into the root canvas's local space, which is the space
        // anchoredPosition uses when the tool sits directly under that canvas.
        rect.anchoredPosition = localPoint + dragGrabOffset;

        if (lastDragPos.HasValue)
        {
            Vector2 movement = screenPos - lastDragPos.Value;

            // Below 0.1 pixels of motion the angle from Atan2 is noise, so the rotation is left as
            // it is.
            if (movement.magnitude > 0.1f)
            {
                float rawAngle = Mathf.Atan2(movement.y, movement.x) * Mathf.Rad2Deg;
                // Atan2 gives -180..180 degrees. Moving straight up gives 90, which clamps to 30;
                // moving left gives 180, which also clamps to +30.
                float clampedAngle = Mathf.Clamp(rawAngle, -maxRotationAngle, maxRotationAngle);

                Quaternion targetRotation = Quaternion.Euler(0f, 0f, clampedAngle);

                // The Slerp factor is a per-frame fraction: with rotationSpeed 5 at 60 fps it
                // closes about 8% of the remaining angle each frame.
                transform.rotation = Quaternion.Slerp(
                    transform.rotation,
                    targetRotation,
                    rotationSpeed * Time.deltaTime
                );
            }
        }
        
        // targetCanvas, set by the minigame manager, wins; otherwise the canvas the indicator's
        // triggers chose is kept. A change re-caches references, which also resets the completion
        // guard.
        GameObject currentTargetCanvas = targetCanvas != null ? targetCanvas : blowerIndicator.currentCanvas;
        if (blowerIndicator.currentCanvas != currentTargetCanvas)
        {
            blowerIndicator.currentCanvas = currentTargetCanvas;
            CacheCanvasReferences(currentTargetCanvas);
        }

        // Non-finite screen coordinates end the frame early, without painting and without updating
        // lastScreenPos or lastDragPos.
        Vector2 indicatorPos = mainCam.WorldToScreenPoint(blowerIndicator.transform.position);
        if (!float.IsFinite(indicatorPos.x) || !float.IsFinite(indicatorPos.y))
        {
            return;
        }

        if (currentTargetCanvas == null)
        {
            return;
        }

        // Reads the references cached by CacheCanvasReferences for the current canvas.
        float currentDirtPercent = paintingManager.GetPaintedPercentage();

        if (!beachItemInfo.isSandCleaned)
        {
            // Above 20, painting happens only when the indicator is inside the canvas rectangle
            // and the cooldown has passed; at 20 or below, completion runs once.
            if (currentDirtPercent > 20f)
            {
                bool inside = RectTransformUtility.RectangleContainsScreenPoint(
                    activeCanvasRect,
                    indicatorPos,
                    canvas.worldCamera
                );

                if (inside && Time.time > paintCooldown)
                {
                    PaintInterpolated(indicatorPos);
                    // A 0.01 s interval allows at most about one paint call per 10 ms, so at 60
                    // fps every frame can paint.
                    paintCooldown = Time.time + paintInterval;
                }
            }
            else
            {
                HandleCleaningComplete();
            }
        }

        // Recorded even when nothing was painted, so the next PaintInterpolated starts its line
        // from here.
        blowerIndicator.lastScreenPos = indicatorPos;
        lastDragPos = screenPos;
    }

    private void Awake()
    {
        rect = GetComponent<RectTransform>();
        canvas = GetComponentInParent<Canvas>();
        mainCam = Camera.main;
        selfCanvasGroup = GetComponent<CanvasGroup>();
        if (selfCanvasGroup == null)
        {
            // Adding a CanvasGroup when it is missing means selfCanvasGroup is never null after
            // Awake.
            selfCanvasGroup = gameObject.AddComponent<CanvasGroup>();
        }
    }
    private void Start()
    {
        orgPos = transform.position;
        orgParent = transform.parent;

        // When either reference is missing here, the first move frame does the caching through the
        // canvas-change check.
        if (blowerIndicator != null && targetCanvas != null)
        {
            blowerIndicator.currentCanvas = targetCanvas;
            CacheCanvasReferences(targetCanvas);
        }
    }
    private void CacheCanvasReferences(GameObject activeCanvas)
    {
        paintingManager = activeCanvas.GetComponent<PaintingManager>();
        // Expects the BeachItemInfo on the parent of the sand canvas object.
        beachItemInfo = activeCanvas.transform.parent.GetComponent<BeachItemInfo>();
        activeCanvasRect = activeCanvas.GetComponent<RectTransform>();
        activeCanvasGroup = activeCanvas.GetComponent<CanvasGroup>();
        _sandCleaningCompletionHandled = false;
    }
    public void OnBeginDrag(PointerEventData eventData)
    {
        if (!IsPrimaryPointer(eventData))
        {
            return;
        }

        if (!isDraggable)
        {
            return;
        }

        if (IsClickToHoldEnabled())
        {
            return;
        }

        BeginHoldFromScreen(eventData.position);
    }
    public void OnDrag(PointerEventData eventData)
    {
        if (!IsPrimaryPointer(eventData))
        {
            return;
        }

        if (!isDraggable)
        {
            return;
        }

        if (IsClickToHoldEnabled())
        {
            return;
        }

        ProcessBlowerDragFrame(eventData.position);
    }
    /// <summary>
    /// Update moves the tool only in click-to-hold mode; drag mode moves it through OnDrag. Nothing
    /// happens while the tool is returning.
    /// </summary>
    private void Update()
    {
        if (!IsClickToHoldEnabled())
        {
            return;
        }

        if (!isBeingHeld || !isDraggable || isReturningToOrgPos)
        {
            return;
        }

        // A second click on a later frame drops the tool.
        if (Input.GetMouseButtonDown(0) && Time.frameCount != _holdStartedFrame)
        {
            StopHoldingAndReturn();
            return;
        }

        ProcessBlowerDragFrame(Input.mousePosition);
    }
    private void PaintInterpolated(Vector2 indicatorPos)
    {
        if (!blowerIndicator.lastScreenPos.HasValue)
        {
            blowerIndicator.PaintPoint(indicatorPos);
            return;
        }

        Vector2 from = blowerIndicator.lastScreenPos.Value;
        Vector2 to = indicatorPos;

        float distance = Vector2.Distance(from, to);

        // Small steps for smooth coverage
        float stepSize = 5f; // pixels per paint
        // Example: a distance of 23 px gives ceil(4.6) = 5 steps, and the loop paints 6 points at
        // t = 0, 0.2, … 1. A distance of 0 is clamped to 1 step, so the same point is painted
        // twice. Beyond 50 px the clamp to 10 spreads the points wider.
        int steps = Mathf.CeilToInt(distance / stepSize);

        steps = Mathf.Clamp(steps, 1, 10); // prevent too many calls

        for (int i = 0; i <= steps; i++)
        {
            float t = (float)i / steps;
            Vector2 paintPos = Vector2.Lerp(from, to, t);
            blowerIndicator.PaintPoint(paintPos);
        }
    }
    private void HandleCleaningComplete()
    {
        if (_sandCleaningCompletionHandled || beachItemInfo == null || beachItemInfo.isSandCleaned)
        {
            return;
        }

        _sandCleaningCompletionHandled = true;
        beachItemInfo.isSandCleaned = true;
        // Both flags clear at once, so no more move frames run in either mode before the fade
        // finishes.
        isDraggable = false;
        isBeingHeld = false;
        LeanTween.alphaCanvas(
            activeCanvasGroup,
            0f,
            0.25f
        ).setOnComplete(() =>
        {
            GameManagerTB.Instance.totalNumOfSandCleanedItems++;
            // The check uses >=, so the achievement call repeats on every later completion as
            // well.
            if (GameManagerTB.Instance.totalNumOfSandCleanedItems >= 50)
            {
                SteamAchievementManager.Instance.Achieve("ach22");
            }
            ReturnToOriginalPosition();
            LeanTween.delayedCall(0.75f, () =>
            {
                closeButton.ClosePanel();
                // After 0.75 s, changes apply to the first child of the object named
                // RestorationSlot.
                Transform slotItem = GameObject.Find("RestorationSlot").transform.GetChild(0);
                BeachItemInfo item = slotItem.GetComponent<BeachItemInfo>();
                item.isSandCleaned = true;
                // The item counts as fully restored when it is neither metal nor polishable and,
                // for each of the sewable, battery, inflatable, pearl and glass-repair kinds, it
                // is either not that kind or the matching tool is not unlocked. For example, a
                // sewable item is marked only while thread is locked.
                if (item.isMetalItem == false && item.isPolishableItem == false && (item.isSewableItem == false || (item.isSewableItem == true && HomeManager.Instance.unlockedRestorationTools.Contains(HomeManager.Instance.thread) == false))
                    && (item.isBatteryItem == false || (item.isBatteryItem == true && HomeManager.Instance.unlockedRestorationTools.Contains(HomeManager.Instance.batteryKit) == false))
                    && (item.isInflatableItem == false || (item.isInflatableItem == true && HomeManager.Instance.unlockedRestorationTools.Contains(HomeManager.Instance.pumpKit) == false))
                    && (item.isPearlItem == false || (item.isPearlItem == true && HomeManager.Instance.unlockedRestorationTools.Contains(HomeManager.Instance.oysterKit) == false))
                    && (item.isGlassRepairItem == false || (item.isGlassRepairItem == true && HomeManager.Instance.unlockedRestorationTools.Contains(HomeManager.Instance.glassRepairingKit) == false)))
                {
                    item.isFullyRestored = true;
                    LeanTween.delayedCall(0.25f, () =>
                    {
                        GameManagerTB.Instance.PlayFullyRestoredSparkle(slotItem);
                    });
                    GameManagerTB.Instance.totalNumOfItemsFullyRestored++;
                    if (GameManagerTB.Instance.totalNumOfItemsFullyRestored >= 50)
                    {
                        SteamAchievementManager.Instance.Achieve("ach26");
                    }
                    if (GameManagerTB.Instance.totalNumOfItemsFullyRestored >= 100)
                    {
                        SteamAchievementManager.Instance.Achieve("ach27");
                    }
                    slotItem.GetComponent<LanleLor.TooltipDemo.ReactToPointer>().TooltipMessage = $"<color=white>{item.localizedName}</color><br><color=#E1D798>" + GameManagerTB.Instance.localizedRestoredText + "</color>";
                }
                // The slot item's sand layer is hidden whether or not it became fully restored;
                // then the available restoration tools are refreshed.
                slotItem.Find("SandLayer").gameObject.SetActive(false);
                
                HomeManager.Instance.FilterAvailableRestorationTools();
            });
        });
    }
    public void OnEndDrag(PointerEventData eventData)
    {
        if (!IsPrimaryPointer(eventData))
        {
            return;
        }

        if (IsClickToHoldEnabled())
        {
            return;
        }

        // Clearing the indicator's last position stops the next drag from drawing a line from the
        // end of this stroke.
        blowerIndicator.lastScreenPos = null;

        lastDragPos = null;
        dragGrabOffset = Vector2.zero;
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        if (!IsPrimaryPointer(eventData))
        {
            return;
        }

        if (IsClickToHoldEnabled())
        {
            return;
        }

        // In drag mode, releasing the pointer sends the tool back; in click-to-hold mode the
        // release is ignored.
        StopHoldingAndReturn();
    }
    public void ReturnToOriginalPosition()
    {
        // isReturningToOrgPos blocks Update and isDraggable blocks pickups until the 0.25 s tweens
        // finish.
        isReturningToOrgPos = true;
        isDraggable = false;
        GameObject.Find("Audio").transform.Find("HairDryerStartWorking").GetComponent<AudioSource>().Stop();
        GameObject.Find("Audio").transform.Find("HairDryerWorkingLoop").GetComponent<AudioSource>().Stop();
        AudioSource hairDryerStop = GameObject.Find("Audio").transform.Find("HairDryerStopWorking").GetComponent<AudioSource>();
        if (!hairDryerStop.isPlaying)
        {
            hairDryerStop.Play();
        }
        LeanTween.alphaCanvas(transform.GetChild(0).GetChild(0).GetComponent<CanvasGroup>(), 0f, 0.25f);
        LeanTween.rotateZ(gameObject, 0f, 0.25f);
        LeanTween.move(gameObject, orgPos, 0.25f).setOnComplete(() => 
        {
            isReturningToOrgPos = false;
            // Dragging is re-enabled only if the cached item is still not sand-cleaned.
            if(beachItemInfo.isSandCleaned == false)
            {
                isDraggable = true;
            }
            transform.GetChild(0).gameObject.SetActive(false);
            transform.SetParent(orgParent);
            LeanTween.cancel(transform.GetChild(0).GetChild(0).gameObject);
            transform.SetAsLastSibling();
            // Moving the tool to the holder's sibling index pushes the holder, when it shares this
            // parent, one place later so it draws over the tool.
            transform.SetSiblingIndex(holder.GetSiblingIndex());
            if (selfCanvasGroup != null)
            {
                selfCanvasGroup.blocksRaycasts = true;
                selfCanvasGroup.interactable = true;
            }
        });
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (!IsPrimaryPointer(eventData))
        {
            return;
        }

        if (!IsClickToHoldEnabled())
        {
            return;
        }

        if (!isDraggable)
        {
            return;
        }

        // A press while already held is ignored here; Update handles that click as the drop.
        if (isBeingHeld)
        {
            return;
        }

        BeginHoldFromScreen(eventData.position);
    }
}
