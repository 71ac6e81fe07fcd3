/*
 * Drives the home workshop screen. Each time it is enabled it unlocks restoration tools from owned
 * upgrades, applies table and shelf upgrades and switches the music. Once per in-game day it also
 * clears the treasure bag, ages drying items and lays out the items collected from the beach on
 * free spawn points. FilterAvailableRestorationTools then decides which tools light up and become
 * clickable for the item in the restoration slot, following a fixed order of cleaning steps, and
 * starts the transfer box pulse when that item is fully restored. Tooltip texts are read per
 * language through reflection at Start.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class HomeManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so the most recently awakened HomeManager is the one reached through it.
    /// </summary>
    public static HomeManager Instance;

    public AudioClip workshopMusic;

    /// <summary>
    /// Every tool object on the table. FilterAvailableRestorationTools fades and enables or
    /// disables each entry, so each needs a HoverAnimation, an OpenMinigamePanel and a first child
    /// with a CanvasGroup.
    /// </summary>
    public List<GameObject> restorationTools = new List<GameObject>();
    /// <summary>
    /// Grows in OnEnable as upgrades become owned and is never emptied here. The thread, battery
    /// kit, pump kit, oyster kit, jewellery stand and glass kit are only offered when they are
    /// listed here.
    /// </summary>
    public List<GameObject> unlockedRestorationTools = new List<GameObject>();
    /// <summary>
    /// Rebuilt from scratch by each FilterAvailableRestorationTools call and holds the tools that
    /// apply to the current slot item.
    /// </summary>
    public List<GameObject> availableRestorationTools = new List<GameObject>();

    /// <summary>
    /// Hidden in the Inspector. OnEnable and FilterAvailableRestorationTools dereference these
    /// tool, slot and bag references, so they must be set before this component is enabled.
    /// </summary>
    [HideInInspector] public GameObject jewelleryStand;
    [HideInInspector] public GameObject blowingMachine;
    [HideInInspector] public GameObject rustSpray;
    [HideInInspector] public GameObject sandingMachine;
    [HideInInspector] public GameObject thread;
    [HideInInspector] public GameObject batteryKit;
    [HideInInspector] public GameObject pumpKit;
    [HideInInspector] public GameObject glassRepairingKit;
    [HideInInspector] public GameObject oysterKit;
    [HideInInspector] public GameObject treasureBag;

    /// <summary>
    /// The slot whose first child, if any, is the item being restored.
    /// </summary>
    [HideInInspector] public GameObject restorationSlot;

    public GameObject shelfUpgrade1;
    public GameObject shelfUpgrade2;

    /// <summary>
    /// Item drop locations. A point with no children counts as free when beach items are laid out.
    /// </summary>
    [HideInInspector] public List<Transform> spawnPoints;

    [HideInInspector] public GameObject transferBox;

    public GameObject trashBin;

    [HideInInspector] public GameObject collectionLogButton;

    public GameObject displayLastTutorialButton;

    public GameObject mapButton;

    /// <summary>
    /// Hidden only on day 1 while the tutorial manager is enabled.
    /// </summary>
    public GameObject trashBinWorkshop;

    /// <summary>
    /// Swapped onto the matching tool's Image in OnEnable when the corresponding upgrade id is
    /// owned. They are only ever set, never reverted, here.
    /// </summary>
    public Sprite blowerTableUpgrade;
    public Sprite sandingMachineTableUpgrade;
    public Sprite rustSprayTableUpgrade;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Runs every time the home screen object is activated, so each step must tolerate repeats. The
    /// day-gated block below uses lastInteractedDayHome so that it runs only on the first visit of
    /// a day.
    /// </summary>
    private void OnEnable()
    {
        GameManagerTB.Instance.currentScene = this.gameObject;

        GameManagerTB.Instance.displayLastTutorialButton = displayLastTutorialButton;

        #region Unlock restoration tools
        // A tool is added once its upgrade id appears in ownedElectronicsUpgrades. The Contains
        // checks keep repeated enables from adding a tool twice.
        if (GameManagerTB.Instance.ownedElectronicsUpgrades.Contains(1213) && !unlockedRestorationTools.Contains(batteryKit))
            unlockedRestorationTools.Add(batteryKit);

        if (GameManagerTB.Instance.ownedElectronicsUpgrades.Contains(1214) && !unlockedRestorationTools.Contains(thread))
            unlockedRestorationTools.Add(thread);

        if (GameManagerTB.Instance.ownedElectronicsUpgrades.Contains(1215) && !unlockedRestorationTools.Contains(jewelleryStand))
            unlockedRestorationTools.Add(jewelleryStand);

        if (GameManagerTB.Instance.ownedElectronicsUpgrades.Contains(1216) && !unlockedRestorationTools.Contains(pumpKit))
            unlockedRestorationTools.Add(pumpKit);

        if (GameManagerTB.Instance.ownedElectronicsUpgrades.Contains(1217) && !unlockedRestorationTools.Contains(glassRepairingKit))
            unlockedRestorationTools.Add(glassRepairingKit);

        if (GameManagerTB.Instance.ownedElectronicsUpgrades.Contains(1218) && !unlockedRestorationTools.Contains(oysterKit))
            unlockedRestorationTools.Add(oysterKit);
        #endregion

        #region Table upgrade sprites
        if (GameManagerTB.Instance.ownedElectronicsUpgrades.Contains(1219))
            rustSpray.GetComponent<Image>().sprite = rustSprayTableUpgrade;

        if (GameManagerTB.Instance.ownedElectronicsUpgrades.Contains(1220))
            blowingMachine.GetComponent<Image>().sprite = blowerTableUpgrade;

        if (GameManagerTB.Instance.ownedElectronicsUpgrades.Contains(1221))
            sandingMachine.GetComponent<Image>().sprite = sandingMachineTableUpgrade;
        #endregion

        // Deactivates the GrayOverlay child of each unlocked tool that has one.
        foreach (GameObject tool in unlockedRestorationTools)
            if (tool.transform.Find("GrayOverlay") != null)
                tool.transform.Find("GrayOverlay").gameObject.SetActive(false);

        // Requires a GameCanvas object carrying a TutorialManagerTB.
        if (GameObject.Find("GameCanvas").GetComponent<TutorialManagerTB>().enabled && GameManagerTB.Instance.day == 1)
            trashBinWorkshop.SetActive(false);
        else
            trashBinWorkshop.SetActive(true);


        // Compared by clip name so that re-entering the workshop doesn't restart the track. Any
        // other clip is replaced by workshopMusic and played from the start.
        if (Music.Instance.source.clip.name != "workshop")
        {
            Music.Instance.source.clip = workshopMusic;
            Music.Instance.source.Play();
        }

        #region Shelf upgrades
        if (GameManagerTB.Instance.isShelf1UpgradeUsed)
            shelfUpgrade1.SetActive(true);

        if (GameManagerTB.Instance.isShelf2UpgradeUsed)
            shelfUpgrade2.SetActive(true);
        #endregion

        // Gathers every BeachItemInfo, inactive ones included, whose parent's name begins with
        // "DryingSlot". This runs before the treasure bag is cleared, and the result is used by
        // the delayed drying update.
        var itemsOnShelf = Object.FindObjectsByType<BeachItemInfo>(FindObjectsInactive.Include, FindObjectsSortMode.None).Where(item => item.transform.parent.name.StartsWith("DryingSlot")).ToList();

        // True only the first time home is entered on a given day, since the day is recorded after
        // this block.
        if (GameManagerTB.Instance.lastInteractedDayHome != GameManagerTB.Instance.day)
        {
            // On the first home visit while the tutorial runs, the flag is set at once so the
            // tutorial is queued only once. After 0.25 s, tutorial 4010 is shown and the map
            // button is made unclickable, invisible and given an empty tooltip.
            if (GameObject.Find("GameCanvas").GetComponent<TutorialManagerTB>().enabled && !GameManagerTB.Instance.didVisitHome)
            {
                GameManagerTB.Instance.didVisitHome = true;

                LeanTween.delayedCall(0.25f, () => {
                    var tutoManager = GameObject.Find("GameCanvas").GetComponent<TutorialManagerTB>();
                    tutoManager.ShowTutorial(4010);

                    mapButton.GetComponent<Button>().interactable = false;
                    mapButton.GetComponent<CanvasGroup>().alpha = 0;
                    mapButton.GetComponent<LanleLor.TooltipDemo.ReactToPointer>().TooltipMessage = "";
                });
            }

            // Items still in the treasure bag are destroyed at the start of a new day.
            foreach (BeachItemInfo item in treasureBag.GetComponentsInChildren<BeachItemInfo>())
                Destroy(item.gameObject);

            // After 0.1 s, each drying item whose daysLeftToDry is not zero loses one day and has
            // its tooltip refreshed and its rotation reset. For example, 2 becomes 1 on the next
            // new day, and an item at 0 is left alone.
            LeanTween.delayedCall(0.1f, () =>
            {
                foreach (BeachItemInfo item in itemsOnShelf)
					if (item.GetComponent<BeachItemInfo>().daysLeftToDry != 0)
					{
						item.GetComponent<BeachItemInfo>().daysLeftToDry -= 1;
						item.GetComponent<BeachItemInfo>().UpdateTooltip();
						item.transform.rotation = Quaternion.Euler(0, 0, 0);
					}
            });

            // Free points (no children) in random order, shuffled by giving each point a random
            // sort key.
            List<Transform> availableSpawnPoints = spawnPoints.Where(spawnPoint => spawnPoint.childCount == 0).OrderBy(_ => Random.value).ToList();

            // Creates one new item per id collected at the beach, under this object at half scale.
            foreach (int itemId in GameManagerTB.Instance.itemsCollectedFromBeach)
            {
                var item = Instantiate(ItemSpawner.instance.itemPrefab, transform);
                item.GetComponent<BeachItemInfo>().item = GameManagerTB.Instance.beachItems.GetItemById(itemId);
                item.transform.localScale = Vector3.one * 0.5f;

                Transform spawnPoint;
                // Points are taken from the end of the shuffled list, so each free point gets one
                // item. Once none are left, items go to random points that may already hold items.
                // With 5 ids and 3 free points, 3 items get distinct free points and 2 land on
                // random points.
                if (availableSpawnPoints.Count > 0)
                {
                    spawnPoint = availableSpawnPoints[availableSpawnPoints.Count - 1];
                    availableSpawnPoints.RemoveAt(availableSpawnPoints.Count - 1);
                }
                else
                {
                    spawnPoint = spawnPoints[Random.Range(0, spawnPoints.Count)];
                }

                item.transform.position = spawnPoint.position;

                // SetParent keeps the world position just set, so the item sits on the spawn
                // point.
                item.transform.SetParent(spawnPoint);
            }
        }

        // Recording the day after the block keeps it from running again until the day changes.
        GameManagerTB.Instance.lastInteractedDayHome = GameManagerTB.Instance.day;

        // Refreshes tool highlighting for whatever is now in the restoration slot.
        FilterAvailableRestorationTools();
    }

    // Start is called before the first frame update
    void Start()
    {
        // Change the text of the "trash bin", "collection log" and "transfer box" tooltips.
        LocalizeTooltips();
    }


    /// <summary>
    /// Recomputes availableRestorationTools and shows or hides every tool to match. With an empty
    /// slot, all tools fade out and are disabled. Otherwise tools are first added by item type and
    /// progress, then pruned by the ordering rules below. List.Remove on a tool not in the list
    /// does nothing, so each rule runs unconditionally.
    /// </summary>
    public void FilterAvailableRestorationTools()
    {
        if (restorationSlot.GetComponentInChildren<BeachItemInfo>() == null)
        {
            availableRestorationTools.Clear();

            // Each tool's first child fades to alpha 0 over 0.25 s and is deactivated when the
            // fade ends. HoverAnimation and OpenMinigamePanel are disabled at once, so the tool
            // can't be used during the fade.
            foreach (GameObject tool in restorationTools)
            {
                LeanTween.alphaCanvas(tool.transform.GetChild(0).GetComponent<CanvasGroup>(), 0, 0.25f).setOnComplete(() => {
                    tool.transform.GetChild(0).gameObject.SetActive(false);
                });

                tool.GetComponent<HoverAnimation>().enabled = false;
                tool.GetComponent<OpenMinigamePanel>().enabled = false;
            }
        }
        else
        {
            // Assumes the BeachItemInfo found above sits on the slot's first child.
            var currentItem = restorationSlot.transform.GetChild(0);

            availableRestorationTools.Clear();

            // Sand blowing comes first: the blower is offered only while the sand isn't cleaned.
            if (!currentItem.GetComponent<BeachItemInfo>().isSandCleaned)
                availableRestorationTools.Add(blowingMachine);

            if (currentItem.GetComponent<BeachItemInfo>().isMetalItem && !currentItem.GetComponent<BeachItemInfo>().isRustCleaned)
                availableRestorationTools.Add(rustSpray);

            // Sanding waits until the sand is cleaned and, for metal items, until the rust is
            // removed.
            if (currentItem.GetComponent<BeachItemInfo>().isPolishableItem)
            {
                availableRestorationTools.Add(sandingMachine);

                if (!currentItem.GetComponent<BeachItemInfo>().isSandCleaned || (currentItem.GetComponent<BeachItemInfo>().isMetalItem && !currentItem.GetComponent<BeachItemInfo>().isRustCleaned))
                    availableRestorationTools.Remove(sandingMachine);
            }

            // Optional tools also require the matching entry in unlockedRestorationTools.
            if (unlockedRestorationTools.Contains(thread) && currentItem.GetComponent<BeachItemInfo>().isSewableItem && !currentItem.GetComponent<BeachItemInfo>().isSewed)
                availableRestorationTools.Add(thread);

            // Battery replacement on a metal item waits for rust removal.
            if (unlockedRestorationTools.Contains(batteryKit) && currentItem.GetComponent<BeachItemInfo>().isBatteryItem && !currentItem.GetComponent<BeachItemInfo>().isBatteryReplaced)
            {
                availableRestorationTools.Add(batteryKit);

                if (currentItem.GetComponent<BeachItemInfo>().isMetalItem && !currentItem.GetComponent<BeachItemInfo>().isRustCleaned)
                    availableRestorationTools.Remove(batteryKit);
            }

            if (unlockedRestorationTools.Contains(pumpKit) && currentItem.GetComponent<BeachItemInfo>().isInflatableItem && !currentItem.GetComponent<BeachItemInfo>().isInflated)
                availableRestorationTools.Add(pumpKit);

            if (unlockedRestorationTools.Contains(oysterKit) && currentItem.GetComponent<BeachItemInfo>().isPearlItem && !currentItem.GetComponent<BeachItemInfo>().isPearlOut)
                availableRestorationTools.Add(oysterKit);

            // Jewelling waits for polishing on polishable items and for rust removal on metal
            // items. The glass kit below follows the same two rules.
            if (unlockedRestorationTools.Contains(jewelleryStand) && currentItem.GetComponent<BeachItemInfo>().isJewelableItem && !currentItem.GetComponent<BeachItemInfo>().isJewelled)
            {
                availableRestorationTools.Add(jewelleryStand);

                if (currentItem.GetComponent<BeachItemInfo>().isPolishableItem && !currentItem.GetComponent<BeachItemInfo>().isPolished)
                    availableRestorationTools.Remove(jewelleryStand);

                if (currentItem.GetComponent<BeachItemInfo>().isMetalItem && !currentItem.GetComponent<BeachItemInfo>().isRustCleaned)
                    availableRestorationTools.Remove(jewelleryStand);
            }

            if (unlockedRestorationTools.Contains(glassRepairingKit) && currentItem.GetComponent<BeachItemInfo>().isGlassRepairItem && !currentItem.GetComponent<BeachItemInfo>().isGlassRepaired)
            {
                availableRestorationTools.Add(glassRepairingKit);

                if (currentItem.GetComponent<BeachItemInfo>().isMetalItem && !currentItem.GetComponent<BeachItemInfo>().isRustCleaned)
                    availableRestorationTools.Remove(glassRepairingKit);

                if (currentItem.GetComponent<BeachItemInfo>().isPolishableItem && !currentItem.GetComponent<BeachItemInfo>().isPolished)
                    availableRestorationTools.Remove(glassRepairingKit);
            }

            #region Filtering out restoration tools
            // Final pruning drops each tool once its step is done, and drops every tool except the
            // blower until the sand is cleaned. Example: a metal, polishable item with sand
            // cleaned but rust not cleaned ends with only the rust spray, since sanding still
            // waits for rust removal.
            if (currentItem.GetComponent<BeachItemInfo>().isSandCleaned)
                availableRestorationTools.Remove(blowingMachine);

            if (currentItem.GetComponent<BeachItemInfo>().isRustCleaned || !currentItem.GetComponent<BeachItemInfo>().isSandCleaned)
                availableRestorationTools.Remove(rustSpray);

            if (currentItem.GetComponent<BeachItemInfo>().isPolished || !currentItem.GetComponent<BeachItemInfo>().isSandCleaned)
                availableRestorationTools.Remove(sandingMachine);

            if (currentItem.GetComponent<BeachItemInfo>().isSewed || !currentItem.GetComponent<BeachItemInfo>().isSandCleaned)
                availableRestorationTools.Remove(thread);

            if (currentItem.GetComponent<BeachItemInfo>().isBatteryReplaced || !currentItem.GetComponent<BeachItemInfo>().isSandCleaned)
                availableRestorationTools.Remove(batteryKit);

            if (currentItem.GetComponent<BeachItemInfo>().isInflated || !currentItem.GetComponent<BeachItemInfo>().isSandCleaned)
                availableRestorationTools.Remove(pumpKit);

            if (currentItem.GetComponent<BeachItemInfo>().isPearlOut || !currentItem.GetComponent<BeachItemInfo>().isSandCleaned)
                availableRestorationTools.Remove(oysterKit);

            if (currentItem.GetComponent<BeachItemInfo>().isGlassRepaired || !currentItem.GetComponent<BeachItemInfo>().isSandCleaned)
                availableRestorationTools.Remove(glassRepairingKit);

            if (currentItem.GetComponent<BeachItemInfo>().isJewelled || !currentItem.GetComponent<BeachItemInfo>().isSandCleaned)
                availableRestorationTools.Remove(jewelleryStand);
            #endregion

            // Listed tools fade their first child in to alpha 1 and become interactive. The others
            // fade out and are disabled, as in the empty-slot case.
            foreach (GameObject tool in restorationTools)
            {
                if (availableRestorationTools.Contains(tool))
                {
                    LeanTween.alphaCanvas(tool.transform.GetChild(0).GetComponent<CanvasGroup>(), 1f, 0.25f).setOnComplete(() => {
                        tool.transform.GetChild(0).gameObject.SetActive(true);
                    });

                    tool.GetComponent<HoverAnimation>().enabled = true;
                    tool.GetComponent<OpenMinigamePanel>().enabled = true;
                }
                else
                {
                    LeanTween.alphaCanvas(tool.transform.GetChild(0).GetComponent<CanvasGroup>(), 0, 0.25f).setOnComplete(() => {
                        tool.transform.GetChild(0).gameObject.SetActive(false);
                    });

                    tool.GetComponent<HoverAnimation>().enabled = false;
                    tool.GetComponent<OpenMinigamePanel>().enabled = false;
                }
            }


            // Special specifications for when the item is fully restored
            if (currentItem.GetComponent<BeachItemInfo>().isFullyRestored)
                AnimateTransferBox();
        }
    }

    /// <summary>
    /// Sets the trash bin, collection log and transfer box tooltips to the current language. Each
    /// text is found by its English key, then reflection reads the field named "Text" plus the
    /// suffix for currentLanguageIndex. If no such field exists, GetField returns null and GetValue
    /// throws. This runs from Start, so a later language change needs another call.
    /// </summary>
    public void LocalizeTooltips()
    {
        #region Trash bin tooltip

        // Find the "Trash Can" ingame text
        IngameText ingameText = GameManagerTB.Instance.ingameTexts.GetIngameTextByText("Trash Can");

        int textIndex = GameManagerTB.Instance.currentLanguageIndex;
        string targetString = ingameText.GetType().GetField("Text" + GameManagerTB.Instance.localizationSuffixManager.AddSuffixForLocalization(textIndex)).GetValue(ingameText) as string;

        // Update the UI text component
        trashBin.GetComponent<LanleLor.TooltipDemo.ReactToPointer>().TooltipMessage = targetString;
        #endregion

        #region Log tooltip
        IngameText collectionLogInGameText = GameManagerTB.Instance.ingameTexts.GetIngameTextByText("Collection Log");

        int collectionLogTextIndex = GameManagerTB.Instance.currentLanguageIndex;
        string collectionLogTargetString = collectionLogInGameText.GetType().GetField("Text" + GameManagerTB.Instance.localizationSuffixManager.AddSuffixForLocalization(collectionLogTextIndex)).GetValue(collectionLogInGameText) as string;

        // Update the UI text component
        collectionLogButton.GetComponent<LanleLor.TooltipDemo.ReactToPointer>().TooltipMessage = collectionLogTargetString;
        #endregion

        #region Transfer box tooltip

        // Find the "Transfer Box" ingame text
        IngameText transferBoxInGameText = GameManagerTB.Instance.ingameTexts.GetIngameTextByText("Transfer Box");

        int transferBoxTextIndex = GameManagerTB.Instance.currentLanguageIndex;
        string transferBoxTargetString = transferBoxInGameText.GetType().GetField("Text" + GameManagerTB.Instance.localizationSuffixManager.AddSuffixForLocalization(transferBoxTextIndex)).GetValue(transferBoxInGameText) as string;

        // Update the UI text component
        transferBox.GetComponent<LanleLor.TooltipDemo.ReactToPointer>().TooltipMessage = transferBoxTargetString;
        #endregion
    }

    /// <summary>
    /// Cancels any running tween first so loops don't stack, then ping-pongs the box scale between
    /// its current size and 1.1 every 0.3 s until cancelled.
    /// </summary>
    public void AnimateTransferBox()
    {
        LeanTween.cancel(transferBox);
        LeanTween.scale(transferBox, Vector3.one * 1.1f, 0.3f).setLoopPingPong();
    }

    /// <summary>
    /// Cancelling stops the ping-pong loop, and the box then eases back to scale 1 over 0.25 s.
    /// </summary>
    public void StopTransferBoxAnimation()
    {
        LeanTween.cancel(transferBox);
        LeanTween.scale(transferBox, Vector3.one * 1f, 0.25f);
    }
}
