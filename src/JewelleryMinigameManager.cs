/*
 * Runs the jewellery-making minigame. It picks the source item and enables only the ring, necklace
 * or bracelet choices that item allows. It shows a gem copy of the item centred on the gem spawn
 * point. On completion it swaps the source item in the restoration slot for a fully restored
 * jewel. The source item is resolved in Start and again in SpawnGem, and CompleteMinigame reads
 * the stored reference. selectedType, set from outside, decides both the gem's pivot and the
 * finished item's name, so it must be set before SpawnGem and CompleteMinigame run.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class JewelleryMinigameManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; the most recently awakened instance is the one held here.
    /// </summary>
    public static JewelleryMinigameManager Instance;

    public GameObject baseRingPrefab;
    public GameObject baseNecklacePrefab;
    public GameObject baseBraceletPrefab;

    public Transform baseJewelSpawnPoint;
    public Transform gemSpawnPoint;

    public GameObject gemPrefab;

    public GameObject selectionBG;
    public List<GameObject> buttons = new List<GameObject>();
    public bool isClicked;
    public string selectedType;

    public CloseButton closeButton;

    public GameObject itemThatStartedMinigame;

    private void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        GameManagerTB.Instance.isMinigameInProgress = true;
        GameManagerTB.Instance.currentMinigame = gameObject;

        // If nothing under RestorationSlot carries BeachItemInfo, the item recorded by
        // GameManagerTB is used; otherwise the slot's first child is taken as the item.
        itemThatStartedMinigame = GameObject.Find("RestorationSlot").transform.GetComponentInChildren<BeachItemInfo>() == null ? GameManagerTB.Instance.itemThatStartedMinigame : GameObject.Find("RestorationSlot").transform.GetChild(0).gameObject;

        // Each flag on the item turns on one choice, so buttons must hold at least three entries:
        // index 0 ring, 1 necklace, 2 bracelet.
        if (itemThatStartedMinigame.GetComponent<BeachItemInfo>().item.Ring)
            buttons[0].SetActive(true);

        if (itemThatStartedMinigame.GetComponent<BeachItemInfo>().item.Necklace)
            buttons[1].SetActive(true);

        if (itemThatStartedMinigame.GetComponent<BeachItemInfo>().item.Bracelet)
            buttons[2].SetActive(true);
    }

    public void SpawnGem()
    {
        GameObject gemInstance = Instantiate(gemPrefab, gemSpawnPoint);
        // The gem starts fully transparent and fades to opaque over 0.25 seconds.
        gemInstance.GetComponent<CanvasGroup>().alpha = 0;
        LeanTween.alphaCanvas(gemInstance.GetComponent<CanvasGroup>(), 1, 0.25f);
        gemInstance.transform.localScale = Vector3.one;

        // Resolved again with the same rule as Start, so a change in the restoration slot since
        // the minigame began is picked up.
        itemThatStartedMinigame = GameObject.Find("RestorationSlot").transform.GetComponentInChildren<BeachItemInfo>() == null ? GameManagerTB.Instance.itemThatStartedMinigame : GameObject.Find("RestorationSlot").transform.GetChild(0).gameObject;
        BeachItem gemItem = itemThatStartedMinigame.GetComponent<BeachItemInfo>().item;
        gemInstance.GetComponent<BeachItemInfo>().item = gemItem;
        gemInstance.GetComponent<BeachItemInfo>().isDried = true;
        gemInstance.GetComponent<BeachItemInfo>().daysLeftToDry = 0;
        // The gem is shown as a clean, dried item: sand and rust overlays are hidden and drying is
        // marked done.
        gemInstance.transform.Find("SandLayer").gameObject.SetActive(false);
        gemInstance.transform.Find("RustLayer").gameObject.SetActive(false);

        GameObject.Find("GemSlot").GetComponent<Image>().sprite = itemThatStartedMinigame.GetComponent<BeachItemInfo>().itemImage.sprite;
        GameObject.Find("GemSlot").GetComponent<Image>().SetNativeSize();

        RectTransform gemRect = gemInstance.GetComponent<RectTransform>();
        // A top-centre pivot makes the gem hang from its top edge for necklaces, and for bracelets
        // whose item name contains "Charm", where the GemSlot is pivoted the same way.
        if (selectedType == "Necklace")
        {
            gemRect.pivot = new Vector2(0.5f, 1f);
        }
        if (selectedType == "Bracelet" && itemThatStartedMinigame.GetComponent<BeachItemInfo>().item.Name.Contains("Charm"))
        {
            GameObject.Find("GemSlot").GetComponent<RectTransform>().pivot = new Vector2(0.5f, 1f);
            gemRect.pivot = new Vector2(0.5f, 1f);
        }

        // The same clean state is applied again once the delay has passed, overriding anything set
        // on the instance in between, and only then is the gem centred, after its layout has
        // settled.
        LeanTween.delayedCall(0.01f, () =>
        {
            gemInstance.GetComponent<BeachItemInfo>().isDried = true;
            gemInstance.GetComponent<BeachItemInfo>().daysLeftToDry = 0;
            gemInstance.transform.Find("SandLayer").gameObject.SetActive(false);
            gemInstance.transform.Find("RustLayer").gameObject.SetActive(false);
            CenterGemOnSpawnPoint(gemRect);
        });
    }

    private void CenterGemOnSpawnPoint(RectTransform gemRect)
    {
        // Does nothing if the gem was destroyed before the delayed call ran or no spawn point is
        // assigned.
        if (gemRect == null || gemSpawnPoint == null)
        {
            return;
        }

        // Forces pending layout so the corners read below reflect current sizes.
        Canvas.ForceUpdateCanvases();

        Vector3[] gemWorldCorners = new Vector3[4];
        gemRect.GetWorldCorners(gemWorldCorners);
        // The mean of the four corners is the visual centre whatever the pivot; with a top-centre
        // pivot on a rect 100 units tall, the centre sits 50 units below position.
        Vector3 currentGemCenter = (gemWorldCorners[0] + gemWorldCorners[1] + gemWorldCorners[2] + gemWorldCorners[3]) * 0.25f;

        // Shifting by spawn point minus centre moves the centre onto the spawn point; in the
        // example above the rect moves up 50 units.
        gemRect.position += gemSpawnPoint.position - currentGemCenter;
    }

    public void CompleteMinigame()
    {
        // All completion work waits 0.75 seconds, and the stored source item is read when the
        // delayed call runs, not now.
        LeanTween.delayedCall(0.75f, () =>
        {
            closeButton.ClosePanel();

            GameObject.Find("Pliers").GetComponent<CanvasGroup>().ignoreParentGroups = false;

            GameObject finalJewelInstance = GameObject.Instantiate(ItemSpawner.instance.itemPrefab, GameObject.Find("RestorationSlot").transform);

            // The finished item is found by the source item's name plus a space and selectedType,
            // so an item named X with Ring selected becomes "X Ring"; this read happens before the
            // source is destroyed below.
            finalJewelInstance.GetComponent<BeachItemInfo>().item = GameManagerTB.Instance.beachItems.GetItemByName(itemThatStartedMinigame.GetComponent<BeachItemInfo>().itemName + " " + selectedType);

            finalJewelInstance.transform.localScale = Vector3.one * 0.5f;
            finalJewelInstance.transform.localRotation = Quaternion.Euler(0, 0, 0);
            finalJewelInstance.transform.localPosition = Vector3.zero;

            finalJewelInstance.GetComponent<CanvasGroup>().alpha = 0;
            LeanTween.alphaCanvas(finalJewelInstance.GetComponent<CanvasGroup>(), 1, 0.125f);

            // The source item is removed so the new jewel takes its place in the restoration slot.
            Destroy(itemThatStartedMinigame);

            finalJewelInstance.transform.Find("SandLayer").gameObject.SetActive(false);
            finalJewelInstance.GetComponent<BeachItemInfo>().isSandCleaned = true;

            finalJewelInstance.GetComponent<BeachItemInfo>().isFullyRestored = true;
            LeanTween.delayedCall(0.25f, () =>
            {
                GameManagerTB.Instance.PlayFullyRestoredSparkle(finalJewelInstance.transform);
            });

            GameManagerTB.Instance.totalNumOfItemsFullyRestored++;
            // The thresholds are checked after every completion, so each completion at or above
            // 50, and at or above 100, calls Achieve again.
            if (GameManagerTB.Instance.totalNumOfItemsFullyRestored >= 50)
                SteamAchievementManager.Instance.Achieve("ach26");

            if (GameManagerTB.Instance.totalNumOfItemsFullyRestored >= 100)
                SteamAchievementManager.Instance.Achieve("ach27");

            // Restoration tools are refiltered 0.1 seconds later, after the jewel's flags above
            // have been set.
            LeanTween.delayedCall(0.1f, () =>
            {
                HomeManager.Instance.FilterAvailableRestorationTools();
            });
        });
    }
}
