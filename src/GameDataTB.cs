/*
 * Keeps one snapshot of game progress in memory and moves it between a JSON file and the running
 * game. The constructor records the file path and immediately loads any existing file through
 * Initilize, which copies each serialized field from a freshly parsed instance. Getter methods
 * hand values back to callers and substitute a caller-supplied default when a number is 0, a flag
 * is false or a list is null. Setter methods take no arguments and pull the current value from
 * GameManagerTB.Instance; they change only memory, so Save must follow before the file changes.
 * Save writes the whole object to a temporary file and then swaps it into place.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;

/// <summary>
/// Serializable lets JsonUtility read and write the SerializeField fields of this class; the same
/// type serves both as the live store and as the throwaway parse target inside Initilize.
/// </summary>
[System.Serializable]
public class GameDataTB
{
    /// <summary>
    /// This field is private and lacks SerializeField, so JsonUtility neither writes nor reads it.
    /// Only the constructor sets it, and WriteToJson builds the .tmp file name from it.
    /// </summary>
    private string savePath;

    /// <summary>
    /// Scalar counters and flags start at 0 or false, and the matching getters treat exactly those
    /// values as never saved, returning the caller's default instead.
    /// </summary>
    [SerializeField] private int currentDay;
    [SerializeField] private int goldAmount;
    [SerializeField] private int ticketAmount;

    /// <summary>
    /// Current fill of each bin, kept per material; each bin has its own get/set pair copying from
    /// the GameManagerTB field of the same name.
    /// </summary>
    [SerializeField] private int currentLoadPaperBin;
    [SerializeField] private int currentLoadGlassBin;
    [SerializeField] private int currentLoadMetalBin;
    [SerializeField] private int currentLoadPlasticBin;
    [SerializeField] private int currentLoadElectronicBin;
    [SerializeField] private int currentLoadOrganicBin;
    [SerializeField] private int currentLoadTextileBin;

    [SerializeField] private int numOfDigSpotsRevealed;
    [SerializeField] private int numOfItemsPutOnTheRestorationSpot;
    [SerializeField] private int numOfItemsFullyRestored;
    [SerializeField] private int numOfCustomersVisitedToday;
    [SerializeField] private bool didVisitHome;
    [SerializeField] private bool didVisitJunkStore;
    [SerializeField] private bool didVisitDIYStore;
    [SerializeField] private bool didShowStallTutorial;
    [SerializeField] private int numOfItemsPutInTransferBox;
    [SerializeField] private bool didOpenMap;
    [SerializeField] private bool didHaggleForTheFirstTime;
    [SerializeField] private bool didVisitStall;
    [SerializeField] private bool didVisitBeachFair;
    [SerializeField] private bool didShowNextDayTutorial;

    /// <summary>
    /// Lists start empty rather than null, so the Set methods can call Clear on them before any
    /// file has been loaded.
    /// </summary>
    [SerializeField] private List<int> discoveredItems = new List<int>();
    [SerializeField] private List<int> ownedDIYUpgrades = new List<int>();

    [SerializeField] private List<int> itemsOnTheCounterIDs = new List<int>();
    /// <summary>
    /// Holds one entry per workshop drying slot in slot order, with -1 for an empty slot; see
    /// SetItemsOnDryingSlots.
    /// </summary>
    [SerializeField] private List<int> itemsOnDryingSlots = new List<int>();
    [SerializeField] private List<int> itemsOnTheCounterPrices = new List<int>();

    [SerializeField] private List<int> ownedElectronicsUpgrades = new List<int>();
    [SerializeField] private List<int> pollutantsCleaned = new List<int>();

    [SerializeField] private int numOfItemsCollectedFromBeach;

    [SerializeField] private List<int> ownedLawUpgrades = new List<int>();

    [SerializeField] private int numOfItemsCollectedFromIsland1;
    [SerializeField] private int numOfItemsCollectedFromIsland2;
    [SerializeField] private int numOfItemsCollectedFromIsland3;


    [SerializeField] private int totalNumOfPaperItemsRecycled;
    [SerializeField] private int totalNumOfGlassItemsRecycled;
    [SerializeField] private int totalNumOfMetalItemsRecycled;
    [SerializeField] private int totalNumOfPlasticItemsRecycled;
    [SerializeField] private int totalNumOfElectronicItemsRecycled;
    [SerializeField] private int totalNumOfOrganicItemsRecycled;
    [SerializeField] private int totalNumOfTextileItemsRecycled;
    [SerializeField] private List<int> completedQuests = new List<int>();
    [SerializeField] private int totalNumOfSandCleanedItems;
    [SerializeField] private int totalNumOfRustCleanedItems;
    [SerializeField] private int totalNumOfItemsPolished;
    [SerializeField] private int totalNumOfItemsSewed;
    [SerializeField] private int totalNumOfItemsFullyRestored;
    [SerializeField] private int totalNumOfItemsSold;
    [SerializeField] private int totalNumOfSuccessfulHaggles;
    [SerializeField] private bool didCatchDancingCrab;
    [SerializeField] private int totalNumOfBeachFairGamesPlayed;
    [SerializeField] private int totalNumOfItemsThrownInTheTrashCan;
    [SerializeField] private int totalNumOfItemsCollected;
    [SerializeField] private int totalNumOfAnimalsRescued;
    /// <summary>
    /// The three NPC lists hold only values taken from keyed collections in GameManagerTB; no keys
    /// are stored, so entries line up with NPCs only by position.
    /// </summary>
    [SerializeField] private List<int> npcHeartLevels = new List<int>();
    [SerializeField] private List<int> npcChatProgresses = new List<int>();
    [SerializeField] private List<bool> npcCompletionInfoList = new List<bool>();
    [SerializeField] private List<string> signaturesCollected = new List<string>();
    [SerializeField] private int totalNumOfDonationsMadeHospital;
    [SerializeField] private int totalNumOfItemsRecycled;
    [SerializeField] private int totalNumOfDonationsMadeHomelessGuy;
    [SerializeField] private List<string> seaShellsOnBoard = new List<string>();
    [SerializeField] private bool didCollectMaxHeartRewardForFairGirl;
    [SerializeField] private bool didVisitElectronicsStore;

    [SerializeField] private bool didVisitSeaShellMinigame;

    [SerializeField] private bool didVisitLawStore;
    [SerializeField] private bool didVisitHospital;
    [SerializeField] private bool didHotelOwnerBecomeHippie;
    [SerializeField] private int extraMoveInSeashellMergeByFruit;
    [SerializeField] private bool didDemolishHotel;

    [SerializeField] private bool didShowBeach1CompletePopup;
    [SerializeField] private bool didShowWhistleCompletePopup;
    [SerializeField] private bool didShowTropicalCompletePopup;
    [SerializeField] private bool didShowVolcanoCompletePopup;
    [SerializeField] private bool didShowTownSquareUnlockedPopup;

    [SerializeField] private bool didVisitPlayerHome;
    [SerializeField] private bool didVisitWhistleIsland;

    /// <summary>
    /// Loading happens inside the constructor, so a new instance already reflects the file at path,
    /// or keeps its field defaults when no file exists.
    /// </summary>
    public GameDataTB(string path)
    {
        savePath = path;
        Initilize();
    }

    /// <summary>
    /// Reads the save file and overwrites each serialized field with the parsed value. Nothing is
    /// reset first. A missing file, a blank file or unparseable JSON only logs a message and leaves
    /// whatever the fields already hold, so calling this again after Reset keeps the in-memory
    /// progress.
    /// </summary>
    public void Initilize()
    {
        if (File.Exists(savePath))
        {
            // The using block closes the reader once parsing ends, including when the catch branch
            // runs, so WriteToJson can later replace the same file.
            using (StreamReader sr = new StreamReader(savePath))
            {
                string json = sr.ReadToEnd();

                // Content that is empty or only whitespace skips parsing entirely and just logs.
                if (!string.IsNullOrWhiteSpace(json))
                {
                    try
                    {
                        // JsonUtility throws ArgumentException on malformed JSON before any
                        // assignment below runs, so a corrupted file leaves every field unchanged
                        // rather than half-loaded. Fields missing from an older file keep whatever
                        // value the parsed object was created with.
                        GameDataTB data = JsonUtility.FromJson<GameDataTB>(json);
                        // Each field is copied by hand because FromJson returns a new object
                        // instead of filling this one. savePath is not in the JSON and stays as
                        // the constructor set it.
                        currentDay = data.currentDay;
                        goldAmount = data.goldAmount;
                        ticketAmount = data.ticketAmount;
                        // List fields take the parsed object's list references directly; that
                        // object is dropped afterwards, so the lists now belong to this instance
                        // alone.
                        discoveredItems = data.discoveredItems;
                        ownedDIYUpgrades = data.ownedDIYUpgrades;

                        currentLoadPaperBin = data.currentLoadPaperBin;
                        currentLoadGlassBin = data.currentLoadGlassBin;
                        currentLoadMetalBin = data.currentLoadMetalBin;
                        currentLoadPlasticBin = data.currentLoadPlasticBin;
                        currentLoadElectronicBin = data.currentLoadElectronicBin;
                        currentLoadOrganicBin = data.currentLoadOrganicBin;
                        currentLoadTextileBin = data.currentLoadTextileBin;

                        itemsOnTheCounterIDs = data.itemsOnTheCounterIDs;
                        // Any -1 entries for empty drying slots come back as they were saved, one
                        // entry per slot.
                        itemsOnDryingSlots = data.itemsOnDryingSlots;

                        numOfDigSpotsRevealed = data.numOfDigSpotsRevealed;
                        numOfItemsPutOnTheRestorationSpot = data.numOfItemsPutOnTheRestorationSpot;
                        numOfItemsFullyRestored = data.numOfItemsFullyRestored;
                        numOfCustomersVisitedToday = data.numOfCustomersVisitedToday;
                        didVisitHome = data.didVisitHome;
                        didVisitJunkStore = data.didVisitJunkStore;
                        didVisitDIYStore = data.didVisitDIYStore;
                        didShowStallTutorial = data.didShowStallTutorial;
                        numOfItemsPutInTransferBox = data.numOfItemsPutInTransferBox;
                        didOpenMap = data.didOpenMap;
                        didHaggleForTheFirstTime = data.didHaggleForTheFirstTime;
                        didVisitStall = data.didVisitStall;
                        didVisitBeachFair = data.didVisitBeachFair;
                        didShowNextDayTutorial = data.didShowNextDayTutorial;

                        // Counter prices are copied apart from the counter IDs above. The order of
                        // these assignments does not matter, because each one reads only from
                        // data.
                        itemsOnTheCounterPrices = data.itemsOnTheCounterPrices;
                        ownedElectronicsUpgrades = data.ownedElectronicsUpgrades;
                        pollutantsCleaned = data.pollutantsCleaned;
                        numOfItemsCollectedFromBeach = data.numOfItemsCollectedFromBeach;

                        ownedLawUpgrades = data.ownedLawUpgrades;

                        numOfItemsCollectedFromIsland1 = data.numOfItemsCollectedFromIsland1;
                        numOfItemsCollectedFromIsland2 = data.numOfItemsCollectedFromIsland2;
                        numOfItemsCollectedFromIsland3 = data.numOfItemsCollectedFromIsland3;

                        totalNumOfPaperItemsRecycled = data.totalNumOfPaperItemsRecycled;
                        totalNumOfGlassItemsRecycled = data.totalNumOfGlassItemsRecycled;
                        totalNumOfMetalItemsRecycled = data.totalNumOfMetalItemsRecycled;
                        totalNumOfPlasticItemsRecycled = data.totalNumOfPlasticItemsRecycled;
                        totalNumOfElectronicItemsRecycled = data.totalNumOfElectronicItemsRecycled;
                        totalNumOfOrganicItemsRecycled = data.totalNumOfOrganicItemsRecycled;
                        totalNumOfTextileItemsRecycled = data.totalNumOfTextileItemsRecycled;
                        completedQuests = data.completedQuests;
                        totalNumOfSandCleanedItems = data.totalNumOfSandCleanedItems;
                        totalNumOfRustCleanedItems = data.totalNumOfRustCleanedItems;
                        totalNumOfItemsPolished = data.totalNumOfItemsPolished;
                        totalNumOfItemsSewed = data.totalNumOfItemsSewed;
                        totalNumOfItemsFullyRestored = data.totalNumOfItemsFullyRestored;
                        totalNumOfItemsSold = data.totalNumOfItemsSold;
                        totalNumOfSuccessfulHaggles = data.totalNumOfSuccessfulHaggles;
                        didCatchDancingCrab = data.didCatchDancingCrab;
                        totalNumOfBeachFairGamesPlayed = data.totalNumOfBeachFairGamesPlayed;
                        totalNumOfItemsThrownInTheTrashCan = data.totalNumOfItemsThrownInTheTrashCan;
                        totalNumOfItemsCollected = data.totalNumOfItemsCollected;
                        totalNumOfAnimalsRescued = data.totalNumOfAnimalsRescued;
                        // NPC lists are restored in the saved order; with no keys in the file,
                        // position is the only link back to each NPC.
                        npcHeartLevels = data.npcHeartLevels;
                        npcChatProgresses = data.npcChatProgresses;
                        npcCompletionInfoList = data.npcCompletionInfoList;
                        signaturesCollected = data.signaturesCollected;
                        totalNumOfDonationsMadeHospital = data.totalNumOfDonationsMadeHospital;
                        totalNumOfItemsRecycled = data.totalNumOfItemsRecycled;
                        totalNumOfDonationsMadeHomelessGuy = data.totalNumOfDonationsMadeHomelessGuy;
                        seaShellsOnBoard = data.seaShellsOnBoard;
                        didCollectMaxHeartRewardForFairGirl = data.didCollectMaxHeartRewardForFairGirl;

                        didVisitElectronicsStore = data.didVisitElectronicsStore;

                        didVisitSeaShellMinigame = data.didVisitSeaShellMinigame;

                        didVisitLawStore = data.didVisitLawStore;
                        didVisitHospital = data.didVisitHospital;
                        didHotelOwnerBecomeHippie = data.didHotelOwnerBecomeHippie;
                        extraMoveInSeashellMergeByFruit = data.extraMoveInSeashellMergeByFruit;
                        didDemolishHotel = data.didDemolishHotel;

                        didShowBeach1CompletePopup = data.didShowBeach1CompletePopup;
                        didShowWhistleCompletePopup = data.didShowWhistleCompletePopup;
                        didShowTropicalCompletePopup = data.didShowTropicalCompletePopup;
                        didShowVolcanoCompletePopup = data.didShowVolcanoCompletePopup;
                        didShowTownSquareUnlockedPopup = data.didShowTownSquareUnlockedPopup;

                        didVisitPlayerHome = data.didVisitPlayerHome;
                        didVisitWhistleIsland = data.didVisitWhistleIsland;

                    }
                    catch (System.ArgumentException)
                    {
                        // Only ArgumentException is caught here. An I/O failure while opening or
                        // reading the file is not handled in this method and reaches the caller,
                        // which may be the constructor.
                        Debug.Log("corrupted file");
                    }
                }
                else
                    Debug.Log("json empty");
            }
        }
        else
            Debug.Log("no file");
    }

    /// <summary>
    /// Public entry point for persisting that only forwards to WriteToJson. Callers must run the
    /// needed Set methods first, or the file gets the values from the last Set or load.
    /// </summary>
    public void Save()
    {
        WriteToJson();
    }

    /// <summary>
    /// Serializes this whole object and writes it through a temporary file, so the existing save is
    /// touched only after the new content has been fully written and closed.
    /// </summary>
    public void WriteToJson()
    {
        // Every exception in the save path is caught and logged, so a failed save does not throw
        // to the caller. It leaves either the old file in place or a leftover .tmp file.
        try
        {
            Debug.Log("Saving Game!");
            // Creates the folder of savePath if it is missing; CreateDirectory does nothing when
            // the folder already exists.
            Directory.CreateDirectory(Path.GetDirectoryName(savePath));

            //Set to en-US
            CultureInfo customCulture = CultureInfo.CreateSpecificCulture("en-US");
            // Setting CurrentCulture changes the culture of the calling thread for everything that
            // runs on it afterwards, not just this save, and it is not restored.
            Thread.CurrentThread.CurrentCulture = customCulture;

            // ToJson writes the SerializeField fields and omits savePath; without prettyPrint it
            // produces one compact line.
            string json = JsonUtility.ToJson(this);

            // The temporary file sits in the same folder as the save file, so the Replace or Move
            // below works within one directory.
            string tempPath = savePath + ".tmp";
            // StreamWriter creates or overwrites the .tmp file, so a leftover one from an earlier
            // failed save is replaced. The using block flushes and closes the file before the
            // swap, which needs it closed.
            using (var sw = new StreamWriter(tempPath))
            {
                sw.WriteLine(json);
            }

            // Replace needs an existing destination, and Move fails if the destination already
            // exists, so this branch picks the call that fits. Passing null as the backup path
            // means no backup copy is kept.
            if (File.Exists(savePath))
                File.Replace(tempPath, savePath, null); // overwrite safely
            else
                File.Move(tempPath, savePath);
        }
        catch (System.Exception e)
        {
            Debug.LogError("Save error: " + e);
        }
    }

    /// <summary>
    /// Deletes only the file. The fields in memory keep their values, so a later Save writes them
    /// back unless they change first. Any .tmp file is left in place.
    /// </summary>
    public void Reset()
    {
        if (File.Exists(savePath))
            File.Delete(savePath);
    }

    /// <summary>
    /// Returns the stored day, or defaultValue when the stored day is 0. For example, a fresh
    /// instance with GetCurrentDay(1) returns 1, while a stored 5 returns 5.
    /// </summary>
    public int GetCurrentDay(int defaultValue)
    {
        return currentDay == 0 ? defaultValue : currentDay;
    }

    /// <summary>
    /// Copies the day from GameManagerTB.Instance, which must exist when this is called; the file
    /// changes only on the next Save.
    /// </summary>
    public void SetCurrentDay()
    {
        currentDay = GameManagerTB.Instance.day;
    }

    /// <summary>
    /// A stored 0 reads the same as never saved. With goldAmount at 0, GetGoldAmount(100) returns
    /// 100, so a balance of exactly 0 comes back as the default.
    /// </summary>
    public int GetGoldAmount(int defaultValue)
    {
        return goldAmount == 0 ? defaultValue : goldAmount;
    }

    public void SetGoldAmount()
    {
        goldAmount = GameManagerTB.Instance.goldAmount;
    }

    public int GetTicketAmount(int defaultValue)
    {
        return ticketAmount == 0 ? defaultValue : ticketAmount;
    }

    public void SetTicketAmount()
    {
        ticketAmount = GameManagerTB.Instance.ticketAmount;
    }

    /// <summary>
    /// Returns the field itself, not a copy, and returns defaultValue only when the field is null;
    /// an empty list is returned as it is. SetDiscoveredItems later clears and refills this same
    /// list object, so a caller that keeps the returned reference sees those changes.
    /// </summary>
    public List<int> GetDiscoveredItems(List<int> defaultValue)
    {
        return discoveredItems != null ? discoveredItems : defaultValue;
    }

    /// <summary>
    /// Clears and refills the existing list instead of assigning a new one, so references handed
    /// out by GetDiscoveredItems stay tied to this field. Duplicates in the source are copied as
    /// they are.
    /// </summary>
    public void SetDiscoveredItems()
    {
        discoveredItems.Clear();
        foreach (int itemID in GameManagerTB.Instance.discoveredItems)
            discoveredItems.Add(itemID);
    }

    public List<int> GetOwnedDIYUpgrades(List<int> defaultValue)
    {
        return ownedDIYUpgrades != null ? ownedDIYUpgrades : defaultValue;
    }

    public void SetOwnedDIYUpgrades()
    {
        ownedDIYUpgrades.Clear();
        foreach (int upgradeID in GameManagerTB.Instance.ownedDIYUpgrades)
            ownedDIYUpgrades.Add(upgradeID);
    }

    /// <summary>
    /// Bin loads follow the same 0-means-unset rule, so a bin saved empty at 0 comes back as
    /// whatever default the caller passes.
    /// </summary>
    public int GetCurrentLoadPaperBin(int defaultValue)
    {
        return currentLoadPaperBin == 0 ? defaultValue : currentLoadPaperBin;
    }

    public void SetCurrentLoadPaperBin()
    {
        currentLoadPaperBin = GameManagerTB.Instance.currentLoadPaperBin;
    }

    public int GetCurrentLoadGlassBin(int defaultValue)
    {
        return currentLoadGlassBin == 0 ? defaultValue : currentLoadGlassBin;
    }

    public void SetCurrentLoadGlassBin()
    {
        currentLoadGlassBin = GameManagerTB.Instance.currentLoadGlassBin;
    }

    public int GetCurrentLoadMetalBin(int defaultValue)
    {
        return currentLoadMetalBin == 0 ? defaultValue : currentLoadMetalBin;
    }

    public void SetCurrentLoadMetalBin()
    {
        currentLoadMetalBin = GameManagerTB.Instance.currentLoadMetalBin;
    }

    public int GetCurrentLoadPlasticBin(int defaultValue)
    {
        return currentLoadPlasticBin == 0 ? defaultValue : currentLoadPlasticBin;
    }

    public void SetCurrentLoadPlasticBin()
    {
        currentLoadPlasticBin = GameManagerTB.Instance.currentLoadPlasticBin;
    }

    public int GetCurrentLoadElectronicBin(int defaultValue)
    {
        return currentLoadElectronicBin == 0 ? defaultValue : currentLoadElectronicBin;
    }

    public void SetCurrentLoadElectronicBin()
    {
        currentLoadElectronicBin = GameManagerTB.Instance.currentLoadElectronicBin;
    }

    public int GetCurrentLoadOrganicBin(int defaultValue)
    {
        return currentLoadOrganicBin == 0 ? defaultValue : currentLoadOrganicBin;
    }

    public void SetCurrentLoadOrganicBin()
    {
        currentLoadOrganicBin = GameManagerTB.Instance.currentLoadOrganicBin;
    }

    public int GetCurrentLoadTextileBin(int defaultValue)
    {
        return currentLoadTextileBin == 0 ? defaultValue : currentLoadTextileBin;
    }

    public void SetCurrentLoadTextileBin()
    {
        currentLoadTextileBin = GameManagerTB.Instance.currentLoadTextileBin;
    }

    public List<int> GetItemsOnTheCounterIDs(List<int> defaultValue)
    {
        return itemsOnTheCounterIDs != null ? itemsOnTheCounterIDs : defaultValue;
    }

    public void SetItemsOnTheCounterIDs()
    {
        itemsOnTheCounterIDs.Clear();
        foreach (int itemID in GameManagerTB.Instance.itemsOnTheCounterIDs)
            itemsOnTheCounterIDs.Add(itemID);
    }

    public List<int> GetItemsOnDryingSlots(List<int> defaultValue)
    {
        return itemsOnDryingSlots != null ? itemsOnDryingSlots : defaultValue;
    }

    /// <summary>
    /// Builds the list from the scene rather than from a GameManagerTB list. Each drying slot adds
    /// exactly one entry, in the order of workshopDryingSlots. A slot with a child adds the id from
    /// the BeachItemInfo on its first child, and an empty slot adds -1. For example, three slots
    /// holding ids 4, none and 9 give [4, -1, 9].
    /// </summary>
    public void SetItemsOnDryingSlots()
    {
        itemsOnDryingSlots.Clear();

        foreach (GameObject slot in GameManagerTB.Instance.workshopDryingSlots)
        {
            // Only child 0 is read, so any further children of a slot are not recorded.
            if (slot.transform.childCount > 0)
                itemsOnDryingSlots.Add(slot.transform.GetChild(0).GetComponent<BeachItemInfo>().id);
            else
                itemsOnDryingSlots.Add(-1);
        }
    }

    public int GetNumOfDigSpotsRevealed(int defaultValue)
    {
        return numOfDigSpotsRevealed == 0 ? defaultValue : numOfDigSpotsRevealed;
    }

    public void SetNumOfDigSpotsRevealed()
    {
        numOfDigSpotsRevealed = GameManagerTB.Instance.numOfDigSpotsRevealed;
    }

    public int GetNumOfItemsPutOnTheRestorationSpot(int defaultValue)
    {
        return numOfItemsPutOnTheRestorationSpot == 0 ? defaultValue : numOfItemsPutOnTheRestorationSpot;
    }

    public void SetNumOfItemsPutOnTheRestorationSpot()
    {
        numOfItemsPutOnTheRestorationSpot = GameManagerTB.Instance.numOfItemsPutOnTheRestorationSpot;
    }

    public int GetNumOfItemsFullyRestored(int defaultValue)
    {
        return numOfItemsFullyRestored == 0 ? defaultValue : numOfItemsFullyRestored;
    }

    public void SetNumOfItemsFullyRestored()
    {
        numOfItemsFullyRestored = GameManagerTB.Instance.numOfItemsFullyRestored;
    }

    public int GetNumOfCustomersVisitedToday(int defaultValue)
    {
        return numOfCustomersVisitedToday == 0 ? defaultValue : numOfCustomersVisitedToday;
    }

    public void SetNumOfCustomersVisitedToday()
    {
        numOfCustomersVisitedToday = GameManagerTB.Instance.numOfCustomersVisitedToday;
    }

    /// <summary>
    /// Bool getters return true when the flag is true and return the default otherwise. With the
    /// flag false, GetDidVisitHome(true) returns true, so passing true makes the result true
    /// whatever was saved.
    /// </summary>
    public bool GetDidVisitHome(bool defaultValue)
    {
        return didVisitHome != false ? didVisitHome : defaultValue;
    }

    public void SetDidVisitHome()
    {
        didVisitHome = GameManagerTB.Instance.didVisitHome;
    }

    public bool GetDidVisitJunkStore(bool defaultValue)
    {
        return didVisitJunkStore != false ? didVisitJunkStore : defaultValue;
    }

    public void SetDidVisitJunkStore()
    {
        didVisitJunkStore = GameManagerTB.Instance.didVisitJunkStore;
    }

    public bool GetDidVisitDIYStore(bool defaultValue)
    {
        return didVisitDIYStore != false ? didVisitDIYStore : defaultValue;
    }

    public void SetDidVisitDIYStore()
    {
        didVisitDIYStore = GameManagerTB.Instance.didVisitDIYStore;
    }

    public bool GetDidShowStallTutorial(bool defaultValue)
    {
        return didShowStallTutorial != false ? didShowStallTutorial : defaultValue;
    }

    public void SetDidShowStallTutorial()
    {
        didShowStallTutorial = GameManagerTB.Instance.didShowStallTutorial;
    }

    public int GetNumOfItemsPutInTransferBox(int defaultValue)
    {
        return numOfItemsPutInTransferBox == 0 ? defaultValue : numOfItemsPutInTransferBox;
    }

    public void SetNumOfItemsPutInTransferBox()
    {
        numOfItemsPutInTransferBox = GameManagerTB.Instance.numOfItemsPutInTransferBox;
    }

    public bool GetDidOpenMap(bool defaultValue)
    {
        return didOpenMap != false ? didOpenMap : defaultValue;
    }

    public void SetDidOpenMap()
    {
        didOpenMap = GameManagerTB.Instance.didOpenMap;
    }

    public bool GetDidHaggleForTheFirstTime(bool defaultValue)
    {
        return didHaggleForTheFirstTime != false ? didHaggleForTheFirstTime : defaultValue;
    }

    public void SetDidHaggleForTheFirstTime()
    {
        didHaggleForTheFirstTime = GameManagerTB.Instance.didHaggleForTheFirstTime;
    }

    public bool GetDidVisitStall(bool defaultValue)
    {
        return didVisitStall != false ? didVisitStall : defaultValue;
    }

    public void SetDidVisitStall()
    {
        didVisitStall = GameManagerTB.Instance.didVisitStall;
    }

    public bool GetDidVisitBeachFair(bool defaultValue)
    {
        return didVisitBeachFair != false ? didVisitBeachFair : defaultValue;
    }

    public void SetDidVisitBeachFair()
    {
        didVisitBeachFair = GameManagerTB.Instance.didVisitBeachFair;
    }

    public bool GetDidShowNextDayTutorial(bool defaultValue)
    {
        return didShowNextDayTutorial != false ? didShowNextDayTutorial : defaultValue;
    }

    public void SetDidShowNextDayTutorial()
    {
        didShowNextDayTutorial = GameManagerTB.Instance.didShowNextDayTutorial;
    }

    /// <summary>
    /// The prices list is returned by reference like the other lists. Its length is whatever
    /// SetItemsOnTheCounterPrices last copied, which this class does not tie to the IDs list.
    /// </summary>
    public List<int> GetItemsOnTheCounterPrices(List<int> defaultValue)
    {
        return itemsOnTheCounterPrices != null ? itemsOnTheCounterPrices : defaultValue;
    }

    public void SetItemsOnTheCounterPrices()
    {
        itemsOnTheCounterPrices.Clear();
        foreach (int price in GameManagerTB.Instance.itemsOnTheCounterPrices)
            itemsOnTheCounterPrices.Add(price);
    }

    public List<int> GetOwnedElectronicsUpgrades(List<int> defaultValue)
    {
        return ownedElectronicsUpgrades != null ? ownedElectronicsUpgrades : defaultValue;
    }

    public void SetOwnedElectronicsUpgrades()
    {
        ownedElectronicsUpgrades.Clear();
        foreach (int upgradeID in GameManagerTB.Instance.ownedElectronicsUpgrades)
            ownedElectronicsUpgrades.Add(upgradeID);
    }

    public List<int> GetPollutantsCleaned(List<int> defaultValue)
    {
        return pollutantsCleaned != null ? pollutantsCleaned : defaultValue;
    }

    public void SetPollutantsCleaned()
    {
        pollutantsCleaned.Clear();
        foreach (int pollutantID in GameManagerTB.Instance.pollutantsCleaned)
            pollutantsCleaned.Add(pollutantID);
    }

    /// <summary>
    /// Same 0-means-unset rule as the other counters: with 0 items collected,
    /// GetNumOfItemsCollectedFromBeach(10) returns 10.
    /// </summary>
    public int GetNumOfItemsCollectedFromBeach(int defaultValue)
    {
        return numOfItemsCollectedFromBeach == 0 ? defaultValue : numOfItemsCollectedFromBeach;
    }

    public void SetNumOfItemsCollectedFromBeach()
    {
        numOfItemsCollectedFromBeach = GameManagerTB.Instance.numOfItemsCollectedFromBeach;
    }

    public List<int> GetOwnedLawUpgrades(List<int> defaultValue)
    {
        return ownedLawUpgrades != null ? ownedLawUpgrades : defaultValue;
    }

    public void SetOwnedLawUpgrades()
    {
        ownedLawUpgrades.Clear();
        foreach (int upgradeID in GameManagerTB.Instance.ownedLawUpgrades)
            ownedLawUpgrades.Add(upgradeID);
    }

    /// <summary>
    /// The three island counters are separate fields with identical handling, and each getter falls
    /// back only when its own value is 0.
    /// </summary>
    public int GetNumOfItemsCollectedFromIsland1(int defaultValue)
    {
        return numOfItemsCollectedFromIsland1 == 0 ? defaultValue : numOfItemsCollectedFromIsland1;
    }

    public void SetNumOfItemsCollectedFromIsland1()
    {
        numOfItemsCollectedFromIsland1 = GameManagerTB.Instance.numOfItemsCollectedFromIsland1;
    }

    public int GetNumOfItemsCollectedFromIsland2(int defaultValue)
    {
        return numOfItemsCollectedFromIsland2 == 0 ? defaultValue : numOfItemsCollectedFromIsland2;
    }

    public void SetNumOfItemsCollectedFromIsland2()
    {
        numOfItemsCollectedFromIsland2 = GameManagerTB.Instance.numOfItemsCollectedFromIsland2;
    }

    public int GetNumOfItemsCollectedFromIsland3(int defaultValue)
    {
        return numOfItemsCollectedFromIsland3 == 0 ? defaultValue : numOfItemsCollectedFromIsland3;
    }

    public void SetNumOfItemsCollectedFromIsland3()
    {
        numOfItemsCollectedFromIsland3 = GameManagerTB.Instance.numOfItemsCollectedFromIsland3;
    }

    /// <summary>
    /// The per-material recycled totals are stored independently of totalNumOfItemsRecycled, and
    /// nothing here keeps them summing to it.
    /// </summary>
    public int GetTotalNumOfPaperItemsRecycled(int defaultValue)
    {
        return totalNumOfPaperItemsRecycled == 0 ? defaultValue : totalNumOfPaperItemsRecycled;
    }

    public void SetTotalNumOfPaperItemsRecycled()
    {
        totalNumOfPaperItemsRecycled = GameManagerTB.Instance.totalNumOfPaperItemsRecycled;
    }

    public int GetTotalNumOfGlassItemsRecycled(int defaultValue)
    {
        return totalNumOfGlassItemsRecycled == 0 ? defaultValue : totalNumOfGlassItemsRecycled;
    }

    public void SetTotalNumOfGlassItemsRecycled()
    {
        totalNumOfGlassItemsRecycled = GameManagerTB.Instance.totalNumOfGlassItemsRecycled;
    }

    public int GetTotalNumOfMetalItemsRecycled(int defaultValue)
    {
        return totalNumOfMetalItemsRecycled == 0 ? defaultValue : totalNumOfMetalItemsRecycled;
    }

    public void SetTotalNumOfMetalItemsRecycled()
    {
        totalNumOfMetalItemsRecycled = GameManagerTB.Instance.totalNumOfMetalItemsRecycled;
    }

    public int GetTotalNumOfPlasticItemsRecycled(int defaultValue)
    {
        return totalNumOfPlasticItemsRecycled == 0 ? defaultValue : totalNumOfPlasticItemsRecycled;
    }

    public void SetTotalNumOfPlasticItemsRecycled()
    {
        totalNumOfPlasticItemsRecycled = GameManagerTB.Instance.totalNumOfPlasticItemsRecycled;
    }

    public int GetTotalNumOfElectronicItemsRecycled(int defaultValue)
    {
        return totalNumOfElectronicItemsRecycled == 0 ? defaultValue : totalNumOfElectronicItemsRecycled;
    }

    public void SetTotalNumOfElectronicItemsRecycled()
    {
        totalNumOfElectronicItemsRecycled = GameManagerTB.Instance.totalNumOfElectronicItemsRecycled;
    }

    public int GetTotalNumOfOrganicItemsRecycled(int defaultValue)
    {
        return totalNumOfOrganicItemsRecycled == 0 ? defaultValue : totalNumOfOrganicItemsRecycled;
    }

    public void SetTotalNumOfOrganicItemsRecycled()
    {
        totalNumOfOrganicItemsRecycled = GameManagerTB.Instance.totalNumOfOrganicItemsRecycled;
    }

    public int GetTotalNumOfTextileItemsRecycled(int defaultValue)
    {
        return totalNumOfTextileItemsRecycled == 0 ? defaultValue : totalNumOfTextileItemsRecycled;
    }

    public void SetTotalNumOfTextileItemsRecycled()
    {
        totalNumOfTextileItemsRecycled = GameManagerTB.Instance.totalNumOfTextileItemsRecycled;
    }

    public List<int> GetCompletedQuests(List<int> defaultValue)
    {
        return completedQuests != null ? completedQuests : defaultValue;
    }

    /// <summary>
    /// Copies quest IDs in source order. The list is cleared first, so quests absent from
    /// GameManagerTB disappear from the next save.
    /// </summary>
    public void SetCompletedQuests()
    {
        completedQuests.Clear();
        foreach (int questID in GameManagerTB.Instance.completedQuests)
            completedQuests.Add(questID);
    }

    public int GetTotalNumOfSandCleanedItems(int defaultValue)
    {
        return totalNumOfSandCleanedItems == 0 ? defaultValue : totalNumOfSandCleanedItems;
    }

    public void SetTotalNumOfSandCleanedItems()
    {
        totalNumOfSandCleanedItems = GameManagerTB.Instance.totalNumOfSandCleanedItems;
    }

    public int GetTotalNumOfRustCleanedItems(int defaultValue)
    {
        return totalNumOfRustCleanedItems == 0 ? defaultValue : totalNumOfRustCleanedItems;
    }

    public void SetTotalNumOfRustCleanedItems()
    {
        totalNumOfRustCleanedItems = GameManagerTB.Instance.totalNumOfRustCleanedItems;
    }

    public int GetTotalNumOfItemsPolished(int defaultValue)
    {
        return totalNumOfItemsPolished == 0 ? defaultValue : totalNumOfItemsPolished;
    }

    public void SetTotalNumOfItemsPolished()
    {
        totalNumOfItemsPolished = GameManagerTB.Instance.totalNumOfItemsPolished;
    }

    public int GetTotalNumOfItemsSewed(int defaultValue)
    {
        return totalNumOfItemsSewed == 0 ? defaultValue : totalNumOfItemsSewed;
    }

    public void SetTotalNumOfItemsSewed()
    {
        totalNumOfItemsSewed = GameManagerTB.Instance.totalNumOfItemsSewed;
    }

    public int GetTotalNumOfItemsFullyRestored(int defaultValue)
    {
        return totalNumOfItemsFullyRestored == 0 ? defaultValue : totalNumOfItemsFullyRestored;
    }

    public void SetTotalNumOfItemsFullyRestored()
    {
        totalNumOfItemsFullyRestored = GameManagerTB.Instance.totalNumOfItemsFullyRestored;
    }

    public int GetTotalNumOfItemsSold(int defaultValue)
    {
        return totalNumOfItemsSold == 0 ? defaultValue : totalNumOfItemsSold;
    }

    public void SetTotalNumOfItemsSold()
    {
        totalNumOfItemsSold = GameManagerTB.Instance.totalNumOfItemsSold;
    }

    public int GetTotalNumOfSuccessfulHaggles(int defaultValue)
    {
        return totalNumOfSuccessfulHaggles == 0 ? defaultValue : totalNumOfSuccessfulHaggles;
    }

    public void SetTotalNumOfSuccessfulHaggles()
    {
        totalNumOfSuccessfulHaggles = GameManagerTB.Instance.totalNumOfSuccessfulHaggles;
    }

    /// <summary>
    /// Once the crab flag is saved as true, this returns true regardless of defaultValue.
    /// </summary>
    public bool GetDidCatchDancingCrab(bool defaultValue)
    {
        return didCatchDancingCrab != false ? didCatchDancingCrab : defaultValue;
    }

    public void SetDidCatchDancingCrab()
    {
        didCatchDancingCrab = GameManagerTB.Instance.didCatchDancingCrab;
    }

    public int GetTotalNumOfBeachFairGamesPlayed(int defaultValue)
    {
        return totalNumOfBeachFairGamesPlayed == 0 ? defaultValue : totalNumOfBeachFairGamesPlayed;
    }

    public void SetTotalNumOfBeachFairGamesPlayed()
    {
        totalNumOfBeachFairGamesPlayed = GameManagerTB.Instance.totalNumOfBeachFairGamesPlayed;
    }

    public int GetTotalNumOfItemsThrownInTheTrashCan(int defaultValue)
    {
        return totalNumOfItemsThrownInTheTrashCan == 0 ? defaultValue : totalNumOfItemsThrownInTheTrashCan;
    }

    public void SetTotalNumOfItemsThrownInTheTrashCan()
    {
        totalNumOfItemsThrownInTheTrashCan = GameManagerTB.Instance.totalNumOfItemsThrownInTheTrashCan;
    }

    public int GetTotalNumOfItemsCollected(int defaultValue)
    {
        return totalNumOfItemsCollected == 0 ? defaultValue : totalNumOfItemsCollected;
    }

    public void SetTotalNumOfItemsCollected()
    {
        totalNumOfItemsCollected = GameManagerTB.Instance.totalNumOfItemsCollected;
    }

    public int GetTotalNumOfAnimalsRescued(int defaultValue)
    {
        return totalNumOfAnimalsRescued == 0 ? defaultValue : totalNumOfAnimalsRescued;
    }

    public void SetTotalNumOfAnimalsRescued()
    {
        totalNumOfAnimalsRescued = GameManagerTB.Instance.totalNumOfAnimalsRescued;
    }

    /// <summary>
    /// Returns the positional list of heart levels by reference, or defaultValue when the list is
    /// null.
    /// </summary>
    public List<int> GetNPCHeartLevels(List<int> defaultValue)
    {
        return npcHeartLevels != null ? npcHeartLevels : defaultValue;
    }

    /// <summary>
    /// Enumerates GameManagerTB.Instance.npcHeartLevels as key/value pairs and keeps only each
    /// Value, in enumeration order. With entries for two NPCs holding 3 and 1, the saved list is
    /// [3, 1]. Which NPC each number belongs to has to be worked out from that order when loading.
    /// </summary>
    public void SetNPCHeartLevels()
    {
        npcHeartLevels.Clear();
        foreach (var pair in GameManagerTB.Instance.npcHeartLevels)
            npcHeartLevels.Add(pair.Value);
    }

    public List<int> GetNPCChatProgresses(List<int> defaultValue)
    {
        return npcChatProgresses != null ? npcChatProgresses : defaultValue;
    }

    /// <summary>
    /// Same scheme as SetNPCHeartLevels: values only, in the source collection's enumeration order.
    /// </summary>
    public void SetNPCChatProgresses()
    {
        npcChatProgresses.Clear();
        foreach (var pair in GameManagerTB.Instance.npcChatProgresses)
            npcChatProgresses.Add(pair.Value);
    }

    public List<bool> GetNPCCompletionInfoList(List<bool> defaultValue)
    {
        return npcCompletionInfoList != null ? npcCompletionInfoList : defaultValue;
    }

    /// <summary>
    /// Stores bool values the same way. The three NPC lists are filled by separate calls, so they
    /// match up by index only if their source collections enumerate NPCs in the same order.
    /// </summary>
    public void SetNPCCompletionInfoList()
    {
        npcCompletionInfoList.Clear();
        foreach (var pair in GameManagerTB.Instance.npcCompletionInfoList)
            npcCompletionInfoList.Add(pair.Value);
    }

    /// <summary>
    /// Signatures are strings and are returned by reference; a null list falls back to
    /// defaultValue.
    /// </summary>
    public List<string> GetSignaturesCollected(List<string> defaultValue)
    {
        return signaturesCollected != null ? signaturesCollected : defaultValue;
    }

    public void SetSignaturesCollected()
    {
        signaturesCollected.Clear();
        foreach (string signature in GameManagerTB.Instance.signaturesCollected)
            signaturesCollected.Add(signature);
    }

    public int GetTotalNumOfDonationsMadeHospital(int defaultValue)
    {
        return totalNumOfDonationsMadeHospital == 0 ? defaultValue : totalNumOfDonationsMadeHospital;
    }

    public void SetTotalNumOfDonationsMadeHospital()
    {
        totalNumOfDonationsMadeHospital = GameManagerTB.Instance.totalNumOfDonationsMadeHospital;
    }

    /// <summary>
    /// Overall recycled total, set from its own GameManagerTB field and kept apart from the
    /// per-material totals.
    /// </summary>
    public int GetTotalNumOfItemsRecycled(int defaultValue)
    {
        return totalNumOfItemsRecycled == 0 ? defaultValue : totalNumOfItemsRecycled;
    }

    public void SetTotalNumOfItemsRecycled()
    {
        totalNumOfItemsRecycled = GameManagerTB.Instance.totalNumOfItemsRecycled;
    }

    public int GetTotalNumOfDonationsMadeHomelessGuy(int defaultValue)
    {
        return totalNumOfDonationsMadeHomelessGuy == 0 ? defaultValue : totalNumOfDonationsMadeHomelessGuy;
    }

    public void SetTotalNumOfDonationsMadeHomelessGuy()
    {
        totalNumOfDonationsMadeHomelessGuy = GameManagerTB.Instance.totalNumOfDonationsMadeHomelessGuy;
    }

    public List<string> GetSeaShellsOnBoard(List<string> defaultValue)
    {
        return seaShellsOnBoard != null ? seaShellsOnBoard : defaultValue;
    }

    /// <summary>
    /// Copies the entries as strings in GameManagerTB's list order, after clearing, so the saved
    /// order matches that list at call time.
    /// </summary>
    public void SetSeaShellsOnBoard()
    {
        seaShellsOnBoard.Clear();
        foreach (string seaShell in GameManagerTB.Instance.seaShellsOnBoard)
            seaShellsOnBoard.Add(seaShell);
    }

    public bool GetDidCollectMaxHeartRewardForFairGirl(bool defaultValue)
    {
        return didCollectMaxHeartRewardForFairGirl != false ? didCollectMaxHeartRewardForFairGirl : defaultValue;
    }

    public void SetDidCollectMaxHeartRewardForFairGirl()
    {
        didCollectMaxHeartRewardForFairGirl = GameManagerTB.Instance.didCollectMaxHeartRewardForFairGirl;
    }

    public bool GetDidVisitElectronicsStore(bool defaultValue)
    {
        return didVisitElectronicsStore != false ? didVisitElectronicsStore : defaultValue;
    }

    public void SetDidVisitElectronicsStore()
    {
        didVisitElectronicsStore = GameManagerTB.Instance.didVisitElectronicsStore;
    }

    public bool GetDidVisitSeaShellMinigame(bool defaultValue)
    {
        return didVisitSeaShellMinigame != false ? didVisitSeaShellMinigame : defaultValue;
    }

    public void SetDidVisitSeaShellMinigame()
    {
        didVisitSeaShellMinigame = GameManagerTB.Instance.didVisitSeaShellMinigame;
    }

    public bool GetDidVisitLawStore(bool defaultValue)
    {
        return didVisitLawStore != false ? didVisitLawStore : defaultValue;
    }

    public void SetDidVisitLawStore()
    {
        didVisitLawStore = GameManagerTB.Instance.didVisitLawStore;
    }

    public bool GetDidVisitHospital(bool defaultValue)
    {
        return didVisitHospital != false ? didVisitHospital : defaultValue;
    }

    public void SetDidVisitHospital()
    {
        didVisitHospital = GameManagerTB.Instance.didVisitHospital;
    }

    public bool GetDidHotelOwnerBecomeHippie(bool defaultValue)
    {
        return didHotelOwnerBecomeHippie != false ? didHotelOwnerBecomeHippie : defaultValue;
    }

    public void SetDidHotelOwnerBecomeHippie()
    {
        didHotelOwnerBecomeHippie = GameManagerTB.Instance.didHotelOwnerBecomeHippie;
    }

    /// <summary>
    /// This value is an int like the counters, so a stored 0 also yields defaultValue.
    /// </summary>
    public int GetExtraMoveInSeashellMergeByFruit(int defaultValue)
    {
        return extraMoveInSeashellMergeByFruit == 0 ? defaultValue : extraMoveInSeashellMergeByFruit;
    }

    public void SetExtraMoveInSeashellMergeByFruit()
    {
        extraMoveInSeashellMergeByFruit = GameManagerTB.Instance.extraMoveInSeashellMergeByFruit;
    }

    public bool GetDidDemolishHotel(bool defaultValue)
    {
        return didDemolishHotel != false ? didDemolishHotel : defaultValue;
    }

    public void SetDidDemolishHotel()
    {
        didDemolishHotel = GameManagerTB.Instance.didDemolishHotel;
    }

    /// <summary>
    /// Popup flags use the bool rule: once saved as true they read true whatever default is passed,
    /// and with a default of false a never-set flag reads false.
    /// </summary>
    public bool GetDidShowBeach1CompletePopup(bool defaultValue)
    {
        return didShowBeach1CompletePopup != false ? didShowBeach1CompletePopup : defaultValue;
    }

    public void SetDidShowBeach1CompletePopup()
    {
        didShowBeach1CompletePopup = GameManagerTB.Instance.didShowBeach1CompletePopup;
    }

    public bool GetDidShowWhistleCompletePopup(bool defaultValue)
    {
        return didShowWhistleCompletePopup != false ? didShowWhistleCompletePopup : defaultValue;
    }

    public void SetDidShowWhistleCompletePopup()
    {
        didShowWhistleCompletePopup = GameManagerTB.Instance.didShowWhistleCompletePopup;
    }

    public bool GetDidShowTropicalCompletePopup(bool defaultValue)
    {
        return didShowTropicalCompletePopup != false ? didShowTropicalCompletePopup : defaultValue;
    }

    public void SetDidShowTropicalCompletePopup()
    {
        didShowTropicalCompletePopup = GameManagerTB.Instance.didShowTropicalCompletePopup;
    }

    public bool GetDidShowVolcanoCompletePopup(bool defaultValue)
    {
        return didShowVolcanoCompletePopup != false ? didShowVolcanoCompletePopup : defaultValue;
    }

    public void SetDidShowVolcanoCompletePopup()
    {
        didShowVolcanoCompletePopup = GameManagerTB.Instance.didShowVolcanoCompletePopup;
    }

    public bool GetDidShowTownSquareUnlockedPopup(bool defaultValue)
    {
        return didShowTownSquareUnlockedPopup != false ? didShowTownSquareUnlockedPopup : defaultValue;
    }

    public void SetDidShowTownSquareUnlockedPopup()
    {
        didShowTownSquareUnlockedPopup = GameManagerTB.Instance.didShowTownSquareUnlockedPopup;
    }

    public bool GetDidVisitPlayerHome(bool defaultValue)
    {
        return didVisitPlayerHome != false ? didVisitPlayerHome : defaultValue;
    }

    public void SetDidVisitPlayerHome()
    {
        didVisitPlayerHome = GameManagerTB.Instance.didVisitPlayerHome;
    }

    /// <summary>
    /// Last get/set pair. A new field needs its own assignment in Initilize as well as such a pair,
    /// because loading copies fields one by one.
    /// </summary>
    public bool GetDidVisitWhistleIsland(bool defaultValue)
    {
        return didVisitWhistleIsland != false ? didVisitWhistleIsland : defaultValue;
    }

    /// <summary>
    /// Like every setter, this reads GameManagerTB.Instance at call time and changes only memory
    /// until Save runs.
    /// </summary>
    public void SetDidVisitWhistleIsland()
    {
        didVisitWhistleIsland = GameManagerTB.Instance.didVisitWhistleIsland;
    }

}
