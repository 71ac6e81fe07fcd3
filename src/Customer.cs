/*
 * Sets up and runs one shop customer. Start picks a sprite that no customer on screen is using and
 * records it in GameManagerTB.currentCustomerSprites. It then fits the matching Spine skeleton,
 * reserves an item by setting its BeachItemInfo.isAsked and works out the offered price and
 * haggling odds. BidButton runs a chain of tweens for one haggle attempt: success raises the
 * price, and failure either sends the customer away or costs patience through CustomerPatience.
 * Every leaving path must clear isAsked and remove the sprite from the shared list, so both can be
 * used by later customers.
 */
using Coffee.UIEffects;
using DG.Tweening;
using NaughtyAttributes;
using Spine.Unity;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using Unity.VisualScripting;
using UnityEngine;
using UnityEngine.UI;

public class Customer : MonoBehaviour
{
    /// <summary>
    /// The item this customer asks for; its isAsked flag stays set while this customer holds it.
    /// </summary>
    public GameObject itemToBuy;
    /// <summary>
    /// Starts at the item's price, is scaled by upgrades in Start and rises with each successful
    /// haggle.
    /// </summary>
    public int priceOffered;
    public Image orderImage;
    public TMP_Text priceText;
    /// <summary>
    /// While either flag is set, BidButton ignores presses and CustomerPatience.Update stops the
    /// countdown.
    /// </summary>
    public bool isThinking, isBuying;
    public CustomerPatience customerPatience;

    /// <summary>
    /// These four values are copied from GameManagerTB in Start; the chances are compared with a
    /// 0–99 roll, so they act as percentages.
    /// </summary>
    public int bargainSuccessChance;
    public int priceIncreasePercentage;
    public int instantLeaveChance;
    public int patienceLostUponRejection;

    public List<Sprite> spritesToChooseFrom = new();

    /// <summary>
    /// Stays -1 until Start chooses an item, and IsRequestedItem returns false while it is
    /// negative.
    /// </summary>
    public int requestedItemId = -1;

    private void Start()
    {
        // Leaves out sprites already used by customers now present, so a new customer doesn't copy
        // one on screen.
        spritesToChooseFrom = GameObject.Find("CustomerSpawnPoints").GetComponent<CustomerSpawner>().customerSprites
            .Except(GameManagerTB.Instance.currentCustomerSprites)
            .ToList();

        GetComponent<Image>().sprite = spritesToChooseFrom[Random.Range(0, spritesToChooseFrom.Count)];
        // Registered so later customers skip this sprite; the leaving paths in BidButton and
        // CustomerPatience remove it again.
        GameManagerTB.Instance.currentCustomerSprites.Add(GetComponent<Image>().sprite);

        // The skeletons for these sprites are shown at half scale and centred.
        if (GetComponent<Image>().sprite.name == "DIY_Aunt" | GetComponent<Image>().sprite.name == "Electronic_Guy"
            | GetComponent<Image>().sprite.name == "FairGirl" | GetComponent<Image>().sprite.name == "HotelOwnerBad"
            | GetComponent<Image>().sprite.name == "Recycle_Guy" | GetComponent<Image>().sprite.name == "Nurse_Town"
            | GetComponent<Image>().sprite.name == "HotelOwnerHippie" | GetComponent<Image>().sprite.name == "Hawaiian_Boy"
            | GetComponent<Image>().sprite.name == "Hawaiian_Girl")
        {
            transform.Find("SkeletonGraphic (Customer)").localScale = Vector3.one * 0.5f;
            transform.Find("SkeletonGraphic (Customer)").localPosition = Vector3.zero;
        }

        // Takes the first skeleton asset whose name contains the sprite name; Initialize(true)
        // rebuilds the graphic so the new asset takes effect.
        transform.Find("SkeletonGraphic (Customer)").GetComponent<SkeletonGraphic>().skeletonDataAsset = GameObject.Find("CustomerSpawnPoints").GetComponent<CustomerSpawner>()
            .customerSkeletons.Where(skeleton => skeleton.name.Contains(GetComponent<Image>().sprite.name)).FirstOrDefault();
        transform.Find("SkeletonGraphic (Customer)").GetComponent<SkeletonGraphic>().Initialize(true);

        // These per-sprite offsets run after initialisation and replace its position.
        if (GetComponent<Image>().sprite.name == "Boy_1")
        {
            transform.Find("SkeletonGraphic (Customer)").localPosition = new Vector2(-32f, -385f);
        }

        if (GetComponent<Image>().sprite.name == "Chill_Guy")
        {
            transform.Find("SkeletonGraphic (Customer)").localPosition = new Vector2(-27.5f, -385f);
        }

        if (GetComponent<Image>().sprite.name == "Grumpy_Girl")
        {
            transform.Find("SkeletonGraphic (Customer)").localPosition = new Vector2(-7.5f, -385f);
        }

        if (GetComponent<Image>().sprite.name == "Hippie_Girl")
        {
            transform.Find("SkeletonGraphic (Customer)").localPosition = new Vector2(-15f, -385f);
        }

        if (GetComponent<Image>().sprite.name == "Lawyer")
        {
            transform.Find("SkeletonGraphic (Customer)").localPosition = new Vector2(7.5f, -371.5f);
        }

        if (GetComponent<Image>().sprite.name == "Serene_Man")
        {
            transform.Find("SkeletonGraphic (Customer)").localPosition = new Vector2(32.5f, -385f);
        }

        if (GetComponent<Image>().sprite.name == "Sporty_Boy")
        {
            transform.Find("SkeletonGraphic (Customer)").localPosition = new Vector2(-32.5f, -385f);
        }

        if (GetComponent<Image>().sprite.name == "Strawberry_Girl")
        {
            transform.Find("SkeletonGraphic (Customer)").localPosition = new Vector2(0f, -385f);
        }

        if (GetComponent<Image>().sprite.name == "Teenager")
        {
            transform.Find("SkeletonGraphic (Customer)").localPosition = new Vector2(0f, -385f);
        }

        // All unasked BeachItemInfo objects in the scene; only the last branch below draws from
        // this pool.
        var itemPool = FindObjectsByType<BeachItemInfo>(FindObjectsSortMode.None)
                            .Where(item => !item.GetComponent<BeachItemInfo>().isAsked).ToList();

        // HotelOwner sprites take the highest-priced counter item; the sort is stable, so a tie
        // goes to the item earlier on the counter.
        if (GetComponent<Image>().sprite.name.StartsWith("HotelOwner"))
        {
            var item = StoreManager.Instance.itemsOnTheCounter.OrderByDescending(item => item.GetComponent<BeachItemInfo>().price).FirstOrDefault();
            itemToBuy = item;
            itemToBuy.GetComponent<BeachItemInfo>().isAsked = true;
            requestedItemId = item.GetComponent<BeachItemInfo>().id;
        }
        else if (GetComponent<Image>().sprite.name.StartsWith("Recycle_Guy"))
        {
            // Recycle_Guy takes the cheapest counter item instead.
            var item = StoreManager.Instance.itemsOnTheCounter.OrderBy(item => item.GetComponent<BeachItemInfo>().price).FirstOrDefault();
            itemToBuy = item;
            itemToBuy.GetComponent<BeachItemInfo>().isAsked = true;
            requestedItemId = item.GetComponent<BeachItemInfo>().id;
        }
        else
        {
            itemToBuy = itemPool[Random.Range(0, itemPool.Count)].gameObject;
            itemToBuy.GetComponent<BeachItemInfo>().isAsked = true;
            requestedItemId = itemToBuy.GetComponent<BeachItemInfo>().id;
        }

        priceOffered = itemToBuy.GetComponent<BeachItemInfo>().price;

        // Owning both upgrades raises the price by 20%, and owning either one raises it by 10%;
        // the int cast truncates, so a price of 25 becomes 30 with both and 27 with one.
        if (GameManagerTB.Instance.ownedDIYUpgrades.Contains(1107) && GameManagerTB.Instance.ownedDIYUpgrades.Contains(1108))
        {
            priceOffered = (int)(priceOffered * 1.2f);
        }
        else if (GameManagerTB.Instance.ownedDIYUpgrades.Contains(1107) || GameManagerTB.Instance.ownedDIYUpgrades.Contains(1108))
        {
            priceOffered = (int)(priceOffered * 1.1f);
        }

        orderImage.sprite = itemToBuy.GetComponent<BeachItemInfo>().item.Image;

        // Sprites under 100 px on either side are drawn at native size and scaled to 0.4; larger
        // ones keep their aspect ratio inside the image rect.
        if (orderImage.sprite.texture.width < 100 || orderImage.sprite.texture.height < 100)
        {
            orderImage.SetNativeSize();
            orderImage.transform.localScale = Vector3.one * 0.4f;
        }
        else
        {
            orderImage.preserveAspect = true;
        }

        priceText.text = priceOffered.ToString();

        bargainSuccessChance = GameManagerTB.Instance.baseBargainSuccessChance;

        if (StoreManager.Instance.icecreamEffectOfTheDay == "BargainChance")
        {
            // A 50% bonus using integer division: 30 becomes 45, and 25 becomes 37.
            bargainSuccessChance += bargainSuccessChance / 2;
        }

        priceIncreasePercentage = GameManagerTB.Instance.priceIncreasePercentage;

        if (StoreManager.Instance.icecreamEffectOfTheDay == "BargainPrice")
        {
            // Same integer bonus as above: 20 becomes 30.
            priceIncreasePercentage += priceIncreasePercentage / 2;
        }


        instantLeaveChance = GameManagerTB.Instance.instantLeaveChance;

        // CustomerPatience.Start halves or doubles patience, so its change survives only if it
        // runs after this assignment.
        customerPatience.patience = GameManagerTB.Instance.baseCustomerPatience;
        patienceLostUponRejection = GameManagerTB.Instance.patienceLostUponRejection;
    }

    /// <summary>
    /// One haggle: the order fades out and the thinking image pulses, then a roll decides the
    /// result. On success the price rises and the next attempt gets 5 points harder. On failure the
    /// customer may leave at once, or else adds patienceLostUponRejection to the patience timer.
    /// </summary>
    public void BidButton()
    {
        // Stops a second haggle from overlapping tweens that are still running, or from starting
        // during a purchase.
        if (isThinking || isBuying) return;

        isThinking = true;

        transform.Find("SkeletonGraphic (Customer)").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "think", true);

        LeanTween.alphaCanvas(transform.Find("Order").Find("OrderContent").GetComponent<CanvasGroup>(), 0f, 0.5f).setOnComplete(() =>
        {
            // The thinking image ping-pongs twice, and the roll happens only when that ends.
            LeanTween.alphaCanvas(transform.Find("Order").Find("ThinkingImage").GetComponent<CanvasGroup>(), 1f, 0.75f).setLoopPingPong(2).setOnComplete(() =>
            {
                // bargainRoll is 0 to 99, so bargainSuccessChance works as a percentage.
                var bargainRoll = Random.Range(0, 100);

                // The first haggle during the tutorial is forced to roll 1, so it succeeds
                // whenever bargainSuccessChance is 2 or more.
                if (GameObject.Find("GameCanvas").GetComponent<TutorialManagerTB>().enabled && !GameManagerTB.Instance.didHaggleForTheFirstTime)
                {
                    GameManagerTB.Instance.didHaggleForTheFirstTime = true;
                    bargainRoll = 1;
                }

                if (bargainRoll < bargainSuccessChance)
                {
                    transform.Find("SkeletonGraphic (Customer)").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "idle", true);
                    // Rounded up: 100 at 20% gives 120, and 33 at 10% gives 36.3, which becomes
                    // 37.
                    priceOffered = Mathf.CeilToInt(priceOffered * (1 + (priceIncreasePercentage / 100f)));
                    priceText.text = priceOffered.ToString();

                    GameManagerTB.Instance.successfulBargainCountToday++;
                    GameManagerTB.Instance.totalNumOfSuccessfulHaggles++;

                    // Runs on every successful haggle once the total has reached 50.
                    if (GameManagerTB.Instance.totalNumOfSuccessfulHaggles >= 50)
                    {
                        SteamAchievementManager.Instance.Achieve("ach31");
                    }

                    LeanTween.alphaCanvas(transform.Find("Order").Find("OrderContent").GetComponent<CanvasGroup>(), 1f, 0.5f).setOnComplete(() =>
                    {
                        // Each success lowers the chance by 5, but only while it is positive; 3
                        // drops to -2, and after that no roll can succeed.
                        if (bargainSuccessChance > 0)
                        {
                            bargainSuccessChance -= 5;
                        }

                        // Cleared only after the order has faded back in, so the next bid and the
                        // patience countdown wait for the tween.
                        isThinking = false;
                    });
                }
                else
                {
                    transform.Find("SkeletonGraphic (Customer)").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "sad", false);
                    transform.Find("SkeletonGraphic (Customer)").GetComponent<SkeletonGraphic>().AnimationState.AddAnimation(0, "idle", true, 0f);

                    // A fresh roll, separate from the haggle roll, decides whether the refused
                    // customer walks out.
                    var leaveRoll = Random.Range(0, 100);

                    if (leaveRoll < instantLeaveChance)
                    {
                        GameManagerTB.Instance.unsuccessfulBargainCountToday++;

                        LeanTween.alphaCanvas(transform.Find("Order").Find("RejectionImage").GetComponent<CanvasGroup>(), 1f, 0.5f).setOnComplete(() =>
                        {
                            LeanTween.delayedCall(0.5f, () =>
                            {
                                // Frees the reserved item and the sprite before the fade-out, so
                                // new customers can ask for them.
                                if (itemToBuy != null)
                                {
                                    BeachItemInfo beachItemInfo = itemToBuy.GetComponent<BeachItemInfo>();
                                    if (beachItemInfo != null) beachItemInfo.isAsked = false;
                                }

                                GameManagerTB.Instance.currentCustomerSprites.Remove(GetComponent<Image>().sprite);
                                GetComponent<FadeAndDestroyObject>().FadeAndDestroy();
                            });
                        });
                    }
                    else
                    {
                        GameManagerTB.Instance.unsuccessfulBargainCountToday++;

                        LeanTween.alphaCanvas(transform.Find("Order").Find("OrderContent").GetComponent<CanvasGroup>(), 1f, 0.5f).setOnComplete(() =>
                        {
                            isThinking = false;
                            // The penalty moves the timer toward patience and the fill is
                            // recomputed: with patience 10, a timer of 4 and a penalty of 3, the
                            // fill becomes 0.3. CheckIfOutOfPatience acts only when the fill
                            // reaches 0.
                            customerPatience.patienceTimer += patienceLostUponRejection;
                            customerPatience.GetComponent<Image>().fillAmount = (1 - Mathf.Clamp01(customerPatience.patienceTimer / customerPatience.patience));

                            customerPatience.CheckIfOutOfPatience();
                        });
                    }
                }
            });
        });
    }

    /// <summary>
    /// Compares by id, so any object with the requested id counts, not only the reserved instance.
    /// </summary>
    public bool IsRequestedItem(GameObject offeredItem)
    {
        if (offeredItem == null || requestedItemId < 0) return false;

        BeachItemInfo offeredInfo = offeredItem.GetComponent<BeachItemInfo>();
        if (offeredInfo == null) return false;

        return requestedItemId == offeredInfo.id;
    }

    /// <summary>
    /// After a sale, clears the reservation only when a different object was sold; if the reserved
    /// item itself was sold, its flag is left alone.
    /// </summary>
    public void ReleaseReservedAskedItemIfDifferent(GameObject soldItem)
    {
        if (itemToBuy == null || itemToBuy == soldItem) return;

        BeachItemInfo reservedInfo = itemToBuy.GetComponent<BeachItemInfo>();
        if (reservedInfo != null) reservedInfo.isAsked = false;
    }
}
