/*
 * Drives a draggable UI cleaning tool that, while held over an item's rust canvas, erases that
 * canvas's paint through a PaintingManager and finishes the rust-cleaning step once 20 percent or
 * less remains. Two input modes are chosen by the saved ClickToHoldToggle preference: with it off,
 * the drag handlers start, move and end the hold; with it on, a pointer press starts the hold,
 * Update follows the mouse and a second click drops it. Both modes pass pointer positions to
 * ProcessSpongeDragFrame, which moves the tool, checks the item's flags, and either paints
 * interpolated stamps or triggers completion. The cleaned canvas is the fixed targetCanvas if set,
 * otherwise the RustLayer-tagged collider the trigger last entered. The isBeingHeld, isDraggable
 * and isReturningToOrgPos flags are shared by the handlers and the return tween.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;

public class Sponge : MonoBehaviour, IDragHandler, IPointerUpHandler, IBeginDragHandler, IPointerDownHandler, IEndDragHandler
{
    public Color toolColor;
    public Texture2D brushTexture;
    public float brushScale = 1f;
    public bool isEraser;

    public GameObject currentCanvas;
    public GameObject targetCanvas;

    [Header("Scrub Settings")]
    [Tooltip("If erasing, how much alpha to remove per second while overlapping (higher = faster cleaning).")]
    public float scrubStrengthPerSecond = 1f;

    [Header("Debug")]
    [SerializeField] private bool logCleaningPercentage;
    [SerializeField] private float cleaningLogIntervalSeconds = 0.5f;
    /// <summary>
    /// Earliest unscaled time at which the next progress log may be written.
    /// </summary>
    private float _nextCleaningLogTime;
    /// <summary>
    /// Negative sentinel meaning nothing has been logged yet, so the first log skips the one
    /// percent change check.
    /// </summary>
    private float _lastLoggedCleaningPercent = -1f;
    /// <summary>
    /// True between the start of a hold and its release; PaintPoint does nothing while it is false.
    /// </summary>
    public bool isBeingHeld;
    public bool isDraggable;
    public bool isReturningToOrgPos;
    /// <summary>
    /// Position and parent captured at each hold start and in Start, so the return tween goes back
    /// to where the tool was picked up.
    /// </summary>
    private Vector3 orgPos;
    private Transform orgParent;
    public Sprite inHandVersion;
    public Sprite onDeskVersion;

    // Cached components
    private RectTransform rect;
    private Canvas canvas;
    private Image image;
    private BoxCollider2D boxCollider;

    // Painting system cache
    private PaintingManager paintingManager;
    private BeachItemInfo beachItemInfo;
    private RectTransform canvasRect;
    private CanvasGroup canvasGroup;
    private CanvasGroup selfCanvasGroup;
    /// <summary>
    /// Screen position of the previous painted frame; null makes the next paint a single stamp
    /// instead of a line from a stale position.
    /// </summary>
    private Vector2? lastScreenPos;
    /// <summary>
    /// Last brush size and texture uploaded to the brush material; the -1 and null starting values
    /// force the first PaintPoint to upload both.
    /// </summary>
    private float lastBrushSize = -1f;
    private Texture2D lastBrushTex;
    [SerializeField] private CloseButton closeButton;
    /// <summary>
    /// Makes HandleCleaningComplete run once per cached canvas; CacheCanvas clears it.
    /// </summary>
    private bool _rustCleaningCompletionHandled;
    private int _holdStartedFrame = -1;

    private static bool IsPrimaryPointer(PointerEventData eventData)
    {
        return eventData != null && eventData.button == PointerEventData.InputButton.Left;
    }

    private bool IsClickToHoldEnabled()
    {
        // Read on every call, so changing the preference at runtime switches mode at once; a
        // missing Save instance or unset key means drag mode.
        return Save.instance != null && Save.instance.PlayerPrefs.GetInt("ClickToHoldToggle", 0) == 1;
    }

    /// <summary>
    /// Click-to-hold counterpart of OnPointerUp: raycasts on the tool are turned off so it cannot
    /// be grabbed mid-return, and the return tween's completion turns them back on.
    /// </summary>
    private void StopHoldingAndReturn()
    {
        isBeingHeld = false;
        lastScreenPos = null;

        if (selfCanvasGroup != null)
        {
            selfCanvasGroup.blocksRaycasts = false;
            selfCanvasGroup.interactable = false;
        }

        ReturnToOriginalPosition();
    }

    private void BeginHoldFromScreen(Vector2 screenPos)
    {
        orgPos = transform.position;
        orgParent = transform.parent;
        isBeingHeld = true;

        GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("GrabWoodbrush").GetComponent<AudioSource>());
        image.sprite = inHandVersion;
        // The in-hand sprite has its own size, so the rect and trigger collider are resized to
        // match it.
        UpdateSize();

        RectTransformUtility.ScreenPointToLocalPointInRectangle(
            canvas.transform as RectTransform,
            screenPos,
            canvas.worldCamera,
            out Vector2 localPos);
        rect.anchoredPosition = localPos;

        // Clearing the previous position keeps the first stroke of this hold from being
        // interpolated from where the last hold ended.
        lastScreenPos = null;
        _holdStartedFrame = Time.frameCount;
    }

    private void ProcessSpongeDragFrame(Vector2 screenPos)
    {
        transform.SetAsLastSibling();

        RectTransformUtility.ScreenPointToLocalPointInRectangle(
            canvas.transform as RectTransform,
            screenPos,
            canvas.worldCamera,
            out Vector2 localPos);

        rect.anchoredPosition = localPos;

        // A fixed targetCanvas takes priority over the trigger-selected canvas and is written back
        // into currentCanvas.
        GameObject activeCanvas = targetCanvas != null ? targetCanvas : currentCanvas;

        if (targetCanvas != null)
        {
            currentCanvas = targetCanvas;
        }

        // Without a canvas or item info, for example after OnTriggerExit2D cleared them, the tool
        // only moves and lastScreenPos keeps its old value.
        if (activeCanvas == null || beachItemInfo == null)
            return;

        // Rust can only be scrubbed once the item's sand is cleaned and its rust has been sprayed.
        if (!beachItemInfo.isSandCleaned || !beachItemInfo.isRustSprayed)
            return;

        float remainingPercent = paintingManager.GetPaintedPercentage();
        LogCleaningPercentage(remainingPercent);

        // Above 20 percent remaining, stamps land only while the pointer is inside the canvas
        // rect; at 20 or below, completion fires if the item is not yet marked cleaned, so 21
        // keeps scrubbing and 20 completes.
        if (remainingPercent > 20f && !beachItemInfo.isRustCleaned)
        {
            if (RectTransformUtility.RectangleContainsScreenPoint(
                canvasRect,
                screenPos,
                canvas.worldCamera))
            {
                PaintInterpolated(screenPos);
            }
        }
        else if (remainingPercent <= 20f && !beachItemInfo.isRustCleaned)
        {
            HandleCleaningComplete();
        }

        // Only reached once painting is allowed, so the next frame interpolates from this point.
        lastScreenPos = screenPos;
    }

    private void Awake()
    {
        // Cache components
        rect = GetComponent<RectTransform>();
        canvas = GetComponentInParent<Canvas>();
        image = GetComponent<Image>();
        boxCollider = GetComponent<BoxCollider2D>();

        // A CanvasGroup is added if absent because the release and return code toggle its raycast
        // blocking.
        selfCanvasGroup = GetComponent<CanvasGroup>();
        if (selfCanvasGroup == null)
        {
            selfCanvasGroup = gameObject.AddComponent<CanvasGroup>();
        }
    }

    private void Start()
    {
        orgPos = transform.position;
        orgParent = transform.parent;

        // With a target canvas assigned it is cached once here, and the trigger handlers then
        // leave the canvas selection alone.
        if (targetCanvas != null)
        {
            currentCanvas = targetCanvas;
            CacheCanvas(currentCanvas);
        }
    }

    private void CacheCanvas(GameObject canvasObj)
    {
        if (canvasObj == null) return;

        paintingManager = canvasObj.GetComponent<PaintingManager>();
        // Item info is read from the canvas object's parent, not the canvas itself.
        beachItemInfo = canvasObj.transform.parent.GetComponent<BeachItemInfo>();
        canvasRect = canvasObj.GetComponent<RectTransform>();
        canvasGroup = canvasObj.GetComponent<CanvasGroup>();

        // Reset brush cache when canvas changes
        lastBrushTex = null;
        lastBrushSize = -1f;
        _rustCleaningCompletionHandled = false;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // The brushing loop sound starts only when entering the fixed target canvas.
        if (collision.CompareTag("RustLayer") && collision.gameObject == targetCanvas)
        {
            GameObject.Find("Audio").transform.Find("BrushingLoop").GetComponent<AudioSource>().Play();
        }

        if (!collision.CompareTag("RustLayer") || targetCanvas != null)
            return;

        currentCanvas = collision.gameObject;
        CacheCanvas(currentCanvas);
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("RustLayer") && collision.gameObject == targetCanvas)
        {
            GameObject.Find("Audio").transform.Find("BrushingLoop").GetComponent<AudioSource>().Stop();
        }

        if (!collision.CompareTag("RustLayer") || targetCanvas != null)
            return;

        // Leaving the rust layer drops the painting references, so ProcessSpongeDragFrame stops
        // painting until another layer is entered.
        currentCanvas = null;
        paintingManager = null;
        beachItemInfo = null;
    }

    private void Update()
    {
        // Click-to-hold: release is detected globally. Drag updates use IDragHandler.
        if (!IsClickToHoldEnabled())
            return;

        if (!isBeingHeld || !isDraggable || isReturningToOrgPos)
            return;

        // Second tap while held drops (OnPointerDown often does not fire while floating/dragging).
        if (Input.GetMouseButtonDown(0) && Time.frameCount != _holdStartedFrame)
        {
            StopHoldingAndReturn();
            return;
        }

        // The mouse position is used every frame while held, so the tool follows the cursor with
        // no button down.
        ProcessSpongeDragFrame(Input.mousePosition);
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (!IsPrimaryPointer(eventData))
            return;

        if (!isDraggable)
            return;

        // The drag handlers stand aside in click-to-hold mode, where OnPointerDown and Update take
        // over.
        if (IsClickToHoldEnabled())
            return;

        BeginHoldFromScreen(eventData.position);
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!IsPrimaryPointer(eventData))
            return;

        if (!isDraggable)
            return;

        if (IsClickToHoldEnabled())
            return;

        ProcessSpongeDragFrame(eventData.position);
    }

    private void LogCleaningPercentage(float remainingPercent)
    {
        if (!logCleaningPercentage)
            return;

        if (!isEraser)
            return;

        if (beachItemInfo == null || beachItemInfo.isRustCleaned)
            return;

        // Remaining 100 maps to 0 percent cleaned and remaining 20 to 100 percent; remaining 60
        // gives InverseLerp 0.5, logged as 50 percent.
        float cleaningPercent = Mathf.Clamp01(Mathf.InverseLerp(100f, 20f, remainingPercent)) * 100f;

        if (Time.unscaledTime < _nextCleaningLogTime)
            return;

        if (_lastLoggedCleaningPercent >= 0f && Mathf.Abs(cleaningPercent - _lastLoggedCleaningPercent) < 1f)
            return;

        // The interval is floored at 0.05 s, so a zero or negative setting cannot log every frame.
        _nextCleaningLogTime = Time.unscaledTime + Mathf.Max(0.05f, cleaningLogIntervalSeconds);
        _lastLoggedCleaningPercent = cleaningPercent;

        Debug.Log(
            $"[Sponge] Cleaning {cleaningPercent:0.#}% (remaining={remainingPercent:0.#}%)",
            this);
    }

    private void PaintInterpolated(Vector2 currentPos)
    {
        if (!lastScreenPos.HasValue)
        {
            // First point, just paint it
            PaintPoint(currentPos);
            return;
        }

        // Calculate stroke segments
        Vector2 prevPos = lastScreenPos.Value;
        float distance = Vector2.Distance(prevPos, currentPos);
        float spacing = 5f; // Space between stroke points in pixels
        // A 23 pixel move gives ceil(4.6) = 5 steps and stamps at t = 0, 0.2 … 1; a 100 pixel move
        // gives 20, clamped to 10.
        int steps = Mathf.CeilToInt(distance / spacing);

        // Limit max steps to prevent overload during fast drags
        steps = Mathf.Clamp(steps, 1, 10);

        // The loop is inclusive, so t = 0 stamps the previous position again; with zero distance,
        // steps clamps to 1 and the same point is stamped twice.
        for (int i = 0; i <= steps; i++)
        {
            float t = (float)i / steps;
            Vector2 pos = Vector2.Lerp(prevPos, currentPos, t);
            PaintPoint(pos);
        }
    }

    private float CalculateBrushSize()
    {
        if (paintingManager == null)
            return 0f;

        // Map brush size to texture space (0..1).
        // Match the visible scale on screen:
        // - rect.rect.width: UI canvas space (changes with canvas scaler)
        // - paintCanvas.rectTransform.rect.width: texture space width
        RectTransform paintRect = paintingManager.paintCanvas.rectTransform;
        // A 100 unit wide tool at scale 1 over a 400 unit paint canvas gives 50 / 400 = 0.125.
        float brushWidth = rect.rect.width * brushScale;
        float textureWidth = paintRect.rect.width;

        // Half-width because shader works in UVs centered at 0.5.
        return (brushWidth * 0.5f) / textureWidth;
    }

    private void PaintPoint(Vector2 screenPos)
    {
        if (!isBeingHeld)
            return;

        if (paintingManager == null)
            return;

        float sizeTexSpace = CalculateBrushSize();

        // Only update material when values change
        if (lastBrushTex != brushTexture)
        {
            paintingManager.brushMaterial.SetTexture("_BrushTex", brushTexture);
            lastBrushTex = brushTexture;
        }

        // Approximately skips re-setting the float for tiny size differences; the -1 start value
        // does not match any positive size, so the first call uploads it.
        if (!Mathf.Approximately(lastBrushSize, sizeTexSpace))
        {
            paintingManager.brushMaterial.SetFloat("_BrushSize", sizeTexSpace);
            lastBrushSize = sizeTexSpace;
        }

        if (isEraser)
        {
            // Controlled fade: removes alpha gradually while scrubbing.
            float removeStrength = Mathf.Clamp01(scrubStrengthPerSecond * Time.deltaTime);
            // Strength scales with frame time, e.g. 1 per second at 60 fps gives about 0.017 per
            // stamp, and every interpolated stamp in a frame applies it again.
            paintingManager.PaintEraser(screenPos, removeStrength);
        }
        else
        {
            paintingManager.PaintColor(screenPos, toolColor);
        }
    }

    private void HandleCleaningComplete()
    {
        // Returns early if this canvas was already handled or the item is already marked cleaned,
        // so the sequence below runs once.
        if (_rustCleaningCompletionHandled || beachItemInfo == null || beachItemInfo.isRustCleaned)
            return;

        _rustCleaningCompletionHandled = true;
        beachItemInfo.isRustCleaned = true;
        // Clearing both flags stops further painting and input while the fade and return play.
        isDraggable = false;
        isBeingHeld = false;

        // The rust canvas fades out over 0.25 s before the tool returns; the panel work waits a
        // further 0.75 s.
        LeanTween.alphaCanvas(canvasGroup, 0f, 0.25f).setOnComplete(() =>
        {
            Debug.Log("RUST CLEANING COMPLETED!");
            GameObject.Find("Audio").transform.Find("BrushingLoop").GetComponent<AudioSource>().Stop();

            ReturnToOriginalPosition();

            LeanTween.delayedCall(0.75f, () =>
            {
                closeButton.ClosePanel();
                // The restored item is the first child of the object named RestorationSlot, and it
                // is marked rust-cleaned as well.
                Transform item = GameObject.Find("RestorationSlot").transform.GetChild(0);
                BeachItemInfo restorationItemInfo = item.GetComponent<BeachItemInfo>();
                restorationItemInfo.isRustCleaned = true;
                GameManagerTB.Instance.totalNumOfRustCleanedItems += 1;
                if (GameManagerTB.Instance.totalNumOfRustCleanedItems >= 50)
                {
                    SteamAchievementManager.Instance.Achieve("ach23");
                }
                // Polishable items skip this block; otherwise the item counts as fully restored
                // unless it is a battery item and the battery kit is unlocked.
                if (!restorationItemInfo.isPolishableItem)
                {
                    // If item is batteryItem and has battery kit, don't mark it fully restored here
                    if (!restorationItemInfo.isBatteryItem ||
                        restorationItemInfo.isBatteryItem && !HomeManager.Instance.unlockedRestorationTools.Contains(HomeManager.Instance.batteryKit))
                    {
                        restorationItemInfo.isFullyRestored = true;
                        LeanTween.delayedCall(0.25f, () =>
                        {
                            GameManagerTB.Instance.PlayFullyRestoredSparkle(item);
                        });
                        GameManagerTB.Instance.totalNumOfItemsFullyRestored += 1;
                        if (GameManagerTB.Instance.totalNumOfItemsFullyRestored >= 50)
                        {
                            SteamAchievementManager.Instance.Achieve("ach26");
                        }
                        if (GameManagerTB.Instance.totalNumOfItemsFullyRestored >= 100)
                        {
                            SteamAchievementManager.Instance.Achieve("ach27");
                        }
                        
                        item.GetComponent<LanleLor.TooltipDemo.ReactToPointer>().TooltipMessage = "<color=white>" + restorationItemInfo.localizedName + "</color>" + "<br>" + "<color=#E1D798>" + GameManagerTB.Instance.localizedRestoredText + "</color>";
                    }
                }
                // The rust overlay on the restored item is hidden whatever its polish or battery
                // state, then the available tools are refreshed.
                item.Find("RustLayer").gameObject.SetActive(false);

                HomeManager.Instance.FilterAvailableRestorationTools();

            });
        });
    }

    private void UpdateSize()
    {
        // Sizes the rect and trigger collider to the sprite texture's pixel size, so the hit area
        // matches the shown sprite.
        Vector2 spriteSize = new Vector2(image.sprite.texture.width, image.sprite.texture.height);
        rect.sizeDelta = spriteSize;
        boxCollider.size = spriteSize;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // IPointerUpHandler may not fire when releasing after drag; reset here so the brush returns.
        if (!IsPrimaryPointer(eventData))
            return;

        if (IsClickToHoldEnabled())
            return;

        // Only the hold state is cleared here; OnPointerUp is what calls ReturnToOriginalPosition.
        isBeingHeld = false;
        lastScreenPos = null;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (!IsPrimaryPointer(eventData))
            return;

        if (IsClickToHoldEnabled())
            return;

        isBeingHeld = false;
        lastScreenPos = null;

        if (selfCanvasGroup != null)
        {
            selfCanvasGroup.blocksRaycasts = false;
            selfCanvasGroup.interactable = false;
        }

        ReturnToOriginalPosition();
    }

    public void ReturnToOriginalPosition()
    {
        // Returning and not draggable blocks new holds and Update processing until the tween
        // completes.
        isReturningToOrgPos = true;
        isDraggable = false;

        GameObject.Find("Audio").transform.Find("BrushingLoop").GetComponent<AudioSource>().Stop();

        LeanTween.move(gameObject, orgPos, 0.25f).setOnComplete(() =>
        {
            // The drop sound plays only if no object named DropWoodbrush(Clone) is found.
            if (GameObject.Find("DropWoodbrush(Clone)") == null)
            {
                GameAudioManager.instance.Play(GameObject.Find("Audio")
                    .transform.Find("DropWoodbrush").GetComponent<AudioSource>());
            }

            // Dragging is re-enabled unless the current item's rust is already cleaned, which
            // leaves the tool inert after completion.
            if (beachItemInfo == null || !beachItemInfo.isRustCleaned)
                isDraggable = true;

            isReturningToOrgPos = false;
            transform.SetParent(orgParent);

            image.sprite = onDeskVersion;
            UpdateSize();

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
            return;

        // Press-to-pick-up applies only in click-to-hold mode; in drag mode OnBeginDrag starts the
        // hold.
        if (!IsClickToHoldEnabled())
            return;

        if (!isDraggable)
            return;

        // Ignore extra presses while already holding.
        if (isBeingHeld)
            return;

        BeginHoldFromScreen(eventData.position);
    }
}
