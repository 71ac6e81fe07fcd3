/*
 * Drags a UI object around the canvas and, on every pointer release, tweens it back to where it
 * was when the drag began. It accumulates a timer while held over a BeachItem whose BeachItemInfo
 * is polishable and sand-cleaned. The timer fills the child PolishingTimer/Fill image. When the
 * fill is full, the item is marked polished and no longer polishable, a checkmark shows, and the
 * timer fades and resets. Leaving such an item or releasing the pointer also resets the timer and
 * hides the checkmark.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Polisher : MonoBehaviour
	, IDragHandler
	, IEndDragHandler
	, IPointerUpHandler
	, IBeginDragHandler
	, IPointerDownHandler
{
	public float		polishingTimer			= 0f;
	/// <summary>
	/// Seconds of overlap needed to fill the timer.
	/// </summary>
	public float		polishingDuration		= 5f;
	public bool			isBeingHeld				= false;
	public bool			isReturningToOrgPos		= false;

	[SerializeField]
	private Vector3		orgPos;
	[SerializeField]
	private Transform	orgParent;

	private RectTransform	rect;
	private Canvas			canvas;
	public GameObject		checkmark;

	private void Awake()
	{
		rect		= GetComponent<RectTransform>();
		canvas		= GetComponentInParent<Canvas>();
	}

	private void Start()
	{
		orgPos		= transform.position;
		orgParent	= transform.parent;
	}

	public void OnBeginDrag(PointerEventData eventData)
	{
		isBeingHeld			= true;
		// Refreshed at each drag start, so the return goes to the position held just before this
		// drag.
		orgPos				= transform.position;
		orgParent			= transform.parent;
	}

	public void OnDrag(PointerEventData eventData)
	{
		Vector2 mousePos = eventData.position;
		Vector2 localPoint;
		
		RectTransformUtility.ScreenPointToLocalPointInRectangle(
			canvas.transform as RectTransform,
			mousePos,
			canvas.worldCamera,
			out localPoint
		);
		
		// The pivot is placed under the pointer with no grab offset kept.
		rect.anchoredPosition = localPoint;
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		isBeingHeld = false;
		// Runs on every release, including a plain click with no drag.
		ReturnToOriginalPosition();
		LeanTween.alphaCanvas(transform.Find("PolishingTimer").GetComponent<CanvasGroup>(), 0f, 0.25f);
		polishingTimer = 0f;
		transform.Find("PolishingTimer").Find("Fill").GetComponent<Image>().fillAmount = 0f;
		checkmark.SetActive(false);
	}

	public void ReturnToOriginalPosition()
	{
		isReturningToOrgPos = true;
		// The tween moves in world space, and the parent is restored only after it completes.
		LeanTween.move(gameObject, orgPos, 0.25f)
			.setOnComplete(() => 
			{
				isReturningToOrgPos = false;
				transform.SetParent(orgParent);
			});
	}

	public void OnPointerDown(PointerEventData eventData)
	{
	}

	void OnTriggerStay2D(Collider2D other)
	{
		if (isReturningToOrgPos || !isBeingHeld) return;

		if (other.CompareTag("BeachItem") && other.GetComponent<BeachItemInfo>().isPolishable && other.GetComponent<BeachItemInfo>().isSandCleaned)
		{
			polishingTimer += Time.deltaTime;
			// Example: with a duration of 5, after 2.5 s of overlap the fill is 0.5.
			transform.Find("PolishingTimer").Find("Fill").GetComponent<Image>().fillAmount = Mathf.Clamp01(polishingTimer / polishingDuration);
			CheckIfPolishingIsDone(other);
		}
	}

	private void CheckIfPolishingIsDone(Collider2D other)
	{
		// Exact equality works because Clamp01 returns exactly 1 once the timer reaches the
		// duration; the isPolished check keeps the marking from repeating.
		if (transform.Find("PolishingTimer").Find("Fill").GetComponent<Image>().fillAmount == 1f
			&& !other.GetComponent<BeachItemInfo>().isPolished)
		{
			other.GetComponent<BeachItemInfo>().isPolished = true;
			other.GetComponent<BeachItemInfo>().isPolishable = false;
			checkmark.SetActive(true);
			LeanTween.alphaCanvas(transform.Find("PolishingTimer").GetComponent<CanvasGroup>(), 0f, 0.5f).setOnComplete(() =>
			{
				polishingTimer = 0f;
				transform.Find("PolishingTimer").Find("Fill").GetComponent<Image>().fillAmount = 0f;
				checkmark.SetActive(false);
			});
			Debug.Log("POLISHING IS DONE!");
		}

	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.CompareTag("BeachItem") && other.GetComponent<BeachItemInfo>().isPolishable && other.GetComponent<BeachItemInfo>().isSandCleaned && !isReturningToOrgPos)
		{
			// Shows the timer on entering an eligible item.
			LeanTween.alphaCanvas(transform.Find("PolishingTimer").GetComponent<CanvasGroup>(), 1f, 0.25f);
		}
	}

	void OnTriggerExit2D(Collider2D other)
	{
		// Exits during a return are ignored; OnPointerUp has already reset the timer.
		if (isReturningToOrgPos)
			return;
		if (other.CompareTag("BeachItem") && other.GetComponent<BeachItemInfo>().isPolishable && other.GetComponent<BeachItemInfo>().isSandCleaned)
		{
			LeanTween.alphaCanvas(transform.Find("PolishingTimer").GetComponent<CanvasGroup>(), 0f, 0.25f);
			polishingTimer = 0f;
			transform.Find("PolishingTimer").Find("Fill").GetComponent<Image>().fillAmount = 0f;
			checkmark.SetActive(false);
		}
	}
}
