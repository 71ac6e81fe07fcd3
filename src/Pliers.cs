/*
 * Lets the pointer carry a UI object in one of two modes. In drag mode it follows a
 * press-drag-release. When the saved preference "ClickToHoldToggle" is 1, one click picks it up
 * and the next click drops it. While carried, it follows the pointer through anchoredPosition with
 * a fixed grab offset, and trigger callbacks record whether it overlaps an object tagged
 * PliersSlot. On drop it either tweens into that slot, reparents there and locks itself, or tweens
 * back to its cached parent, sibling index and position and becomes draggable again. The
 * isReturning and isSnappedToSlot flags block input while a tween runs or after a snap.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Handles the draggable pliers, moving them by RectTransform anchoredPosition
/// and snapping them into a pliers slot or returning them to their start.
/// </summary>
[RequireComponent(typeof(RectTransform))]
[RequireComponent(typeof(Collider2D))]
[RequireComponent(typeof(Rigidbody2D))]
public class Pliers : MonoBehaviour
	, IPointerDownHandler
	, IPointerUpHandler
	, IDragHandler
{
	/// <summary>
	/// Seconds used by both the snap tween and the return tween.
	/// </summary>
	[SerializeField]
	private float        moveDuration = 0.25f;

	private RectTransform rectTransform;
	private Canvas		  canvas;
	private Rigidbody2D   rb;
	private Vector2       dragOffset;
	public  bool          isDraggable = true;
	private bool          isHolding;
	private bool          isDragging;
	private bool          isReturning;
	private Transform     originalParent;
	private Vector2       originalAnchoredPosition;
	private int			  originalSiblingIndex;
	private bool		  isOverPliersSlot;
	private Transform     currentPliersSlot;
	private bool          isSnappedToSlot;
	/// <summary>
	/// Set once a click in click-to-hold mode has already acted, so OnPointerDown and Update do not
	/// both react to the same press; Update clears it on frames where it does nothing with the
	/// click.
	/// </summary>
	private bool		  clickToHoldToggleConsumedThisFrame;
	/// <summary>
	/// Frame on which the current hold began; Update ignores the mouse-down of that frame because
	/// it is the click that started the hold.
	/// </summary>
	private int           holdStartedFrame = -1;

	private void Awake()
	{
		rectTransform = GetComponent<RectTransform>();
		canvas        = GetComponentInParent<Canvas>();
		rb            = GetComponent<Rigidbody2D>();
		// Kinematic with zero gravity so the body only takes part in trigger callbacks and is
		// never moved by physics.
		rb.bodyType   = RigidbodyType2D.Kinematic;
		rb.gravityScale = 0f;
	}

	private void Start()
	{
		// Every later return targets these cached parent, sibling index and anchored position.
		CacheOriginalTransform();
	}

	private void Update()
	{
		// Update only drives click-to-hold; in drag mode movement comes from OnDrag.
		if (!IsClickToHoldEnabled())
		{
			return;
		}

		if (!isHolding)
		{
			clickToHoldToggleConsumedThisFrame = false;
			return;
		}

		// If we lose the right to hold during this frame, exit cleanly before
		// any follow or place-on-click logic consumes stale input.
		if (!isDraggable || isReturning || isSnappedToSlot)
		{
			EndHold();
			return;
		}

		// A fresh left click on a later frame than the pickup, not already handled by
		// OnPointerDown this frame, drops the object.
		if (Input.GetMouseButtonDown(0) && Time.frameCount != holdStartedFrame && !clickToHoldToggleConsumedThisFrame)
		{
			clickToHoldToggleConsumedThisFrame = true;
			TryPlaceOrReturn();
			return;
		}

		// Otherwise the held object follows the mouse every frame.
		MoveToMousePosition();
		clickToHoldToggleConsumedThisFrame = false;
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		if (!IsLeftMouseButton(eventData) || !isDraggable || isReturning || isSnappedToSlot)
		{
			return;
		}

		// In click-to-hold mode a press toggles: the first press picks up, a second press places
		// or returns.
		if (IsClickToHoldEnabled())
		{
			if (clickToHoldToggleConsumedThisFrame)
			{
				return;
			}

			clickToHoldToggleConsumedThisFrame = true;

			if (!isHolding)
			{
				BeginHold(eventData);
				return;
			}

			TryPlaceOrReturn();
			return;
		}

		isDragging = true;
		CaptureDragOffset(eventData);
		// Moved to the end of its siblings so it renders above them while carried.
		transform.SetAsLastSibling();
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		// Release acts only in drag mode; TryPlaceOrReturn itself ignores the call while a tween
		// is running.
		if (!IsLeftMouseButton(eventData) || isSnappedToSlot)
		{
			return;
		}

		if (IsClickToHoldEnabled())
		{
			return;
		}

		TryPlaceOrReturn();
	}

	public void OnDrag(PointerEventData eventData)
	{
		if (!IsLeftMouseButton(eventData) || !isDraggable || isReturning || isSnappedToSlot)
		{
			return;
		}

		if (IsClickToHoldEnabled())
		{
			return;
		}

		isDragging = true;
		MoveToScreenPosition(eventData.position, eventData.pressEventCamera);
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		// Overlaps are only recorded while carried, so a slot touching the object at rest is not
		// remembered.
		if (!isDragging && !isHolding)
		{
			return;
		}

		if (!other.CompareTag("PliersSlot"))
		{
			return;
		}

		isOverPliersSlot   = true;
		currentPliersSlot = other.transform;
	}

	private void OnTriggerExit2D(Collider2D other)
	{
		if (!other.CompareTag("PliersSlot"))
		{
			return;
		}

		// Clears only when the exited slot is the recorded one, so leaving an older overlapping
		// slot keeps the current target.
		if (currentPliersSlot == other.transform)
		{
			isOverPliersSlot   = false;
			currentPliersSlot = null;
		}
	}

	private void BeginHold(PointerEventData eventData)
	{
		CaptureDragOffset(eventData);
		transform.SetAsLastSibling();
		isHolding = true;
		isDragging = true;
		holdStartedFrame = Time.frameCount;
	}

	private void EndHold()
	{
		isHolding = false;
		isDragging = false;
	}

	private void TryPlaceOrReturn()
	{
		if (isReturning || isSnappedToSlot)
		{
			return;
		}

		isDragging = false;
		isHolding = false;

		// Snaps only when a slot is recorded; anything else sends the object back.
		if (isOverPliersSlot && currentPliersSlot != null)
		{
			SnapToSlot(currentPliersSlot);
			return;
		}

		ReturnToOriginalPosition();
	}

	private void SnapToSlot(Transform slot)
	{
		// Flags are set before the tween so every input handler ignores the object;
		// isSnappedToSlot is never cleared in this class, so a snap is permanent.
		isSnappedToSlot = true;
		isReturning     = true;
		isDraggable     = false;
		// Stops any running tween on this object, such as a return, before the move starts.
		LeanTween.cancel(gameObject);
		GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("DropPliers").GetComponent<AudioSource>());
		LeanTween.move(gameObject, slot, moveDuration)
			.setOnComplete(() =>
			{
				// Once under the slot, a zero anchoredPosition and identity rotation settle it on
				// the slot's anchor point.
				rectTransform.anchoredPosition    = Vector2.zero;
				rectTransform.localRotation       = Quaternion.identity;
				// Updates the collider pose at once instead of waiting for the next physics step.
				Physics2D.SyncTransforms();
				isReturning     = false;
				isDraggable     = false;
				ClearSlotOverlap();
				// Hides the slot's own image and reveals the first child, which must carry a
				// CanvasGroup for the fade-in.
				slot.GetComponent<UnityEngine.UI.Image>().enabled = false;
				transform.GetChild(0).gameObject.SetActive(true);
				LeanTween.alphaCanvas(transform.GetChild(0).GetComponent<CanvasGroup>(), 1f, 0.25f);
			});

		// The reparenting happens right away, while the move tween is still running.
		transform.SetParent(slot);
		transform.SetAsLastSibling();
		// The object's own CanvasGroup stops taking alpha and interaction settings from the slot's
		// groups.
		GetComponent<CanvasGroup>().ignoreParentGroups = true;
	}

	private void ReturnToOriginalPosition()
	{
		if (isSnappedToSlot)
		{
			return;
		}

		isReturning = true;
		isDraggable = false;
		LeanTween.cancel(gameObject);
		// Parent and sibling index are restored first, because originalAnchoredPosition is
		// relative to the original parent.
		transform.SetParent(originalParent);
		transform.SetSiblingIndex(originalSiblingIndex);

		Vector2 startPosition = rectTransform.anchoredPosition;
		// Example: start (100, 50), original (0, 0); at t = 0.5 the lerp gives (50, 25).
		LeanTween.value(gameObject, 0f, 1f, moveDuration)
			.setOnUpdate((float t) =>
			{
				rectTransform.anchoredPosition = Vector2.Lerp(startPosition, originalAnchoredPosition, t);
			})
			.setOnComplete(() =>
			{
				rectTransform.anchoredPosition = originalAnchoredPosition;
				Physics2D.SyncTransforms();
				isReturning     = false;
				// Only now can the object be picked up again.
				isDraggable     = true;
				ClearSlotOverlap();
			});
	}

	private void CacheOriginalTransform()
	{
		originalParent            = transform.parent;
		originalAnchoredPosition  = rectTransform.anchoredPosition;
		originalSiblingIndex      = transform.GetSiblingIndex();
	}

	private void ClearSlotOverlap()
	{
		isOverPliersSlot   = false;
		currentPliersSlot = null;
	}

	private void CaptureDragOffset(PointerEventData eventData)
	{
		RectTransform parentRect = rectTransform.parent as RectTransform;
		Vector2 pointerLocalPoint;

		if (parentRect != null && RectTransformUtility.ScreenPointToLocalPointInRectangle(parentRect, eventData.position, eventData.pressEventCamera, out pointerLocalPoint))
		{
			// Example: object at (10, 20), pointer at (4, 5) gives offset (6, 15), so the object
			// keeps its grab point instead of jumping its pivot under the pointer.
			dragOffset = rectTransform.anchoredPosition - pointerLocalPoint;
		}
	}

	private void MoveToMousePosition()
	{
		MoveToScreenPosition(Input.mousePosition, GetEventCamera());
	}

	private void MoveToScreenPosition(Vector2 screenPosition, Camera eventCamera)
	{
		RectTransform parentRect = rectTransform.parent as RectTransform;
		Vector2 pointerLocalPoint;

		if (parentRect != null && RectTransformUtility.ScreenPointToLocalPointInRectangle(parentRect, screenPosition, eventCamera, out pointerLocalPoint))
		{
			rectTransform.anchoredPosition = pointerLocalPoint + dragOffset;
			Physics2D.SyncTransforms();
		}
	}

	private Camera GetEventCamera()
	{
		// A screen-space overlay canvas converts with a null camera; other render modes use the
		// canvas's world camera.
		if (canvas != null && canvas.renderMode != RenderMode.ScreenSpaceOverlay)
		{
			return canvas.worldCamera;
		}

		return null;
	}

	private static bool IsLeftMouseButton(PointerEventData eventData)
	{
		return eventData.button == PointerEventData.InputButton.Left;
	}

	private static bool IsClickToHoldEnabled()
	{
		// Read on every call, so changing the preference takes effect at once; the default 0 means
		// drag mode.
		return Save.instance != null
			&& Save.instance.PlayerPrefs.GetInt("ClickToHoldToggle", 0) == 1;
	}
}
