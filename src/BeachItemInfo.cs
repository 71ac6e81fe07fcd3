/*
 * Runs one draggable item in the item UI. The item follows the pointer, tracks which drop targets
 * its 2D trigger collider overlaps, and on release acts on the first target that matches.
 * FillItemInfo copies data from the assigned BeachItem, builds the localized tooltip, and sizes
 * the image and colliders. The pointer handlers move the item; in click-to-hold mode, Update
 * follows the mouse instead. OnTriggerEnter2D and OnTriggerExit2D keep the isOn flags and the
 * overlap sets. OnPointerUp then either commits the item to a target or calls
 * ReturnToOriginalPosition, which goes back to the position and parent saved by StartHolding.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Spine.Unity;

public class BeachItemInfo : MonoBehaviour, IDragHandler, IPointerUpHandler, IBeginDragHandler, IPointerDownHandler
{
    /// <summary>
    /// Overlap sets for targets that can overlap the item at the same time. Each trigger enter adds
    /// to its set and each exit removes from it. The matching isOn flag stays true while the set is
    /// non-empty, so leaving one of two overlapped targets keeps the other active.
    /// </summary>
    private HashSet<GameObject> overlappingRestorationTools = new HashSet<GameObject>();
    private HashSet<Transform> overlappingDryingSlots = new HashSet<Transform>();
    private HashSet<GameObject> overlappingRecyclingBins = new HashSet<GameObject>();
    private HashSet<Transform> overlappingCustomers = new HashSet<Transform>();
    /// <summary>
    /// A static cache shared by every instance. It is recomputed only when the number of items
    /// differs from the count stored next to it.
    /// </summary>
    private static double? _cachedMedianBeachItemPrice;
    private static int _cachedMedianBeachItemPriceCount;
    /// <summary>
    /// Holds the local scale each recycling bin had the first time this item touched it. Highlights
    /// scale this base by 1.03 and later restore it, so repeated enter and exit events never
    /// compound the scale.
    /// </summary>
    private Dictionary<GameObject, Vector3> recyclingBinOriginalScales = new Dictionary<GameObject, Vector3>();
    /// <summary>
    /// The source data asset. It must be assigned before Start, because FillItemInfo reads it right
    /// away and its fields drive the drying, restoration and recycling checks.
    /// </summary>
    public BeachItem item;
    /// <summary>
    /// Set to true on the copy created in the junk store when an item is dropped on the workshop
    /// trash bin.
    /// </summary>
    public bool sentFromWorkshop;
    public int id;
    public string itemName;
    public string localizedName;
    /// <summary>
    /// In the "Store" scene FillItemInfo leaves this unchanged, so a price assigned before Start is
    /// kept there. In other scenes it is overwritten with item.Price.
    /// </summary>
    public int price;
    public string category;
    public Image itemImage;
    public bool isOnRestorationTool;
    public GameObject currentRestorationTool;

    public bool isDraggable;
    public bool isBeingHeld;
    public bool isOnTrashBin;
    public bool isOnTrashBinWorkshop;
    public bool isOnTreasureBag;
    public bool isOnTransferBox;
    public bool isOnDryingSpot;
    public bool isOnRestorationSpot;
    public bool isOnSandingMachineTarget;
    public bool isOnGemSlot;
    public bool isOnSandingMinigameItemSpawnPoint;
    public bool isBuried;
    public bool isOnTide;
    public bool isOnDisplayDisc;
    public Transform currentDisplayDisc;

    public Transform rustLayer;
    public Transform sandLayer;

    public Transform currentDryingSpot;
    /// <summary>
    /// Starts as item.DryingTime. UpdateTooltip treats any value above zero as wet and sets isDried
    /// to match.
    /// </summary>
    public int daysLeftToDry;
    /// <summary>
    /// Whether the item is metal or not.
    /// </summary>
    public bool isMetalItem;
    public bool isPolishableItem;
    public bool isJewelableItem;
    public bool isSewableItem;
    public bool isBatteryItem;
    public bool isInflatableItem;
    public bool isGlassRepairItem;
    public bool isPearlItem;
    public bool isDried;
    public bool isSandCleaned;
    public bool isRustSprayed;
    public bool isRustCleaned;
    public bool isPolishable;
    public bool isPolished;
    public bool isSewed;
    public bool isBatteryReplaced;
    public bool isInflated;
    public bool isGlassRepaired;
    public bool isPearlOut;
    public bool isJewelled;
    public bool isFullyRestored;
    public bool isReturningToOrgPos;
    /// <summary>
    /// The return point for ReturnToOriginalPosition. It is captured at Start and again each time
    /// StartHolding runs, before any reparenting during the drag.
    /// </summary>
    [SerializeField] private Vector3 lastPos;
    [SerializeField] private Transform lastParent;
    public bool isAsked;
    public bool isOnCustomer;
    public bool isOnRecyclingBin;
    public bool isSorted;
    public GameObject currentBin;
    public Transform currentCustomer;
    public bool isOnCounter;
    /// <summary>
    /// The scale at Start. Pressing tweens the item to 1.1 times this value, and releasing or
    /// returning tweens it back.
    /// </summary>
    private Vector3 orgScale;
    /// <summary>
    /// Reset to false on each press. It is set to true when a drag begins or when click-to-hold
    /// picks the item up or drops it. PrepareReleaseAndShouldRunDropLogic skips all drop logic
    /// while it is false, so a plain click with no drag never commits the item anywhere.
    /// </summary>
    private bool didDragThisPress;

    /// <summary>
    /// Reads the saved toggle on every call. A value of 1 means click to pick up and click again to
    /// drop; any other value, including the default 0, means press and drag. Returns false when
    /// there is no Save instance.
    /// </summary>
    private bool IsClickToHoldEnabled()
    {
        return Save.instance != null && Save.instance.PlayerPrefs.GetInt("ClickToHoldToggle", 0) == 1;
    }


    /// <summary>
    /// Captures the scale, position and parent before FillItemInfo runs.
    /// </summary>
    private void Start()
    {
        orgScale = transform.localScale;
        lastPos = transform.position;
        lastParent = transform.parent;
        FillItemInfo();
    }
    /// <summary>
    /// Fills the public fields from the item asset and sets up the tooltip, icons, sizes and a
    /// random tilt. It reads transform.parent and transform.parent.parent, so the item must sit at
    /// least two levels deep in the hierarchy when this is called.
    /// </summary>
    public void FillItemInfo()
    {
        id = item.ItemId;
        itemName = item.Name;
        if (GameManagerTB.Instance.currentScene.name != "Store")
        {
            price = item.Price;
        }
        // Uses reflection to read the BeachItem field named "Name" plus the current language
        // suffix. That field must exist and hold a string, or GetField returns null and the call
        // throws. The text "/z" becomes a comma, and full-width punctuation becomes ASCII.
        localizedName = ((string)item.GetType().GetField("Name" + LocalizationSuffixManager.Instance.AddSuffixForLocalization(GameManagerTB.Instance.currentLanguageIndex)).GetValue(item))
            .Replace("/z", ",")
            .Replace("：", ":")
            .Replace("！", "! ")   // Full-width exclamation mark (Chinese)
            .Replace("？", "?")   // Full-width question mark (Chinese)
            .Replace("（", "(")   // Full-width left parenthesis
            .Replace("）", ")")   // Full-width right parenthesis
            .Replace("；", ";");
        // The tooltip gets the plain name first. The treasure-bag branch below replaces it with
        // colored markup.
        GetComponent<LanleLor.TooltipDemo.ReactToPointer>().TooltipMessage = localizedName;
        if (GameManagerTB.Instance.currentScene.name == "Beach(Scrollable)" || GameManagerTB.Instance.currentScene.name.StartsWith("Island") ||
            GameManagerTB.Instance.currentScene.name != "JunkStore" | GameManagerTB.Instance.currentScene.name != "Store")
        {
            GetComponent<LanleLor.TooltipDemo.ReactToPointer>().enabled = true;
        }
        category = item.Category;

        daysLeftToDry = item.DryingTime;
        isMetalItem = item.Metal;
        isPolishableItem = item.Polishable;
        isPolishable = item.Polishable;
        isJewelableItem = item.Jewelable;
        isSewableItem = item.Sewable;
        isBatteryItem = item.Battery;
        isInflatableItem = item.Inflatable;
        isGlassRepairItem = item.GlassRepair;
        isPearlItem = item.Pearl;
        // This is the only place in FillItemInfo that marks an item dry. An item under a drying
        // slot, or one with a nonzero drying time, stays undried until UpdateTooltip sees
        // daysLeftToDry reach zero.
        if (!transform.parent.name.StartsWith("DryingSlot") && item.DryingTime == 0)
        {
            isDried = true;
        }
        // The item sits in a slot whose parent is the treasure bag. Its tooltip then gets a second
        // line saying wet or dry, and the WetIcon child is shown only while drying days remain.
        // WetIcon must exist, or Find returns null and the call throws.
        if (transform.parent.parent.name == "TreasureBag")
        {
            if (daysLeftToDry > 0)
            {
                GetComponent<LanleLor.TooltipDemo.ReactToPointer>().TooltipMessage = "<color=white>" + localizedName + "</color><br><color=#99c0e3>" + GameManagerTB.Instance.localizedWetText + "</color><br>";
                transform.Find("WetIcon").gameObject.SetActive(true);
            }
            else
            {
                GetComponent<LanleLor.TooltipDemo.ReactToPointer>().TooltipMessage = "<color=white>" + localizedName + "</color><br><color=#E1D798>" + GameManagerTB.Instance.localizedDryText + "</color><br>";
                transform.Find("WetIcon").gameObject.SetActive(false);
            }
            
        }
        itemImage.sprite = item.Image;

        // The rect and all three box colliders take the full texture's pixel size. For example, a
        // 128x96 texture gives a 128x96 rect and 128x96 boxes for the item, the rust layer and the
        // sand layer.
        GetComponent<RectTransform>().sizeDelta = new Vector2(itemImage.sprite.texture.width, itemImage.sprite.texture.height);

        if (isMetalItem)
        {
            rustLayer.gameObject.SetActive(true);
        }

        GetComponent<BoxCollider2D>().size = new Vector2(itemImage.sprite.texture.width, itemImage.sprite.texture.height);
        rustLayer.GetComponent<BoxCollider2D>().size = new Vector2(itemImage.sprite.texture.width, itemImage.sprite.texture.height);
        sandLayer.GetComponent<BoxCollider2D>().size = new Vector2(itemImage.sprite.texture.width, itemImage.sprite.texture.height);


        // The integer overload of Random.Range excludes its maximum, so the tilt is a whole number
        // of degrees from -30 to 29. The drop branches for slots, the gem slot and display discs
        // tween it back to 0.
        transform.rotation = Quaternion.Euler(0, 0, Random.Range(-30, 30));

        // A buried item stops receiving UI raycasts, so its pointer handlers don't fire. Each drag
        // handler also checks isBuried.
        if (isBuried)
        {
            GetComponent<Image>().raycastTarget = false;
        }

    }

    /// <summary>
    /// Returns the median of all item prices. For prices 10, 40, 20 it sorts to 10, 20, 40, and mid
    /// = 1 gives 20. For 10, 20, 40, 50, mid = 2 gives (20 + 40) / 2.0 = 30. A missing or empty
    /// list returns 0 and leaves the cache untouched.
    /// </summary>
    public double GetMedianBeachItemPriceCached()
    {
        List<BeachItem> items = GameManagerTB.Instance?.beachItems?.items;
        if (items == null || items.Count == 0)
        {
            return 0;
        }

        if (_cachedMedianBeachItemPrice.HasValue && _cachedMedianBeachItemPriceCount == items.Count)
        {
            return _cachedMedianBeachItemPrice.Value;
        }

        // Sorts a copy of the prices in ascending order; the shared item list itself is not
        // reordered.
        int[] sorted = items.Select(x => x.Price).OrderBy(x => x).ToArray();
        int mid = sorted.Length / 2;
        double median = sorted.Length % 2 == 1
            ? sorted[mid]
            : (sorted[mid - 1] + sorted[mid]) / 2.0;

        _cachedMedianBeachItemPrice = median;
        _cachedMedianBeachItemPriceCount = items.Count;
        return median;
    }

    /// <summary>
    /// Starts a press-and-drag for the left button only. In click-to-hold mode it does nothing,
    /// because OnPointerDown already picked the item up. It sets didDragThisPress so the release
    /// runs drop logic, and empties the drying-slot overlap set, which later trigger enters during
    /// the drag refill.
    /// </summary>
    public void OnBeginDrag(PointerEventData eventData)
    {
        if (!IsLeftMouseEvent(eventData))
        {
            return;
        }

        if (IsClickToHoldEnabled())
        {
            return;
        }

        if (isDraggable && !isBuried)
        {
            didDragThisPress = true;
            StartHolding();
            overlappingDryingSlots.Clear();
        }
    }

    /// <summary>
    /// Moves the item by the pointer delta, then reparents it to the current scene's root. During a
    /// Home minigame it goes under the minigame object instead, so it draws above the slots and
    /// containers it came from.
    /// </summary>
    public void OnDrag(PointerEventData eventData)
    {
        if (!IsLeftMouseEvent(eventData))
        {
            return;
        }

        if (IsClickToHoldEnabled())
        {
            return;
        }

        if (isDraggable && !isBuried)
        {
            // eventData.delta is in screen pixels; DragMoveByDelta converts it to world space.
            DragMoveByDelta(eventData.delta);

            if (GameManagerTB.Instance.currentScene.name.StartsWith("Beach") || GameManagerTB.Instance.currentScene.name.StartsWith("Island"))
            {
                transform.SetParent(GameManagerTB.Instance.currentBeachParent.transform);
            }
            else if (GameManagerTB.Instance.currentScene.name == "Home")
            {
                if (GameManagerTB.Instance.isMinigameInProgress)
                {
                    transform.SetParent(GameManagerTB.Instance.currentMinigame.transform);
                }
                else
                {
                    transform.SetParent(GameObject.Find("Home").transform);
                }
            }
            else if (GameManagerTB.Instance.currentScene.name == "Store")
            {
                transform.SetParent(GameObject.Find("Store").transform);
            }
            else if (GameManagerTB.Instance.currentScene.name == "JunkStore")
            {
                transform.SetParent(GameObject.Find("JunkStore").transform);
            }

            if (!GameManagerTB.Instance.isMinigameInProgress)
            {
                // Placing the item one sibling before MapButton draws it above every earlier
                // sibling but below the map button. An object named MapButton must exist in the
                // scene. This step is skipped during minigames, where the item's parent is the
                // minigame object.
                transform.SetSiblingIndex(GameObject.Find("MapButton").transform.GetSiblingIndex()-1);
            }
        }
    }

    /// <summary>
    /// On a left press of a draggable, unburied item, plays the grab sound, fades the shadow alpha
    /// to 0.3 and scales the item to 1.1 times its base over 0.25 seconds. In click-to-hold mode
    /// the same press either picks the item up or, if it is already held, drops it by running
    /// OnPointerUp with the allow flag set.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        if (!IsLeftMouseEvent(eventData))
        {
            return;
        }

        if (isDraggable && !isBuried)
        {
            didDragThisPress = false;
            GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("GrabObject").GetComponent<AudioSource>());
            Shadow shadow = GetComponent<Shadow>();
            Color color = shadow.effectColor;
            LeanTween.value(gameObject, color.a, 0.3f, 0.25f).setOnUpdate((float alpha) =>
            {
                Color newColor = shadow.effectColor;
                newColor.a = alpha;
                shadow.effectColor = newColor;
            });
            LeanTween.scale(gameObject, orgScale * 1.1f, 0.25f);

            if (IsClickToHoldEnabled())
            {
                // Marks this mouse press as handled, so Update's drop-on-any-click check skips it
                // until the flag is reset at the end of Update.
                _clickToHoldToggleConsumedThisFrame = true;
                if (isBeingHeld)
                {
                    didDragThisPress = true;
                    // The allow flag gets this call past OnPointerUp's click-to-hold early return.
                    // It is cleared right after, so real pointer-up events keep being ignored in
                    // this mode.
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
    /// Called by Update when a mouse click arrives while the item is held in click-to-hold mode. It
    /// builds a left-button event so IsLeftMouseEvent passes, and forces didDragThisPress so the
    /// drop logic runs. Without an EventSystem it returns and the item stays held.
    /// </summary>
    private void DropHeldItemFromRegularClick()
    {
        if (EventSystem.current == null)
        {
            return;
        }

        didDragThisPress = true;
        _allowPointerUpWhileClickToHold = true;
        OnPointerUp(new PointerEventData(EventSystem.current)
        {
            button = PointerEventData.InputButton.Left
        });
        _allowPointerUpWhileClickToHold = false;
    }


    /// <summary>
    /// Handles the release. It ends holding, restores the shadow and scale, and then acts on the
    /// first true target flag in this order: trash bin, workshop bin, treasure bag, tide, gem slot,
    /// drying slot, restoration slot, restoration tool, sanding machine, customer, transfer box,
    /// recycling bin, display disc. For example, an item over both the trash bin and the tide is
    /// handled as a trash drop.
    /// </summary>
    public void OnPointerUp(PointerEventData eventData)
    {
        if (!IsLeftMouseEvent(eventData))
        {
            return;
        }

        if (IsClickToHoldEnabled() && !_allowPointerUpWhileClickToHold)
        {
            return;
        }

        if (isDraggable && !isBuried)
        {
            StopHolding();
            // A press with no drag returns here. The shadow and scale are already restored, but
            // the item stays where it is and no target branch runs.
            if (!PrepareReleaseAndShouldRunDropLogic())
            {
                return;
            }

            // The trash bin accepts an item only while capacity is greater than currentLoad. Only
            // items in category "ITEM" are consumed; any other category is sent back. When the bin
            // is full, a warning is shown and the item returns.
            if (isOnTrashBin)
            {
                if (GameObject.Find("TrashBin").GetComponent<TrashBin>().capacity > GameObject.Find("TrashBin").GetComponent<TrashBin>().currentLoad)
                {
                    if (GameObject.Find("ArrowSpawnPointTrashBin").transform.childCount > 0)
                    {
                        GameObject.Find("ArrowSpawnPointTrashBin").transform.GetChild(0).GetComponent<FadeAndDestroyObject>().FadeAndDestroy();
                    }

                    if (category == "ITEM")
                    {
                        // Dragging is disabled at once so the item can't be grabbed during the 0.5
                        // second shrink. The empty button stays disabled until the callback
                        // re-enables it, because the load has already been counted.
                        isDraggable = false;
                        GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("DropObjectToTrashCan").GetComponent<AudioSource>());
                        GameObject.Find("TrashBin").GetComponent<TrashBin>().currentLoad++;
                        GameObject.Find("TrashBin").GetComponent<TrashBin>().UpdateCapacityText();
                        GameManagerTB.Instance.currentBeachParent.GetComponent<BeachManager>().emptyButtonTrashBin.GetComponent<Button>().interactable = false;
                        LeanTween.scale(gameObject, Vector3.zero, 0.5f).setEaseInBack().setOnComplete(() =>
                        {
                            {
                                // The counters change only after the shrink finishes. The
                                // achievement call runs on every collection once the total is 200
                                // or more.
                                GameManagerTB.Instance.totalNumOfItemsThrownInTheTrashCan++;
                                GameManagerTB.Instance.totalNumOfItemsCollected++;

                                if (GameManagerTB.Instance.totalNumOfItemsCollected >= 200)
                                {
                                    SteamAchievementManager.Instance.Achieve("ach28");
                                }

                                if (GameManagerTB.Instance.currentScene.name == "Beach(Scrollable)")
                                {
                                    GameManagerTB.Instance.numOfItemsCollectedFromBeach++;
                                }
                                else if (GameManagerTB.Instance.currentScene.name == "Island1")
                                {
                                    GameManagerTB.Instance.numOfItemsCollectedFromIsland1++;
                                }
                                else if (GameManagerTB.Instance.currentScene.name == "Island2")
                                {
                                    GameManagerTB.Instance.numOfItemsCollectedFromIsland2++;
                                }
                                else if (GameManagerTB.Instance.currentScene.name == "Island3")
                                {
                                    GameManagerTB.Instance.numOfItemsCollectedFromIsland3++;
                                }
                                // Every pollutant's tooltip is refreshed after the collection
                                // counts change.
                                foreach (GameObject pollutant in GameManagerTB.Instance.currentBeachParent.GetComponent<BeachManager>().pollutants)
                                {
                                    pollutant.GetComponent<PollutantInfo>().UpdateTooltipMessage();
                                }

                                //Check tutorial status
                                if (GameObject.Find("GameCanvas").GetComponent<TutorialManagerTB>().enabled && GameManagerTB.Instance.numOfDigSpotsRevealed == 2)
                                {
                                    // Tutorial step, run only while the tutorial manager is
                                    // enabled and exactly two dig spots are revealed. It makes the
                                    // rake draggable, reveals the treasure bag with its load
                                    // forced to 1, fades in the map button and enables it, and
                                    // spawns a tutorial arrow. The map tooltip text is read by
                                    // reflection from the "Text" field with the language suffix.
                                    GameObject.Find("Rake").GetComponent<Rake>().isDraggable = true;
                                    GameObject.Find("Beach(Scrollable)").GetComponent<BeachManager>().treasureBag.SetActive(true);
                                    GameObject.Find("Beach(Scrollable)").GetComponent<BeachManager>().treasureBag.GetComponent<TreasureBag>().currentLoad = 1;
                                    GameObject.Find("Beach(Scrollable)").GetComponent<BeachManager>().treasureBag.GetComponent<TreasureBag>().UpdateCapacityText();
                                    GameObject.Find("Beach(Scrollable)").GetComponent<BeachManager>().treasureBagCapacityText.SetActive(true);
                                    LeanTween.alphaCanvas(GameObject.Find("Beach(Scrollable)").GetComponent<BeachManager>().treasureBag.GetComponent<CanvasGroup>(), 1f, 0.25f);
                                    LeanTween.alphaCanvas(GameObject.Find("Beach(Scrollable)").GetComponent<BeachManager>().treasureBagCapacityText.GetComponent<CanvasGroup>(), 1f, 0.25f);

                                    LeanTween.alphaCanvas(GameObject.Find("Beach(Scrollable)").GetComponent<BeachManager>().mapButton.GetComponent<CanvasGroup>(), 1f, 0.25f);
                                    GameObject.Find("Beach(Scrollable)").GetComponent<BeachManager>().mapButton.GetComponent<Button>().interactable = true;
                                    IngameText text = GameManagerTB.Instance.ingameTexts.GetIngameTextByText("Map");
                                    string localizedText = (string)text.GetType().GetField("Text" + GameManagerTB.Instance.localizationSuffixManager.AddSuffixForLocalization(GameManagerTB.Instance.currentLanguageIndex)).GetValue(text);
                                    GameObject.Find("Beach(Scrollable)").GetComponent<BeachManager>().mapButton.GetComponent<LanleLor.TooltipDemo.ReactToPointer>().TooltipMessage = localizedText;

                                    Instantiate(GameManagerTB.Instance.tutorialArrowPrefab, GameManagerTB.Instance.arrowSpawnPointMapButtonBeach);
                                }


                                // The id is recorded before Destroy. Unity destroys the object at
                                // the end of the frame, so the button line that follows still
                                // runs.
                                GameManagerTB.Instance.trashItemsCollectedFromBeach.Add(id);
                                Destroy(gameObject);
                                GameManagerTB.Instance.currentBeachParent.GetComponent<BeachManager>().emptyButtonTrashBin.GetComponent<Button>().interactable = true;
                            }
                        });
                    }
                    else
                    {
                        ReturnToOriginalPosition();
                    }
                }
                else
                {
                    Debug.Log("Trash Bin is full!");
                    GameManagerTB.Instance.DisplayWarningMessage(GameManagerTB.Instance.bagIsFullMessagePrefab, GameObject.Find("TrashBin").transform, 2f, 0.5f);
                    ReturnToOriginalPosition();
                }
            }
            else if (isOnTrashBinWorkshop && !GameManagerTB.Instance.isMinigameInProgress)
            {
                // Only when no minigame is running. The item shrinks, and then a new item from the
                // spawner's prefab is created at the junk store spawn point that JunkStoreManager
                // picks. It snaps to that point at 0.4 scale with the same BeachItem and
                // sentFromWorkshop set. The copy's own Start runs FillItemInfo, and this object is
                // destroyed.
                LeanTween.scale(gameObject, Vector3.zero, 0.5f).setEaseInBack().setOnComplete(() =>
                {
                    Transform targetSpawnPoint = GameManagerTB.Instance.junkSceneParent.GetComponent<JunkStoreManager>().GetSpawnPointPrioritizingEmptySlots();
                    GameObject beachItemGO = Instantiate(ItemSpawner.instance.itemPrefab, targetSpawnPoint);
                    // Instantiate already parented the copy. Setting localPosition to zero
                    // afterwards snaps it onto the spawn point.
                    beachItemGO.transform.SetParent(targetSpawnPoint);
                    beachItemGO.transform.localPosition = Vector3.zero;
                    beachItemGO.transform.localScale = Vector3.one * 0.4f;
                    beachItemGO.GetComponent<BeachItemInfo>().item = item;
                    beachItemGO.GetComponent<BeachItemInfo>().sentFromWorkshop = true;
                    Destroy(gameObject);
                });
            }
            else if (isOnTreasureBag)
            {
                // Works like the trash bin with a capacity check and "ITEM" only, but the tutorial
                // arrow is removed only for accepted items. Here the tutorial step fires at one
                // revealed dig spot and shows tutorial 4006, and the id goes to
                // itemsCollectedFromBeach.
                if (GameObject.Find("TreasureBag").GetComponent<TreasureBag>().capacity > GameObject.Find("TreasureBag").GetComponent<TreasureBag>().currentLoad)
                {
                    if (category == "ITEM")
                    {
                        if (GameObject.Find("ArrowSpawnPointTreasureBag").transform.childCount > 0)
                        {
                            GameObject.Find("ArrowSpawnPointTreasureBag").transform.GetChild(0).GetComponent<FadeAndDestroyObject>().FadeAndDestroy();
                        }

                        isDraggable = false;
                        GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("DropObjectToTreasureBag").GetComponent<AudioSource>());
                        GameObject.Find("TreasureBag").GetComponent<TreasureBag>().currentLoad++;
                        GameObject.Find("TreasureBag").GetComponent<TreasureBag>().UpdateCapacityText();
                        GameManagerTB.Instance.currentBeachParent.GetComponent<BeachManager>().emptyButtonTreasureBag.GetComponent<Button>().interactable = false;
                        LeanTween.scale(gameObject, Vector3.zero, 0.5f).setEaseInBack().setOnComplete(() =>
                        {
                            GameManagerTB.Instance.totalNumOfItemsCollected++;
                            if (GameManagerTB.Instance.currentScene.name == "Beach(Scrollable)")
                            {
                                GameManagerTB.Instance.numOfItemsCollectedFromBeach++;
                            }
                            else if (GameManagerTB.Instance.currentScene.name == "Island1")
                            {
                                GameManagerTB.Instance.numOfItemsCollectedFromIsland1++;
                            }
                            else if (GameManagerTB.Instance.currentScene.name == "Island2")
                            {
                                GameManagerTB.Instance.numOfItemsCollectedFromIsland2++;
                            }
                            else if (GameManagerTB.Instance.currentScene.name == "Island3")
                            {
                                GameManagerTB.Instance.numOfItemsCollectedFromIsland3++;
                            }
                            foreach (GameObject pollutant in GameManagerTB.Instance.currentBeachParent.GetComponent<BeachManager>().pollutants)
                            {
                                pollutant.GetComponent<PollutantInfo>().UpdateTooltipMessage();
                            }

                            //Check tutorial status
                            if (GameObject.Find("GameCanvas").GetComponent<TutorialManagerTB>().enabled && GameManagerTB.Instance.numOfDigSpotsRevealed == 1)
                            {
                                GameObject.Find("Rake").GetComponent<Rake>().isDraggable = true;

                                GameObject.Find("GameCanvas").GetComponent<TutorialManagerTB>().ShowTutorial(4006);
                            }
                            GameManagerTB.Instance.itemsCollectedFromBeach.Add(id);
                            Destroy(gameObject);
                            GameManagerTB.Instance.currentBeachParent.GetComponent<BeachManager>().emptyButtonTreasureBag.GetComponent<Button>().interactable = true;
                        });
                    }
                    else
                    {
                        ReturnToOriginalPosition();
                    }
                }
                else
                {
                    Debug.Log("Trasure Bag is full!");
                    GameManagerTB.Instance.DisplayWarningMessage(GameManagerTB.Instance.bagIsFullMessagePrefab, GameObject.Find("TreasureBag").transform, 2f, 0.5f);
                    ReturnToOriginalPosition();
                }
            }
            else if (isOnTide)
            {
                // Dropping onto the tide always sends the item back.
                ReturnToOriginalPosition();
            }
            else if (isOnGemSlot)
            {
                // Attaches the item to the gem slot for good: dragging stops, the item becomes a
                // child of GemSlot at local zero, the pliers slot fades to 0.5 alpha and the
                // pliers start taking raycasts.
                GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("AttachJewel").GetComponent<AudioSource>());
                isDraggable = false;
                LeanTween.move(gameObject, GameObject.Find("GemSlot").transform, 0.25f);
                LeanTween.rotateZ(gameObject, 0, 0.25f);
                transform.SetParent(GameObject.Find("GemSlot").transform);
                transform.localPosition = Vector3.zero;

                LeanTween.alphaCanvas(GameObject.Find("PliersSlot").GetComponent<CanvasGroup>(), 0.5f, 0.25f);
                GameObject.Find("Pliers").GetComponent<Image>().raycastTarget = true;
            }
            else if (isOnDryingSpot)
            {
                // A drying slot accepts the item when the slot is empty or when its first child is
                // this item, so dropping back onto its own slot succeeds. During a minigame the
                // item returns instead.
                if (currentDryingSpot.childCount == 0 || currentDryingSpot.GetChild(0) == transform)
                {
                    if (!GameManagerTB.Instance.isMinigameInProgress)
                    {
                        LeanTween.move(gameObject, currentDryingSpot, 0.25f);
                        LeanTween.rotateZ(gameObject, 0, 0.25f);
                        GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("PutItemToShelf").GetComponent<AudioSource>());
                        transform.SetParent(currentDryingSpot);
                        // Runs after the reparent, so the tool filter sees the item's new place.
                        // UpdateTooltip then shows the days left and sets isDried.
                        HomeManager.Instance.FilterAvailableRestorationTools();
                        UpdateTooltip();

                        // Once the treasure bag holds no more items and the chest reports it open,
                        // the bag slides 800 units down. The chest plays "open-to-close" once,
                        // then loops "close-loop", and is marked closed. The restoration branch
                        // repeats the same block.
                        if (GameObject.Find("TreasureBag").GetComponentInChildren<BeachItemInfo>() == null && GameObject.Find("Chest").GetComponent<Chest>().isTreasureBagOpen)
                        {
                            LeanTween.moveLocalY(GameObject.Find("TreasureBag"), -800f, 0.5f).setEaseInBack();
                            GameObject.Find("Chest").transform.GetChild(0).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "open-to-close", false);
                            GameObject.Find("Chest").transform.GetChild(0).GetComponent<SkeletonGraphic>().AnimationState.AddAnimation(0, "close-loop", true, 0f);
                            GameObject.Find("Chest").GetComponent<Chest>().isTreasureBagOpen = false;
                        }
                    }
                    else
                    {
                        ReturnToOriginalPosition();
                    }
                }
                else
                {

                    ReturnToOriginalPosition();
                }
            }
            else if (isOnRestorationSpot)
            {
                // The restoration slot holds one item. It accepts the item only if the slot is
                // empty or already holds this item, and only if the item is dried. Both rejection
                // paths return the item and show the dry-item warning with a negative sound.
                if (GameObject.Find("RestorationSlot").transform.childCount == 0 || GameObject.Find("RestorationSlot").transform.GetChild(0) == transform)
                {
                    if (isDried)
                    {
                        GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("DropObjectToRestorationSlot").GetComponent<AudioSource>());
                        LeanTween.move(gameObject, GameObject.Find("RestorationSlot").transform, 0.25f);
                        LeanTween.rotateZ(gameObject, 0, 0.25f);
                        transform.SetParent(GameObject.Find("RestorationSlot").transform);
                        HomeManager.Instance.FilterAvailableRestorationTools();


                        if (GameObject.Find("TreasureBag").GetComponentInChildren<BeachItemInfo>() == null && GameObject.Find("Chest").GetComponent<Chest>().isTreasureBagOpen)
                        {
                            LeanTween.moveLocalY(GameObject.Find("TreasureBag"), -800f, 0.5f).setEaseInBack();
                            GameObject.Find("Chest").transform.GetChild(0).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "open-to-close", false);
                            GameObject.Find("Chest").transform.GetChild(0).GetComponent<SkeletonGraphic>().AnimationState.AddAnimation(0, "close-loop", true, 0f);
                            GameObject.Find("Chest").GetComponent<Chest>().isTreasureBagOpen = false;
                        }

                        //Tutorial 4012
                        if (GameObject.Find("GameCanvas").GetComponent<TutorialManagerTB>().enabled && GameManagerTB.Instance.numOfItemsPutOnTheRestorationSpot == 0)
                        {
                            GameObject.Find("GameCanvas").GetComponent<TutorialManagerTB>().ShowTutorial(4012);
                        }
                        // Counted on every accepted drop, so tutorial 4012 above appears only for
                        // the first item placed on the restoration spot.
                        GameManagerTB.Instance.numOfItemsPutOnTheRestorationSpot++;

                    }
                    else
                    {
                        ReturnToOriginalPosition();
                        GameManagerTB.Instance.DisplayWarningMessage(GameManagerTB.Instance.dryItemMessagePrefab, GameObject.Find("RestorationSlot").transform, 1f, 1.5f);
                        GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("UINegative").GetComponent<AudioSource>());
                    }


                }
                else
                {
                    ReturnToOriginalPosition();
                    GameManagerTB.Instance.DisplayWarningMessage(GameManagerTB.Instance.dryItemMessagePrefab, GameObject.Find("RestorationSlot").transform, 1f, 1.5f);
                    GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("UINegative").GetComponent<AudioSource>());
                }
            }
            else if (isOnRestorationTool)
            {
                // Opens the tool's minigame only when the tool is in HomeManager's available list,
                // the item is dried and the restoration slot is empty. The panel is opened by
                // calling OnPointerClick(null) directly. In every case the item goes back to its
                // last position; the item that started the minigame is recorded only on success.
                GameObject activeRestorationTool = GetCurrentRestorationTool();
                if (activeRestorationTool != null && HomeManager.Instance.availableRestorationTools.Contains(activeRestorationTool) && isDried && GameObject.Find("RestorationSlot").GetComponentInChildren<BeachItemInfo>() == null)
                {
                    activeRestorationTool.GetComponent<OpenMinigamePanel>().OnPointerClick(null);
                    GameManagerTB.Instance.itemThatStartedMinigame = gameObject;
                    ReturnToOriginalPosition();
                }
                else
                {
                    ReturnToOriginalPosition();
                }
            }
            else if (isOnSandingMachineTarget && GameObject.Find("LidOpen") != null)
            {
                // Reached only while an object named LidOpen exists; otherwise the chain goes on
                // to the later branches. The item is locked and moved into the machine target.
                GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("DropObjectIntoMachine").GetComponent<AudioSource>());
                isDraggable = false;
                LeanTween.move(gameObject, GameObject.Find("SandingMachineTarget").transform, 0.25f);
                transform.SetParent(GameObject.Find("SandingMachineTarget").transform);
            }
            else if (isOnCustomer)
            {
                // The customer is resolved from the overlap set. A sale needs the customer to
                // request this exact item and not be thinking; anything else sends the item back.
                Transform activeCustomer = GetCurrentCustomer();
                if (activeCustomer == null)
                {
                    ReturnToOriginalPosition();
                }
                else
                {
                    Customer customer = activeCustomer.GetComponent<Customer>();
                    if (customer.IsRequestedItem(gameObject) && !customer.isThinking)
                    {
                        {
                            isDraggable = false;
                            customer.isBuying = true;
                            customer.transform.Find("SkeletonGraphic (Customer)").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "happy", false);
                            GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("SellItem").GetComponent<AudioSource>());
                            // Gold, the daily totals and the sold counter change as soon as the
                            // item is dropped, before the shrink. The achievement calls fire at 50
                            // or more and 100 or more items sold.
                            GameManagerTB.Instance.DisplayInPlaceGoldChangeIndicator(customer.priceOffered, activeCustomer.transform, 1f, true);
                            GameManagerTB.Instance.goldAmount += customer.priceOffered;
                            GameManagerTB.Instance.UpdateGoldAmountText();
                            GameManagerTB.Instance.totalMoneyMadeToday += customer.priceOffered;
                            GameManagerTB.Instance.totalItemsSoldToday++;
                            GameManagerTB.Instance.totalNumOfItemsSold++;
                            if (GameManagerTB.Instance.totalNumOfItemsSold >= 50)
                            {
                                SteamAchievementManager.Instance.Achieve("ach29");
                            }
                            if (GameManagerTB.Instance.totalNumOfItemsSold >= 100)
                            {
                                SteamAchievementManager.Instance.Achieve("ach30");
                            }
                            LeanTween.scale(gameObject, Vector3.zero, 0.5f).setEaseInBack().setOnComplete(() =>
                            {
                                // Cleanup after the shrink. itemsOnTheCounter,
                                // itemsOnTheCounterIDs and itemsOnTheCounterPrices are parallel
                                // lists. If this object is at index i, index i is removed from all
                                // three, with bounds checks. For example, objects [A, B, C] with
                                // ids [5, 7, 5]: selling B removes index 1 from each list.
                                customer.ReleaseReservedAskedItemIfDifferent(gameObject);
                                ResetCustomerHighlights();
                                // Destroy takes effect at the end of the frame, so IndexOf below
                                // still finds this object.
                                Destroy(gameObject);
                                int sellableIndex = StoreManager.Instance.itemsOnTheCounter.IndexOf(gameObject);
                                if (sellableIndex >= 0)
                                {
                                    StoreManager.Instance.itemsOnTheCounter.RemoveAt(sellableIndex);
                                    if (sellableIndex < GameManagerTB.Instance.itemsOnTheCounterIDs.Count)
                                    {
                                        GameManagerTB.Instance.itemsOnTheCounterIDs.RemoveAt(sellableIndex);
                                    }

                                    if (sellableIndex < GameManagerTB.Instance.itemsOnTheCounterPrices.Count)
                                    {
                                        GameManagerTB.Instance.itemsOnTheCounterPrices.RemoveAt(sellableIndex);
                                    }
                                }
                                else
                                {

                                    // Fallback when the object isn't in the counter list. The
                                    // first entry with the same id is removed from the id and
                                    // price lists.
                                    int sellableIdIndex = GameManagerTB.Instance.itemsOnTheCounterIDs.IndexOf(id);
                                    if (sellableIdIndex >= 0)
                                    {
                                        if (sellableIdIndex < GameManagerTB.Instance.itemsOnTheCounterPrices.Count)
                                        {
                                            GameManagerTB.Instance.itemsOnTheCounterPrices.RemoveAt(sellableIdIndex);
                                        }
                                        GameManagerTB.Instance.itemsOnTheCounterIDs.RemoveAt(sellableIdIndex);
                                    }
                                    StoreManager.Instance.itemsOnTheCounter.Remove(gameObject);
                                }
                                // One second after the sale, the customer fades out and its sprite
                                // is removed from currentCustomerSprites.
                                LeanTween.delayedCall(1f, () =>
                                {
                                    activeCustomer.GetComponent<FadeAndDestroyObject>().FadeAndDestroy();
                                    GameManagerTB.Instance.currentCustomerSprites.Remove(activeCustomer.GetComponent<Image>().sprite);
                                });

                                // When the counter is empty after this sale, the end-of-day panel
                                // fades in, the spawner is told the last customer left, and the
                                // map button becomes usable.
                                if (StoreManager.Instance.itemsOnTheCounter.Count == 0)
                                {
                                    LeanTween.alphaCanvas(Instantiate(GameManagerTB.Instance.endOfDayPanelPrefab, GameObject.Find("Store").transform).GetComponent<CanvasGroup>(), 1f, 0.25f);
                                    CustomerSpawner.Instance.didLastCustomerLeave = true;
                                    StoreManager.Instance.mapButton.GetComponent<Button>().interactable = true;
                                }
                            });
                        }
                    }
                    else
                    {
                        ReturnToOriginalPosition();
                    }
                }
            }
            else if (isOnTransferBox)
            {
                // The transfer box needs free capacity and a fully restored item. An item that
                // isn't fully restored gets its own warning. An item that is fully restored but
                // meets a full box gets the cannot-transfer warning. Either way the item returns.
                if (GameObject.Find("TransferBox").GetComponent<TransferBox>().capacity > GameObject.Find("TransferBox").GetComponent<TransferBox>().currentLoad && isFullyRestored)
                {
                    if (GameObject.Find("ArrowSpawnPointTransferBox").transform.childCount > 0)
                    {
                        GameObject.Find("ArrowSpawnPointTransferBox").transform.GetChild(0).GetComponent<FadeAndDestroyObject>().FadeAndDestroy();
                    }

                    isDraggable = false;
                    GameObject.Find("TransferBox").GetComponent<TransferBox>().currentLoad++;
                    GameObject.Find("TransferBox").GetComponent<TransferBox>().UpdateCapacityText();
                    GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("PutItemToTransferBox").GetComponent<AudioSource>());
                    LeanTween.scale(gameObject, Vector3.zero, 0.5f).setEaseInBack().setOnComplete(() =>
                    {
                        // The id and price are appended to the same parallel counter lists that a
                        // store sale later removes from.
                        GameManagerTB.Instance.itemsOnTheCounterIDs.Add(id);
                        GameManagerTB.Instance.itemsOnTheCounterPrices.Add(price);
                        Destroy(gameObject);

                        //Check tutorial status
                        if (GameObject.Find("GameCanvas").GetComponent<TutorialManagerTB>().enabled && GameManagerTB.Instance.numOfItemsPutInTransferBox == 0)
                        {
                            // This counter rises only inside the tutorial check, so the first
                            // transfer made while the tutorial is on both shelves' RopeOnClick,
                            // enables the map button, sets its localized tooltip and spawns an
                            // arrow.
                            GameManagerTB.Instance.numOfItemsPutInTransferBox++;
                            GameObject.Find("ShelfLeft").transform.GetChild(0).GetComponent<Shelf>().RopeOnClick();
                            GameObject.Find("ShelfRight").transform.GetChild(0).GetComponent<Shelf>().RopeOnClick();
                            HomeManager.Instance.mapButton.GetComponent<Button>().interactable = true;
                            IngameText text = GameManagerTB.Instance.ingameTexts.GetIngameTextByText("Map");
                            string localizedText = (string)text.GetType().GetField("Text" + GameManagerTB.Instance.localizationSuffixManager.AddSuffixForLocalization(GameManagerTB.Instance.currentLanguageIndex)).GetValue(text);
                            HomeManager.Instance.mapButton.GetComponent<LanleLor.TooltipDemo.ReactToPointer>().TooltipMessage = localizedText;
                            Instantiate(GameManagerTB.Instance.tutorialArrowPrefab, GameManagerTB.Instance.arrowSpawnPointMapButtonHome);
                        }

                    });

                }
                else if (!isFullyRestored)
                {
                    GameManagerTB.Instance.DisplayWarningMessage(GameManagerTB.Instance.notFullyRestoredMessagePrefab, GameObject.Find("TransferBoxWarningSpot").transform, 1f, 0.5f);
                    GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("UINegative").GetComponent<AudioSource>());
                    ReturnToOriginalPosition();
                }
                else
                {
                    GameManagerTB.Instance.DisplayWarningMessage(GameManagerTB.Instance.cantTransferItemMessagePrefab, GameObject.Find("TransferBoxWarningSpot").transform, 1f, 0.5f);
                    GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("UINegative").GetComponent<AudioSource>());
                    ReturnToOriginalPosition();
                }
            }
            else if (isOnRecyclingBin)
            {
                // Recycling. If no bin resolves, the item returns. isSorted is set before the
                // animation, so a second drop of the same item does nothing. On day 1 with the
                // tutorial on, a bin whose tag isn't in item.RecycleType rejects the item, shows
                // the red LED and sends it back.
                GameObject activeRecyclingBin = GetCurrentRecyclingBin();
                if (activeRecyclingBin == null)
                {
                    ReturnToOriginalPosition();
                }
                else if (!isSorted)
                {
                    isSorted = true;
                    isDraggable = false;
                    // The bin highlights are reset right away, because the item is about to
                    // disappear.
                    ResetRecyclingBinHighlights();

                    if (GameObject.Find("JunkmanGreetingMessage(Clone)") != null)
                    {
                        GameObject.Find("JunkmanGreetingMessage(Clone)").GetComponent<JunkmanGreetingInfo>().FadeAndDestroyObject();
                    }

                    if (GameObject.Find("GameCanvas").GetComponent<TutorialManagerTB>().enabled && GameManagerTB.Instance.day == 1 && !item.RecycleType.Contains(activeRecyclingBin.tag))
                    {
                        isSorted = false;
                        isDraggable = true;
                        ReturnToOriginalPosition();
                        UpdateLEDIndicator(activeRecyclingBin);
                        return;
                    }

                    GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("Recycling").GetComponent<AudioSource>());
                    LeanTween.scale(gameObject, Vector3.zero, 0.5f).setEaseInBack().setOnComplete(() =>
                    {
                        Destroy(gameObject);
                        // The item is consumed whichever bin it lands in, but the bin's load rises
                        // only when its tag is in item.RecycleType. The LED then shows green or
                        // red.
                        if (item.RecycleType.Contains(activeRecyclingBin.tag))
                        {
                            activeRecyclingBin.GetComponent<RecyclingBinTB>().AddLoad();
                        }
                        UpdateLEDIndicator(activeRecyclingBin);
                        activeRecyclingBin.GetComponent<RecyclingBinTB>().QueueSortBounce();

                        //Check tutorial status: the tutorial's items sorted, the hidden map button comes back
                        if (GameObject.Find("GameCanvas").GetComponent<TutorialManagerTB>().enabled && !JunkStoreManager.Instance.mapButton.GetComponent<Button>().interactable
                            && JunkStoreManager.Instance.spawnPointsParent.GetComponentsInChildren<BeachItemInfo>().All(other => other.isSorted || !JunkStoreManager.Instance.tutorialItems.Contains(other.item.ItemId)))
                        {
                            // All() checks every item under the spawn points, including this one,
                            // because Destroy is deferred and isSorted is already true. Each must
                            // be sorted or not listed as a tutorial item, and the map button must
                            // still be non-interactable.
                            LeanTween.alphaCanvas(JunkStoreManager.Instance.mapButton.GetComponent<CanvasGroup>(), 1f, 0.25f);
                            JunkStoreManager.Instance.mapButton.GetComponent<Button>().interactable = true;
                            IngameText text = GameManagerTB.Instance.ingameTexts.GetIngameTextByText("Map");
                            string localizedText = (string)text.GetType().GetField("Text" + GameManagerTB.Instance.localizationSuffixManager.AddSuffixForLocalization(GameManagerTB.Instance.currentLanguageIndex)).GetValue(text);
                            JunkStoreManager.Instance.mapButton.GetComponent<LanleLor.TooltipDemo.ReactToPointer>().TooltipMessage = localizedText;
                            Instantiate(GameManagerTB.Instance.tutorialArrowPrefab, GameManagerTB.Instance.arrowSpawnPointMapButtonJunkStore);
                        }
                    });
                }
            }
            else if (isOnDisplayDisc)
            {
                // A display disc uses the same rule as a drying slot: empty, or its first child is
                // this item. Unlike the gem slot, the item stays draggable.
                if (currentDisplayDisc.childCount == 0 || currentDisplayDisc.GetChild(0) == transform)
                {
                    LeanTween.move(gameObject, currentDisplayDisc, 0.25f);
                    LeanTween.rotateZ(gameObject, 0, 0.25f);
                    transform.SetParent(currentDisplayDisc);
                    GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("ChangeSlot").GetComponent<AudioSource>());
                }
                else
                {
                    ReturnToOriginalPosition();
                }
            }
            else
            {
                // With no target hit, Home, Store and JunkStore send the item back. On the beach
                // and islands it stays where it was dropped, already under the scrollable parent,
                // and the sand sound plays.
                if (GameManagerTB.Instance.currentScene.name == "Home" | GameManagerTB.Instance.currentScene.name == "Store" || GameManagerTB.Instance.currentScene.name == "JunkStore")
                {
                    ReturnToOriginalPosition();
                }

                if (GameManagerTB.Instance.currentScene.name == "Beach(Scrollable)" || GameManagerTB.Instance.currentScene.name.StartsWith("Island"))
                {
                    GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("DropObjectOnSand").GetComponent<AudioSource>());
                }
            }
        }
    }
    /// <summary>
    /// Set only around the OnPointerUp calls made for click-to-hold, to let them past its early
    /// return.
    /// </summary>
    private bool _allowPointerUpWhileClickToHold;
    /// <summary>
    /// Set when OnPointerDown handles a click-to-hold press, and cleared at the end of each Update.
    /// </summary>
    private bool _clickToHoldToggleConsumedThisFrame;

    /// <summary>
    /// Marks the item as held in GameManagerTB and saves the return point before OnDrag or Update
    /// reparents it. It also seeds the mouse position, so the first click-to-hold frame moves by
    /// the mouse delta since pickup.
    /// </summary>
    private void StartHolding()
    {
        isBeingHeld = true;
        GameManagerTB.Instance.hasItemInHand = true;
        GameManagerTB.Instance.itemInHand = gameObject;
        lastPos = transform.position;
        lastParent = transform.parent;
        _lastMouseScreenPos = Input.mousePosition;
    }

    private void StopHolding()
    {
        isBeingHeld = false;
        // Another item picked up by this same click keeps the hand.
        if (GameManagerTB.Instance.itemInHand == gameObject)
        {
            GameManagerTB.Instance.hasItemInHand = false;
            GameManagerTB.Instance.itemInHand = null;
        }
    }

    /// <summary>
    /// The mouse position from the previous frame, used only while following in click-to-hold mode.
    /// </summary>
    private Vector3 _lastMouseScreenPos;

    /// <summary>
    /// Round-trips the position through screen space with the main camera, keeping the depth that
    /// WorldToScreenPoint returns. For example, an item at screen (400, 300) with a delta of (12,
    /// -5) moves to the world point under (412, 295).
    /// </summary>
    private void DragMoveByDelta(Vector3 screenDelta)
    {
        Vector3 screenPos = Camera.main.WorldToScreenPoint(transform.position);
        screenPos.x += screenDelta.x;
        screenPos.y += screenDelta.y;
        transform.position = Camera.main.ScreenToWorldPoint(screenPos);
    }

    /// <summary>
    /// Fades the shadow to alpha 0 over 0.25 seconds. The scale goes back to its base only when no
    /// consuming target is hit; those branches either shrink the item to zero or return it, and
    /// returning scales it too. On the beach and islands the item is reparented under ScrollBeach's
    /// scrollable parent. Returns whether drop logic should run.
    /// </summary>
    private bool PrepareReleaseAndShouldRunDropLogic()
    {
        Shadow shadow = GetComponent<Shadow>();
        Color color = shadow.effectColor;
        LeanTween.value(gameObject, color.a, 0f, 0.25f).setOnUpdate((float alpha) =>
        {
            Color newColor = shadow.effectColor;
            newColor.a = alpha;
            shadow.effectColor = newColor;
        });

        if (!isOnTrashBin && !isOnTreasureBag && !isOnTide && !isOnTransferBox && !isOnRecyclingBin)
        {
            LeanTween.scale(gameObject, orgScale, 0.25f);
            if (GameManagerTB.Instance.currentScene.name.StartsWith("Beach") || GameManagerTB.Instance.currentScene.name.StartsWith("Island"))
            {
                transform.SetParent(GameManagerTB.Instance.currentBeachParent.GetComponent<ScrollBeach>().scrollableParent.transform);
            }
        }
        if (!didDragThisPress)
        {
            return false;
        }
        return true;
    }


    /// <summary>
    /// Each tag is checked separately, so one collider can set several flags. The trash bin,
    /// workshop bin, treasure bag and tide react only to the item in hand, so nearby resting items
    /// don't set them. The other targets register any overlap.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("TrashBin") && GameManagerTB.Instance.itemInHand == gameObject)
        {
            isOnTrashBin = true;
            // Opens the trash bin by scaling it to 0.42 and sliding its first child, the lid, to
            // (-150, 80). Exit restores 0.4 and zero. The workshop bin uses 1.05 and (-30, 30).
            LeanTween.scale(other.gameObject, Vector3.one * 0.42f, 0.125f);
            GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("TrashCanLidSlide").GetComponent<AudioSource>());
            LeanTween.moveLocal(other.transform.GetChild(0).gameObject, new Vector2(-150, 80), 0.125f);
        }
        if (other.CompareTag("TrashBinWorkshop") && GameManagerTB.Instance.itemInHand == gameObject)
        {
            isOnTrashBinWorkshop = true;
            LeanTween.scale(other.gameObject, Vector3.one * 1.05f, 0.125f);
            GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("TrashCanLidSlide").GetComponent<AudioSource>());
            LeanTween.moveLocal(other.transform.GetChild(0).gameObject, new Vector2(-30, 30), 0.125f);
        }
        if (other.CompareTag("TreasureBag") && GameManagerTB.Instance.itemInHand == gameObject)
        {
            isOnTreasureBag = true;
            LeanTween.scale(other.gameObject, Vector3.one * 0.42f, 0.125f);
        }
        if (other.CompareTag("TransferBox"))
        {
            isOnTransferBox = true;
            LeanTween.scale(other.gameObject, Vector3.one * 1.05f, 0.125f);
        }
        if (other.CompareTag("Tide") && GameManagerTB.Instance.itemInHand == gameObject)
        {
            isOnTide = true;
        }
        if (other.CompareTag("DryingSlot"))
        {
            overlappingDryingSlots.Add(other.transform);
            isOnDryingSpot = true;
            // The drying slot entered most recently becomes the current one.
            currentDryingSpot = other.transform;
        }

        if (other.CompareTag("RestorationSlot"))
        {
            isOnRestorationSpot = true;
        }

        if (other.CompareTag("RestorationTool"))
        {
            RegisterRestorationToolEnter(other.gameObject);
        }

        if (other.CompareTag("SandingMachineTarget"))
        {
            isOnSandingMachineTarget = true;
        }

        if (other.CompareTag("GemSlot"))
        {
            isOnGemSlot = true;
        }

        if (other.CompareTag("SandingMinigameItemSpawnPoint"))
        {
            isOnSandingMinigameItemSpawnPoint = true;
        }

        if (other.CompareTag("Customer"))
        {
            RegisterCustomerEnter(other.transform);
        }

        if (other.CompareTag("Counter"))
        {
            isOnCounter = true;
        }

        if (other.CompareTag("DisplayDisc"))
        {
            isOnDisplayDisc = true;
            currentDisplayDisc = other.transform;
        }

        if (IsRecyclingBinTag(other.tag))
        {
            RegisterRecyclingBinEnter(other.gameObject);
        }
    }

    /// <summary>
    /// Exit handling doesn't check itemInHand, so the flags clear for any item leaving a target.
    /// </summary>
    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.CompareTag("TrashBin"))
        {
            isOnTrashBin = false;
            LeanTween.scale(other.gameObject, Vector3.one * 0.4f, 0.125f);
            LeanTween.moveLocal(other.transform.GetChild(0).gameObject, Vector2.zero, 0.125f);

            // The lid-closed sound waits 0.125 seconds to match the lid tween. It is skipped while
            // the item's parent name starts with ScrollableParent or SpawnPoint, and when there is
            // no parent.
            if (gameObject != null && transform.parent != null && !transform.parent.name.StartsWith("ScrollableParent") && !transform.parent.name.StartsWith("SpawnPoint"))
            {
                LeanTween.delayedCall(0.125f, () =>
                {
                    GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("TrashCanLidClosed").GetComponent<AudioSource>());
                });
            }
        }
        if (other.CompareTag("TrashBinWorkshop"))
        {
            isOnTrashBinWorkshop = false;
            LeanTween.scale(other.gameObject, Vector3.one, 0.125f);
            LeanTween.moveLocal(other.transform.GetChild(0).gameObject, Vector2.zero, 0.125f);
            GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("TrashCanLidClosed").GetComponent<AudioSource>());
        }
        if (other.CompareTag("TreasureBag"))
        {
            isOnTreasureBag = false;
            LeanTween.scale(other.gameObject, Vector3.one * 0.4f, 0.125f);
        }
        if (other.CompareTag("TransferBox"))
        {
            isOnTransferBox = false;
            LeanTween.scale(other.gameObject, Vector3.one, 0.125f);
        }
        if (other.CompareTag("Tide"))
        {
            isOnTide = false;
        }
        if (other.CompareTag("DryingSlot"))
        {
            overlappingDryingSlots.Remove(other.transform);
            // When no drying slot is left, the item loses its drying state and its tooltip is
            // disabled. Otherwise another overlapped slot becomes current.
            if (overlappingDryingSlots.Count == 0)
            {
                isOnDryingSpot = false;
                currentDryingSpot = null;
                GetComponent<LanleLor.TooltipDemo.ReactToPointer>().enabled = false;
            }
            else
            {
                currentDryingSpot = overlappingDryingSlots.First();
            }
        }

        if (other.CompareTag("RestorationSlot"))
        {
            isOnRestorationSpot = false;
            // Leaving the restoration slot also calls HomeManager's StopTransferBoxAnimation.
            HomeManager.Instance.StopTransferBoxAnimation();
        }

        if (other.CompareTag("RestorationTool"))
        {
            RegisterRestorationToolExit(other.gameObject);
        }

        if (other.CompareTag("SandingMachineTarget"))
        {
            isOnSandingMachineTarget = false;
        }

        if (other.CompareTag("GemSlot"))
        {
            isOnGemSlot = false;
        }

        if (other.CompareTag("SandingMinigameItemSpawnPoint"))
        {
            isOnSandingMinigameItemSpawnPoint = false;
        }

        if (other.CompareTag("Customer"))
        {
            RegisterCustomerExit(other.transform);
        }

        if (other.CompareTag("Counter"))
        {
            isOnCounter = false;
        }

        if (other.CompareTag("DisplayDisc"))
        {
            isOnDisplayDisc = false;
            currentDisplayDisc = null;
        }

        if (IsRecyclingBinTag(other.tag))
        {
            RegisterRecyclingBinExit(other.gameObject);
        }
    }

    /// <summary>
    /// Enables the tooltip and rebuilds it from the drying state. The "$" in the days-left text is
    /// replaced by the count; for example, daysLeftToDry = 3 turns "$" into "3". isDried and the
    /// WetIcon child follow whether any days remain.
    /// </summary>
    public void UpdateTooltip()
    {
        GetComponent<LanleLor.TooltipDemo.ReactToPointer>().enabled = true;
        if (daysLeftToDry > 0)
        {
            GetComponent<LanleLor.TooltipDemo.ReactToPointer>().TooltipMessage = "<color=white>" + localizedName + "</color><br><color=#9DF3B5>" + GameManagerTB.Instance.localizedDryingText + "</color><br><color=#E1D798>" + GameManagerTB.Instance.localizedDaysLeftText.Replace("$", daysLeftToDry.ToString()) + "</color>";
            isDried = false;
            transform.Find("WetIcon").gameObject.SetActive(true);
        }
        else
        {
            GetComponent<LanleLor.TooltipDemo.ReactToPointer>().TooltipMessage = "<color=white>" + localizedName + "</color><br><color=#9DF3B5>" + GameManagerTB.Instance.localizedDryText + "</color>";
            isDried = true;
            transform.Find("WetIcon").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Right and middle buttons are ignored, and a null event also counts as not left.
    /// </summary>
    private bool IsLeftMouseEvent(PointerEventData eventData)
    {
        return eventData != null && eventData.button == PointerEventData.InputButton.Left;
    }

    /// <summary>
    /// Tweens the item back to the saved world position over 0.25 seconds, blocking drags
    /// meanwhile. On completion it restores the saved parent, keeping the world position, and sets
    /// isDraggable to true. If the item is still over a drying or restoration slot, the tooltip and
    /// tool availability are refreshed.
    /// </summary>
    public void ReturnToOriginalPosition()
    {
        isReturningToOrgPos = true;
        isDraggable = false;
        LeanTween.scale(gameObject, orgScale, 0.25f);
        LeanTween.move(gameObject, lastPos, 0.25f).setOnComplete(() =>
        {
            isReturningToOrgPos = false;
            isDraggable = true;
            transform.SetParent(lastParent);
            if (isOnDryingSpot)
            {
                UpdateTooltip();
                HomeManager.Instance.FilterAvailableRestorationTools();
            }
            if (isOnRestorationSpot)
            {
                HomeManager.Instance.FilterAvailableRestorationTools();
            }
        });
    }

    /// <summary>
    /// Shows the bin's green LED with the correct sound when the bin's tag is in item.RecycleType,
    /// otherwise the red LED with the wrong sound. After 0.5 seconds it returns to blue. Tweens on
    /// the LED object are canceled first, so an earlier pending reset can't turn the LED blue too
    /// soon.
    /// </summary>
    private void UpdateLEDIndicator(GameObject recyclingBin)
    {
        if (recyclingBin == null)
        {
            return;
        }

        if (item.RecycleType.Contains(recyclingBin.tag))
        {
            GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("RecyclingCorrect").GetComponent<AudioSource>());
            if (recyclingBin.GetComponent<RecyclingBinTB>().ledIndicator.sprite != recyclingBin.GetComponent<RecyclingBinTB>().greenLED)
            {
                recyclingBin.GetComponent<RecyclingBinTB>().ledIndicator.sprite = recyclingBin.GetComponent<RecyclingBinTB>().greenLED;
            }
        }
        else
        {
            GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("RecyclingWrong").GetComponent<AudioSource>());
            if (recyclingBin.GetComponent<RecyclingBinTB>().ledIndicator.sprite != recyclingBin.GetComponent<RecyclingBinTB>().redLED)
            {
                recyclingBin.GetComponent<RecyclingBinTB>().ledIndicator.sprite = recyclingBin.GetComponent<RecyclingBinTB>().redLED;
            }
        }
        LeanTween.cancel(recyclingBin.GetComponent<RecyclingBinTB>().ledIndicator.gameObject);
        LeanTween.delayedCall(recyclingBin.GetComponent<RecyclingBinTB>().ledIndicator.gameObject, 0.5f, () =>
        {
            if (recyclingBin != null)
            {
                recyclingBin.GetComponent<RecyclingBinTB>().ledIndicator.sprite = recyclingBin.GetComponent<RecyclingBinTB>().blueLED;
            }
        });
    }

    /// <summary>
    /// The eight tags that mark a recycling bin; any of them routes the trigger to the recycling
    /// overlap handlers.
    /// </summary>
    private bool IsRecyclingBinTag(string tagName)
    {
        return tagName == "Plastic" || tagName == "Paper" || tagName == "Glass" || tagName == "Metal" ||
               tagName == "Organic" || tagName == "Textile" || tagName == "Unrecyclable" || tagName == "Electronic";
    }

    /// <summary>
    /// Saves the bin's scale only the first time, then makes it current, which scales it to 1.03
    /// times that base.
    /// </summary>
    private void RegisterRecyclingBinEnter(GameObject recyclingBin)
    {
        if (recyclingBin == null)
        {
            return;
        }

        if (!recyclingBinOriginalScales.ContainsKey(recyclingBin))
        {
            recyclingBinOriginalScales[recyclingBin] = recyclingBin.transform.localScale;
        }

        overlappingRecyclingBins.Add(recyclingBin);
        isOnRecyclingBin = true;
        SetCurrentRecyclingBin(recyclingBin);
    }

    /// <summary>
    /// Restores the bin's scale unless its sort bounce is playing. If other bins are still
    /// overlapped and the current one is gone, another becomes current.
    /// </summary>
    private void RegisterRecyclingBinExit(GameObject recyclingBin)
    {
        if (recyclingBin == null)
        {
            return;
        }

        overlappingRecyclingBins.Remove(recyclingBin);
        if (!IsRecyclingBinSortBouncePlaying(recyclingBin) && recyclingBinOriginalScales.TryGetValue(recyclingBin, out Vector3 originalScale))
        {
            LeanTween.cancel(recyclingBin);
            LeanTween.scale(recyclingBin, originalScale, 0.125f);
        }

        if (overlappingRecyclingBins.Count == 0)
        {
            isOnRecyclingBin = false;
            SetCurrentRecyclingBin(null);
            currentBin = null;
            return;
        }

        isOnRecyclingBin = true;
        if (currentBin == null || !overlappingRecyclingBins.Contains(currentBin))
        {
            SetCurrentRecyclingBin(overlappingRecyclingBins.First());
        }
    }

    /// <summary>
    /// Keeps currentBin only while it is still in the overlap set. Otherwise it falls back to any
    /// remaining bin, or null, and updates isOnRecyclingBin to match.
    /// </summary>
    private GameObject GetCurrentRecyclingBin()
    {
        if (currentBin != null && overlappingRecyclingBins.Contains(currentBin))
        {
            return currentBin;
        }

        SetCurrentRecyclingBin(overlappingRecyclingBins.FirstOrDefault());
        isOnRecyclingBin = currentBin != null;
        return currentBin;
    }

    /// <summary>
    /// Loops over a copy of the set, skipping destroyed bins, bins mid-bounce and bins with no
    /// saved scale. Then it clears all recycling state.
    /// </summary>
    private void ResetRecyclingBinHighlights()
    {
        foreach (GameObject recyclingBin in overlappingRecyclingBins.ToList())
        {
            if (recyclingBin == null)
            {
                continue;
            }

            if (IsRecyclingBinSortBouncePlaying(recyclingBin))
            {
                continue;
            }

            if (!recyclingBinOriginalScales.TryGetValue(recyclingBin, out Vector3 originalScale))
            {
                continue;
            }

            LeanTween.cancel(recyclingBin);
            LeanTween.scale(recyclingBin, originalScale, 0.125f);
        }

        overlappingRecyclingBins.Clear();
        isOnRecyclingBin = false;
        currentBin = null;
    }

    /// <summary>
    /// Removes the highlight from the previous bin before highlighting the next one. Canceling
    /// tweens first stops two scale tweens from running on the same bin. For example, a base scale
    /// of 1 becomes 1.03 while current.
    /// </summary>
    private void SetCurrentRecyclingBin(GameObject nextCurrentBin)
    {
        if (currentBin != null && !IsRecyclingBinSortBouncePlaying(currentBin) && recyclingBinOriginalScales.TryGetValue(currentBin, out Vector3 previousOriginal))
        {
            LeanTween.cancel(currentBin);
            LeanTween.scale(currentBin, previousOriginal, 0.125f);
        }

        currentBin = nextCurrentBin;
        if (currentBin != null && !IsRecyclingBinSortBouncePlaying(currentBin) && recyclingBinOriginalScales.TryGetValue(currentBin, out Vector3 newOriginal))
        {
            LeanTween.cancel(currentBin);
            LeanTween.scale(currentBin, newOriginal * 1.03f, 0.125f);
        }
    }

    /// <summary>
    /// Treats a destroyed bin, or one with no RecyclingBinTB, as not bouncing.
    /// </summary>
    private static bool IsRecyclingBinSortBouncePlaying(GameObject recyclingBin)
    {
        if (recyclingBin == null)
        {
            return false;
        }

        RecyclingBinTB recyclingBinTb = recyclingBin.GetComponent<RecyclingBinTB>();
        return recyclingBinTb != null && recyclingBinTb.IsSortBouncePlaying;
    }

    /// <summary>
    /// Same overlap tracking as the bins, but with no visual highlight. The tool entered most
    /// recently becomes current.
    /// </summary>
    private void RegisterRestorationToolEnter(GameObject restorationTool)
    {
        if (restorationTool == null)
        {
            return;
        }

        overlappingRestorationTools.Add(restorationTool);
        isOnRestorationTool = true;
        currentRestorationTool = restorationTool;
    }

    /// <summary>
    /// When the last overlapped tool is left, the tool state is cleared. Otherwise the current tool
    /// is kept, or replaced by a remaining one.
    /// </summary>
    private void RegisterRestorationToolExit(GameObject restorationTool)
    {
        if (restorationTool == null)
        {
            return;
        }

        overlappingRestorationTools.Remove(restorationTool);
        if (overlappingRestorationTools.Count == 0)
        {
            isOnRestorationTool = false;
            currentRestorationTool = null;
            return;
        }

        isOnRestorationTool = true;
        if (currentRestorationTool == null || !overlappingRestorationTools.Contains(currentRestorationTool))
        {
            currentRestorationTool = overlappingRestorationTools.First();
        }
    }

    /// <summary>
    /// Returns the current tool only while it is still overlapped. Otherwise it picks a remaining
    /// one, or null, and updates isOnRestorationTool.
    /// </summary>
    private GameObject GetCurrentRestorationTool()
    {
        if (currentRestorationTool != null && overlappingRestorationTools.Contains(currentRestorationTool))
        {
            return currentRestorationTool;
        }

        currentRestorationTool = overlappingRestorationTools.FirstOrDefault();
        isOnRestorationTool = currentRestorationTool != null;
        return currentRestorationTool;
    }

    /// <summary>
    /// The customer entered most recently becomes the one a drop is offered to.
    /// </summary>
    private void RegisterCustomerEnter(Transform customer)
    {
        if (customer == null)
        {
            return;
        }

        overlappingCustomers.Add(customer);
        isOnCustomer = true;
        SetCurrentCustomer(customer);
    }

    private void RegisterCustomerExit(Transform customer)
    {
        if (customer == null)
        {
            return;
        }

        overlappingCustomers.Remove(customer);
        if (overlappingCustomers.Count == 0)
        {
            isOnCustomer = false;
            SetCurrentCustomer(null);
            return;
        }

        isOnCustomer = true;
        if (currentCustomer == null || !overlappingCustomers.Contains(currentCustomer))
        {
            SetCurrentCustomer(overlappingCustomers.First());
        }
    }

    /// <summary>
    /// Checks the current customer against the overlap set and falls back the same way as the bins
    /// and tools.
    /// </summary>
    private Transform GetCurrentCustomer()
    {
        if (currentCustomer != null && overlappingCustomers.Contains(currentCustomer))
        {
            return currentCustomer;
        }

        SetCurrentCustomer(overlappingCustomers.FirstOrDefault());
        isOnCustomer = currentCustomer != null;
        return currentCustomer;
    }

    /// <summary>
    /// Clears only the customer tracking state; nothing is rescaled.
    /// </summary>
    private void ResetCustomerHighlights()
    {
        overlappingCustomers.Clear();
        isOnCustomer = false;
        currentCustomer = null;
    }

    private void SetCurrentCustomer(Transform nextCurrentCustomer)
    {
        currentCustomer = nextCurrentCustomer;
    }

    /// <summary>
    /// Clears every overlap set and the tool state, restoring the scale of any highlighted bin, so
    /// an item that is enabled again starts with no leftover targets.
    /// </summary>
    private void OnDisable()
    {
        ResetCustomerHighlights();
        ResetRecyclingBinHighlights();
        overlappingRestorationTools.Clear();
        isOnRestorationTool = false;
        currentRestorationTool = null;
    }

    /// <summary>
    /// Runs every frame. It hides the tooltip while a map, tutorial, collection log or minigame
    /// panel is open. In click-to-hold mode it drops the item on a new click and makes the held
    /// item follow the mouse. The consumed-press flag is reset last.
    /// </summary>
    private void Update()
    {
        bool isPanelOpen = GameObject.Find("Map(Clone)") != null || GameObject.Find("TutorialMessage(Clone)") != null || GameManagerTB.Instance.currentMinigame != null || GameObject.Find("CollectionLogPanelNEW(Clone)") != null;
        if (isPanelOpen)
        {
            GetComponent<LanleLor.TooltipDemo.ReactToPointer>().enabled = false;
        }

        // Any left mouse press while the item is held drops it, except the press that
        // OnPointerDown has already handled this frame.
        if (IsClickToHoldEnabled() && isBeingHeld && isDraggable && !isBuried && Input.GetMouseButtonDown(0) && !_clickToHoldToggleConsumedThisFrame)
        {
            DropHeldItemFromRegularClick();
        }

        if (IsClickToHoldEnabled() && isBeingHeld && isDraggable && !isBuried)
        {
            Vector3 currentMousePos = Input.mousePosition;
            // The delta is measured from last frame's mouse position. On the first frame after
            // pickup it is measured from the position StartHolding saved.
            Vector3 screenDelta = currentMousePos - _lastMouseScreenPos;
            _lastMouseScreenPos = currentMousePos;
            DragMoveByDelta(screenDelta);


            if (GameManagerTB.Instance.currentScene.name.StartsWith("Beach") || GameManagerTB.Instance.currentScene.name.StartsWith("Island"))
            {
                transform.SetParent(GameManagerTB.Instance.currentBeachParent.transform);
            }
            else if (GameManagerTB.Instance.currentScene.name == "Home")
            {
                if (GameManagerTB.Instance.isMinigameInProgress)
                {
                    transform.SetParent(GameManagerTB.Instance.currentMinigame.transform);
                }
                else
                {
                    transform.SetParent(GameObject.Find("Home").transform);
                }
            }
            else if (GameManagerTB.Instance.currentScene.name == "Store")
            {
                transform.SetParent(GameObject.Find("Store").transform);
            }
            else if (GameManagerTB.Instance.currentScene.name == "JunkStore")
            {
                transform.SetParent(GameObject.Find("JunkStore").transform);
            }

            if (!GameManagerTB.Instance.isMinigameInProgress)
            {
                transform.SetSiblingIndex(GameObject.Find("MapButton").transform.GetSiblingIndex() - 1);
            }
        }

        // In these scenes the tooltip is off while this item is held. It is on otherwise, unless a
        // panel is open, so the disable at the top of Update is not undone.
        if (GameManagerTB.Instance.currentScene.name == "Beach(Scrollable)" || GameManagerTB.Instance.currentScene.name.StartsWith("Island") ||
            GameManagerTB.Instance.currentScene.name == "JunkStore" || GameManagerTB.Instance.currentScene.name == "Store" || GameManagerTB.Instance.currentScene.name == "Home")
        {
            if (GameManagerTB.Instance.hasItemInHand == true && isBeingHeld == true)
            {
                GetComponent<LanleLor.TooltipDemo.ReactToPointer>().enabled = false;
            }
            else if (!isPanelOpen)
            {
                GetComponent<LanleLor.TooltipDemo.ReactToPointer>().enabled = true;
            }
        }

        // Cleared at the end of the frame, so only the press that OnPointerDown handled is exempt
        // from the drop check.
        _clickToHoldToggleConsumedThisFrame = false;
    }


}
