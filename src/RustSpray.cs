/*
 * A draggable spray can for the rust-cleaning minigame, with two input modes picked by the saved
 * "ClickToHoldToggle" setting. In drag mode, begin-drag records the start point, each drag moves
 * the can to the pointer and pointer-up sends it back. In click-to-hold mode, a press starts
 * holding, Update makes the can follow the mouse with its grab offset, and the next click releases
 * it. Both releases go through ReturnToOriginalPosition, which stops the spray sound, tweens the
 * can home and allows dragging again only while the spawned item is not yet rust-sprayed.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class RustSpray : MonoBehaviour, IDragHandler, IPointerUpHandler, IBeginDragHandler, IPointerDownHandler
{
    public bool isBeingHeld = false;
    public bool isReturningToOrgPos = false;
    public bool isDraggable = false;

    /// <summary>
    /// The world position and parent are captured at each pick-up and restored when the can
    /// returns.
    /// </summary>
    [SerializeField] private Vector3 orgPos;
    [SerializeField] private Transform orgParent;

    RectTransform rect;
    Canvas canvas;
    CanvasGroup selfCanvasGroup;

    // Click-to-hold only
    [Header("Input")]
    Vector2 _holdOffset;
    /// <summary>
    /// The frame the hold began, compared in Update so that the click which started the hold is not
    /// taken as its release.
    /// </summary>
    int _holdStartedFrame = -1;

    private static bool IsLeftButton(PointerEventData eventData)
    {
        return eventData != null && eventData.button == PointerEventData.InputButton.Left;
    }

    private bool IsClickToHoldEnabled()
    {
        // With no Save instance, drag mode is used.
        return Save.instance != null && Save.instance.PlayerPrefs.GetInt("ClickToHoldToggle", 0) == 1;
    }

    private Vector2 GetMouseLocalPos()
    {
        RectTransformUtility.ScreenPointToLocalPointInRectangle(
            canvas.transform as RectTransform,
            Input.mousePosition,
            canvas.worldCamera,
            out Vector2 mouseLocalPos
        );
        return mouseLocalPos;
    }

    private void StartHolding()
    {
        if (!isDraggable || isReturningToOrgPos)
        {
            return;
        }

        orgPos = transform.position;
        orgParent = transform.parent;

        Vector2 mouseLocalPos = GetMouseLocalPos();
        // Keeps the grab point under the cursor instead of snapping the can's pivot to it.
        // Example: a can at (100, 50) and a mouse at (90, 40) give an offset of (10, 10).
        _holdOffset = rect.anchoredPosition - mouseLocalPos;

        isBeingHeld = true;
        _holdStartedFrame = Time.frameCount;
    }

    private void StopHoldingAndReturn()
    {
        isBeingHeld = false;

        if (selfCanvasGroup != null)
        {
            // Raycasts are blocked during the return so the can cannot be grabbed mid-tween; the
            // tween's completion turns them back on.
            selfCanvasGroup.blocksRaycasts = false;
            selfCanvasGroup.interactable = false;
        }

        ReturnToOriginalPosition();
    }

    private void Awake()
    {
        rect = GetComponent<RectTransform>();
        canvas = GetComponentInParent<Canvas>();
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
        if (GameManagerTB.Instance.ownedElectronicsUpgrades.Contains(1219))
        {
            GetComponent<Image>().sprite = sprayCanUpgrade;
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (!IsLeftButton(eventData)) return;
        if (!isDraggable) return;
        if (IsClickToHoldEnabled()) return;

        orgPos = transform.position;
        orgParent = transform.parent;
        isBeingHeld = true;
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!IsLeftButton(eventData)) return;
        if (!isDraggable) return;
        if (IsClickToHoldEnabled()) return;

        Vector2 mousePos = eventData.position;  // Screen position
        Vector2 localPos;

        RectTransformUtility.ScreenPointToLocalPointInRectangle(
            canvas.transform as RectTransform,
            mousePos,
            canvas.worldCamera,
            out localPos
        );

        // Drag mode places the can right at the pointer, with no grab offset.
        rect.anchoredPosition = localPos;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (!IsLeftButton(eventData)) return;
        // In click-to-hold mode pointer-up is ignored; the next click in Update does the release.
        if (IsClickToHoldEnabled()) return;

        StopHoldingAndReturn();
    }
    
    public Sprite sprayCanUpgrade;

    public void ReturnToOriginalPosition()
    {
        isReturningToOrgPos = true;
        // If the item on the spawn point is already rust-sprayed when the tween ends, isDraggable
        // stays false and the can can no longer be used.
        isDraggable = false;

        GameObject.Find("Audio").transform.Find("SprayLoop").GetComponent<AudioSource>().Stop();

        LeanTween.move(gameObject, orgPos, 0.25f)
            .setOnComplete(() =>
            {
                // Reads the first child of the minigame's item spawn point, which must exist by
                // then.
                if (!RustCleaningMinigameManager.Instance.itemSpawnPoint.GetChild(0).GetComponent<BeachItemInfo>().isRustSprayed)
                {
                    isDraggable = true;
                }

                isReturningToOrgPos = false;
                transform.SetParent(orgParent);

                if (selfCanvasGroup != null)
                {
                    selfCanvasGroup.blocksRaycasts = true;
                    selfCanvasGroup.interactable = true;
                }
            });
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (!IsLeftButton(eventData)) return;
        if (!IsClickToHoldEnabled()) return;
        if (!isDraggable) return;
        // A press while already holding does nothing here; Update treats it as the release.
        if (isBeingHeld) return;

        StartHolding();
    }

    private void Update()
    {
        if (!IsClickToHoldEnabled())
            return;

        // Safety: ensure release if the pointer-up event was missed.
        if (!isBeingHeld || !isDraggable || isReturningToOrgPos)
        {
            return;
        }

        // If we got a new click after this frame began (e.g., missing drop/up
        // events), treat it as a release instead of a held click.
        if (Input.GetMouseButtonDown(0) && Time.frameCount != _holdStartedFrame)
        {
            StopHoldingAndReturn();
            return;
        }

        Vector2 mouseLocalPos = GetMouseLocalPos();
        // Follows the mouse every frame, keeping the offset recorded in StartHolding.
        rect.anchoredPosition = mouseLocalPos + _holdOffset;
    }
}
