/*
 * Lets the player pick the metal detector up from its slot, move it over the beach with the mouse,
 * and put it back. A saved preference picks one of two input modes. In drag mode, pointer down
 * plays the grab sounds, begin-drag starts holding, each drag event moves the detector by the
 * pointer delta, and pointer up sends it back. In click-to-hold mode, one click starts holding,
 * Update moves the detector by the mouse movement each frame, and the next click releases it.
 * Holding state is kept in step with GameManagerTB's single item-in-hand slot, and the search
 * coil's lights are reset on each pick-up and return.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using Steamworks;
using Coffee.UIExtensions;

public class MetalDetector : MonoBehaviour, IDragHandler, IPointerUpHandler, IBeginDragHandler, IPointerDownHandler
{
    /// <summary>
    /// Assigned in Awake. The search coil reads it to check whether the detector is being held.
    /// </summary>
    public static MetalDetector instance;
    /// <summary>
    /// Captured once in Start. StopHoldingAndReturn looks the slot up again instead of reading this
    /// value.
    /// </summary>
    public Vector3 originalPos;
    /// <summary>
    /// True from release until the return tween finishes. StartHolding clears it when the detector
    /// is grabbed again mid-return.
    /// </summary>
    private bool isReturningToOrgPos;
    public bool isBeingHeld;
    /// <summary>
    /// Found in Start as the child at index 1, so the coil must stay the second child in the
    /// hierarchy.
    /// </summary>
    MetalDetectorSearchCoil searchCoil;

    public GameObject tooltipRaycastTarget;

    [Header("Input")]
    [SerializeField] private Vector2 clickAreaPadding = new Vector2(80f, 80f);
    /// <summary>
    /// The previous frame's mouse position in click-to-hold mode. StartHolding resets it so the
    /// first frame's delta is zero instead of a jump from the last hold.
    /// </summary>
    private Vector3 _lastMouseScreenPos;
    /// <summary>
    /// Set when a press toggles holding, so Update in the same frame does not read that press
    /// through GetMouseButtonDown and release at once. Update clears it at its end.
    /// </summary>
    private bool _clickToHoldToggleConsumedThisFrame;

    /// <summary>
    /// Every pointer handler ignores buttons other than the left one.
    /// </summary>
    private static bool IsLeftButton(PointerEventData eventData)
    {
        return eventData != null && eventData.button == PointerEventData.InputButton.Left;
    }

    /// <summary>
    /// Read on every event rather than cached, so changing the preference takes effect immediately.
    /// A missing Save instance or a missing key counts as off.
    /// </summary>
    private bool IsClickToHoldEnabled()
    {
        return Save.instance != null && Save.instance.PlayerPrefs.GetInt("ClickToHoldToggle", 0) == 1;
    }

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        originalPos = GameObject.Find("MetalDetectorSlot").transform.position;
        searchCoil = transform.GetChild(1).GetComponent<MetalDetectorSearchCoil>();
        EnsureClickArea();
    }

    /// <summary>
    /// Adds an invisible Image that enlarges the detector's pointer hit area. It returns early when
    /// there is no RectTransform or when a ClickArea child already exists, so repeated calls never
    /// stack areas.
    /// </summary>
    private void EnsureClickArea()
    {
        RectTransform myRect = GetComponent<RectTransform>();
        if (myRect == null)
        {
            return;
        }

        if (transform.Find("ClickArea") != null)
        {
            return;
        }

        GameObject clickAreaGo = new GameObject("ClickArea", typeof(RectTransform), typeof(Image));
        clickAreaGo.transform.SetParent(transform, false);
        // As first sibling it draws beneath the visible children, and pointer events that hit it
        // still bubble up to this component.
        clickAreaGo.transform.SetAsFirstSibling();

        RectTransform clickArea = (RectTransform)clickAreaGo.transform;
        clickArea.anchorMin = Vector2.zero;
        clickArea.anchorMax = Vector2.one;
        clickArea.anchoredPosition = Vector2.zero;
        clickArea.sizeDelta = clickAreaPadding;

        Image img = clickAreaGo.GetComponent<Image>();
        // Alpha zero keeps it invisible while raycastTarget keeps it hittable.
        img.color = new Color(1f, 1f, 1f, 0f);
        img.raycastTarget = true;
    }

    /// <summary>
    /// Claims the in-hand slot, sets the mouse baseline, lights only the yellow lamp, and starts a
    /// sway: a rotation to -20 degrees over 0.5 s, then an endless ping-pong to +20.
    /// </summary>
    private void StartHolding()
    {
        // A return still under way stops here, so it can't pull the detector back into its slot.
        LeanTween.cancel(this.gameObject);
        isReturningToOrgPos = false;
        isBeingHeld = true;
        GameManagerTB.Instance.hasItemInHand = true;
        GameManagerTB.Instance.itemInHand = this.gameObject;

        _lastMouseScreenPos = Input.mousePosition;

        searchCoil.ChangeLight(searchCoil.greenLight, searchCoil.defaultLightSprites[0]);
        searchCoil.ChangeLight(searchCoil.yellowLight, searchCoil.brightLightSprites[1]);
        searchCoil.ChangeLight(searchCoil.redLight, searchCoil.defaultLightSprites[2]);

        // The ping-pong loop runs until LeanTween.cancel is called on this object.
        LeanTween.rotateZ(this.gameObject, -20f, 0.5f).setOnComplete(() => { LeanTween.rotateZ(this.gameObject, 20f, 0.5f).setLoopPingPong(); });
    }

    /// <summary>
    /// Stops the sound loops and the sway, straightens the detector over 0.25 s, and moves it to
    /// the slot over 0.25 s. The in-hand state is cleared at once, while reparenting and resetting
    /// the lights wait for the tween to finish.
    /// </summary>
    private void StopHoldingAndReturn()
    {
        isBeingHeld = false;
        isReturningToOrgPos = true;

        GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("DropRakeMetalDetector").GetComponent<AudioSource>());
        GameObject.Find("Audio").transform.Find("MetalDetectorWorkingLoop").GetComponent<AudioSource>().Stop();
        GameObject.Find("Audio").transform.Find("MetalDetectorYellowLoop").GetComponent<AudioSource>().Stop();
        GameObject.Find("Audio").transform.Find("MetalDetectorGreenLoop").GetComponent<AudioSource>().Stop();

        // Cancelling first keeps the sway loop from fighting the rotation back to zero.
        LeanTween.cancel(this.gameObject);

        LeanTween.rotateZ(this.gameObject, 0f, 0.25f);

        Transform slot = GameObject.Find("MetalDetectorSlot").transform;
        LeanTween.move(this.gameObject, slot.position, 0.25f).setOnComplete(() =>
        {
            isReturningToOrgPos = false;
            // Moves the detector back under the slot after the drag placed it under the beach
            // parent.
            transform.SetParent(slot);
            searchCoil.ChangeLight(searchCoil.greenLight, searchCoil.defaultLightSprites[0]);
            searchCoil.ChangeLight(searchCoil.yellowLight, searchCoil.defaultLightSprites[1]);
            searchCoil.ChangeLight(searchCoil.redLight, searchCoil.defaultLightSprites[2]);
        });

        GameManagerTB.Instance.hasItemInHand = false;
        GameManagerTB.Instance.itemInHand = null;
    }

    /// <summary>
    /// Moves the detector to the world point under its current screen position plus the delta. For
    /// example, a detector at screen (400, 300) with delta (5, -2) ends up under (405, 298). The
    /// screen z is kept, so its depth does not change.
    /// </summary>
    private void DragMoveByDelta(Vector3 screenDelta)
    {
        Vector3 screenPos = Camera.main.WorldToScreenPoint(transform.position);
        screenPos.x += screenDelta.x;
        screenPos.y += screenDelta.y;
        transform.position = Camera.main.ScreenToWorldPoint(screenPos);
        // Runs on every move. It reparents under the current beach and places the detector just
        // before MapButton, so the map button draws above it.
        transform.SetParent(GameManagerTB.Instance.currentBeachParent.transform);
        transform.SetSiblingIndex(GameObject.Find("MapButton").transform.GetSiblingIndex() - 1);
    }

    /// <summary>
    /// Drag events act only in drag mode. In click-to-hold mode, Update is the only code that moves
    /// the detector.
    /// </summary>
    public void OnBeginDrag(PointerEventData eventData)
    {
        if (!IsLeftButton(eventData))
        {
            return;
        }

        if (IsClickToHoldEnabled())
        {
            return;
        }

        StartHolding();
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!IsLeftButton(eventData))
        {
            return;
        }

        if (IsClickToHoldEnabled())
        {
            return;
        }

        DragMoveByDelta(eventData.delta);
    }

    /// <summary>
    /// In click-to-hold mode, a press releases the detector if it is held; otherwise it plays the
    /// grab sound, starts the working loop and begins holding. In drag mode, a press only plays the
    /// sounds, and holding starts in OnBeginDrag.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        if (!IsLeftButton(eventData))
        {
            return;
        }

        if (IsClickToHoldEnabled())
        {
            _clickToHoldToggleConsumedThisFrame = true;

            if (isBeingHeld)
            {
                StopHoldingAndReturn();
                return;
            }

            GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("GrabRakeMetalDetector").GetComponent<AudioSource>());
            GameObject.Find("Audio").transform.Find("MetalDetectorWorkingLoop").GetComponent<AudioSource>().Play();
            StartHolding();
            return;
        }

        GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("GrabRakeMetalDetector").GetComponent<AudioSource>());
        GameObject.Find("Audio").transform.Find("MetalDetectorWorkingLoop").GetComponent<AudioSource>().Play();
    }

    /// <summary>
    /// In drag mode a release always returns the detector, so a click without a drag still plays
    /// the drop sound and runs the return tween.
    /// </summary>
    public void OnPointerUp(PointerEventData eventData)
    {
        if (!IsLeftButton(eventData))
        {
            return;
        }

        if (IsClickToHoldEnabled())
        {
            return;
        }

        StopHoldingAndReturn();
    }

    void OnTriggerEnter2D(Collider2D other)
    {

    }

    void OnTriggerStay2D(Collider2D other)
    {

    }

    void OnTriggerExit2D(Collider2D other)
    {

    }

    /// <summary>
    /// While any of the listed overlay panels exists, the whole Update is skipped, including the
    /// reset of the consumed-press flag at its end.
    /// </summary>
    void Update()
    {
        if (GameObject.Find("Map(Clone)") != null || GameObject.Find("TutorialMessage(Clone)") != null || GameObject.Find("FruitPanel(Clone)") != null || GameObject.Find("RockBreakingMinigame(Clone)") != null || GameObject.Find("CollectionLogPanelNEW(Clone)") != null)
        {
            return;
        }

        // In click-to-hold mode, a later click anywhere releases the detector. The flag check
        // keeps the click that started the hold from also ending it.
        if (IsClickToHoldEnabled() && isBeingHeld && Input.GetMouseButtonDown(0) && !_clickToHoldToggleConsumedThisFrame)
        {
            StopHoldingAndReturn();
        }

        // Placed after the release check, so a detector released this frame is not moved.
        if (IsClickToHoldEnabled() && isBeingHeld)
        {
            Vector3 currentMouseScreenPos = Input.mousePosition;
            Vector3 screenDelta = currentMouseScreenPos - _lastMouseScreenPos;
            _lastMouseScreenPos = currentMouseScreenPos;
            DragMoveByDelta(screenDelta);
        }

        // The tooltip trigger stays off while any item is in hand and is on otherwise.
        if (GameManagerTB.Instance.hasItemInHand == true)
        {
            tooltipRaycastTarget.GetComponent<LanleLor.TooltipDemo.ReactToPointer>().enabled = false;
        }
        else
        {
            tooltipRaycastTarget.GetComponent<LanleLor.TooltipDemo.ReactToPointer>().enabled = true;
        }

        _clickToHoldToggleConsumedThisFrame = false;
    }
}
