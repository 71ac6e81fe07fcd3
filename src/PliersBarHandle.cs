/*
 * Moves a handle down a vertical bar by pointer, in drag mode or in click-to-hold mode, chosen by
 * the same saved preference. Start computes the bottom limit from the bar's and handle's heights,
 * clamps the handle inside the bar, and records the resulting Y as the start. Every move may only
 * lower the handle between start and bottom, never raise it. Reaching the bottom is latched once.
 * It plays a sound, swaps the pliers sprite to the closed one, and tells the jewellery minigame
 * manager to complete.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Dragging logic for the pliers bar handle. Uses RectTransform anchoredPosition
/// and min/max limits rather than physics velocities.
/// </summary>
[RequireComponent(typeof(RectTransform))]
public class PliersBarHandle : MonoBehaviour
	, IPointerDownHandler
	, IPointerUpHandler
	, IDragHandler
{
	[SerializeField]
	private RectTransform plierBar;

	[SerializeField]
	private UnityEngine.UI.Image pliers;

	[SerializeField]
	private Sprite pliersClosed;

	/// <summary>
	/// Applied only in the Start clamp; later movement is capped by startY instead.
	/// </summary>
	[SerializeField]
	private float topPadding = 20f;

	[SerializeField]
	private float bottomPadding = 20f;

	private RectTransform rectTransform;
	private Canvas		  canvas;
	private float dragOffsetY;
	/// <summary>
	/// Lowest anchored Y, computed once in CacheBarLimits; it stays 0 when no bar is found.
	/// </summary>
	private float minY;
	private float startY;
	private bool isDragging;
	private bool isHolding;
	private bool hasReachedBottom;
	private bool clickToHoldToggleConsumedThisFrame;
	private int holdStartedFrame = -1;

	/// <summary>
	/// Normalized 0-1 progress based on distance travelled from start toward bottom.
	/// 0 = at start, 1 = fully dragged down.
	/// </summary>
	public float NormalizedPosition
	{
		get
		{
			// Avoids a zero-length range when start equals bottom. Example: startY 100, minY -100,
			// y 0 gives 0.5.
			if (Mathf.Approximately(startY, minY))
			{
				return 0f;
			}

			return Mathf.InverseLerp(startY, minY, rectTransform.anchoredPosition.y);
		}
	}

	public bool HasReachedBottom
	{
		get
		{
			return hasReachedBottom;
		}
	}

	private void Awake()
	{
		rectTransform = GetComponent<RectTransform>();
		canvas        = GetComponentInParent<Canvas>();

		// When not assigned in the inspector, falls back to a sibling named Bar and to the
		// grandparent's Image.
		if (plierBar == null && transform.parent != null)
		{
			Transform barChild = transform.parent.Find("Bar");
			if (barChild != null)
			{
				plierBar = barChild as RectTransform;
			}
		}

		if (pliers == null && transform.parent != null && transform.parent.parent != null)
		{
			pliers = transform.parent.parent.GetComponent<UnityEngine.UI.Image>();
		}
	}

	private void Start()
	{
		// Order matters: the clamp needs minY, and startY is read only after the clamp so it lies
		// inside the bar.
		CacheBarLimits();
		ClampToBarLimits();
		startY = rectTransform.anchoredPosition.y;
	}

	private void Update()
	{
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
		// any follow or stop-on-click logic consumes stale input.
		if (hasReachedBottom)
		{
			EndHold();
			return;
		}

		// A second click ends the hold and leaves the handle where it is.
		if (Input.GetMouseButtonDown(0) && Time.frameCount != holdStartedFrame && !clickToHoldToggleConsumedThisFrame)
		{
			clickToHoldToggleConsumedThisFrame = true;
			EndHold();
			return;
		}

		MoveToMousePosition();
		clickToHoldToggleConsumedThisFrame = false;
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		if (!IsLeftMouseButton(eventData) || hasReachedBottom)
		{
			return;
		}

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

			// A second press only ends the hold; there is no place-or-return step.
			EndHold();
			return;
		}

		isDragging = true;
		CaptureDragOffsetY(eventData);
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		if (!IsLeftMouseButton(eventData))
		{
			return;
		}

		if (IsClickToHoldEnabled())
		{
			return;
		}

		isDragging = false;
	}

	public void OnDrag(PointerEventData eventData)
	{
		// Needs the isDragging set by OnPointerDown, so drags that began while the handle was at
		// the bottom are ignored.
		if (!IsLeftMouseButton(eventData) || !isDragging || hasReachedBottom)
		{
			return;
		}

		if (IsClickToHoldEnabled())
		{
			return;
		}

		MoveToScreenPosition(eventData.position, eventData.pressEventCamera);
	}

	private void BeginHold(PointerEventData eventData)
	{
		CaptureDragOffsetY(eventData);
		isHolding = true;
		isDragging = true;
		holdStartedFrame = Time.frameCount;
	}

	private void EndHold()
	{
		isHolding = false;
		isDragging = false;
	}

	/// <summary>
	/// Only captures the vertical offset so horizontal pointer position does not
	/// push the bar along the X axis. The bar is constrained to Y only.
	/// </summary>
	private void CaptureDragOffsetY(PointerEventData eventData)
	{
		RectTransform parentRect = rectTransform.parent as RectTransform;
		Vector2 pointerLocalPoint;

		if (parentRect != null && RectTransformUtility.ScreenPointToLocalPointInRectangle(parentRect, eventData.position, eventData.pressEventCamera, out pointerLocalPoint))
		{
			dragOffsetY = rectTransform.anchoredPosition.y - pointerLocalPoint.y;
		}
	}

	private void MoveToMousePosition()
	{
		MoveToScreenPosition(Input.mousePosition, GetEventCamera());
	}

	/// <summary>
	/// Constrains movement to Y-axis only. The anchoredPosition X is never modified,
	/// so horizontal pointer movement does not drag the bar sideways.
	/// The bar can only travel downward: Y decreases toward minY, never back up past startY or
	/// beyond what the user has already reached.
	/// </summary>
	private void MoveToScreenPosition(Vector2 screenPosition, Camera eventCamera)
	{
		RectTransform parentRect = rectTransform.parent as RectTransform;
		Vector2 pointerLocalPoint;

		if (parentRect == null || !RectTransformUtility.ScreenPointToLocalPointInRectangle(parentRect, screenPosition, eventCamera, out pointerLocalPoint))
		{
			return;
		}

		float currentY = rectTransform.anchoredPosition.y;
		float desiredY = pointerLocalPoint.y + dragOffsetY;
		// Example: startY 100, minY -80, current 40. A desired 60 stays 40 after Min, because the
		// handle cannot rise. A desired -120 clamps to -80 and triggers the bottom.
		float clampedY = Mathf.Clamp(desiredY, minY, startY);
		clampedY = Mathf.Min(clampedY, currentY);

		rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x, clampedY);
		Physics2D.SyncTransforms();

		if (clampedY <= minY)
		{
			OnReachedBottom();
		}
	}

	private void OnReachedBottom()
	{
		if (hasReachedBottom)
		{
			return;
		}

		GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("UsePliers").GetComponent<AudioSource>());

		hasReachedBottom = true;
		// Pins the handle exactly at minY.
		rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x, minY);
		EndHold();
		isDragging = false;

		if (pliers != null && pliersClosed != null)
		{
			pliers.sprite = pliersClosed;
		}

		// Called once, because the hasReachedBottom latch stops any repeat.
		JewelleryMinigameManager.Instance.CompleteMinigame();
	}

	private void ClampToBarLimits()
	{
		Vector2 anchoredPosition = rectTransform.anchoredPosition;
		anchoredPosition.y = Mathf.Clamp(anchoredPosition.y, minY, GetBarTopY());
		rectTransform.anchoredPosition = anchoredPosition;
	}

	private void CacheBarLimits()
	{
		if (plierBar == null)
		{
			return;
		}

		float barHalfHeight    = plierBar.rect.height * 0.5f;
		float handleHalfHeight = rectTransform.rect.height * 0.5f;
		float barCenterY       = plierBar.anchoredPosition.y;

		// Example: bar centre 0, bar height 400, handle height 40, bottomPadding 20 gives minY = 0
		// - 200 + 20 + 20 = -160.
		minY = barCenterY - barHalfHeight + handleHalfHeight + bottomPadding;
	}

	private float GetBarTopY()
	{
		if (plierBar == null)
		{
			// Without a bar the current Y serves as the top.
			return rectTransform.anchoredPosition.y;
		}

		float barHalfHeight    = plierBar.rect.height * 0.5f;
		float handleHalfHeight = rectTransform.rect.height * 0.5f;
		float barCenterY       = plierBar.anchoredPosition.y;

		// With the same bar and a topPadding of 20, the top is 0 + 200 - 20 - 20 = 160.
		return barCenterY + barHalfHeight - handleHalfHeight - topPadding;
	}

	private Camera GetEventCamera()
	{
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
		return Save.instance != null
			&& Save.instance.PlayerPrefs.GetInt("ClickToHoldToggle", 0) == 1;
	}
}
