/*
 * Lets the player pick up a shovel, carry it over the beach and dig at revealed dig spots, then
 * sends it back to its slot. The saved ClickToHoldToggle setting picks the input mode: by default
 * a left-button drag carries it and releasing drops it, while with the toggle on one click picks
 * it up, Update makes it follow the mouse, and the next click drops it. Touching a revealed
 * DigSpot while carried starts digging and a looping dig animation whose Spine events play random
 * dig sounds; leaving the spot stops both.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Spine;
using Spine.Unity;

public class Shovel : MonoBehaviour, IDragHandler, IPointerUpHandler, IBeginDragHandler, IPointerDownHandler
{
    public Vector3 originalPos;
    /// <summary>
    /// Set during the 0.25 s return flight; OnTriggerEnter2D checks it so a shovel passing over dig
    /// spots on its way back does not start digging.
    /// </summary>
    private bool isReturningToOrgPos;

    private static bool IsLeftButton(PointerEventData eventData)
    {
        return eventData != null && eventData.button == PointerEventData.InputButton.Left;
    }

    private bool IsClickToHoldEnabled()
    {
        // Read on every call rather than cached, so a changed setting applies from the next event;
        // with no Save instance the drag mode is used.
        return Save.instance != null && Save.instance.PlayerPrefs.GetInt("ClickToHoldToggle", 0) == 1;
    }

    private void StartHolding()
    {
        isBeingHeld = true;
        GameManagerTB.Instance.hasItemInHand = true;
        GameManagerTB.Instance.itemInHand = gameObject;

        // Seeds the tracked mouse position so the first click-to-hold frame moves the shovel by
        // the mouse's change since pickup, not from an old position.
        _lastMouseScreenPos = Input.mousePosition;

        LeanTween.rotateZ(gameObject, 125, 0.25f);
    }

    public void StopHoldingAndReturn()
    {
        isBeingHeld = false;
        GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("DropShovel").GetComponent<AudioSource>());

        isReturningToOrgPos = true; //Set in place so ontriggerexits don't do anything
        Transform shovelSlot = GameObject.Find("ShovelSlot").transform;

        LeanTween.rotateZ(gameObject, 180, 0.25f);
        LeanTween.move(gameObject, shovelSlot.position, 0.25f).setOnComplete(() =>
        {
            // Parenting to the slot only on arrival keeps the shovel under the beach parent, at
            // its carried sibling place, for the whole flight.
            transform.SetParent(shovelSlot); //Reset parent and undo z rotation degree change
            isReturningToOrgPos = false;
        });

        GameManagerTB.Instance.hasItemInHand = false;
        GameManagerTB.Instance.itemInHand = null;
    }

    private void DragMoveByDelta(Vector3 screenDelta)
    {
        // Works in screen space: the world position is projected, shifted by the pointer's pixel
        // delta and projected back, keeping its screen depth so the shovel stays the same distance
        // from the camera.
        Vector3 newPos = Camera.main.WorldToScreenPoint(transform.position);
        newPos.x += screenDelta.x;
        newPos.y += screenDelta.y;
        transform.position = Camera.main.ScreenToWorldPoint(newPos);

        transform.SetParent(GameManagerTB.Instance.currentBeachParent.transform);

        if (isDigging == true)
        {
            // While digging, the shovel is placed one sibling before the rake; otherwise one
            // before the MapButton, so the map button is drawn over it.
            transform.SetSiblingIndex(rake.GetSiblingIndex() - 1);
        }
        else
        {
            transform.SetSiblingIndex(GameObject.Find("MapButton").transform.GetSiblingIndex() - 1);
        }
    }

    public bool isBeingHeld;
    public AudioSource[] shovelAudios;
    public AudioSource[] shovelStabAudios;
    public SkeletonGraphic shovelSkeletonGraphic;
    public bool isDigging;
    public Transform rake; //Used to check the value of the rake, so we know what to set this shovel to in terms of position in the beach. Could refer to anywhere in a beach that's below the shovel layer.
    private Vector3 _lastMouseScreenPos;
    /// <summary>
    /// Set when OnPointerDown uses a click-to-hold press as a toggle and cleared at the end of
    /// Update, so Update does not also treat that press as a drop click.
    /// </summary>
    private bool _clickToHoldToggleConsumedThisFrame;

    [Header("Input")]
    [SerializeField]
    private Vector2 clickAreaPadding = new Vector2(80, 80);

    private void Start()
    {
        originalPos = transform.position;
        shovelSkeletonGraphic.AnimationState.Event += OnShovelAnimationEvent;

        EnsureClickArea();
    }

    private void EnsureClickArea()
    {
        // Only shovels with a RectTransform get the hit area, and an existing ClickArea child
        // means nothing is added.
        if (GetComponent<RectTransform>() == null)
        {
            return;
        }

        if (transform.Find("ClickArea") != null)
        {
            return;
        }

        GameObject hitbox = new GameObject("ClickArea", typeof(RectTransform), typeof(Image));
        hitbox.transform.SetParent(transform, false);
        // As first sibling it draws behind the shovel's other children; with alpha 0 it is
        // invisible but, as a raycast target, still catches clicks near the shovel.
        hitbox.transform.SetAsFirstSibling();

        RectTransform hitboxRect = hitbox.transform as RectTransform;
        hitboxRect.anchorMin = Vector2.zero;
        hitboxRect.anchorMax = Vector2.one;
        hitboxRect.anchoredPosition = Vector2.zero;
        hitboxRect.sizeDelta = clickAreaPadding;

        Image image = hitbox.GetComponent<Image>();
        image.color = new Color(1f, 1f, 1f, 0f);
        image.raycastTarget = true;
    }

    private void OnDestroy()
    {
        if (shovelSkeletonGraphic != null)
        {
            shovelSkeletonGraphic.AnimationState.Event -= OnShovelAnimationEvent;
        }
    }

    private void OnShovelAnimationEvent(TrackEntry trackEntry, Spine.Event e)
    {
        if (trackEntry == null || trackEntry.Animation == null)
        {
            return;
        }

        // Only events from the looping dig animation play sounds; events from idle or other
        // animations are ignored.
        if (trackEntry.Animation.Name != "active2")
        {
            return;
        }

        if (shovelAudios == null || shovelAudios.Length == 0)
        {
            return;
        }

        int randomIndex = Random.Range(0, shovelAudios.Length);
        AudioSource audioSource = shovelAudios[randomIndex];
        if (audioSource != null)
        {
            GameAudioManager.instance.Play(audioSource);
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (!IsLeftButton(eventData))
        {
            return;
        }

        // In click-to-hold mode drags do nothing; pickup and movement come from OnPointerDown and
        // Update instead.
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

            GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("GrabShovel").GetComponent<AudioSource>());

            if (GameObject.Find("ArrowSpawnPointShovel").transform.childCount > 0)
            {
                GameObject.Find("ArrowSpawnPointShovel").transform.GetChild(0).GetComponent<FadeAndDestroyObject>().FadeAndDestroy();
            }

            StartHolding();
            return;
        }

        // In drag mode a press only plays the grab sound and clears the arrow; holding begins in
        // OnBeginDrag.
        GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("GrabShovel").GetComponent<AudioSource>());

        if (GameObject.Find("ArrowSpawnPointShovel").transform.childCount > 0)
        {
            GameObject.Find("ArrowSpawnPointShovel").transform.GetChild(0).GetComponent<FadeAndDestroyObject>().FadeAndDestroy();
        }
    }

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

    void OnTriggerEnter2D (Collider2D other)
    {
        if (other.gameObject.tag == "DigSpot")
        {
            if (isReturningToOrgPos == false)
            {
                if (other.GetComponent<DigSpot>().isRevealed == true)
                {
                    GameAudioManager.instance.Play(shovelStabAudios[Random.Range(0, shovelStabAudios.Length)]);

                    // Fruit effects change a spot's required hold time once: 0.6 turns 5 s into 3
                    // s, and 1.3 turns 5 s into 6.5 s. The speed-up is checked first, so with both
                    // fruit flags set only it applies, and the per-spot flag stops later touches
                    // from compounding.
                    if (GameManagerTB.Instance.isDiggingSpeedIncreasedByFruit == true && other.gameObject.GetComponent<DigSpot>().isHoldTimeRequiredModified == false)
                    {
                        other.gameObject.GetComponent<DigSpot>().isHoldTimeRequiredModified = true;
                        other.gameObject.GetComponent<DigSpot>().holdTimeRequired *= 0.6f;
                    }
                    else if (GameManagerTB.Instance.isDiggingSpeedSlowedByFruit == true && other.gameObject.GetComponent<DigSpot>().isHoldTimeRequiredModified == false)
                    {
                        other.gameObject.GetComponent<DigSpot>().isHoldTimeRequiredModified = true;
                        other.gameObject.GetComponent<DigSpot>().holdTimeRequired *= 1.3f;
                    }

                    other.gameObject.GetComponent<DigSpot>().StartDigging();
                    isDigging = true;

                    // Set the new animation
                    shovelSkeletonGraphic.AnimationState.SetAnimation(0, "active2", true);

                }
            }

        }
    }
    void OnTriggerStay2D (Collider2D other)
    {

    }
    void OnTriggerExit2D (Collider2D other)
    {
        if (other.gameObject.tag == "DigSpot")
            {
            // Unlike entry, exit does not check isReturningToOrgPos, so leaving a revealed spot
            // stops digging and resets the animation even during the return flight.
            if (other.GetComponent<DigSpot>().isRevealed == true)
            {
                other.gameObject.GetComponent<DigSpot>().StopDigging();
                isDigging = false;

                // Set the new animation
                shovelSkeletonGraphic.AnimationState.SetAnimation(0, "idle", false);
            }
        }
    }

    void Update()
    {
        // While any of these overlay panels exists Update does nothing, so click-to-hold input is
        // neither dropped nor followed.
        if (GameObject.Find("Map(Clone)") != null || GameObject.Find("TutorialMessage(Clone)") != null || GameObject.Find("FruitPanel(Clone)") != null || GameObject.Find("RockBreakingMinigame(Clone)") != null || GameObject.Find("CollectionLogPanelNEW(Clone)") != null)
        {
            return;
        }

        // This is the drop path for presses that never reach OnPointerDown, such as clicks away
        // from the shovel.
        if (IsClickToHoldEnabled() && isBeingHeld && Input.GetMouseButtonDown(0) && !_clickToHoldToggleConsumedThisFrame)
        {
            StopHoldingAndReturn();
        }

        if (IsClickToHoldEnabled() && isBeingHeld)
        {
            // Follows the mouse frame by frame; a move from (100, 200) to (130, 190) shifts the
            // shovel 30 right and 10 down on screen.
            Vector3 current = Input.mousePosition;
            Vector3 delta = current - _lastMouseScreenPos;
            _lastMouseScreenPos = current;
            DragMoveByDelta(delta);
        }

        if (GameManagerTB.Instance.hasItemInHand == true)
        {
            GetComponent<LanleLor.TooltipDemo.ReactToPointer>().enabled = false;
        }
        else
        {
            GetComponent<LanleLor.TooltipDemo.ReactToPointer>().enabled = true;
        }

        _clickToHoldToggleConsumedThisFrame = false;
    }
}
