/*
 * A buried beach spot that is dug by holding the shovel on it for holdTimeRequired seconds.
 * StartDigging arms the hold. Update adds frame time and drives the fill of the shared "DigTimer"
 * bar, and StopDigging cancels and loses the progress. Reaching the limit completes the spot once,
 * which hides it. If it has a child item, completion unburies the item, records a first discovery
 * with a notification, awards an achievement when that discovery completes its collection,
 * advances tutorial steps and moves the item onto the scrollable beach layer.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Linq;

public class DigSpot : MonoBehaviour
{
    [Header("Hold Settings")]
    public float holdTimeRequired = 3f;
    [SerializeField] private bool isHolding = false;
    [SerializeField] private float currentHoldTime = 0f;

    [Header("Visual Feedback")]
    [SerializeField] private Image image;
    [SerializeField] private Color normalColor = Color.white;
    [SerializeField] private Color holdingColor = Color.yellow;
    [SerializeField] private Color completedColor = Color.green;

    public bool isHoldTimeRequiredModified = false;
    /// <summary>
    /// Once true, StartDigging and UpdateHoldProgress return early until ResetDigSpot clears it.
    /// </summary>
    public bool isCompleted = false;
    /// <summary>
    /// Set by StartDigging and checked by StopDigging. Completion leaves it true, so a later
    /// StopDigging still fades the timer out.
    /// </summary>
    public bool isPointerDown = false;
    public bool isRevealed = false;

    private void OnEnable()
    {
        if (image == null)
        {
            image = GetComponent<Image>();
        }
        // The sprite is picked 0.1 s later from the current beach spawner's digSprites, at a
        // random index in [0, Count). The colour below is set at once.
        LeanTween.delayedCall(0.1f, () =>
        {
            image.sprite = GameManagerTB.Instance.currentBeachParent.GetComponent<BeachManager>().itemSpawner.digSprites[Random.Range(0, GameManagerTB.Instance.currentBeachParent.GetComponent<BeachManager>().itemSpawner.digSprites.Count)];
        });
        if (image != null)
        {
            image.color = normalColor;
        }
    }

    private void Update()
    {
        UpdateHoldProgress();
    }

    // Called by the Shovel's trigger
    public void StartDigging()
    {
        if (isCompleted) return;

        isPointerDown = true;
        isHolding = true;
        // Each new hold starts from zero, so stopping and restarting throws away earlier progress.
        currentHoldTime = 0f;

        if (image != null)
        {
            image.color = holdingColor;
        }

        Debug.Log("Started holding DigSpot");
        // The timer bar is found by name on each call, faded in over 0.25 s, and its fill is
        // cleared.
        LeanTween.alphaCanvas(GameObject.Find("DigTimer").GetComponent<CanvasGroup>(), 1f, 0.25f);
        GameObject.Find("DigTimer").transform.Find("Fill").GetComponent<Image>().fillAmount = 0f;
    }

    public void StopDigging()
    {
        // A stop without a previous start does nothing.
        if (isPointerDown)
        {
            EndHold();
        }
    }

    private void EndHold()
    {
        isPointerDown = false;
        isHolding = false;
        currentHoldTime = 0f;
        // The fill is reset only after the fade ends, so the bar does not visibly jump to empty.
        LeanTween.alphaCanvas(GameObject.Find("DigTimer").GetComponent<CanvasGroup>(), 0f, 0.25f).setOnComplete(() =>
        {
            GameObject.Find("DigTimer").transform.Find("Fill").GetComponent<Image>().fillAmount = 0f;
        });

        if (!isCompleted && image != null)
        {
            // A completed spot keeps its completed colour.
            image.color = normalColor;
        }

        Debug.Log("Stopped holding DigSpot");
    }

    private void UpdateHoldProgress()
    {
        if (!isHolding || isCompleted) return;

        currentHoldTime += Time.deltaTime;
        // Fill is the clamped fraction held, e.g. 1.2 s of 3 s gives 0.4.
        GameObject.Find("DigTimer").transform.Find("Fill").GetComponent<Image>().fillAmount = Mathf.Clamp01(currentHoldTime / holdTimeRequired);

        // Frame time can overshoot, so currentHoldTime may end slightly above the limit, e.g. 3.01
        // s.
        if (currentHoldTime >= holdTimeRequired)
        {
            CompleteHold();
        }
    }

    private void CompleteHold()
    {
        // Setting isCompleted first stops later Updates from completing again.
        isCompleted = true;
        isHolding = false;

        if (image != null)
        {
            image.color = completedColor;
        }

        Debug.Log("DigSpot hold completed!");

        OnHoldCompleted();
    }

    private void OnHoldCompleted()
    {
        // The spot fades over 0.5 s while the timer hides over 0.25 s.
        LeanTween.alphaCanvas(GetComponent<CanvasGroup>(), 0f, 0.5f);
        LeanTween.alphaCanvas(GameObject.Find("DigTimer").GetComponent<CanvasGroup>(), 0f, 0.25f);

        // Turning off the collider keeps the shovel's trigger from reaching this spot again.
        GetComponent<CircleCollider2D>().enabled = false;

        // If there is a child item, spawn it
        if (transform.childCount != 0)
        {
            // The first child is treated as the buried item; it scales to 110% and back once.
            LeanTween.scale(transform.GetChild(0).gameObject, transform.GetChild(0).localScale * 1.1f, 0.3f).setLoopPingPong(1);

            // Determines whether the item is movable
            transform.GetChild(0).GetComponent<BeachItemInfo>().isBuried = false;

            GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("FoundTreasure").GetComponent<AudioSource>());

            // Checks if the item is newly discovered & adds a discovery notification
            if (!GameManagerTB.Instance.discoveredItems.Contains(transform.GetChild(0).GetComponent<BeachItemInfo>().item.ItemId))
            {
                // The Contains check above keeps ids unique, so the count below counts each item
                // once, and the achievement check runs only on a new discovery.
                GameManagerTB.Instance.discoveredItems.Add(transform.GetChild(0).GetComponent<BeachItemInfo>().item.ItemId);
                // Created at notificationSpotOutside, from where it slides in, then moved under
                // the beach parent just after MapButton in sibling order.
                GameObject notification = Instantiate(GameManagerTB.Instance.discoveryNotificationPrefab, GameManagerTB.Instance.notificationSpotOutside);
                notification.GetComponent<DiscoveryNotificationInfo>().item = transform.GetChild(0).GetComponent<BeachItemInfo>().item;
                notification.transform.SetParent(GameManagerTB.Instance.currentBeachParent.transform);
                notification.transform.SetSiblingIndex(GameObject.Find("MapButton").transform.GetSiblingIndex() + 1);

                // Ids of every item that shares this item's collection.
                var collectionItemIds = GameManagerTB.Instance.beachItems.items
                    .Where(item => item.CollectionId == transform.GetChild(0).GetComponent<BeachItemInfo>().item.CollectionId)
                    .Select(item => item.ItemId)
                    .ToHashSet();

                // E.g. a collection of 5 items with 4 already found becomes complete when this
                // fifth one is added, since 5 == 5.
                var discoveredInCollection = GameManagerTB.Instance.discoveredItems
                    .Count(itemId => collectionItemIds.Contains(itemId));

                int size = collectionItemIds.Count;

                if (discoveredInCollection == size)
                {
                    // Collection ids 3001 to 3021 map in order to "ach1" to "ach21"; any other id
                    // awards nothing.
                    if (transform.GetChild(0).GetComponent<BeachItemInfo>().item.CollectionId == 3001)
                    {
                        SteamAchievementManager.Instance.Achieve("ach1");
                    }
                    else if (transform.GetChild(0).GetComponent<BeachItemInfo>().item.CollectionId == 3002)
                    {
                        SteamAchievementManager.Instance.Achieve("ach2");
                    }
                    else if (transform.GetChild(0).GetComponent<BeachItemInfo>().item.CollectionId == 3003)
                    {
                        SteamAchievementManager.Instance.Achieve("ach3");
                    }
                    else if (transform.GetChild(0).GetComponent<BeachItemInfo>().item.CollectionId == 3004)
                    {
                        SteamAchievementManager.Instance.Achieve("ach4");
                    }
                    else if (transform.GetChild(0).GetComponent<BeachItemInfo>().item.CollectionId == 3005)
                    {
                        SteamAchievementManager.Instance.Achieve("ach5");
                    }
                    else if (transform.GetChild(0).GetComponent<BeachItemInfo>().item.CollectionId == 3006)
                    {
                        SteamAchievementManager.Instance.Achieve("ach6");
                    }
                    else if (transform.GetChild(0).GetComponent<BeachItemInfo>().item.CollectionId == 3007)
                    {
                        SteamAchievementManager.Instance.Achieve("ach7");
                    }
                    else if (transform.GetChild(0).GetComponent<BeachItemInfo>().item.CollectionId == 3008)
                    {
                        SteamAchievementManager.Instance.Achieve("ach8");
                    }
                    else if (transform.GetChild(0).GetComponent<BeachItemInfo>().item.CollectionId == 3009)
                    {
                        SteamAchievementManager.Instance.Achieve("ach9");
                    }
                    else if (transform.GetChild(0).GetComponent<BeachItemInfo>().item.CollectionId == 3010)
                    {
                        SteamAchievementManager.Instance.Achieve("ach10");
                    }
                    else if (transform.GetChild(0).GetComponent<BeachItemInfo>().item.CollectionId == 3011)
                    {
                        SteamAchievementManager.Instance.Achieve("ach11");
                    }
                    else if (transform.GetChild(0).GetComponent<BeachItemInfo>().item.CollectionId == 3012)
                    {
                        SteamAchievementManager.Instance.Achieve("ach12");
                    }
                    else if (transform.GetChild(0).GetComponent<BeachItemInfo>().item.CollectionId == 3013)
                    {
                        SteamAchievementManager.Instance.Achieve("ach13");
                    }
                    else if (transform.GetChild(0).GetComponent<BeachItemInfo>().item.CollectionId == 3014)
                    {
                        SteamAchievementManager.Instance.Achieve("ach14");
                    }
                    else if (transform.GetChild(0).GetComponent<BeachItemInfo>().item.CollectionId == 3015)
                    {
                        SteamAchievementManager.Instance.Achieve("ach15");
                    }
                    else if (transform.GetChild(0).GetComponent<BeachItemInfo>().item.CollectionId == 3016)
                    {
                        SteamAchievementManager.Instance.Achieve("ach16");
                    }
                    else if (transform.GetChild(0).GetComponent<BeachItemInfo>().item.CollectionId == 3017)
                    {
                        SteamAchievementManager.Instance.Achieve("ach17");
                    }
                    else if (transform.GetChild(0).GetComponent<BeachItemInfo>().item.CollectionId == 3018)
                    {
                        SteamAchievementManager.Instance.Achieve("ach18");
                    }
                    else if (transform.GetChild(0).GetComponent<BeachItemInfo>().item.CollectionId == 3019)
                    {
                        SteamAchievementManager.Instance.Achieve("ach19");
                    }
                    else if (transform.GetChild(0).GetComponent<BeachItemInfo>().item.CollectionId == 3020)
                    {
                        SteamAchievementManager.Instance.Achieve("ach20");
                    }
                    else if (transform.GetChild(0).GetComponent<BeachItemInfo>().item.CollectionId == 3021)
                    {
                        SteamAchievementManager.Instance.Achieve("ach21");
                    }
                }
            }

            // Handles tutorial presentation
            if (GameObject.Find("GameCanvas").GetComponent<TutorialManagerTB>().enabled)
            {
                // These branches read numOfDigSpotsRevealed, which is not changed here; any value
                // other than 1 or 2 skips both.
                if (GameManagerTB.Instance.numOfDigSpotsRevealed == 1)
                {
                    // The first revealed item is made undraggable, then tutorial 4004 is shown
                    // with an arrow at the treasure bag spawn point and the shovel is returned.
                    transform.GetChild(0).GetComponent<BeachItemInfo>().isDraggable = false;
                    GameObject.Find("GameCanvas").GetComponent<TutorialManagerTB>().ShowTutorial(4004);
                    Instantiate(GameManagerTB.Instance.tutorialArrowPrefab, GameObject.Find("ArrowSpawnPointTreasureBag").transform);
                    GameObject.Find("Shovel").GetComponent<Shovel>().StopHoldingAndReturn();
                }
                else if (GameManagerTB.Instance.numOfDigSpotsRevealed == 2)
                {
                    GameObject.Find("GameCanvas").GetComponent<TutorialManagerTB>().ShowTutorial(4009);
                    Instantiate(GameManagerTB.Instance.tutorialArrowPrefab, GameObject.Find("ArrowSpawnPointTrashBin").transform);
                    GameObject.Find("Shovel").GetComponent<Shovel>().StopHoldingAndReturn();
                    // GetComponentsInChildren searches the whole parent, including this spot's own
                    // item, and destroys every item whose ItemId is not 91. Destroy waits until
                    // the end of the frame, so the code below still runs on the item.
                    foreach (BeachItemInfo beachItemInfo in transform.parent.GetComponentsInChildren<BeachItemInfo>())
                    {
                        if (beachItemInfo.item.ItemId != 91)
                        {
                            Destroy(beachItemInfo.gameObject);
                        }
                    }
                }
            }

            // The item becomes a raycast target so it can receive pointer events now that it is
            // revealed.
            transform.GetChild(0).GetComponent<Image>().raycastTarget = true;

            LeanTween.color(transform.GetChild(0).GetComponent<Image>().rectTransform, Color.white, 0.5f);
            LeanTween.alphaCanvas(transform.GetChild(0).GetComponent<CanvasGroup>(), 1f, 0.5f);
            // The child is cached before SetParent, because afterwards GetChild(0) no longer
            // refers to it.
            Transform child = transform.GetChild(0);
            transform.GetChild(0).SetParent(GameManagerTB.Instance.currentBeachParent.GetComponent<ScrollBeach>().scrollableParent.transform);
            // The index is the Tool-tagged object's index minus one on the new parent, so the item
            // is drawn before the tool; e.g. with the tool at 4 the item goes to 3.
            child.SetSiblingIndex(GameObject.FindGameObjectWithTag("Tool").transform.GetSiblingIndex() - 1);
        }
    }

    // Public methods
    public void ResetDigSpot()
    {
        // Clears the hold state and the colour so that StartDigging no longer returns early.
        isCompleted = false;
        isHolding = false;
        isPointerDown = false;
        currentHoldTime = 0f;

        if (image != null)
        {
            image.color = normalColor;
        }
    }

    // Public properties
    public bool IsCompleted => isCompleted;
    public bool IsHolding => isHolding;
    /// <summary>
    /// Not clamped: after completion it stays at or slightly above 1, e.g. 3.01 / 3.
    /// </summary>
    public float HoldProgress => currentHoldTime / holdTimeRequired;
}
