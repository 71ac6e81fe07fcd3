/*
 * Lets the player pick up a beach creature and drop it onto a target, either by dragging (the
 * default) or, with the saved "ClickToHoldToggle" setting on, by clicking once to pick up and
 * again to drop. Trigger callbacks set flags for the trash bin, treasure bag, rescue bag or tide
 * it is over, and OnPointerUp reads those flags to decide the outcome. Injured creatures are only
 * accepted by the rescue bag and healthy ones only by the tide, which pays gold; any other target
 * shows a warning and sends the creature back. GameManagerTB's hasItemInHand and itemInHand are
 * shared with other scripts, and StartHolding records the position that ReturnToOriginalPosition
 * goes back to.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TrashItem : MonoBehaviour, IDragHandler, IPointerUpHandler, IBeginDragHandler, IPointerDownHandler
{
    /// <summary>
    /// Set in Start and cleared once the item is committed to the rescue bag or the tide, so later
    /// presses, drags and click-to-hold moves do nothing during its shrink-out.
    /// </summary>
    public bool isDraggable;
    /// <summary>
    /// True from StartHolding until StopHolding. Update reads it to move the item in click-to-hold
    /// mode, and the Tide trigger reads it to tell a held item from a loose one.
    /// </summary>
    public bool isBeingHeld;
    /// <summary>
    /// The bin and bag flags are set on trigger enter only while this object is the item in hand,
    /// and all four are cleared on exit. OnPointerUp checks them in the order trash bin, treasure
    /// bag, rescue bag, tide, so the first true one decides.
    /// </summary>
    public bool isOnTrashBin;
    public bool isOnTreasureBag;
    public bool isOnRescueBag;
    public bool isOnTide; 
    
    /// <summary>
    /// Rolled once in Start; it decides which target accepts the item and which warning is shown.
    /// </summary>
    public bool isInjured;

    /// <summary>
    /// Set in Start. Holding scales to 1.1 times this, and a plain drop or a return scales back to
    /// it.
    /// </summary>
    Vector3 orgScale;
    /// <summary>
    /// True while the ReturnToOriginalPosition tween runs, and false again when it completes.
    /// </summary>
    public bool isReturningToOrgPos;

    /// <summary>
    /// First captured in Start and refreshed at each pickup; ReturnToOriginalPosition moves the
    /// item back here and reparents it.
    /// </summary>
    [SerializeField] Vector3 lastPos;
    [SerializeField] Transform lastParent; 
    
    /// <summary>
    /// Reset on every left press and set once holding starts. When it is still false at release,
    /// OnPointerUp only resets the animation and skips all target logic.
    /// </summary>
    bool didDragThisPress;

    /// <summary>
    /// Mouse position from the previous click-to-hold frame. It is seeded at pickup so the first
    /// delta is measured from where the item was grabbed.
    /// </summary>
    Vector3 _lastMouseScreenPos;
    /// <summary>
    /// Set only around internal calls to OnPointerUp. In click-to-hold mode, pointer-up events from
    /// the event system are ignored unless this is true.
    /// </summary>
    bool _allowPointerUpWhileClickToHold;
    /// <summary>
    /// Marks a press that OnPointerDown already used as a click-to-hold toggle, so Update's
    /// drop-on-any-click check leaves that press alone; Update clears it at the end of the frame.
    /// </summary>
    bool _clickToHoldToggleConsumedThisFrame;

    public GameObject alert;

    /// <summary>
    /// Read again on every call, so changing the setting takes effect right away. A missing Save
    /// instance means the default drag mode.
    /// </summary>
    bool IsClickToHoldEnabled()
    {
        return Save.instance != null && (Save.instance.PlayerPrefs.GetInt("ClickToHoldToggle", 0) == 1);
    }
    
    void Start()
    {
        // Captured before any scale tween runs, so it is the resting size.
        orgScale = transform.localScale;

        isDraggable = true;
        
        lastPos = transform.position;
        lastParent = transform.parent;

        // Injury can only be rolled once pollutants 2005, 2006, 2007 and 2008 are all cleaned, and
        // never in the demo.
        if (GameManagerTB.Instance.pollutantsCleaned.Contains(2005) && GameManagerTB.Instance.pollutantsCleaned.Contains(2006) && GameManagerTB.Instance.pollutantsCleaned.Contains(2007) && GameManagerTB.Instance.pollutantsCleaned.Contains(2008) && !DemoManager.instance.IsDemo())
        {
            // Random.Range with ints excludes the maximum, so values 0 to 99 are possible and 30
            // of them count as injured, a 30% chance.
            isInjured = Random.Range(0, 100) < 30;  

            if (isInjured)
            {
                alert.SetActive(true);

                // The tooltip is replaced by the localized injured text wrapped in a TextMeshPro
                // color tag.
                GetComponent<LanleLor.TooltipDemo.ReactToPointer>().TooltipMessage = "<color=#FAA0A0>" + GameManagerTB.Instance.localizedInjuredText + "</color>";
            }            
        }   
        
        // The collider is sized to 60% of the sprite texture's pixel size, so a 200×100 texture
        // gives a 120×60 box.
        GetComponent<BoxCollider2D>().size = new Vector2(GetComponent<Image>().sprite.texture.width * 0.6f, GetComponent<Image>().sprite.texture.height * 0.6f);
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (!IsLeftMouseEvent(eventData))
        {
            return;
        }
        
        // Only used for default beginDrag holding behavior.
        if (IsClickToHoldEnabled())
        {
            return;
        }

        // Marking the press as a drag is what lets OnPointerUp run the target logic on release.
        if (isDraggable)
        {
            didDragThisPress = true;
            StartHolding();
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!IsLeftMouseEvent(eventData))
        {
            return;
        }
        
        // Only used for default drag-moving behavior.
        if (IsClickToHoldEnabled())
        {
            return;
        }

        if (isDraggable)
        {
            // The item moves by the pointer's screen delta rather than snapping to the cursor. It
            // is then reparented under the beach parent, keeping its world position, and placed
            // before MapButton in sibling order so the button draws on top of it.
            DragMoveByDelta(eventData.delta);
            transform.SetParent(GameManagerTB.Instance.currentBeachParent.transform);
            transform.SetSiblingIndex(GameObject.Find("MapButton").transform.GetSiblingIndex() - 1);
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (!IsLeftMouseEvent(eventData))
        {
            return;
        }
        
        if (isDraggable)
        {
            // Each new press starts out as a plain click until holding begins.
            didDragThisPress = false;            

            // The grab sound, shadow fade and scale-up below run on every left press, including
            // the second click that drops an item in click-to-hold mode.
            GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("GrabSeaCreature").GetComponent<AudioSource>());
            
            if (GetComponent<Shadow>() != null)
            {
                var shadow = GetComponent<Shadow>();
                Color c = shadow.effectColor;
                // The shadow's alpha tweens from its current value to 0.3 over 0.25 s. Color is a
                // struct, so each step copies it, sets alpha and assigns it back.
                LeanTween.value(gameObject, c.a, 0.3f, 0.25f).setOnUpdate(alpha => {
                    Color col = shadow.effectColor;
                    col.a = alpha;
                    shadow.effectColor = col;
                });                                 
            }
                                    
            LeanTween.scale(gameObject, orgScale * 1.1f, 0.25f);

            // The animated overlay only exists when child 0 carries a SkeletonGraphic, and child 1
            // is then expected to carry one as well. Both are switched to the looping "crazy"
            // animation while held.
            if (transform.childCount != 0 && transform.GetChild(0).GetComponent<SkeletonGraphic>() != null)
            {
                transform.GetChild(0).gameObject.SetActive(true); 
                
                transform.GetChild(0).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "crazy", true);

                var overlay = transform.GetChild(0).GetComponent<SkeletonGraphic>();
                Color c = overlay.color;
                LeanTween.value(gameObject, c.a, 0.3f, 0.25f).setOnUpdate(alpha => {
                    Color col = overlay.color;
                    col.a = alpha;
                    overlay.color = col;
                });             
                
                transform.GetChild(1).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "crazy", true);                
            }

            if (IsClickToHoldEnabled())
            {
                // Flags this press so Update does not also handle it as a click to drop.
                _clickToHoldToggleConsumedThisFrame = true;

                // Toggle click-to-hold: click once to start holding, click again (still on the item) to release and reset.
                if (isBeingHeld)
                {
                    // Forcing the drag flag makes the release run the target logic even though the
                    // pointer never moved.
                    didDragThisPress = true;
                    // The flag brackets the call so OnPointerUp's click-to-hold guard lets it
                    // through, and is cleared right after so that real pointer-up events are still
                    // ignored.
                    _allowPointerUpWhileClickToHold = true;
                    OnPointerUp(eventData);
                    _allowPointerUpWhileClickToHold = false;
                    return;
                }

                didDragThisPress = true;
                StartHolding();
            }            
        }
    }

    /// <summary>
    /// Drops the held item when a click lands anywhere while click-to-hold is on. A synthetic
    /// left-button event is built so IsLeftMouseEvent passes, and nothing happens when there is no
    /// EventSystem to build it from.
    /// </summary>
    void DropHeldItemFromRegularClick()
    {
        if (EventSystem.current == null)
        {
            return;
        }

        didDragThisPress = true;
        _allowPointerUpWhileClickToHold = true;
        var synthUp = new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left };
        OnPointerUp(synthUp);
        _allowPointerUpWhileClickToHold = false;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (!IsLeftMouseEvent(eventData))
        {
            return;
        }
        
        // Only used when click-to-hold is active: ignore the original click's PointerUp.
        if (IsClickToHoldEnabled() && !_allowPointerUpWhileClickToHold)
        {
            return;
        }

        if (isDraggable)
        {
            // Releasing the hand comes first, so the warnings and returns below run with no item
            // in hand.
            StopHolding();

            if (GetComponent<Shadow>() != null)
            {
                var shadow = GetComponent<Shadow>();
                Color c = shadow.effectColor;
                LeanTween.value(gameObject, c.a, 0f, 0.25f).setOnUpdate(alpha => {
                    Color col = shadow.effectColor;
                    col.a = alpha;
                    shadow.effectColor = col;
                });                  
            }
            

            // Scale and parent are only reset when the item is over no target; the target branches
            // below handle their own outcome.
            if (!isOnTrashBin && !isOnTreasureBag && !isOnTide && !isOnRescueBag)
            {
                LeanTween.scale(gameObject, orgScale, 0.25f); 

                transform.SetParent(GameManagerTB.Instance.currentBeachParent.GetComponent<ScrollBeach>().scrollableParent.transform);                    
            }
            
            if (!PrepareReleaseAndShouldRunDropLogic())
            {
                ResetCrazyAnimationToIdle();
                return;
            }

            // The trash bin never accepts a creature. An injured one gets the medical-assistance
            // warning and a healthy one the throw-into-sea warning, and both go back to where they
            // were picked up.
            if (isOnTrashBin)
            {
                if (isInjured)
                {
                    GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("UINegative").GetComponent<AudioSource>());

                    GameManagerTB.Instance.DisplayWarningMessage(GameManagerTB.Instance.needsMedicalAssistanceMessagePrefab, GameManagerTB.Instance.currentBeachParent.GetComponent<BeachManager>().trashBin.transform, 2, .5f);

                    ReturnToOriginalPosition();
                    
                    return;
                }
                else
                {               
                    GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("UINegative").GetComponent<AudioSource>());

                    GameManagerTB.Instance.DisplayWarningMessage(GameManagerTB.Instance.throwIntoSeaMessagePrefab, GameManagerTB.Instance.currentBeachParent.GetComponent<BeachManager>().trashBin.transform, 2, .5f);

                    ReturnToOriginalPosition();
                    
                    return;
                }
            }  
            else if(isOnTreasureBag)
            {
                if (isInjured)
                {
                    GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("UINegative").GetComponent<AudioSource>());

                    GameManagerTB.Instance.DisplayWarningMessage(GameManagerTB.Instance.needsMedicalAssistanceMessagePrefab, GameManagerTB.Instance.currentBeachParent.GetComponent<BeachManager>().treasureBag.transform, 2, .5f);

                    ReturnToOriginalPosition();
                    
                    return;
                }
                else
                {
                    GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("UINegative").GetComponent<AudioSource>());

                    GameManagerTB.Instance.DisplayWarningMessage(GameManagerTB.Instance.throwIntoSeaMessagePrefab, GameManagerTB.Instance.currentBeachParent.GetComponent<BeachManager>().treasureBag.transform, 2, .5f);

                    ReturnToOriginalPosition();

                    return; 
                }                      
            }
            else if(isOnRescueBag)
            {
                // Only injured creatures are accepted. The rescue total rises and, once it reaches
                // 10, Achieve("ach42") is called on that rescue and on every later one.
                if (isInjured)
                {
                    GameManagerTB.Instance.totalNumOfAnimalsRescued++;
                    
                    GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("PutAnimalInRescueBag").GetComponent<AudioSource>());
                    
                    if (GameManagerTB.Instance.totalNumOfAnimalsRescued >= 10)
                    {
                        SteamAchievementManager.Instance.Achieve("ach42");
                    }                    

                    isDraggable = false;

                    // The item shrinks to zero over 0.5 s. Unity defers Destroy to the end of the
                    // frame, so the counter update after it in the callback still runs.
                    LeanTween.scale(gameObject, Vector3.zero, .5f).setEaseInBack().setOnComplete(() => {

                        Destroy(gameObject);  
                        
                        GameManagerTB.Instance.animalsRescuedToday++;
                    });

                    return;
                }
                else
                {
                    GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("UINegative").GetComponent<AudioSource>());

                    GameManagerTB.Instance.DisplayWarningMessage(GameManagerTB.Instance.throwIntoSeaMessagePrefab, GameManagerTB.Instance.currentBeachParent.GetComponent<BeachManager>().rescueBag.transform, 2, .5f);

                    ReturnToOriginalPosition();
                    
                    return;
                }
            }
            else if (isOnTide)
            {
                // An injured creature dropped in the tide is refused with a sound and sent back,
                // without a warning message.
                if (isInjured)
                {
                    GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("UINegative").GetComponent<AudioSource>());

                    ReturnToOriginalPosition();

                    return;
                }
                else
                {                 
                    GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("DropSeaCreatureIntoWater").GetComponent<AudioSource>());

                    GameObject splashInstance = Instantiate(GameManagerTB.Instance.splashPrefab, transform.position, Quaternion.identity);
                    splashInstance.transform.SetParent(GameManagerTB.Instance.currentBeachParent.GetComponent<ScrollBeach>().scrollableParent.transform);
                    splashInstance.transform.localScale = Vector3.one;
                    // The splash is destroyed one second after it spawns.
                    LeanTween.delayedCall(1, () => { Destroy(splashInstance); });

                    isDraggable = false;
                                    
                    // Heart level 7 or more for NPC 9006 pays 10 gold anywhere and overrides the
                    // area rate. Otherwise the beach parent's name prefix sets the reward: Beach
                    // 1, Island1 2, Island2 3, Island3 4. Any other name pays nothing.
                    if (GameManagerTB.Instance.npcHeartLevels[9006] >= 7)
                    {
                        GameManagerTB.Instance.DisplayInPlaceGoldChangeIndicator(10, transform, 1, true);
                        GameManagerTB.Instance.goldAmount += 10;
                        GameManagerTB.Instance.UpdateGoldAmountText();
                    }
                    else if (GameManagerTB.Instance.currentBeachParent.name.StartsWith("Beach"))
                    {
                        GameManagerTB.Instance.DisplayInPlaceGoldChangeIndicator(1, transform, 1, true);
                        GameManagerTB.Instance.goldAmount += 1;
                        GameManagerTB.Instance.UpdateGoldAmountText();
                    } 
                    else if (GameManagerTB.Instance.currentBeachParent.name.StartsWith("Island1"))
                    {
                        GameManagerTB.Instance.DisplayInPlaceGoldChangeIndicator(2, transform, 1, true);
                        GameManagerTB.Instance.goldAmount += 2;
                        GameManagerTB.Instance.UpdateGoldAmountText();
                    }
                    else if (GameManagerTB.Instance.currentBeachParent.name.StartsWith("Island2"))
                    {
                        GameManagerTB.Instance.DisplayInPlaceGoldChangeIndicator(3, transform, 1, true);
                        GameManagerTB.Instance.goldAmount += 3;
                        GameManagerTB.Instance.UpdateGoldAmountText();
                    }
                    else if (GameManagerTB.Instance.currentBeachParent.name.StartsWith("Island3"))
                    {
                        GameManagerTB.Instance.DisplayInPlaceGoldChangeIndicator(4, transform, 1, true);
                        GameManagerTB.Instance.goldAmount += 4;
                        GameManagerTB.Instance.UpdateGoldAmountText();
                    }         

                    LeanTween.scale(gameObject, Vector3.zero, .5f).setEaseInBack().setOnComplete(() => {

                        Destroy(gameObject);                
                    });
                }

                // Only a healthy creature reaches this line, since the injured branch returns. The
                // shrinking item stays under the scrolling content.
                transform.SetParent(GameManagerTB.Instance.currentBeachParent.GetComponent<ScrollBeach>().scrollableParent.transform);                    
            }
            else
            {
                // Dropped on open sand: the overlay calms down, and scale and parent were already
                // reset above.
                ResetCrazyAnimationToIdle();

                GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("DropSeaCreatureOnSand").GetComponent<AudioSource>());
            }                   
        }        
    }

    /// <summary>
    /// Claims the shared hand and records the pickup position and parent that a rejected drop
    /// returns to.
    /// </summary>
    void StartHolding()
    {
        isBeingHeld = true;
        GameManagerTB.Instance.hasItemInHand = true;
        GameManagerTB.Instance.itemInHand = gameObject;
        lastPos = transform.position;
        lastParent = transform.parent;
        _lastMouseScreenPos = Input.mousePosition;
    }

    void StopHolding()
    {
        // isBeingHeld is cleared even when the shared hand is left alone.
        isBeingHeld = false;
        // Another item picked up by this same click keeps the hand.
        if (GameManagerTB.Instance.itemInHand == gameObject)
        {
            GameManagerTB.Instance.hasItemInHand = false;
            GameManagerTB.Instance.itemInHand = null;
        }
    }

    /// <summary>
    /// Projects the item to screen space, adds the delta and projects back. The z from
    /// WorldToScreenPoint keeps the same camera depth, so an item at screen (400, 300) with delta
    /// (12, −5) ends up under screen point (412, 295).
    /// </summary>
    void DragMoveByDelta(Vector3 screenDelta)
    {
        Vector3 screen = Camera.main.WorldToScreenPoint(transform.position);
        screen.x += screenDelta.x;
        screen.y += screenDelta.y;
        transform.position = Camera.main.ScreenToWorldPoint(screen);
    }    

    /// <summary>
    /// Reverses the overlay changes made on press: both skeletons go to the looping "idle"
    /// animation, and child 0 fades to alpha 0 over 0.25 s and is then deactivated. It does nothing
    /// when there is no Spine child.
    /// </summary>
    void ResetCrazyAnimationToIdle()
    {
        if (transform.childCount == 0 || transform.GetChild(0).GetComponent<SkeletonGraphic>() == null)
        {
            return;
        }

        transform.GetChild(0).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "idle", true);
        
        var overlay = transform.GetChild(0).GetComponent<SkeletonGraphic>();
        Color c = overlay.color;
        LeanTween.value(gameObject, c.a, 0f, 0.25f).setOnUpdate(alpha => {
            Color col = overlay.color;
            col.a = alpha;
            overlay.color = col;
        }).setOnComplete(() => transform.GetChild(0).gameObject.SetActive(false));
           
        transform.GetChild(1).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "idle", true);               
    }

    /// <summary>
    /// Returns whether this press started holding; a click that never picked the item up skips the
    /// drop outcomes.
    /// </summary>
    bool PrepareReleaseAndShouldRunDropLogic()
    {
        if (!didDragThisPress)
        {
            return false;
        }

        return true;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // The bin and bags only react to the item currently in hand, so other items passing over
        // them change nothing. Each grows from 0.4 to 0.42 scale as a hover cue, and the bin's
        // child 0 lid slides to (−150, 80).
        if (other.CompareTag("TrashBin") && GameManagerTB.Instance.itemInHand == gameObject)
        {
            isOnTrashBin = true;

            LeanTween.scale(other.gameObject, Vector3.one * .42f, 0.125f);

            GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("TrashCanLidSlide").GetComponent<AudioSource>());

            LeanTween.moveLocal(other.transform.GetChild(0).gameObject, new Vector2(-150, 80), 0.125f);
        }
        if (other.CompareTag("TreasureBag") && GameManagerTB.Instance.itemInHand == gameObject)
        {
            isOnTreasureBag = true;

            LeanTween.scale(other.gameObject, Vector3.one * .42f, 0.125f);
        }
        if (other.CompareTag("RescueBag") && GameManagerTB.Instance.itemInHand == gameObject)
        {
            isOnRescueBag = true;

            LeanTween.scale(other.gameObject, Vector3.one * .42f, 0.125f);
        }
        // Any item, held or not, sets the tide flag. An item that enters the tide while not held
        // is released right away and pays a flat 1 gold, whatever the area or heart level.
        if (other.CompareTag("Tide"))
        {
            isOnTide = true;

            if (!isBeingHeld)
            {
                GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("DropSeaCreatureIntoWater").GetComponent<AudioSource>());
            
                isDraggable = false;  

                GameManagerTB.Instance.DisplayInPlaceGoldChangeIndicator(1, transform, 1, true);
                GameManagerTB.Instance.goldAmount += 1;
                GameManagerTB.Instance.UpdateGoldAmountText();

                LeanTween.scale(gameObject, Vector3.zero, .5f).setEaseInBack().setOnComplete(() => {

                    Destroy(gameObject);                
                });  

                transform.SetParent(GameManagerTB.Instance.currentBeachParent.GetComponent<ScrollBeach>().scrollableParent.transform);          
            }
            
               
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        // Exit clears the flags for every item, not only the one in hand, and shrinks the target
        // back to 0.4.
        if (other.CompareTag("TrashBin"))
        {
            isOnTrashBin = false;

            LeanTween.scale(other.gameObject, Vector3.one * .4f, 0.125f);

            LeanTween.moveLocal(other.transform.GetChild(0).gameObject, Vector2.zero, 0.125f).setOnComplete(() =>
            {
                // When the lid has closed, the closing sound plays only while the item has a
                // parent whose name does not start with "ScrollableParent".
                if (transform.parent != null && !transform.parent.name.StartsWith("ScrollableParent"))
                {
                    GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("TrashCanLidClosed").GetComponent<AudioSource>());
                }
            });
        }
        if (other.CompareTag("TreasureBag"))
        {
            isOnTreasureBag = false;

            LeanTween.scale(other.gameObject, Vector3.one * .4f, 0.125f);
        }
        if (other.CompareTag("RescueBag"))
        {
            isOnRescueBag = false;

            LeanTween.scale(other.gameObject, Vector3.one * .4f, 0.125f);
        }
        if (other.CompareTag("Tide"))
        {
            isOnTide = false;
        }
    }
    
    bool IsLeftMouseEvent(PointerEventData eventData)
    {
        // A null event or any button other than the left one is rejected; every pointer handler
        // checks this first.
        return eventData != null && eventData.button == PointerEventData.InputButton.Left;
    }

    /// <summary>
    /// Scale and world position tween back over 0.25 s. Only then is the item reparented to
    /// lastParent, keeping its world position, and its animation set back to idle.
    /// </summary>
    public void ReturnToOriginalPosition()
    {
        isReturningToOrgPos = true;  

        LeanTween.scale(gameObject, orgScale, 0.25f);

        LeanTween.move(gameObject, lastPos, 0.25f).setOnComplete(() => { 
            
            isReturningToOrgPos = false;
            transform.SetParent(lastParent);
            ResetCrazyAnimationToIdle();  

        });
    }

    void Update()
    {
        // While one of these overlays is open, the whole update is skipped, including
        // click-to-hold following, so a held item stays still.
        if (GameObject.Find("Map(Clone)") != null || GameObject.Find("TutorialMessage(Clone)") != null || GameObject.Find("FruitPanel(Clone)") != null || GameObject.Find("RockBreakingMinigame(Clone)") != null)  
        {
            return;
        }
        
        // While any item is held, tooltips are turned off on every item.
        if (GameManagerTB.Instance.hasItemInHand)
        {
            GetComponent<LanleLor.TooltipDemo.ReactToPointer>().enabled = false;
        }
        else
        {
            GetComponent<LanleLor.TooltipDemo.ReactToPointer>().enabled = true;
        }

        // In click-to-hold mode, a left click anywhere drops the held item, unless OnPointerDown
        // already used this click as a toggle.
        if (IsClickToHoldEnabled() && isBeingHeld && isDraggable && Input.GetMouseButtonDown(0) && !_clickToHoldToggleConsumedThisFrame)
        {
            DropHeldItemFromRegularClick();
        }
        
        // click-to-hold: follow mouse by delta so we don't jump under the cursor
        if (IsClickToHoldEnabled() && isBeingHeld && isDraggable)
        {
            Vector3 mouseScreen = Input.mousePosition;
            // The delta is taken from last frame's mouse position, so moving the mouse from (500,
            // 200) to (510, 190) moves the item by (10, −10) in screen space.
            Vector3 delta = mouseScreen - _lastMouseScreenPos;
            _lastMouseScreenPos = mouseScreen;
            DragMoveByDelta(delta);
            transform.SetParent(GameManagerTB.Instance.currentBeachParent.transform);
            transform.SetSiblingIndex(GameObject.Find("MapButton").transform.GetSiblingIndex() - 1);
        }

        // Cleared at the end of each frame that gets past the overlay check, so the toggle guard
        // lasts at most one frame.
        _clickToHoldToggleConsumedThisFrame = false;
    }
     
}
