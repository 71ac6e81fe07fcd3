/*
 * Runs a day's stream of customers. OnEnable clears leftover customers and swaps HotelOwnerBad for
 * the hippie sprite once that flag is set. If the counter has items, it then calls SpawnCustomer
 * every customerSpawnRate seconds after initialDelay until OnDisable cancels it. Each spawn needs
 * a free slot, an unasked counter item and daily quota left; it may start the day's random event,
 * creates the customer, tweens it in and enables its patience once the order bubble is shown.
 * Update ends the day when the slots are empty and the quota is used up.
 */
using DG.Tweening;
using Steamworks;
using Spine.Unity;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class CustomerSpawner : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; other classes reach the spawner through this field.
    /// </summary>
    public static CustomerSpawner Instance;

    public float initialDelay, customerApproachDuration;
    [SerializeField] private float bubbleRevealDuration;
    public float customerSpawnRate;

    public List<Transform> customerSlots = new();
    public List<Sprite> customerSprites = new();
    public List<SkeletonDataAsset> customerSkeletons = new();



    public List<GameObject> greenNPCPool = new();
    public List<GameObject> whiteNPCPool = new();

    public GameObject customerPrefab;

    public int numOfCustomersToSpawnToday;
    public int numOfCustomersSpawnedToday;
    public bool didLastCustomerLeave;

    public Sprite hotelOwnerHippieSprite;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Removes customers left in any slot before a new run starts.
    /// </summary>
    private void OnEnable()
    {
        foreach (var slot in customerSlots)
        {
            if (slot.childCount != 0)
            {
                Destroy(slot.GetChild(0).gameObject);
            }
        }

        // The Contains check keeps repeated enables from adding the hippie sprite twice.
        if (GameManagerTB.Instance.didHotelOwnerBecomeHippie && !customerSprites.Contains(hotelOwnerHippieSprite))
        {
            customerSprites.Add(hotelOwnerHippieSprite);
            customerSprites.Remove(customerSprites.Where(sprite => sprite.name == "HotelOwnerBad").FirstOrDefault());
        }

        if (GameManagerTB.Instance.itemsOnTheCounterIDs.Count > 0)
        {
          // Called by name; OnDisable stops it with the same string.
          InvokeRepeating("SpawnCustomer", initialDelay, customerSpawnRate);
        }
    }

    public void SpawnCustomer()
    {
        var availableItems = StoreManager.Instance.itemsOnTheCounter
                                            .Where(item => !item.GetComponent<BeachItemInfo>().isAsked)
                                            .ToList();

        var availableSlots = customerSlots.Where(slot => slot.childCount == 0).ToList();

        // A tick that returns here doesn't count against the quota, so the next tick tries again.
        if (availableSlots.Count == 0 || availableItems.Count == 0 || numOfCustomersSpawnedToday >= numOfCustomersToSpawnToday) return;

        numOfCustomersSpawnedToday++;

        GameManagerTB.Instance.totalCustomersServedToday++;

        if (GameObject.Find("GameCanvas").GetComponent<TutorialManagerTB>().enabled && GameManagerTB.Instance.numOfCustomersVisitedToday == 0)
        {
            GameObject.Find("GameCanvas").GetComponent<TutorialManagerTB>().ShowTutorial(4016);
            GameManagerTB.Instance.numOfCustomersVisitedToday++;
        }

        // The random event has a 30% chance per spawn, or 50% with upgrade 1117, and happens at
        // most once a day. The count has already been incremented, so the final customer can't
        // trigger it: with a quota of 8, only spawns 1 to 7 can.
        int chance = 30;

        if (GameManagerTB.Instance.ownedDIYUpgrades.Contains(1117))
        {
            chance = 50;
        }

        if (numOfCustomersSpawnedToday < numOfCustomersToSpawnToday && Random.Range(0, 100) < chance && !GameManagerTB.Instance.didRandomEventHappenToday)
        {
            RandomEventManager.Instance.StartRandomEvent();
            GameManagerTB.Instance.didRandomEventHappenToday = true;
        }

        var spawnPoint = availableSlots[Random.Range(0, availableSlots.Count)];

        GameObject spawnedCustomer;

        // The fourth customer of the day, outside the demo, comes from the white NPC pool 75% of
        // the time.
        if (numOfCustomersSpawnedToday == 4 && !(DemoManager.instance.IsDemo()) && Random.Range(0, 100) < 75)
        {
            spawnedCustomer = Instantiate(whiteNPCPool[Random.Range(0, whiteNPCPool.Count)], spawnPoint);
        }
        else
        {
            spawnedCustomer = Instantiate(customerPrefab, spawnPoint);
        }

        // A short vertical bob played while the customer scales up during its approach.
        LeanTween.moveY(spawnedCustomer, spawnedCustomer.transform.position.y + 0.25f, customerApproachDuration / 4f).setEase(LeanTweenType.easeInOutSine).setLoopPingPong(2);

        LeanTween.scale(spawnedCustomer, Vector3.one * 1f, customerApproachDuration).setOnComplete(() =>
        {
            spawnedCustomer.transform.Find("Order").gameObject.SetActive(true);

            // Patience is enabled only once the bubble has fully faded in, so the countdown
            // doesn't start before the order is visible.
            LeanTween.alphaCanvas(spawnedCustomer.transform.Find("Order").GetComponent<CanvasGroup>(), 1f, bubbleRevealDuration).setOnComplete(() =>
            {
                if (spawnedCustomer.transform.Find("Order").Find("OrderContent").Find("PatienceParent").Find("Patience").GetComponent<CustomerPatience>() != null)
                {
                    spawnedCustomer.transform.Find("Order").Find("OrderContent").Find("PatienceParent").Find("Patience").GetComponent<CustomerPatience>().enabled = true;
                }
            });

            if (spawnedCustomer.name.StartsWith("IceCream"))
            {
                // For ice cream customers, one random child is hidden before the group fades in.
                spawnedCustomer.transform.Find("IceCreams").GetChild(Random.Range(0, spawnedCustomer.transform.Find("IceCreams").childCount)).gameObject.SetActive(false);
                LeanTween.alphaCanvas(spawnedCustomer.transform.Find("IceCreams").GetComponent<CanvasGroup>(), 1f, bubbleRevealDuration);
            }
        });
    }

    private void OnDisable()
    {
        CancelInvoke("SpawnCustomer");
    }

    void Update()
    {
        if (!didLastCustomerLeave)
        {
            // Fires once, when exactly three slots are empty and every customer for the day has
            // spawned; it opens the end-of-day panel and re-enables the map button.
            if (customerSlots.Where(slot => slot.childCount == 0).ToList().Count == 3 && numOfCustomersSpawnedToday == numOfCustomersToSpawnToday)
            {
                var endOfDayPanel = Instantiate(GameManagerTB.Instance.endOfDayPanelPrefab, GameObject.Find("Store").transform);
                LeanTween.alphaCanvas(endOfDayPanel.GetComponent<CanvasGroup>(), 1f, 0.25f);
                didLastCustomerLeave = true;

                StoreManager.Instance.mapButton.GetComponent<Button>().interactable = true;
            }
        }
    }
}
