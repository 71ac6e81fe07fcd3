/*
 * Builds the store scene's counter when the store object is enabled: it registers itself with
 * GameManagerTB, switches the music, and starts the wave ambience that OnDisable stops. On the
 * first enable of a new day, with saved counter item ids present, it clears the slots, opens and
 * styles slots by owned upgrade ids, and instantiates the saved items with their prices into
 * active slots in order. It also shows the owned upgrade objects. After a short delay it sets the
 * customer spawner's daily count and strips the counter items' overlays. The visit day is then
 * recorded, so further enables that day leave the counter as it is.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class StoreManager : MonoBehaviour
{
    public static StoreManager Instance;

    public List<Transform> itemSlots = new List<Transform>();
    public List<GameObject> itemsOnTheCounter = new List<GameObject>();
    public string icecreamEffectOfTheDay;

    public AudioClip StoreMusic;

    public List<GameObject> upgrades = new List<GameObject>();

    public GameObject mapButton;

    public Sprite fancyDisc;
    public Sprite fancierDisc;

    public GameObject displayLastTutorialButton;
    public AudioSource beachDistantWavesAmbLoop;
    public AudioSource wavesAmbLoop;


    private void Awake()
    {
        Instance = this; 
    }

    private void OnEnable()
    {
        GameManagerTB.Instance.currentScene = this.gameObject;
        GameManagerTB.Instance.displayLastTutorialButton = displayLastTutorialButton;
        // The music is switched only when the playing clip's name is not "stall"; otherwise
        // playback continues untouched.
        if (Music.Instance.source.clip.name != "stall")
        {
            Music.Instance.source.clip = StoreMusic;
            Music.Instance.source.Play();
        }
        beachDistantWavesAmbLoop.Play();
        wavesAmbLoop.Play();
        // With no saved counter items the rebuild is skipped, and lastInteractedDayStore below is
        // not updated either.
        if (GameManagerTB.Instance.itemsOnTheCounterIDs.Count == 0)
            return;

        if (GameManagerTB.Instance.lastInteractedDayStore != GameManagerTB.Instance.day)
        {
            if (GameObject.Find("GameCanvas").GetComponent<TutorialManagerTB>().enabled && !GameManagerTB.Instance.didVisitStall)
            {
                GameManagerTB.Instance.didVisitStall = true;
            }

            foreach (Transform t in itemSlots)
            {
                // Destroy takes effect at the end of the frame, so old items are still in their
                // slots when the new ones are instantiated.
                if (t.childCount != 0)
                    Destroy(t.GetChild(0).gameObject);
            }

            icecreamEffectOfTheDay = null;
            itemsOnTheCounter.Clear();

            // Owning both 1101 and 1102 opens every slot, and either one opens the first nine;
            // nothing here deactivates a slot.
            if (GameManagerTB.Instance.ownedDIYUpgrades.Contains(1101) && GameManagerTB.Instance.ownedDIYUpgrades.Contains(1102))
            {
                foreach (Transform slot in itemSlots)
                {
                    slot.gameObject.SetActive(true);
                }
            }
            else if (GameManagerTB.Instance.ownedDIYUpgrades.Contains(1101) || GameManagerTB.Instance.ownedDIYUpgrades.Contains(1102))
            {
                for (int i = 0; i < 9; i++)
                {
                    itemSlots[i].gameObject.SetActive(true);
                }
            }

            if (GameManagerTB.Instance.ownedDIYUpgrades.Contains(1107))
            {
                foreach (Transform slot in itemSlots)
                {
                    slot.GetComponent<UnityEngine.UI.Image>().sprite = fancyDisc;
                }
            }

            // Checked after 1107, so fancierDisc wins when both are owned.
            if (GameManagerTB.Instance.ownedDIYUpgrades.Contains(1108))
            {
                foreach (Transform slot in itemSlots)
                {
                    slot.GetComponent<UnityEngine.UI.Image>().sprite = fancierDisc;
                }
            }

            // Items fill active slots in order, and each price is taken from the same index as its
            // id.
            List<Transform> activeSlots = itemSlots.Where(slot => slot.gameObject.activeInHierarchy).ToList();
            for (int i = 0; i < GameManagerTB.Instance.itemsOnTheCounterIDs.Count; i++)
            {
                GameObject item = Instantiate(ItemSpawner.instance.itemPrefab, activeSlots[i]);
                item.GetComponent<BeachItemInfo>().item = GameManagerTB.Instance.beachItems.GetItemById(GameManagerTB.Instance.itemsOnTheCounterIDs[i]);
                item.GetComponent<BeachItemInfo>().price = GameManagerTB.Instance.itemsOnTheCounterPrices[i];
                item.transform.localScale = Vector3.one * 0.4f;
                itemsOnTheCounter.Add(item);
            }

            // Each upgrade object is shown only when its id is owned.
            foreach (GameObject upgrade in upgrades)
            {
                if (GameManagerTB.Instance.ownedDIYUpgrades
                    .Contains(upgrade.GetComponent<DIYShopUpgradeStoreVersionInfo>().id))
                {
                    upgrade.SetActive(true);
                }
                else
                {
                    upgrade.SetActive(false);
                }
            }

            if (GameObject.Find("GameCanvas").GetComponent<TutorialManagerTB>().enabled &&
                GameManagerTB.Instance.day == 1)
            {
                // On the tutorial's first day the item in the first slot cannot be dragged.
                itemSlots[0].GetChild(0).GetComponent<BeachItemInfo>().isDraggable = false;
            }

            // These run after the loop above, so owning the higher id hides the lower id's object
            // even though that loop just activated it.
            if (GameManagerTB.Instance.ownedDIYUpgrades.Contains(1104))
            {
                upgrades.Find(upgrade =>
                        upgrade.GetComponent<DIYShopUpgradeStoreVersionInfo>().id == 1103)
                    .SetActive(false);
            }

            if (GameManagerTB.Instance.ownedDIYUpgrades.Contains(1106))
            {
                upgrades.Find(upgrade =>
                        upgrade.GetComponent<DIYShopUpgradeStoreVersionInfo>().id == 1105)
                    .SetActive(false);
            }

            if (GameManagerTB.Instance.ownedDIYUpgrades.Contains(1111))
            {
                upgrades.Find(upgrade =>
                        upgrade.GetComponent<DIYShopUpgradeStoreVersionInfo>().id == 1110)
                    .SetActive(false);
            }

            if (GameManagerTB.Instance.ownedDIYUpgrades.Contains(1114))
            {
                upgrades.Find(upgrade =>
                        upgrade.GetComponent<DIYShopUpgradeStoreVersionInfo>().id == 1113)
                    .SetActive(false);
            }
            
            if (GameManagerTB.Instance.ownedDIYUpgrades.Contains(1116))
            {
                upgrades.Find(upgrade =>
                        upgrade.GetComponent<DIYShopUpgradeStoreVersionInfo>().id == 1115)
                    .SetActive(false);
            }

            // Spawner setup and item cleanup run after a 0.01 s LeanTween delay, not inside
            // OnEnable itself.
            LeanTween.delayedCall(0.01f, () =>
            {
                CustomerSpawner.Instance.numOfCustomersSpawnedToday = 0;
                // Customers are the item count minus 2, at least 1: five items give 3, two give 0
                // and so 1; owning 1103 and 1104 each adds one more.
                CustomerSpawner.Instance.numOfCustomersToSpawnToday = (itemsOnTheCounter.Count-2) > 0 ? itemsOnTheCounter.Count-2 : 1;
                CustomerSpawner.Instance.didLastCustomerLeave = false;
                mapButton.GetComponent<Button>().interactable = false;

                if (GameManagerTB.Instance.ownedDIYUpgrades.Contains(1103))
                {
                    CustomerSpawner.Instance.numOfCustomersToSpawnToday += 1;
                }

                if (GameManagerTB.Instance.ownedDIYUpgrades.Contains(1104))
                {
                    CustomerSpawner.Instance.numOfCustomersToSpawnToday += 1;
                }

                foreach (var item in itemsOnTheCounter)
                {
                    // Counter items are shown without sand or rust overlays, upright, pivoted at
                    // bottom centre, and placed at their slot's origin.
                    item.transform.Find("SandLayer").gameObject.SetActive(false);
                    item.transform.Find("RustLayer").gameObject.SetActive(false);
                    item.transform.rotation = Quaternion.Euler(0,0,0);
                    item.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0);
                    item.transform.localPosition = new Vector3(0, 0, 0);
                }
            });
        }

        GameManagerTB.Instance.lastInteractedDayStore = GameManagerTB.Instance.day;
    }

    void OnDisable()
    {
        beachDistantWavesAmbLoop.Stop();
        wavesAmbLoop.Stop();
    }
}
