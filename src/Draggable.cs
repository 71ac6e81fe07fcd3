/*
 * Moves a UI seashell between merge-minigame tiles, either through the standard drag events or,
 * when click-to-hold is on, by clicking once to pick it up and clicking again to drop it while
 * Update follows the mouse. Both input paths meet in BeginDragInternal, which lifts the shell onto
 * the canvas, enlarges it and lets raycasts pass through it, and in EndDragInternal, which finds
 * the drop tile and then snaps, slides back or merges. The static fields are shared by every
 * instance: heldDraggable lets only one shell be held at a time, and droppedFrame and
 * suppressSpawnOnTile keep one click or drop from being handled twice. A merge of two shells with
 * the same sprite destroys both, may place the next shell from the manager's list and adds gold.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(RectTransform))]
public class Draggable : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerDownHandler
{
    private RectTransform rectTransform;
    private Canvas canvas;
    private CanvasGroup canvasGroup;
    private Vector2 dragOffset;
    private bool isDragging = false;
    /// <summary>
    /// Both tween ids use -1 for "nothing running"; each tween's completion callback sets its id
    /// back to -1, so a cancel only targets a live tween.
    /// </summary>
    private int scaleTweenId = -1;
    private int returnTweenId = -1;

    [Header("Interaction")]
    [SerializeField] private bool clickToHold = false;

    /// <summary>
    /// The last mouse position seen in hold mode; it is set at pickup and then advanced each frame,
    /// so each frame's movement is measured against it.
    /// </summary>
    private Vector3 _lastMouseScreenPos;
    /// <summary>
    /// Set when OnPointerDown has already handled a click, so Update's own click check does not
    /// treat that same click as a drop; it is cleared at the end of the next hold-mode Update.
    /// </summary>
    private bool _clickToHoldToggleConsumedThisFrame;
    /// <summary>
    /// Shared by all instances: while it is set, a pointer-down on any other shell is ignored.
    /// </summary>
    private static Draggable heldDraggable;
    // The frame of a drop in Update; that click's own pointer-down must not pick a shell up again.
    private static int droppedFrame = -1;

    // Prevent a merged tile's sprite from instantly spawning a ghost on the same frame we snap into that tile.
    private static MergeMinigameTile suppressSpawnOnTile;

    // Where this shell lived before the current drag (used to revert on failed drops).
    private Transform originalParent;
    /// <summary>
    /// When the shell started on a tile, this is zero (the tile's center) rather than its laid-out
    /// position.
    /// </summary>
    private Vector2 originalAnchoredPosition;
    private int originalSiblingIndex;

    /// <summary>
    /// Held shells grow to 1.1 times their size over 0.15 s; snapping and returning slides take 0.2
    /// s.
    /// </summary>
    private const float DragScale = 1.1f;
    private const float DragScaleDuration = 0.15f;
    private const float ReturnToOriginalDuration = 0.2f;

    private void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
        canvas = GetComponentInParent<Canvas>();
        // May be null; every use checks for that first.
        canvasGroup = GetComponent<CanvasGroup>();
    }

    private void Update()
    {
        // Read every frame from the saved settings, so changing the option takes effect without
        // reloading.
        bool holdMode = IsClickToHoldEnabled();

        // Drop can lag a frame behind the click that selected the shell.
        if (holdMode && isDragging && Input.GetMouseButtonDown(0) && !_clickToHoldToggleConsumedThisFrame)
        {
            EndDragInternal();
            // The frame is recorded so that OnPointerDown for this same click returns early
            // instead of picking the shell straight back up.
            droppedFrame = Time.frameCount;
        }

        if (!holdMode || !isDragging)
        {
            return;
        }

        // In hold mode the shell moves by the mouse's movement since the last frame, rather than
        // jumping to a pointer position plus an offset.
        Vector3 mouseScreenPos = Input.mousePosition;
        Vector3 screenDelta = mouseScreenPos - _lastMouseScreenPos;
        _lastMouseScreenPos = mouseScreenPos;
        DragMoveByScreenDelta(screenDelta);
        _clickToHoldToggleConsumedThisFrame = false;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (!IsLeftClickDrag(eventData))
        {
            return;
        }

        // In drag mode a pointer-down does nothing; drags start in OnBeginDrag.
        if (!IsClickToHoldEnabled() || droppedFrame == Time.frameCount)
        {
            return;
        }

        if (heldDraggable != null && heldDraggable != this)
        {
            return;
        }

        _clickToHoldToggleConsumedThisFrame = true;

        // The same click toggles between picking up and dropping.
        if (!isDragging)
        {
            _lastMouseScreenPos = Input.mousePosition;
            BeginDragInternal(eventData.position, GetEventCamera(eventData));
        }
        else
        {
            EndDragInternal();
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        // In hold mode the drag events are ignored so that both input paths cannot move the shell
        // at once.
        if (IsClickToHoldEnabled())
        {
            return;
        }

        if (!IsLeftClickDrag(eventData))
        {
            return;
        }

        if (isDragging)
        {
            return;
        }

        BeginDragInternal(eventData.position, GetEventCamera(eventData));
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (IsClickToHoldEnabled())
        {
            return;
        }

        if (!IsLeftClickDrag(eventData))
        {
            return;
        }

        if (!isDragging)
        {
            return;
        }

        UpdateDragPosition(eventData.position, GetEventCamera(eventData));
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (IsClickToHoldEnabled())
        {
            return;
        }

        if (!IsLeftClickDrag(eventData))
        {
            return;
        }

        if (!isDragging)
        {
            return;
        }

        EndDragInternal();
    }

    private void BeginDragInternal(Vector2 screenPosition, Camera eventCamera)
    {
        // Stops any return or snap slide still running, so it cannot pull the shell away during
        // the new drag.
        CancelMotionTweens();

        // Bank shells stay laid out on the tile; the held copy lives on the canvas at tile center.
        if (IsOnMergeMinigameTile(transform.parent))
        {
            rectTransform.anchoredPosition = Vector2.zero;
        }

        isDragging = true;
        heldDraggable = this;
        dragOffset = Vector2.zero;
        // This must run before SetParent below, because it reads the current parent and sibling
        // index.
        CaptureOriginalTransform();

        if (canvas == null)
        {
            canvas = GetComponentInParent<Canvas>();
        }

        if (canvas != null)
        {
            // Preserve world position so the shell does not jump when lifting off the bank tile.
            Vector3 worldPositionBeforeReparent = rectTransform.position;
            // SetParent with true keeps the world position, and the position is written again
            // after reparenting.
            transform.SetParent(canvas.transform, true);
            rectTransform.position = worldPositionBeforeReparent;
        }

        // As the last sibling on the canvas, the held shell draws on top of every tile.
        transform.SetAsLastSibling();
        NormalizeLocalZ();

        if (canvasGroup != null)
        {
            // Lets pointer events and the drop raycast reach the tiles underneath the held shell.
            canvasGroup.blocksRaycasts = false;
        }

        TweenDragScaleUp();

        RectTransform parentRect = rectTransform.parent as RectTransform;
        if (parentRect != null &&
            RectTransformUtility.ScreenPointToLocalPointInRectangle(parentRect, screenPosition, eventCamera, out Vector2 localPointerPosition))
        {
            // This keeps the point you grabbed under the pointer: with the shell at (100,50) and
            // the pointer mapping to (90,40), the offset is (10,10), which UpdateDragPosition adds
            // back.
            dragOffset = rectTransform.anchoredPosition - localPointerPosition;
        }
    }

    private void UpdateDragPosition(Vector2 screenPosition, Camera eventCamera)
    {
        RectTransform parentRect = rectTransform.parent as RectTransform;
        if (parentRect == null)
        {
            return;
        }

        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(parentRect, screenPosition, eventCamera, out Vector2 localPointerPosition))
        {
            rectTransform.anchoredPosition = localPointerPosition + dragOffset;
            NormalizeLocalZ();
        }
    }

    private void DragMoveByScreenDelta(Vector3 screenDelta)
    {
        RectTransform parentRect = rectTransform.parent as RectTransform;
        if (parentRect == null)
        {
            return;
        }

        // Screen-space overlay canvases convert points with a null camera.
        Camera cam = canvas != null && canvas.renderMode != RenderMode.ScreenSpaceOverlay ? canvas.worldCamera : null;
        // Update has already stored the new position, so subtracting the delta recovers the
        // previous one: a last position of (200,100) and a delta of (5,-3) give (195,103).
        Vector2 prevPointer = (Vector2)_lastMouseScreenPos - (Vector2)screenDelta;
        Vector2 currPointer = (Vector2)_lastMouseScreenPos;

        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(parentRect, prevPointer, cam, out Vector2 prevLocal) &&
            RectTransformUtility.ScreenPointToLocalPointInRectangle(parentRect, currPointer, cam, out Vector2 currLocal))
        {
            // Converting both ends into the parent's local space turns screen pixels into local
            // units, so the move follows the canvas scale.
            Vector2 delta = currLocal - prevLocal;
            rectTransform.anchoredPosition += delta;
            NormalizeLocalZ();
        }
    }

    private void EndDragInternal()
    {
        // Cleared first, so Update stops moving the shell and OnEndDrag's guard rejects a second
        // end.
        isDragging = false;

        MergeMinigameTile targetTile = ResolveDropTargetTile();

        // A drop with no tile, or on the tile the shell came from, slides the shell back.
        if (!IsDroppedOnAnotherTile(targetTile))
        {
            // Same tile, off-tile, or failed merge -> slide back to the bank/tile shell.
            ReturnToOriginal();
            FinishEndDrag();
            return;
        }

        if (!targetTile.isOccupied)
        {
            SnapToTile(targetTile.transform);
            FinishEndDrag();
            return;
        }

        // Merge attempt.
        Image draggedShellImage = GetComponent<Image>();
        // An occupied tile's first child is taken to be its shell; TryMerge places new shells
        // first for this reason.
        GameObject tileContent = targetTile.transform.GetChild(0).gameObject;
        Image tileShellImage = tileContent.GetComponent<Image>();

        // Two shells are the same level when they use the same sprite; any other pair slides back.
        if (draggedShellImage != null && tileShellImage != null && draggedShellImage.sprite == tileShellImage.sprite)
        {
            TryMerge(targetTile, draggedShellImage.sprite);
        }
        else
        {
            ReturnToOriginal();
        }

        // This still runs after a merge: Destroy only takes effect at the end of the frame, so the
        // shared state below is still reset.
        FinishEndDrag();
    }

    private void FinishEndDrag()
    {
        if (canvasGroup != null)
        {
            canvasGroup.blocksRaycasts = true;
        }

        if (heldDraggable == this)
        {
            heldDraggable = null;
        }

        suppressSpawnOnTile = null;

        // Marks whichever tile is under the mouse at the drop, including the original one.
        if (TryGetDropTargetTile(out MergeMinigameTile dropTile))
        {
            suppressSpawnOnTile = dropTile;
        }
    }

    /// <summary>
    /// Returns true once for the marked tile and then clears the mark, so the drop blocks only a
    /// single spawn check on that tile.
    /// </summary>
    public static bool TryConsumeSpawnSuppression(MergeMinigameTile tile)
    {
        if (suppressSpawnOnTile != tile)
        {
            return false;
        }

        suppressSpawnOnTile = null;
        return true;
    }

    /// <summary>
    /// Static state outlives the instances, so it must be cleared explicitly when a game is reset.
    /// </summary>
    public static void ResetMergeMinigameDragState()
    {
        suppressSpawnOnTile = null;
        heldDraggable = null;
    }

    private MergeMinigameTile ResolveDropTargetTile()
    {
        // Hold mode trusts the tile under the mouse first.
        if (IsClickToHoldEnabled() && TryGetDropTargetTile(out MergeMinigameTile holdModeTile))
        {
            return holdModeTile;
        }

        // Otherwise the manager's current tile wins, with the raycast used as a fallback when that
        // tile is missing or is the original one.
        MergeMinigameTile currentTile = MergeMinigameManager.instance != null ? MergeMinigameManager.instance.currentTile : null;

        if (currentTile == null || currentTile.transform == originalParent)
        {
            if (TryGetDropTargetTile(out MergeMinigameTile hitTile))
            {
                currentTile = hitTile;
            }
        }

        return currentTile;
    }

    private bool TryGetDropTargetTile(out MergeMinigameTile tile)
    {
        tile = null;

        if (EventSystem.current == null)
        {
            return false;
        }

        PointerEventData pointer = new PointerEventData(EventSystem.current)
        {
            position = Input.mousePosition
        };

        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(pointer, results);

        MergeMinigameTile returnTileCandidate = null;

        // Hits come in raycast order; the first tile other than the original wins, and the
        // original is returned only when no other tile was hit.
        for (int i = 0; i < results.Count; i++)
        {
            GameObject hit = results[i].gameObject;

            // Skips hits on the held shell or on anything below it in the hierarchy.
            if (hit == null || IsUnderDraggedHierarchy(hit.transform))
            {
                continue;
            }

            MergeMinigameTile candidate = hit.GetComponentInParent<MergeMinigameTile>();

            if (candidate == null)
            {
                continue;
            }

            if (candidate.transform != originalParent)
            {
                tile = candidate;
                return true;
            }

            returnTileCandidate = candidate;
        }

        tile = returnTileCandidate;
        return tile != null;
    }

    private bool IsUnderDraggedHierarchy(Transform hitTransform)
    {
        return hitTransform == transform || hitTransform.IsChildOf(transform);
    }

    private bool IsDroppedOnAnotherTile(MergeMinigameTile targetTile)
    {
        return targetTile != null && targetTile.transform != originalParent;
    }

    /// <summary>
    /// The dragged sprite's position in the manager's seaShells list sets both the next shell and
    /// the reward: for example, index 5 places seaShells[6] and pays 2 gold, while index 15 places
    /// nothing and pays 100.
    /// </summary>
    private void TryMerge(MergeMinigameTile targetTile, Sprite draggedSprite)
    {
        // Play particle effect
        MergeMinigameManager.instance.PlayMergeParticle(targetTile.transform);

        // Play seashell sound
        int randomizer = Random.Range(0, GameManagerTB.Instance.seaShellSounds.Length);
        GameAudioManager.instance.Play(GameManagerTB.Instance.seaShellSounds[randomizer]);

        // Remove tile shell content
        Destroy(targetTile.transform.GetChild(0).gameObject);
        // Destroy is deferred to the end of the frame, so the rest of this method still runs.
        Destroy(gameObject);

        // Compare merged sprite to next seashell sprite
        List<GameObject> seaShells = MergeMinigameManager.instance.seaShells;
        for (int i = 0; i < seaShells.Count; i++)
        {
            if (draggedSprite == seaShells[i].GetComponent<Image>().sprite)
            {
                // Offer next seashell (skip if max level reached)
                if (i != 15)
                {
                    // The new shell is placed on the target tile, grows from zero to full size
                    // over 0.5 s, and is made the first child so that GetChild(0) finds it.
                    GameObject newShell = Instantiate(seaShells[i + 1], targetTile.transform);
                    newShell.transform.localScale = Vector3.zero;
                    LeanTween.scale(newShell, Vector3.one, 0.5f).setEaseOutBack();
                    newShell.transform.SetAsFirstSibling();
                }

                // Determine score increase
                int scoreIncrease;
                // Indices 0–3 pay 1, 4–7 pay 2, 8–11 pay 3, 12–14 pay 4, and anything else pays
                // 100.
                if (i >= 0 && i < 4)
                {
                    scoreIncrease = 1;
                }
                else if (i >= 4 && i < 8)
                {
                    scoreIncrease = 2;
                }
                else if (i >= 8 && i < 12)
                {
                    scoreIncrease = 3;
                }
                else if (i >= 12 && i < 15)
                {
                    scoreIncrease = 4;
                }
                else
                {
                    scoreIncrease = 100; // Max merge
                }

                GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("SeashellCombo").GetComponent<AudioSource>(), i * 0.05f);

                GameManagerTB.Instance.DisplayInPlaceGoldChangeIndicator(scoreIncrease, targetTile.transform, 1f, false);
                // The gold is added and the on-screen text is refreshed right away, after the
                // floating indicator is shown.
                GameManagerTB.Instance.goldAmount += scoreIncrease;
                GameManagerTB.Instance.UpdateGoldAmountText();
                break;
            }
        }
    }

    private void SnapToTile(Transform tile)
    {
        CancelMotionTweens();

        // The world position is kept so that the shell slides from where it was dropped to the
        // tile's center.
        transform.SetParent(tile, true);
        transform.localRotation = Quaternion.identity;

        NormalizeLocalZ();
        TweenDragScaleDown();

        TweenAnchoredPosition(rectTransform.anchoredPosition, Vector2.zero);
    }

    private void ReturnToOriginal()
    {
        CancelMotionTweens();

        transform.SetParent(originalParent, true);
        transform.localRotation = Quaternion.identity;
        // Restoring the old sibling index puts the shell back in its earlier place in the parent's
        // layout order.
        transform.SetSiblingIndex(originalSiblingIndex);

        NormalizeLocalZ();
        TweenDragScaleDown();

        TweenAnchoredPosition(rectTransform.anchoredPosition, originalAnchoredPosition);
    }

    private void CaptureOriginalTransform()
    {
        originalParent = transform.parent;
        originalSiblingIndex = transform.GetSiblingIndex();
        // Shells that start on a tile always return to the tile's center.
        originalAnchoredPosition = IsOnMergeMinigameTile(originalParent) ? Vector2.zero : rectTransform.anchoredPosition;
    }

    private void TweenAnchoredPosition(Vector2 start, Vector2 end)
    {
        returnTweenId = LeanTween.value(gameObject, start, end, ReturnToOriginalDuration)
            .setEaseOutCubic()
            .setOnUpdate((Vector2 v) =>
            {
                rectTransform.anchoredPosition = v;
                NormalizeLocalZ();
            })
            .setOnComplete(() =>
            {
                // On completion the exact end value is set and the id is cleared, so later cancels
                // skip this tween.
                rectTransform.anchoredPosition = end;
                NormalizeLocalZ();
                returnTweenId = -1;
            })
            .id;
    }

    private void CancelMotionTweens()
    {
        if (returnTweenId != -1)
        {
            LeanTween.cancel(returnTweenId);
            returnTweenId = -1;
        }
    }

    private static bool IsOnMergeMinigameTile(Transform parent)
    {
        return parent != null && parent.GetComponent<MergeMinigameTile>() != null;
    }

    private void TweenDragScaleUp()
    {
        // Any running scale tween is cancelled first, so that growing and shrinking cannot fight
        // each other.
        if (scaleTweenId != -1)
        {
            LeanTween.cancel(scaleTweenId);
            scaleTweenId = -1;
        }

        scaleTweenId = LeanTween.scale(gameObject, Vector3.one * DragScale, DragScaleDuration)
            .setEaseOutBack()
            .setOnComplete(() => scaleTweenId = -1)
            .id;
    }

    private void TweenDragScaleDown()
    {
        if (scaleTweenId != -1)
        {
            LeanTween.cancel(scaleTweenId);
            scaleTweenId = -1;
        }

        scaleTweenId = LeanTween.scale(gameObject, Vector3.one, DragScaleDuration)
            .setEaseOutBack()
            .setOnComplete(() => scaleTweenId = -1)
            .id;
    }

    private void OnDestroy()
    {
        // A shell destroyed while held, for example by a merge, must release the shared hold so
        // other shells can be picked up.
        if (heldDraggable == this)
        {
            heldDraggable = null;
        }

        if (scaleTweenId != -1)
        {
            LeanTween.cancel(scaleTweenId);
        }

        if (returnTweenId != -1)
        {
            LeanTween.cancel(returnTweenId);
        }
    }

    /// <summary>
    /// Forces the rect to stay on the UI plane so motion tweens and canvas reparenting cannot drift Z.
    /// </summary>
    private void NormalizeLocalZ()
    {
        Vector3 localPosition = rectTransform.localPosition;
        // The position is only written when Z has drifted from zero.
        if (localPosition.z != 0f)
        {
            rectTransform.localPosition = new Vector3(localPosition.x, localPosition.y, 0f);
        }
    }

    private Camera GetEventCamera(PointerEventData eventData)
    {
        // The camera from the press is preferred; otherwise the canvas camera is used, or null for
        // overlay canvases.
        if (eventData.pressEventCamera != null)
        {
            return eventData.pressEventCamera;
        }

        if (canvas != null && canvas.renderMode != RenderMode.ScreenSpaceOverlay)
        {
            return canvas.worldCamera;
        }

        return null;
    }

    private bool IsClickToHoldEnabled()
    {
        if (Save.instance != null)
        {
            // Whenever Save.instance exists, the saved value overrides the serialized field; a
            // value of 1 means click-to-hold is on.
            return Save.instance.PlayerPrefs.GetInt("ClickToHoldToggle", 0) == 1;
        }

        return clickToHold;
    }

    private static bool IsLeftClickDrag(PointerEventData eventData)
    {
        // A null event is treated as not being a left-button drag.
        return eventData != null && eventData.button == PointerEventData.InputButton.Left;
    }
}
