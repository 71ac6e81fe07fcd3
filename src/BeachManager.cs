/*
 * Sets up a beach or island scene each day, loads and saves the game, localizes tool tooltips and
 * syncs achievements, all through shared state on GameManagerTB.Instance and Save.instance. Each
 * time the scene root is enabled, OnEnable registers it as the current scene, advances the day,
 * resets daily tallies and dig spots, saves if a day change is pending, and schedules new item
 * spawns. Start runs once after the first OnEnable. It either prepares the tutorial day or, on the
 * object named Beach(Scrollable), copies every saved field into GameManagerTB, then repeats the
 * layout and rescue-bag checks against the loaded data. SaveData writes the same fields that Start
 * reads back, and SyncAllAchievements turns the restored totals into unlocks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening.Core.Easing;
using Steamworks;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Sits on the root object of a beach or island scene. That root becomes currentScene and
/// currentBeachParent, and its name selects the music check, the fruit or rock spawn and whether a
/// save is loaded.
/// </summary>
public class BeachManager : MonoBehaviour
{
    /// <summary>
    /// Assigned to the shared music source when the clip playing does not match the one paired with
    /// this scene's name prefix; see the music block in OnEnable.
    /// </summary>
    public AudioClip beachMusic;
    /// <summary>
    /// Its first child may carry the tooltip component that LocalizeTooltips fills in.
    /// </summary>
    public GameObject metalDetector;
    public GameObject metalDetectorSlot;
    /// <summary>
    /// Whether the sonar scanner and rarity meter slots are active, together with the count of
    /// active children under toolHolderFrontParent, decides where ToolHolderFront2 and
    /// ToolHolderFront3 are placed.
    /// </summary>
    public GameObject sonarScannerSlot;
    public GameObject rarityMeterSlot;
    /// <summary>
    /// On the tutorial day, while the tutorial manager is enabled, this button is made
    /// non-interactable, fully transparent and given an empty tooltip.
    /// </summary>
    public GameObject mapButton;
    public GameObject trashBin;
    public GameObject trashBinCapacityText;
    public GameObject treasureBag;
    /// <summary>
    /// Shown only when pollutants 2005, 2006, 2007 and 2008 are all in pollutantsCleaned and the
    /// build is not a demo. Both OnEnable and Start check this.
    /// </summary>
    public GameObject rescueBag;
    public GameObject collectionLogButton;
    public GameObject shovel;
    public GameObject treasureBagCapacityText;
    /// <summary>
    /// Handed to GameManagerTB on every enable, so the shared manager always refers to the active
    /// scene's button.
    /// </summary>
    public GameObject displayLastTutorialButton;
    /// <summary>
    /// Each entry must carry a PollutantInfo component, because Start calls CheckIfThresholdReached
    /// on every one when a save is continued. Demo builds deactivate them all.
    /// </summary>
    public List<GameObject> pollutants = new List<GameObject>();
    /// <summary>
    /// The two ambient loops start in OnEnable and stop in OnDisable, so they play only while this
    /// scene root is active.
    /// </summary>
    public AudioSource beachDistantWavesAmbLoop;
    public AudioSource wavesAmbLoop;
    public Music musicManager;
    /// <summary>
    /// Its itemSpawnPoints are reset on every enable. Its itemPrefab is also reused to rebuild
    /// items restored onto the workshop drying slots.
    /// </summary>
    public ItemSpawner itemSpawner;
    /// <summary>
    /// Both empty buttons are re-shown on every enable and hidden only by the tutorial-day branch
    /// of Start.
    /// </summary>
    public GameObject emptyButtonTrashBin;
    public GameObject emptyButtonTreasureBag;
    /// <summary>
    /// Only direct children that are active themselves (activeSelf) are counted when laying out the
    /// tool holders.
    /// </summary>
    public Transform toolHolderFrontParent;

    /// <summary>
    /// Runs on every activation of the scene root and treats each activation as a new day. It
    /// re-points the shared scene references, lays out the tools, corrects the music, increments
    /// the day, clears daily tallies and dig spots, saves when a day change is pending, and queues
    /// item spawning. On first activation Unity calls it before Start, so any check here that reads
    /// saved lists sees them as they were before Start loads them.
    /// </summary>
    private void OnEnable()
    {
        // Later name checks in this method read currentBeachParent back, so these assignments have
        // to come first.
        GameManagerTB.Instance.currentScene = gameObject;
        GameManagerTB.Instance.currentBeachParent = gameObject;
        GameManagerTB.Instance.displayLastTutorialButton = displayLastTutorialButton;

        // The count of shown tool slots and the two optional slots decide the layout. Example:
        // with three active children, sonar on and rarity meter off, ToolHolderFront3 moves to x
        // 377.5; with rarity meter on and sonar off it moves to 367.5. Any combination not matched
        // below leaves the positions unchanged.
        int activeChildren = 0;
        foreach (Transform child in toolHolderFrontParent)
        {
            if (child.gameObject.activeSelf)
            {
                activeChildren++;
            }
        }
        
        if(activeChildren == 3)
        {
            if (sonarScannerSlot.activeSelf && !rarityMeterSlot.activeSelf)
            {
                // GameObject.Find matches by name and returns only active objects, so the holders
                // must be active and uniquely named when this runs.
                GameObject.Find("ToolHolderFront3").GetComponent<RectTransform>().anchoredPosition = new Vector3(377.5f, -5.5f, 0);
            }
            if (!sonarScannerSlot.activeSelf && rarityMeterSlot.activeSelf)
            {
                GameObject.Find("ToolHolderFront3").GetComponent<RectTransform>().anchoredPosition = new Vector3(367.5f, -5.5f, 0);
            }
        }

        // With four active children, sonar alone moves only ToolHolderFront2, while sonar plus
        // rarity meter sets both holders. The rarity meter alone changes nothing.
        if(activeChildren == 4)
        {
            if (sonarScannerSlot.activeSelf && !rarityMeterSlot.activeSelf)
            {
                GameObject.Find("ToolHolderFront2").GetComponent<RectTransform>().anchoredPosition = new Vector3(257.5f, -5.5f, 0);
            }
            if(sonarScannerSlot.activeSelf && rarityMeterSlot.activeSelf)
            {
                GameObject.Find("ToolHolderFront3").GetComponent<RectTransform>().anchoredPosition = new Vector3(367.5f, -5.5f, 0);
                GameObject.Find("ToolHolderFront2").GetComponent<RectTransform>().anchoredPosition = new Vector3(257.5f, -5.5f, 0);
            }
        }

        // Five active children set both holders whatever the optional slots are. ToolHolderFront2
        // then sits 10 units further left (247.5) than in the four-child case (257.5).
        if(activeChildren == 5)
        {
            GameObject.Find("ToolHolderFront3").GetComponent<RectTransform>().anchoredPosition = new Vector3(367.5f, -5.5f, 0);
            GameObject.Find("ToolHolderFront2").GetComponent<RectTransform>().anchoredPosition = new Vector3(247.5f, -5.5f, 0);
        }

        // The music is replaced only when the scene name starts with one of four prefixes and the
        // current clip's name is not the one paired with that prefix: Beach with beach_2, Island1
        // with island white, Island2 with island tropical, Island3 with island volcanic. Each else
        // branch is the mismatch case for one prefix. The empty innermost branch means no prefix
        // matched or the clip already matched. Example: on Island2 while island white plays, the
        // first two tests pass through, the third fails, and beachMusic is assigned and played.
        if((!GameManagerTB.Instance.currentBeachParent.name.StartsWith("Beach")) || Music.Instance.source.clip.name == "beach_2")
        {
            if((!GameManagerTB.Instance.currentBeachParent.name.StartsWith("Island1")) || Music.Instance.source.clip.name == "island white"){
                if((!GameManagerTB.Instance.currentBeachParent.name.StartsWith("Island2")) || Music.Instance.source.clip.name == "island tropical"){
                    if(!GameManagerTB.Instance.currentBeachParent.name.StartsWith("Island3") || Music.Instance.source.clip.name == "island volcanic"){
                        
                    }else{
                        Music.Instance.source.clip = beachMusic;
                        Music.Instance.source.Play();
                    }
                }else{
                    Music.Instance.source.clip = beachMusic;
                    Music.Instance.source.Play();
                }
            }else{
                Music.Instance.source.clip = beachMusic;
                Music.Instance.source.Play();
            }
        }else{
            Music.Instance.source.clip = beachMusic;
            Music.Instance.source.Play();
        }

        beachDistantWavesAmbLoop.Play();
        wavesAmbLoop.Play();
        // Every enable counts as a new day, so any path that re-activates this object advances the
        // day. On a continued game, Start then overwrites this value with the saved day, because
        // Start runs after the first OnEnable.
        GameManagerTB.Instance.day++;

        // Owning law upgrade 1305 adds one ticket per day, and the ticket label is refreshed at
        // once.
        if (GameManagerTB.Instance.ownedLawUpgrades.Contains(1305))
        {
            GameManagerTB.Instance.ticketAmount++;
            GameManagerTB.Instance.UpdateTicketAmountText();
        }

        // In demo builds the wishlist panel appears once, on day 4. The PlayerPrefs flag is set
        // before the panel is created, so later days and later sessions skip it. The panel is
        // parented to this object and its CanvasGroup fades to full opacity over 0.5 seconds.
        if(DemoManager.instance.IsDemo() && GameManagerTB.Instance.day == 4 && Save.instance.PlayerPrefs.GetInt("DidShowWishlistPanel", 0) == 0)
        {
            Save.instance.PlayerPrefs.SetInt("DidShowWishlistPanel",1);
            LeanTween.alphaCanvas(Instantiate(GameManagerTB.Instance.wishlistPanelPrefab, transform).GetComponent<CanvasGroup>(), 1, 0.5f);   
        }

        // The per-day collections, the random-event flag and the daily counters start empty, false
        // or zero, so they count only the new day.
        GameManagerTB.Instance.itemsCollectedFromBeach.Clear();
        GameManagerTB.Instance.trashItemsCollectedFromBeach.Clear();

        GameManagerTB.Instance.didRandomEventHappenToday = false;

        GameManagerTB.Instance.totalMoneyMadeToday = 0;
        GameManagerTB.Instance.totalItemsSoldToday = 0;
        GameManagerTB.Instance.successfulBargainCountToday = 0;
        GameManagerTB.Instance.unsuccessfulBargainCountToday = 0;
        GameManagerTB.Instance.totalCustomersServedToday = 0;
        GameManagerTB.Instance.animalsRescuedToday = 0;

        // Restores the two empty buttons that the tutorial-day branch of Start hides.
        emptyButtonTrashBin.SetActive(true);
        emptyButtonTreasureBag.SetActive(true);

        GameManagerTB.Instance.UpdateDayInfoText();
        GameManagerTB.Instance.UpdateGoldAmountText();

        //remove dig spot items from previous day
        foreach (Transform child in GameManagerTB.Instance.currentBeachParent.GetComponent<ScrollBeach>().scrollableParent.transform)
        {
            // Unity appends "(Clone)" to the names of instantiated objects, so this removes the
            // items spawned under the scrollable parent and keeps the scene's own children.
            // Destroy takes effect at the end of the frame, so destroying children while iterating
            // the transform does not disturb the loop.
            if (child.name.Contains("(Clone)"))
            {
                Destroy(child.gameObject);
            }
        }

        // Each spawn point is reset to a hidden, undug state. Its first child is destroyed if
        // present, its CanvasGroup is made transparent, its three DigSpot flags are cleared and
        // its CircleCollider2D is re-enabled. Only child 0 is removed, so a point is expected to
        // hold at most one item.
        foreach (GameObject spawnPoint in itemSpawner.itemSpawnPoints)
        {
            if(spawnPoint.transform.childCount != 0)
            {
                Destroy(spawnPoint.transform.GetChild(0).gameObject);
            }
            spawnPoint.GetComponent<CanvasGroup>().alpha = 0;
            spawnPoint.GetComponent<DigSpot>().isCompleted = false;
            spawnPoint.GetComponent<DigSpot>().isPointerDown = false;
            spawnPoint.GetComponent<DigSpot>().isRevealed = false;
            spawnPoint.GetComponent<CircleCollider2D>().enabled = true;
        }

        // Saving happens only on a day change, after the day increment and resets above, so the
        // setters read the new day's state. Clearing the flag means a later re-enable without a
        // day change does not save again.
        if (GameManagerTB.Instance.isProceedingToNextDay)
        {
            SaveData();
            GameManagerTB.Instance.isProceedingToNextDay = false;
        }

        // Start applies the same rescue-bag rule again, because on first activation this check
        // runs before the saved pollutantsCleaned list is loaded.
        if (GameManagerTB.Instance.pollutantsCleaned.Contains(2005) && GameManagerTB.Instance.pollutantsCleaned.Contains(2006) && GameManagerTB.Instance.pollutantsCleaned.Contains(2007) && GameManagerTB.Instance.pollutantsCleaned.Contains(2008) && !DemoManager.instance.IsDemo())
        {
            rescueBag.SetActive(true);
        }else{
            rescueBag.SetActive(false);
        }

        // Spawning waits 0.1 seconds, so the objects destroyed above at end of frame are already
        // gone when new items are created.
        LeanTween.delayedCall(0.1f, () => {
            itemSpawner.SpawnItem();
        });

        // Island2 keeps a single fruit. The first child of TropicalFruitSpawnPoint is destroyed if
        // present, and a new fruit is instantiated with a random entry from the fruits list.
        // Random.Range with int arguments excludes the upper bound, so the index runs from 0 to
        // Count - 1.
        if(GameManagerTB.Instance.currentBeachParent.name == "Island2")
        {
            if(GameObject.Find("TropicalFruitSpawnPoint").transform.childCount > 0)
            {
                Destroy(GameObject.Find("TropicalFruitSpawnPoint").transform.GetChild(0).gameObject);
            }
            GameObject fruit = Instantiate(GameManagerTB.Instance.tropicalIslandFruitPrefab, GameObject.Find("TropicalFruitSpawnPoint").transform);
            fruit.GetComponent<FruitInfo>().fruit = GameManagerTB.Instance.fruits.fruits[UnityEngine.Random.Range(0,GameManagerTB.Instance.fruits.fruits.Count)];
        }

        // Island3 does the same with a fresh rock under RockSpawnPoint each day.
        if(GameManagerTB.Instance.currentBeachParent.name == "Island3")
        {
            if(GameObject.Find("RockSpawnPoint").transform.childCount > 0)
            {
                Destroy(GameObject.Find("RockSpawnPoint").transform.GetChild(0).gameObject);
            }
            Instantiate(GameManagerTB.Instance.rockPrefab, GameObject.Find("RockSpawnPoint").transform);
        }
    }

    /// <summary>
    /// Runs once, after the first OnEnable. A saved day of 0 sets up the tutorial day. Any other
    /// value, on the object named Beach(Scrollable) only, copies every saved field into
    /// GameManagerTB. Either way it then repeats the tool layout and rescue-bag checks against the
    /// current data, fades out the transition curtain, localizes tooltips and handles the first
    /// Island1 visit.
    /// </summary>
    private void Start()
    {
        int savedDay = Save.instance.Game.GetCurrentDay(0);
        if(savedDay == 0)
        {
            //tutorial day, give 100 gold
            GameManagerTB.Instance.goldAmount += 100;
            GameManagerTB.Instance.UpdateGoldAmountText();
            // On the tutorial day, demo builds deactivate every pollutant; outside demo builds
            // this loop changes nothing.
            foreach (GameObject pollutant in pollutants)
            {
                if (DemoManager.instance.IsDemo())
                {
                    pollutant.SetActive(false);
                }
            }
            
            // A TutorialToggle preference of 1 switches the tutorial manager on. The next check
            // also runs if that component was already enabled on GameCanvas.
            if(Save.instance.PlayerPrefs.GetInt("TutorialToggle", 0) == 1)
            {
                GameObject.Find("GameCanvas").GetComponent<TutorialManagerTB>().enabled = true;
            }
            // While the tutorial manager is enabled, the map button, trash bin, its capacity text
            // and both empty buttons are hidden or disabled. The next OnEnable re-shows the empty
            // buttons only. Tutorial 4001 opens after a 0.5 second delay.
            if (GameObject.Find("GameCanvas").GetComponent<TutorialManagerTB>().enabled)
            {
                mapButton.GetComponent<UnityEngine.UI.Button>().interactable = false;
                mapButton.GetComponent<CanvasGroup>().alpha = 0;
                mapButton.GetComponent<LanleLor.TooltipDemo.ReactToPointer>().TooltipMessage = "";
                trashBin.GetComponent<CanvasGroup>().alpha = 0;
                trashBinCapacityText.GetComponent<CanvasGroup>().alpha = 0;
                trashBin.SetActive(false);
                trashBinCapacityText.SetActive(false);
                emptyButtonTrashBin.SetActive(false);
                emptyButtonTreasureBag.SetActive(false);
                LeanTween.delayedCall(0.5f, () => {
                    TutorialManagerTB.Instance.ShowTutorial(4001);
                });
            }
        }

        // Loading happens only on the object named Beach(Scrollable). Other scene roots with a
        // non-zero saved day keep GameManagerTB's current values. The day assigned here replaces
        // the one OnEnable just incremented.
        if(savedDay != 0 && transform.name == "Beach(Scrollable)")
        {
            Debug.Log("CONTINUING A SAVED GAME");
            GameManagerTB.Instance.day = savedDay;
            GameManagerTB.Instance.goldAmount = Save.instance.Game.GetGoldAmount(0);
            GameManagerTB.Instance.ticketAmount = Save.instance.Game.GetTicketAmount(0);
            GameManagerTB.Instance.numOfDigSpotsRevealed = Save.instance.Game.GetNumOfDigSpotsRevealed(0);
            GameManagerTB.Instance.numOfItemsPutOnTheRestorationSpot = Save.instance.Game.GetNumOfItemsPutOnTheRestorationSpot(0);
            GameManagerTB.Instance.numOfItemsFullyRestored = Save.instance.Game.GetNumOfItemsFullyRestored(0);
            GameManagerTB.Instance.numOfCustomersVisitedToday = Save.instance.Game.GetNumOfCustomersVisitedToday(0);
            GameManagerTB.Instance.didVisitHome = Save.instance.Game.GetDidVisitHome(false);
            GameManagerTB.Instance.didVisitJunkStore = Save.instance.Game.GetDidVisitJunkStore(false);
            GameManagerTB.Instance.didVisitDIYStore = Save.instance.Game.GetDidVisitDIYStore(false);
            GameManagerTB.Instance.didShowStallTutorial = Save.instance.Game.GetDidShowStallTutorial(false);
            GameManagerTB.Instance.numOfItemsPutInTransferBox = Save.instance.Game.GetNumOfItemsPutInTransferBox(0);
            GameManagerTB.Instance.didOpenMap = Save.instance.Game.GetDidOpenMap(false);
            GameManagerTB.Instance.didHaggleForTheFirstTime = Save.instance.Game.GetDidHaggleForTheFirstTime(false);
            GameManagerTB.Instance.didVisitStall = Save.instance.Game.GetDidVisitStall(false);
            GameManagerTB.Instance.didVisitBeachFair = Save.instance.Game.GetDidVisitBeachFair(false);
            GameManagerTB.Instance.didShowNextDayTutorial = Save.instance.Game.GetDidShowNextDayTutorial(false);
            GameManagerTB.Instance.numOfItemsCollectedFromBeach = Save.instance.Game.GetNumOfItemsCollectedFromBeach(0);
            GameManagerTB.Instance.numOfItemsCollectedFromIsland1 = Save.instance.Game.GetNumOfItemsCollectedFromIsland1(0);
            GameManagerTB.Instance.numOfItemsCollectedFromIsland2 = Save.instance.Game.GetNumOfItemsCollectedFromIsland2(0);
            GameManagerTB.Instance.numOfItemsCollectedFromIsland3 = Save.instance.Game.GetNumOfItemsCollectedFromIsland3(0);
            GameManagerTB.Instance.totalNumOfSandCleanedItems = Save.instance.Game.GetTotalNumOfSandCleanedItems(0);
            GameManagerTB.Instance.totalNumOfRustCleanedItems = Save.instance.Game.GetTotalNumOfRustCleanedItems(0);
            GameManagerTB.Instance.totalNumOfItemsPolished = Save.instance.Game.GetTotalNumOfItemsPolished(0);
            GameManagerTB.Instance.totalNumOfItemsSewed = Save.instance.Game.GetTotalNumOfItemsSewed(0);
            GameManagerTB.Instance.totalNumOfItemsFullyRestored = Save.instance.Game.GetTotalNumOfItemsFullyRestored(0);
            GameManagerTB.Instance.totalNumOfItemsSold = Save.instance.Game.GetTotalNumOfItemsSold(0);
            GameManagerTB.Instance.totalNumOfSuccessfulHaggles = Save.instance.Game.GetTotalNumOfSuccessfulHaggles(0);
            GameManagerTB.Instance.didCatchDancingCrab = Save.instance.Game.GetDidCatchDancingCrab(false);
            GameManagerTB.Instance.totalNumOfBeachFairGamesPlayed = Save.instance.Game.GetTotalNumOfBeachFairGamesPlayed(0);
            GameManagerTB.Instance.totalNumOfItemsThrownInTheTrashCan = Save.instance.Game.GetTotalNumOfItemsThrownInTheTrashCan(0);
            GameManagerTB.Instance.totalNumOfItemsCollected = Save.instance.Game.GetTotalNumOfItemsCollected(0);
            GameManagerTB.Instance.totalNumOfAnimalsRescued = Save.instance.Game.GetTotalNumOfAnimalsRescued(0);
            GameManagerTB.Instance.totalNumOfDonationsMadeHospital = Save.instance.Game.GetTotalNumOfDonationsMadeHospital(0);
            GameManagerTB.Instance.totalNumOfDonationsMadeHomelessGuy = Save.instance.Game.GetTotalNumOfDonationsMadeHomelessGuy(0);
            GameManagerTB.Instance.didCollectMaxHeartRewardForFairGirl = Save.instance.Game.GetDidCollectMaxHeartRewardForFairGirl(false);

            // Each saved list replaces the one in memory: it is cleared, then refilled in saved
            // order. The getter is called again for the loop bound and for every element, so it
            // must return the same contents on each call.
            GameManagerTB.Instance.discoveredItems.Clear();
            for (int i = 0; i < Save.instance.Game.GetDiscoveredItems(new List<int>()).Count; i++)
            {
                GameManagerTB.Instance.discoveredItems.Add(Save.instance.Game.GetDiscoveredItems(new List<int>())[i]);
            }
            GameManagerTB.Instance.ownedDIYUpgrades.Clear();
            for (int i = 0; i < Save.instance.Game.GetOwnedDIYUpgrades(new List<int>()).Count; i++)
            {
                GameManagerTB.Instance.ownedDIYUpgrades.Add(Save.instance.Game.GetOwnedDIYUpgrades(new List<int>())[i]);
            }
            GameManagerTB.Instance.ownedElectronicsUpgrades.Clear();
            for (int i = 0; i < Save.instance.Game.GetOwnedElectronicsUpgrades(new List<int>()).Count; i++)
            {
                GameManagerTB.Instance.ownedElectronicsUpgrades.Add(Save.instance.Game.GetOwnedElectronicsUpgrades(new List<int>())[i]);
            }
            GameManagerTB.Instance.ownedLawUpgrades.Clear();
            for (int i = 0; i < Save.instance.Game.GetOwnedLawUpgrades(new List<int>()).Count; i++)
            {
                GameManagerTB.Instance.ownedLawUpgrades.Add(Save.instance.Game.GetOwnedLawUpgrades(new List<int>())[i]);
            }
            GameManagerTB.Instance.itemsOnTheCounterIDs.Clear();
            for (int i = 0; i < Save.instance.Game.GetItemsOnTheCounterIDs(new List<int>()).Count; i++)
            {
                GameManagerTB.Instance.itemsOnTheCounterIDs.Add(Save.instance.Game.GetItemsOnTheCounterIDs(new List<int>())[i]);
            }
            GameManagerTB.Instance.pollutantsCleaned.Clear();
            for (int i = 0; i < Save.instance.Game.GetPollutantsCleaned(new List<int>()).Count; i++)
            {
                GameManagerTB.Instance.pollutantsCleaned.Add(Save.instance.Game.GetPollutantsCleaned(new List<int>())[i]);
            }
            GameManagerTB.Instance.completedQuests.Clear();
            for (int i = 0; i < Save.instance.Game.GetCompletedQuests(new List<int>()).Count; i++)
            {
                GameManagerTB.Instance.completedQuests.Add(Save.instance.Game.GetCompletedQuests(new List<int>())[i]);
            }
            GameManagerTB.Instance.itemsOnTheCounterPrices.Clear();
            for (int i = 0; i < Save.instance.Game.GetItemsOnTheCounterPrices(new List<int>()).Count; i++)
            {
                GameManagerTB.Instance.itemsOnTheCounterPrices.Add(Save.instance.Game.GetItemsOnTheCounterPrices(new List<int>())[i]);
            }
            GameManagerTB.Instance.signaturesCollected.Clear();
            for (int i = 0; i < Save.instance.Game.GetSignaturesCollected(new List<string>()).Count; i++)
            {
                GameManagerTB.Instance.signaturesCollected.Add(Save.instance.Game.GetSignaturesCollected(new List<string>())[i]);
            }
            GameManagerTB.Instance.seaShellsOnBoard.Clear();
            for (int i = 0; i < Save.instance.Game.GetSeaShellsOnBoard(new List<string>()).Count; i++)
            {
                GameManagerTB.Instance.seaShellsOnBoard.Add(Save.instance.Game.GetSeaShellsOnBoard(new List<string>())[i]);
            }
            // NPC values are saved as plain lists and restored by position onto the dictionaries'
            // existing keys, in the order Keys enumerates them. Example: the third saved heart
            // level goes to the third key. The saved list must not be longer than the dictionary,
            // and keys beyond its length keep their current values.
            for (int i = 0; i < Save.instance.Game.GetNPCHeartLevels(new List<int>()).Count; i++)
            {
                GameManagerTB.Instance.npcHeartLevels[GameManagerTB.Instance.npcHeartLevels.Keys.ToList()[i]] = Save.instance.Game.GetNPCHeartLevels(new List<int>())[i];
            }
            for (int i = 0; i < Save.instance.Game.GetNPCChatProgresses(new List<int>()).Count; i++)
            {
                GameManagerTB.Instance.npcChatProgresses[GameManagerTB.Instance.npcChatProgresses.Keys.ToList()[i]] = Save.instance.Game.GetNPCChatProgresses(new List<int>())[i];
            }
            for (int i = 0; i < Save.instance.Game.GetNPCCompletionInfoList(new List<bool>()).Count; i++)
            {
                GameManagerTB.Instance.npcCompletionInfoList[GameManagerTB.Instance.npcCompletionInfoList.Keys.ToList()[i]] = Save.instance.Game.GetNPCCompletionInfoList(new List<bool>())[i];
            }
            
            // Drying slot i maps to workshopDryingSlots[i], and -1 marks an empty slot. Each saved
            // item is rebuilt from itemPrefab at half scale, its item looked up by id and its info
            // filled in.
            for (int i = 0; i < Save.instance.Game.GetItemsOnDryingSlots(new List<int>()).Count; i++)
            {
                if(Save.instance.Game.GetItemsOnDryingSlots(new List<int>())[i] != -1)
                {
                    GameObject itemInstance = Instantiate(itemSpawner.itemPrefab, GameManagerTB.Instance.workshopDryingSlots[i].transform);
                    itemInstance.GetComponent<BeachItemInfo>().item = GameManagerTB.Instance.beachItems.GetItemById(Save.instance.Game.GetItemsOnDryingSlots(new List<int>())[i]);
                    itemInstance.transform.localScale = Vector3.one * 0.5f;
                    itemInstance.GetComponent<BeachItemInfo>().FillItemInfo();
                    // itemInstance is declared inside the loop, so each delayed callback resets
                    // the rotation and refreshes the tooltip of its own instance 0.1 seconds
                    // later.
                    LeanTween.delayedCall(0.1f, () => {
                        itemInstance.transform.rotation = Quaternion.Euler(0, 0, 0);
                        itemInstance.GetComponent<BeachItemInfo>().UpdateTooltip();
                    });
                }
            }

            // Bin loads and per-material recycling totals are restored. totalNumOfItemsRecycled is
            // loaded as its own value, not summed from the materials.
            GameManagerTB.Instance.currentLoadPaperBin = Save.instance.Game.GetCurrentLoadPaperBin(0);
            GameManagerTB.Instance.currentLoadGlassBin = Save.instance.Game.GetCurrentLoadGlassBin(0);
            GameManagerTB.Instance.currentLoadMetalBin = Save.instance.Game.GetCurrentLoadMetalBin(0);
            GameManagerTB.Instance.currentLoadPlasticBin = Save.instance.Game.GetCurrentLoadPlasticBin(0);
            GameManagerTB.Instance.currentLoadElectronicBin = Save.instance.Game.GetCurrentLoadElectronicBin(0);
            GameManagerTB.Instance.currentLoadOrganicBin = Save.instance.Game.GetCurrentLoadOrganicBin(0);
            GameManagerTB.Instance.currentLoadTextileBin = Save.instance.Game.GetCurrentLoadTextileBin(0);
            GameManagerTB.Instance.totalNumOfPaperItemsRecycled = Save.instance.Game.GetTotalNumOfPaperItemsRecycled(0);
            GameManagerTB.Instance.totalNumOfGlassItemsRecycled = Save.instance.Game.GetTotalNumOfGlassItemsRecycled(0);
            GameManagerTB.Instance.totalNumOfMetalItemsRecycled = Save.instance.Game.GetTotalNumOfMetalItemsRecycled(0);
            GameManagerTB.Instance.totalNumOfPlasticItemsRecycled = Save.instance.Game.GetTotalNumOfPlasticItemsRecycled(0);
            GameManagerTB.Instance.totalNumOfElectronicItemsRecycled = Save.instance.Game.GetTotalNumOfElectronicItemsRecycled(0);
            GameManagerTB.Instance.totalNumOfOrganicItemsRecycled = Save.instance.Game.GetTotalNumOfOrganicItemsRecycled(0);
            GameManagerTB.Instance.totalNumOfTextileItemsRecycled = Save.instance.Game.GetTotalNumOfTextileItemsRecycled(0);
            GameManagerTB.Instance.totalNumOfItemsRecycled = Save.instance.Game.GetTotalNumOfItemsRecycled(0);
            
            GameManagerTB.Instance.didVisitElectronicsStore = Save.instance.Game.GetDidVisitElectronicsStore(false);
            GameManagerTB.Instance.didVisitSeaShellMinigame = Save.instance.Game.GetDidVisitSeaShellMinigame(false);
            GameManagerTB.Instance.didVisitLawStore = Save.instance.Game.GetDidVisitLawStore(false);
            GameManagerTB.Instance.didVisitHospital = Save.instance.Game.GetDidVisitHospital(false);
            GameManagerTB.Instance.didHotelOwnerBecomeHippie = Save.instance.Game.GetDidHotelOwnerBecomeHippie(false);
            GameManagerTB.Instance.extraMoveInSeashellMergeByFruit = Save.instance.Game.GetExtraMoveInSeashellMergeByFruit(0);
            GameManagerTB.Instance.didDemolishHotel = Save.instance.Game.GetDidDemolishHotel(false);
            GameManagerTB.Instance.didShowBeach1CompletePopup = Save.instance.Game.GetDidShowBeach1CompletePopup(false);
            GameManagerTB.Instance.didShowWhistleCompletePopup = Save.instance.Game.GetDidShowWhistleCompletePopup(false);
            GameManagerTB.Instance.didShowTropicalCompletePopup = Save.instance.Game.GetDidShowTropicalCompletePopup(false);
            GameManagerTB.Instance.didShowVolcanoCompletePopup = Save.instance.Game.GetDidShowVolcanoCompletePopup(false);
            GameManagerTB.Instance.didShowTownSquareUnlockedPopup = Save.instance.Game.GetDidShowTownSquareUnlockedPopup(false);
            GameManagerTB.Instance.didVisitPlayerHome = Save.instance.Game.GetDidVisitPlayerHome(false);
            GameManagerTB.Instance.didVisitWhistleIsland = Save.instance.Game.GetDidVisitWhistleIsland(false);

            // Labels and upgrade effects are refreshed only after every field above is loaded, so
            // they work from the restored values.
            GameManagerTB.Instance.UpdateDayInfoText();
            GameManagerTB.Instance.UpdateGoldAmountText();
            GameManagerTB.Instance.UpdateTicketAmountText();
            GameManagerTB.Instance.ApplyDIYUpgradeEffects();
            GameManagerTB.Instance.ApplyElectronicsUpgradeEffects();

            // Each pollutant re-checks its threshold against the restored data; demo builds then
            // deactivate them all.
            foreach (GameObject pollutant in pollutants)
            {
                pollutant.GetComponent<PollutantInfo>().CheckIfThresholdReached();

                if (DemoManager.instance.IsDemo())
                {
                    pollutant.SetActive(false);
                }
            }

            // Unlocks are recomputed from the restored totals each time a save is continued.
            SyncAllAchievements();
        }

        // Same layout pass as in OnEnable, repeated here after the save load.
        int activeChildren = 0;
        foreach (Transform child in toolHolderFrontParent)
        {
            if (child.gameObject.activeSelf)
            {
                activeChildren++;
            }
        }
        
        if(activeChildren == 3)
        {
            if (sonarScannerSlot.activeSelf && !rarityMeterSlot.activeSelf)
            {
                GameObject.Find("ToolHolderFront3").GetComponent<RectTransform>().anchoredPosition = new Vector3(377.5f, -5.5f, 0);
            }
            if (!sonarScannerSlot.activeSelf && rarityMeterSlot.activeSelf)
            {
                GameObject.Find("ToolHolderFront3").GetComponent<RectTransform>().anchoredPosition = new Vector3(367.5f, -5.5f, 0);
            }
        }

        if(activeChildren == 4)
        {
            if (sonarScannerSlot.activeSelf && !rarityMeterSlot.activeSelf)
            {
                GameObject.Find("ToolHolderFront2").GetComponent<RectTransform>().anchoredPosition = new Vector3(257.5f, -5.5f, 0);
            }
            if(sonarScannerSlot.activeSelf && rarityMeterSlot.activeSelf)
            {
                GameObject.Find("ToolHolderFront3").GetComponent<RectTransform>().anchoredPosition = new Vector3(367.5f, -5.5f, 0);
                GameObject.Find("ToolHolderFront2").GetComponent<RectTransform>().anchoredPosition = new Vector3(257.5f, -5.5f, 0);
            }
        }

        if(activeChildren == 5)
        {
            GameObject.Find("ToolHolderFront3").GetComponent<RectTransform>().anchoredPosition = new Vector3(367.5f, -5.5f, 0);
            GameObject.Find("ToolHolderFront2").GetComponent<RectTransform>().anchoredPosition = new Vector3(247.5f, -5.5f, 0);
        }

        //cleaning pollutants on the bin check
        if (GameManagerTB.Instance.pollutantsCleaned.Contains(2005) && GameManagerTB.Instance.pollutantsCleaned.Contains(2006) && GameManagerTB.Instance.pollutantsCleaned.Contains(2007) && GameManagerTB.Instance.pollutantsCleaned.Contains(2008) && !DemoManager.instance.IsDemo())
        {
            rescueBag.SetActive(true);
        }else{
            rescueBag.SetActive(false);
        }

        // The curtain is set fully opaque first, so the 0.5 second fade to 0 always starts from
        // black, even if a previous tween left it partly faded.
        GameManagerTB.Instance.sceneTransitionCurtain.GetComponent<CanvasGroup>().alpha = 1;
        LeanTween.alphaCanvas(GameManagerTB.Instance.sceneTransitionCurtain.GetComponent<CanvasGroup>(),0,0.5f);

        // Runs after loading, so the language index already holds its current value.
        LocalizeTooltips();

        // Tutorial 4026 shows on the first Island1 visit only. The flag is set right after and
        // persisted by SaveData, so once it is true the tutorial stays suppressed.
        if(GameManagerTB.Instance.currentBeachParent.name.StartsWith("Island1"))
        {
            if(!GameManagerTB.Instance.didVisitWhistleIsland)
            {
                GameObject.Find("GameCanvas").GetComponent<TutorialManagerTB>().ShowTutorial(4026);
            }
            GameManagerTB.Instance.didVisitWhistleIsland = true;
        }
    }

    /// <summary>
    /// Writes every persisted field through Save.instance.Game, then calls Save() last. The setters
    /// take no arguments, so each reads its own source. Each setter has a matching getter in
    /// Start's load block; a new field needs both, or its value will not survive a restart.
    /// </summary>
    public void SaveData()
    {
        Save.instance.Game.SetCurrentDay();
        Save.instance.Game.SetGoldAmount();
        Save.instance.Game.SetTicketAmount();
        Save.instance.Game.SetDiscoveredItems();
        Save.instance.Game.SetOwnedDIYUpgrades();
        Save.instance.Game.SetCurrentLoadPaperBin();
        Save.instance.Game.SetCurrentLoadGlassBin();
        Save.instance.Game.SetCurrentLoadMetalBin();
        Save.instance.Game.SetCurrentLoadPlasticBin();
        Save.instance.Game.SetCurrentLoadElectronicBin();
        Save.instance.Game.SetCurrentLoadOrganicBin();
        Save.instance.Game.SetCurrentLoadTextileBin();
        Save.instance.Game.SetItemsOnTheCounterIDs();
        Save.instance.Game.SetItemsOnDryingSlots();
        Save.instance.Game.SetNumOfDigSpotsRevealed();
        Save.instance.Game.SetNumOfItemsPutOnTheRestorationSpot();
        Save.instance.Game.SetNumOfItemsFullyRestored();
        Save.instance.Game.SetNumOfCustomersVisitedToday();
        Save.instance.Game.SetDidVisitHome();
        Save.instance.Game.SetDidVisitJunkStore();
        Save.instance.Game.SetDidVisitDIYStore();
        Save.instance.Game.SetDidShowStallTutorial();
        Save.instance.Game.SetNumOfItemsPutInTransferBox();
        Save.instance.Game.SetDidOpenMap();
        Save.instance.Game.SetDidHaggleForTheFirstTime();
        Save.instance.Game.SetDidVisitStall();
        Save.instance.Game.SetDidVisitBeachFair();
        Save.instance.Game.SetDidShowNextDayTutorial();
        Save.instance.Game.SetItemsOnTheCounterPrices();
        Save.instance.Game.SetOwnedElectronicsUpgrades();
        Save.instance.Game.SetPollutantsCleaned();
        Save.instance.Game.SetNumOfItemsCollectedFromBeach();
        Save.instance.Game.SetOwnedLawUpgrades();
        Save.instance.Game.SetNumOfItemsCollectedFromIsland1();
        Save.instance.Game.SetNumOfItemsCollectedFromIsland2();
        Save.instance.Game.SetNumOfItemsCollectedFromIsland3();
        Save.instance.Game.SetTotalNumOfPaperItemsRecycled();
        Save.instance.Game.SetTotalNumOfGlassItemsRecycled();
        Save.instance.Game.SetTotalNumOfMetalItemsRecycled();
        Save.instance.Game.SetTotalNumOfPlasticItemsRecycled();
        Save.instance.Game.SetTotalNumOfElectronicItemsRecycled();
        Save.instance.Game.SetTotalNumOfOrganicItemsRecycled();
        Save.instance.Game.SetTotalNumOfTextileItemsRecycled();
        Save.instance.Game.SetTotalNumOfItemsRecycled();
        Save.instance.Game.SetCompletedQuests();
        Save.instance.Game.SetTotalNumOfSandCleanedItems();
        Save.instance.Game.SetTotalNumOfRustCleanedItems();
        Save.instance.Game.SetTotalNumOfItemsPolished();
        Save.instance.Game.SetTotalNumOfItemsSewed();
        Save.instance.Game.SetTotalNumOfItemsFullyRestored();
        Save.instance.Game.SetTotalNumOfItemsSold();
        Save.instance.Game.SetTotalNumOfSuccessfulHaggles();
        Save.instance.Game.SetDidCatchDancingCrab();
        Save.instance.Game.SetTotalNumOfBeachFairGamesPlayed();
        Save.instance.Game.SetTotalNumOfItemsThrownInTheTrashCan();
        Save.instance.Game.SetTotalNumOfItemsCollected();
        Save.instance.Game.SetTotalNumOfAnimalsRescued();
        Save.instance.Game.SetNPCHeartLevels();
        Save.instance.Game.SetNPCChatProgresses();
        Save.instance.Game.SetNPCCompletionInfoList();
        Save.instance.Game.SetSignaturesCollected();
        Save.instance.Game.SetTotalNumOfDonationsMadeHospital();
        Save.instance.Game.SetTotalNumOfDonationsMadeHomelessGuy();
        Save.instance.Game.SetSeaShellsOnBoard();
        Save.instance.Game.SetDidCollectMaxHeartRewardForFairGirl();
        Save.instance.Game.SetDidVisitElectronicsStore();
        Save.instance.Game.SetDidVisitSeaShellMinigame();
        Save.instance.Game.SetDidVisitLawStore();
        Save.instance.Game.SetDidVisitHospital();
        Save.instance.Game.SetDidHotelOwnerBecomeHippie();
        Save.instance.Game.SetExtraMoveInSeashellMergeByFruit();
        Save.instance.Game.SetDidDemolishHotel();
        Save.instance.Game.SetDidShowBeach1CompletePopup();
        Save.instance.Game.SetDidShowWhistleCompletePopup();
        Save.instance.Game.SetDidShowTropicalCompletePopup();
        Save.instance.Game.SetDidShowVolcanoCompletePopup();
        Save.instance.Game.SetDidShowTownSquareUnlockedPopup();
        Save.instance.Game.SetDidVisitPlayerHome();
        Save.instance.Game.SetDidVisitWhistleIsland();
        Save.instance.Game.Save();
    }

    /// <summary>
    /// Sets the tooltip text of seven beach tools in the current language. Each IngameText entry is
    /// found by its key text, and then the public field named "Text" plus the suffix from
    /// localizationSuffixManager for currentLanguageIndex is read by reflection. Example: a suffix
    /// S selects the field named TextS.
    /// </summary>
    public void LocalizeTooltips()
    {
        IngameText trashBinTooltip = GameManagerTB.Instance.ingameTexts.GetIngameTextByText("Trash Can");
        string localizedTrashBinTooltip = (string)trashBinTooltip.GetType().GetField("Text" + GameManagerTB.Instance.localizationSuffixManager.AddSuffixForLocalization(GameManagerTB.Instance.currentLanguageIndex)).GetValue(trashBinTooltip);
        trashBin.GetComponent<LanleLor.TooltipDemo.ReactToPointer>().TooltipMessage = localizedTrashBinTooltip;
        
        IngameText treasureBagTooltip = GameManagerTB.Instance.ingameTexts.GetIngameTextByText("Treasure Bag");
        string localizedTreasureBagTooltip = (string)treasureBagTooltip.GetType().GetField("Text" + GameManagerTB.Instance.localizationSuffixManager.AddSuffixForLocalization(GameManagerTB.Instance.currentLanguageIndex)).GetValue(treasureBagTooltip);
        // The treasure bag, rake and shovel are found by object name with GameObject.Find, which
        // sees only active objects, so they must be active when this runs.
        GameObject.Find("TreasureBag").GetComponent<LanleLor.TooltipDemo.ReactToPointer>().TooltipMessage = localizedTreasureBagTooltip;

        IngameText metalDetectorTooltip = GameManagerTB.Instance.ingameTexts.GetIngameTextByText("Metal Detector");
        string localizedMetalDetectorTooltip = (string)metalDetectorTooltip.GetType().GetField("Text" + GameManagerTB.Instance.localizationSuffixManager.AddSuffixForLocalization(GameManagerTB.Instance.currentLanguageIndex)).GetValue(metalDetectorTooltip);
        // Only the metal detector's target is checked for null. If its first child has no tooltip
        // component, its text is simply not set.
        if(metalDetector.transform.GetChild(0).GetComponent<LanleLor.TooltipDemo.ReactToPointer>() != null)
        {
            metalDetector.transform.GetChild(0).GetComponent<LanleLor.TooltipDemo.ReactToPointer>().TooltipMessage = localizedMetalDetectorTooltip;
        }

        IngameText rakeTooltip = GameManagerTB.Instance.ingameTexts.GetIngameTextByText("Rake");
        string localizedRakeTooltip = (string)rakeTooltip.GetType().GetField("Text" + GameManagerTB.Instance.localizationSuffixManager.AddSuffixForLocalization(GameManagerTB.Instance.currentLanguageIndex)).GetValue(rakeTooltip);
        GameObject.Find("Rake").GetComponent<LanleLor.TooltipDemo.ReactToPointer>().TooltipMessage = localizedRakeTooltip;

        IngameText shovelTooltip = GameManagerTB.Instance.ingameTexts.GetIngameTextByText("Shovel");
        string localizedShovelTooltip = (string)shovelTooltip.GetType().GetField("Text" + GameManagerTB.Instance.localizationSuffixManager.AddSuffixForLocalization(GameManagerTB.Instance.currentLanguageIndex)).GetValue(shovelTooltip);
        GameObject.Find("Shovel").GetComponent<LanleLor.TooltipDemo.ReactToPointer>().TooltipMessage = localizedShovelTooltip;

        IngameText rescueBagTooltip = GameManagerTB.Instance.ingameTexts.GetIngameTextByText("Rescue Bag");
        string localizedRescueBagTooltip = (string)rescueBagTooltip.GetType().GetField("Text" + GameManagerTB.Instance.localizationSuffixManager.AddSuffixForLocalization(GameManagerTB.Instance.currentLanguageIndex)).GetValue(rescueBagTooltip);
        rescueBag.GetComponent<LanleLor.TooltipDemo.ReactToPointer>().TooltipMessage = localizedRescueBagTooltip;

        IngameText collectionLogTooltip = GameManagerTB.Instance.ingameTexts.GetIngameTextByText("Collection Log");
        string localizedCollectionLogTooltip = (string)collectionLogTooltip.GetType().GetField("Text" + GameManagerTB.Instance.localizationSuffixManager.AddSuffixForLocalization(GameManagerTB.Instance.currentLanguageIndex)).GetValue(collectionLogTooltip);
        collectionLogButton.GetComponent<LanleLor.TooltipDemo.ReactToPointer>().TooltipMessage = localizedCollectionLogTooltip;
    }

    /// <summary>
    /// Stops the ambient loops that OnEnable starts; the shared Music source is left playing.
    /// </summary>
    private void OnDisable()
    {
        beachDistantWavesAmbLoop.Stop();
        wavesAmbLoop.Stop();
    }

    /// <summary>
    /// Reports achievements from current GameManagerTB state. Collections 3001 to 3021 unlock ach1
    /// to ach21, numbered as the collection id minus 3000. The rest use fixed thresholds on totals,
    /// owned upgrade ids, flags and NPC heart levels. Every check is independent, so one pass can
    /// unlock several. Example: 100 fully restored items unlocks both ach26 and ach27.
    /// </summary>
    public void SyncAllAchievements()
    {
        for (int i = 3001; i <= 3021; i++)
        {
            // For collection i, the ids of items in that collection form a set, and the entries of
            // discoveredItems that fall in that set are counted. Example: a collection of 6 items
            // with 5 discovered gives 5 against 6 and no unlock; at 6 of 6 the achievement fires.
            // A collection id with no items gives 0 against 0.
            var collectionItemIds = GameManagerTB.Instance.beachItems.items.Where(item => item.CollectionId == i).Select(item => item.ItemId).ToHashSet();
            var totalNumberOfItemsInTheCollection = (float)collectionItemIds.Count;
            var currentCollectedNumberOfItemsInTheCollection = (float)GameManagerTB.Instance.discoveredItems.Count(itemId => collectionItemIds.Contains(itemId));
            if (currentCollectedNumberOfItemsInTheCollection == totalNumberOfItemsInTheCollection)
            {
                if (i == 3001)
                {
                    SteamAchievementManager.Instance.Achieve("ach1");
                }
                else if (i == 3002)
                {
                    SteamAchievementManager.Instance.Achieve("ach2");
                }
                else if (i == 3003)
                {
                    SteamAchievementManager.Instance.Achieve("ach3");
                }
                else if (i == 3004)
                {
                    SteamAchievementManager.Instance.Achieve("ach4");
                }
                else if (i == 3005)
                {
                    SteamAchievementManager.Instance.Achieve("ach5");
                }
                else if (i == 3006)
                {
                    SteamAchievementManager.Instance.Achieve("ach6");
                }
                else if (i == 3007)
                {
                    SteamAchievementManager.Instance.Achieve("ach7");
                }
                else if (i == 3008)
                {
                    SteamAchievementManager.Instance.Achieve("ach8");
                }
                else if (i == 3009)
                {
                    SteamAchievementManager.Instance.Achieve("ach9");
                }
                else if (i == 3010)
                {
                    SteamAchievementManager.Instance.Achieve("ach10");
                }
                else if (i == 3011)
                {
                    SteamAchievementManager.Instance.Achieve("ach11");
                }
                else if (i == 3012)
                {
                    SteamAchievementManager.Instance.Achieve("ach12");
                }
                else if (i == 3013)
                {
                    SteamAchievementManager.Instance.Achieve("ach13");
                }
                else if (i == 3014)
                {
                    SteamAchievementManager.Instance.Achieve("ach14");
                }
                else if (i == 3015)
                {
                    SteamAchievementManager.Instance.Achieve("ach15");
                }
                else if (i == 3016)
                {
                    SteamAchievementManager.Instance.Achieve("ach16");
                }
                else if (i == 3017)
                {
                    SteamAchievementManager.Instance.Achieve("ach17");
                }
                else if (i == 3018)
                {
                    SteamAchievementManager.Instance.Achieve("ach18");
                }
                else if (i == 3019)
                {
                    SteamAchievementManager.Instance.Achieve("ach19");
                }
                else if (i == 3020)
                {
                    SteamAchievementManager.Instance.Achieve("ach20");
                }
                else if (i == 3021)
                {
                    SteamAchievementManager.Instance.Achieve("ach21");
                }
            }
        }
        //wash 50 items
        if (GameManagerTB.Instance.totalNumOfSandCleanedItems >= 50)
        {
            SteamAchievementManager.Instance.Achieve("ach22");
        }
        //soap 50 items
        if (GameManagerTB.Instance.totalNumOfRustCleanedItems >= 50)
        {
            SteamAchievementManager.Instance.Achieve("ach23");
        }
        //polish 50 items
        if (GameManagerTB.Instance.totalNumOfItemsPolished >= 50)
        {
            SteamAchievementManager.Instance.Achieve("ach24");
        }
        //sew 50 items
        if (GameManagerTB.Instance.totalNumOfItemsSewed >= 50)
        {
            SteamAchievementManager.Instance.Achieve("ach25");
        }
        //complete 50 items
        if (GameManagerTB.Instance.totalNumOfItemsFullyRestored >= 50)
        {
            SteamAchievementManager.Instance.Achieve("ach26");
        }
        //complete 100 items
        if (GameManagerTB.Instance.totalNumOfItemsFullyRestored >= 100)
        {
            SteamAchievementManager.Instance.Achieve("ach27");
        }

        //collect 200 items
        if (GameManagerTB.Instance.totalNumOfItemsCollected >= 200)
        {
            SteamAchievementManager.Instance.Achieve("ach28");
        }

        //sell 50 items
        if (GameManagerTB.Instance.totalNumOfItemsSold >= 50)
        {
            SteamAchievementManager.Instance.Achieve("ach29");
        }

        //sell 100 items
        if (GameManagerTB.Instance.totalNumOfItemsSold >= 100)
        {
            SteamAchievementManager.Instance.Achieve("ach30");
        }

        //haggle 50 times
        if (GameManagerTB.Instance.totalNumOfSuccessfulHaggles >= 50)
        {
            SteamAchievementManager.Instance.Achieve("ach31");
        }
        //first contact made
        if (GameManagerTB.Instance.ownedLawUpgrades.Contains(1301))
        {
            // Owned law upgrades 1301, 1302 and 1303 each unlock one achievement as soon as they
            // appear in the list.
            SteamAchievementManager.Instance.Achieve("ach32");
        }

        //3 culture bins bought
        if (GameManagerTB.Instance.ownedLawUpgrades.Contains(1302))
        {
            SteamAchievementManager.Instance.Achieve("ach33");
        }
        //eighth wonder completed
        if (GameManagerTB.Instance.ownedLawUpgrades.Contains(1303))
        {
            SteamAchievementManager.Instance.Achieve("ach34");
        }

        // Recycle progress
        if (GameManagerTB.Instance.totalNumOfPlasticItemsRecycled >= 30)
        {
            SteamAchievementManager.Instance.Achieve("ach35");
        }
        
        if (GameManagerTB.Instance.totalNumOfTextileItemsRecycled >= 30)
        {
            SteamAchievementManager.Instance.Achieve("ach36");
        }
        
        if (GameManagerTB.Instance.totalNumOfPaperItemsRecycled >= 30)
        {
            SteamAchievementManager.Instance.Achieve("ach37");
        }
        
        if (GameManagerTB.Instance.totalNumOfGlassItemsRecycled >= 30)
        {
            SteamAchievementManager.Instance.Achieve("ach38");
        }
        
        if (GameManagerTB.Instance.totalNumOfMetalItemsRecycled >= 30)
        {
            SteamAchievementManager.Instance.Achieve("ach39");
        }
        
        if (GameManagerTB.Instance.totalNumOfElectronicItemsRecycled >= 30)
        {
            SteamAchievementManager.Instance.Achieve("ach40");
        }
        
        if (GameManagerTB.Instance.totalNumOfOrganicItemsRecycled >= 30)
        {
            SteamAchievementManager.Instance.Achieve("ach41");
        }

        // 10 animals rescued
        if (GameManagerTB.Instance.totalNumOfAnimalsRescued >= 10)
        {
            SteamAchievementManager.Instance.Achieve("ach42");
        }

        // 15 games played at the beach fair
        if (GameManagerTB.Instance.totalNumOfBeachFairGamesPlayed >= 15)
        {
            SteamAchievementManager.Instance.Achieve("ach43");
        }

        // 5 different electronic stuff at the store
        if (GameManagerTB.Instance.ownedElectronicsUpgrades.Count >= 5)
        {
            // These count owned upgrade entries, not particular ids. Example: 10 DIY upgrades
            // unlocks both ach45 and ach46.
            SteamAchievementManager.Instance.Achieve("ach44");
        }
        // 5 different diy stuff at the store
        if (GameManagerTB.Instance.ownedDIYUpgrades.Count >= 5)
        {
            SteamAchievementManager.Instance.Achieve("ach45");
        }
        // 10 different diy stuff at the store
        if (GameManagerTB.Instance.ownedDIYUpgrades.Count >= 10)
        {
            SteamAchievementManager.Instance.Achieve("ach46");
        }
        // got the dancing crab
        if (GameManagerTB.Instance.didCatchDancingCrab)
        {   
            SteamAchievementManager.Instance.Achieve("ach47");
        }
        // broke down the hotel walls
        if (GameManagerTB.Instance.didDemolishHotel)
        {   
            SteamAchievementManager.Instance.Achieve("ach48");
        }
        // donation amount reached 25 for the hospital
        if (GameManagerTB.Instance.totalNumOfDonationsMadeHospital == 25)
        {   
            // Compared with ==, so this fires only while the hospital total is exactly 25. The
            // homeless total below works the same way at 10.
            SteamAchievementManager.Instance.Achieve("ach49");
        }
        // Recycled a total of 150 items
        if (GameManagerTB.Instance.totalNumOfItemsRecycled >= 150)
        {   
            SteamAchievementManager.Instance.Achieve("ach50");
        }
        // 50 games played at the beach fair
        if (GameManagerTB.Instance.totalNumOfBeachFairGamesPlayed >= 50)
        {   
            SteamAchievementManager.Instance.Achieve("ach51");
        }
        // cleaned up all pollutants
        if (GameManagerTB.Instance.pollutantsCleaned.Count == GameManagerTB.Instance.pollutants.pollutants.Count)
        {
            // Compares how many pollutant ids are in pollutantsCleaned with the size of the
            // pollutant catalog, so it counts entries rather than matching ids.
            SteamAchievementManager.Instance.Achieve("ach52");
        }
        // cleared up the whole electronic store
        if (GameManagerTB.Instance.ownedElectronicsUpgrades.Count == GameManagerTB.Instance.electronicsStoreUpgrades.upgrades.Count)
        {
            // Fires when the number of owned electronics upgrades equals the length of the store's
            // upgrade list.
            SteamAchievementManager.Instance.Achieve("ach53");
        }
        // maxed the heart level for npc 9005
        if (GameManagerTB.Instance.npcHeartLevels[9005] >= 7)
        {
            // The indexer requires key 9005 in npcHeartLevels, as the other heart checks below
            // require their keys. A level of 7 or more counts as maxed.
            SteamAchievementManager.Instance.Achieve("ach54");
        }

        // donation amount reached 10 for the homeless guy
        if (GameManagerTB.Instance.totalNumOfDonationsMadeHomelessGuy == 10)
        {
            SteamAchievementManager.Instance.Achieve("ach55");
        }
        // maxed the heart level for npc 9001
        if (GameManagerTB.Instance.npcHeartLevels[9001] >= 7)
        {
            SteamAchievementManager.Instance.Achieve("ach56");
        }
        // maxed the heart level for npc 9002
        if (GameManagerTB.Instance.npcHeartLevels[9002] >= 7)
        {
            SteamAchievementManager.Instance.Achieve("ach57");
        }
        // maxed the heart level for npc 9003
        if (GameManagerTB.Instance.npcHeartLevels[9003] >= 7)
        {
            SteamAchievementManager.Instance.Achieve("ach58");
        }
        // maxed the heart level for npc 9004
        if (GameManagerTB.Instance.npcHeartLevels[9004] >= 7)
        {
            SteamAchievementManager.Instance.Achieve("ach59");
        }
        // maxed the heart level for npc 9006
        if (GameManagerTB.Instance.npcHeartLevels[9006] >= 7)
        {
            SteamAchievementManager.Instance.Achieve("ach60");
        }
        // maxed the heart level for npc 9007
        if (GameManagerTB.Instance.npcHeartLevels[9007] >= 7)
        {
            SteamAchievementManager.Instance.Achieve("ach61");
        }
    }
}
