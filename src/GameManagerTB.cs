/*
 * Acts as the shared game state hub: one instance publishes itself through Instance, and its
 * public fields hold progress counters, owned upgrade ids, NPC heart levels, prefab and sprite
 * references and cached localized strings that other scripts read and write. Scene changes go
 * through SceneTransition, which stores from and to and starts a Spine curtain animation; the
 * curtain's "transition" event swaps the two scene objects and its completion hides the curtain
 * again. Gold, ticket, day and signature labels are found by name and refreshed from the stored
 * values, and several helpers spawn short floating indicators or warnings that rise with LeanTween
 * and then fade. Upgrade effects are applied by checking owned id lists, and TrackProgress turns
 * stored counters into a 0 to 1 quest fraction that can light the house alert on the map. Update
 * handles held-key scrolling for the beach and map and a set of Left Shift shortcuts that edit the
 * stored values directly.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using Spine.Unity;
using Spine;
using UnityEngine.Audio;

using System.Collections.Generic;
using System.Linq;
using TMPro;
using DG.Tweening.Core;
using UnityEngine.TextCore.LowLevel;
using AYellowpaper.SerializedCollections;

/// <summary>
/// Holds state on one scene object. Awake sets the static Instance, so scripts that read it must
/// run after that Awake, and if two copies awake, the later one replaces the earlier as Instance.
/// </summary>
public class GameManagerTB : MonoBehaviour
{
    // GLOBAL VARIABLES
    public static GameManagerTB Instance;

    /// <summary>
    /// Heart level per NPC id. The Left Shift 6 shortcut writes it through the indexer, and
    /// TrackProgress reads ids 9001 to 9007 from it, treating 7 or more as complete.
    /// </summary>
    public AYellowpaper.SerializedCollections.SerializedDictionary<int, int> npcHeartLevels;
    public AYellowpaper.SerializedCollections.SerializedDictionary<int, int> npcChatProgresses;
    public AYellowpaper.SerializedCollections.SerializedDictionary<int, bool> npcCompletionInfoList;

    public AudioSource yaBuGeceGel;

    public bool didShowBeach1CompletePopup;
    public bool didShowWhistleCompletePopup;
    public bool didShowTropicalCompletePopup;
    public bool didShowVolcanoCompletePopup;
    public bool didShowTownSquareUnlockedPopup;

    public GameObject fullyRestoredSparklePrefab;
    public GameObject beach1CompletePopupPrefab;
    public GameObject whistleCompletePopupPrefab;
    public GameObject tropicalCompletePopupPrefab;
    public GameObject volcanoCompletePopupPrefab;
    public GameObject townSquareUnlockedPopupPrefab;

    public Sprite blueThickDialogueBox;
    public Sprite timerBlue;
    public Sprite timerBlueInside;
    public GameObject demolishHotelPanelPrefab;
    public GameObject postcardPanelPrefab;
    public GameObject bagIsFullMessagePrefab;
    public GameObject hospitalTicketPrefab;

    public GameObject fruitEffectPopupPrefab;
    public GameObject maxHeartLevelPopupPrefab;
    public GameObject rockPrefab;

    public bool isDemolishingHotel;
    public bool didDemolishHotel;
    public bool didHotelOwnerBecomeHippie;

    public List<SkeletonDataAsset> hotelBossSkeletonDataAssets = new List<SkeletonDataAsset>();

    public bool isDiggingSpeedIncreasedByFruit;
    public bool isDiggingSpeedSlowedByFruit;
    public int extraMoveInSeashellMergeByFruit;

    public List<AudioSource> smacksounds = new List<AudioSource>();
    public AudioSource[] seaShellSounds;
    public AudioSource[] ambLoops;

    public AudioSource mapAmb1;
    public AudioSource mapAmb2;

    public GameObject blurryVision;

    // GO of Red exclamation mark located in Quest Board
    public GameObject alertQuestBoard;
    // GO of Red exclamation mark located in Player Home
    public GameObject alertHouse;
    // GO of Red exclamation mark located in the restoration progress infotext in the restoration spot
    public GameObject signatureInfoLaw;
    public GameObject signatureInfoHome;
    public GameObject unlocksOnDayXWarningMessagePrefab;
    public GameObject lawStoreUnlockMessagePrefab;
    public GameObject hospitalUnlockMessagePrefab;
    public GameObject drinkPrefab;
    public GameObject splashPrefab;

    public bool isAnnoyingGuitarGuyPresent;
    public bool didCollectMaxHeartRewardForFairGirl;

    public GameObject seaShellMinigamePanelPrefab;
    public List<string> seaShellsOnBoard = new List<string>();

    public GameObject townSquareNPCPrefab;
    public GameObject townSquareNPCChatMessagePrefab;
    public GameObject npcRelationshipListElementPrefab;

    public float mapOffset;

    public GameObject wishlistPanelPrefab;

    public int movesLeft;

    public Sprite normalCursor;
    public Sprite holdingCursor;
    public Sprite needleCursor;

    // COLLECTION LOG VARIABLES

    // NUMERIC VALUES
    public int animalsRescuedToday;
    public int totalNumOfSandCleanedItems;
    public int totalNumOfRustCleanedItems;
    public int totalNumOfItemsPolished;
    public int totalNumOfItemsSewed;
    public int totalNumOfItemsFullyRestored;
    public int totalNumOfItemsSold;
    public int totalNumOfSuccessfulHaggles;

    // BOOLEAN VALUES
    public bool didCatchDancingCrab;
    public int totalNumOfBeachFairGamesPlayed;
    public int totalNumOfItemsThrownInTheTrashCan;
    public int totalNumOfItemsCollected;
    public int totalNumOfAnimalsRescued;
    public int totalNumOfDonationsMadeHospital;
    public int totalNumOfDonationsMadeHomelessGuy;

    public Transform arrowSpawnPointMapButtonBeach;
    public Transform arrowSpawnPointMapButtonHome;
    public Transform arrowSpawnPointMapButtonJunkStore;
    public Transform arrowSpawnPointMapButtonStall;

    public GameObject sewingMinigamePanelPrefab;

    public GameObject tutorialArrowPrefab;
    public GameObject displayLastTutorialButton;
    public GameObject displayLastTutorialButtonMap;

    /// <summary>
    /// Every entry is switched off at the start of each SceneTransition, so each entry must be a
    /// real object for SetActive to be called on it.
    /// </summary>
    public List<UnityEngine.GameObject> displayLastTutorialButtons = new List<UnityEngine.GameObject>();

    [HideInInspector]
    public LocalizationSuffixManager localizationSuffixManager;

    /// <summary>
    /// Overwritten in Awake from the saved "Language" value. It is passed to
    /// AddSuffixForLocalization to pick which Text field of an IngameText is read, and the strings
    /// cached by LocalizeIngameTexts keep the language that was current when it last ran.
    /// </summary>
    public int currentLanguageIndex = 0;

    public bool hasItemInHand = false;
    public GameObject itemInHand;
    public GameObject itemThatStartedMinigame;
    public int numOfDigSpotsRevealed;
    public int numOfItemsCollectedFromBeach;
    public int numOfItemsCollectedFromIsland1;
    public int numOfItemsCollectedFromIsland2;
    public int numOfItemsCollectedFromIsland3;
    public int numOfItemsPutOnTheRestorationSpot;
    public int numOfItemsFullyRestored;
    public int numOfItemsPutInTransferBox;
    public int numOfCustomersVisitedToday;

    public bool didVisitHome;
    public bool didVisitJunkStore;
    public bool didVisitDIYStore;
    public bool didVisitElectronicsStore;
    public bool didVisitTownSquare;
    public bool didVisitLawStore;
    public bool didVisitHospital;
    public bool didVisitPlayerHome;
    public bool didVisitWhistleIsland;

    public bool didVisitSeaShellMinigame;

    public bool didShowStallTutorial;
    public bool didShowNextDayTutorial;

    public bool didOpenMap;
    public bool didHaggleForTheFirstTime;

    public bool didVisitStall;
    public bool didVisitBeachFair;

    // SPRITES
    public Sprite completedQuestSprite;

    // INFOTEXT VARIABLES
    [HideInInspector] public GameObject dayInfoMap;
    /// <summary>
    /// Map-side labels that the refresh methods write to while Map(Clone) is active; each must have
    /// a child named GoldAmountText or TicketAmountText, and dayInfoMap one named DayInfoText.
    /// </summary>
    [HideInInspector] public GameObject goldInfoMap;
    [HideInInspector] public GameObject ticketInfoMap;

    [HideInInspector] public GameObject ticketPrefab;
    public GameObject collectionLogPrefab;
    public GameObject collectionLogPrefabNew;

    [HideInInspector] public bool didRandomEventHappenToday = false;

    /// <summary>
    /// Spine animation names that SceneTransition picks from at random for destinations other than
    /// the beach and islands. It must hold at least one name, and "bubbles2" and "Leaf" are the two
    /// names that get a matching sound.
    /// </summary>
    public List<string> transitionCurtainAnimations = new List<string>();


    /// <summary>
    /// Read in Awake through LocalizeIngameTexts and again in UpdateDayInfoText, so it must already
    /// be assigned when this component awakes.
    /// </summary>
    [HideInInspector] public IngameTextList ingameTexts;
    [HideInInspector] public BeachItemList beachItems;
    [HideInInspector] public CollectionList collections;
    [HideInInspector] public JunkmanLineList junkmanLines;
    [HideInInspector] public NurseLineList nurseLines;
    [HideInInspector] public DIYStoreUpgradesList DIYStoreUpgrades;
    [HideInInspector] public StoreLadyLineList storeLadyLines;

    public GameObject tropicalIslandFruitPrefab;
    public FruitList fruits;
    public GameObject tropicalIslandFruitPanelPrefab;

    public NPCList npcList;
    public TownSquareLineList townSquareLineList;

    public PollutantList pollutants;

    public CareUnitAnimalList careUnitAnimals;

    [HideInInspector] public ElectronicsUpgradesList electronicsStoreUpgrades;
    [HideInInspector] public LawOfficeUpgradeList lawStoreUpgrades;
    [HideInInspector] public HotelBossLineList hotelBossLines;

    public GameObject DIYStoreUpgradePrefab;
    public GameObject ElectronicsStoreUpgradePrefab;
    [HideInInspector] public GameObject LawStoreUpgradePrefab;

    [HideInInspector] public QuestList quests;

    public GameObject collectionLogListElementPrefab;
    public GameObject collectionLogListElementPrefabNew;
    [HideInInspector] public GameObject collectionItemListElementPrefab;
    [HideInInspector] public GameObject questPrefab;

    [HideInInspector] public GameObject sceneTransitionCurtainWave;
    [HideInInspector] public Transform waveEndPoint;
    [HideInInspector] public Transform waveStartPoint;

    /// <summary>
    /// Filled by LocalizeIngameTexts. Strings such as localizedDaysLeftText and
    /// localizedCollectionLogProgressText keep the $ or $1 and $2 markers of their source text,
    /// because only punctuation is replaced there.
    /// </summary>
    [HideInInspector] public string localizedDryingText;
    [HideInInspector] public string localizedDriedText;
    [HideInInspector] public string localizedDaysLeftText;
    [HideInInspector] public string localizedRescuedAnimalsTodayText;
    [HideInInspector] public string localizedWetText;
    [HideInInspector] public string localizedDryText;
    [HideInInspector] public string localizedRestoredText;
    [HideInInspector] public string localizedTicketText;
    [HideInInspector] public string localizedPollutantText;
    [HideInInspector] public string localizedInjuredText;
    [HideInInspector] public string localizedCollectionLogProgressText;
    [HideInInspector] public string localizedUnlocksOnDayXText;
    [HideInInspector] public string localizedLawStoreUnlockText;
    [HideInInspector] public string localizedHospitalUnlockText;
    [HideInInspector] public string localizedRestorationToolUnlockText;
    [HideInInspector] public string localizedEmptyBagText;
    [HideInInspector] public string localizedDoYouWishToEatFruitText;

    [HideInInspector] public string localizedMaxHeartRewardInfoText;

    public List<int> itemsCollectedFromBeach = new List<int>();
    public List<int> trashItemsCollectedFromBeach = new List<int>();

    public bool isMinigameInProgress = false;
    public GameObject currentMinigame;

    // STATS
    public int day;

    public int lastInteractedDayBeachFair;
    public int lastInteractedDayHome;
    public int lastInteractedDayStore;
    public int lastInteractedDayJunkStore;
    public int lastInteractedDayDIYStore;
    public int lastInteractedDayElectronicsStore;
    public int lastInteractedDayTownSquare;
    public int lastInteractedDayLawStore;
    public int lastInteractedDayHospital;
    public int lastInteractedDayMergeMinigame;

    public TMP_Text dayInfoText;

    /// <summary>
    /// Gold balance shown by both UpdateGoldAmountText overloads; the Left Shift 0 shortcut adds
    /// 250 to it.
    /// </summary>
    public int goldAmount;
    public TMP_Text goldAmountText;
    /// <summary>
    /// Clamped to 0 in place whenever UpdateTicketAmountText finds its label; the Left Shift 9
    /// shortcut adds one.
    /// </summary>
    public int ticketAmount;
    public TMP_Text ticketAmountText;
    public TMP_Text signatureAmountText;

    /// <summary>
    /// Also used by the ticket and heart in-place indicators, not only for gold. In those in-place
    /// indicators an amount of 0 takes this color, while the UpdateGoldAmountText overload shows a
    /// price of 0 in goldGainedColor.
    /// </summary>
    public Color goldReducedColor;
    public Color goldGainedColor;

    [HideInInspector] public GameObject newDayWarningMessagePrefab;
    [HideInInspector] public GameObject noItemsToSellMessagePrefab;
    [HideInInspector] public GameObject cantTransferItemMessagePrefab;
    [HideInInspector] public GameObject notFullyRestoredMessagePrefab;
    [HideInInspector] public GameObject availableInFullGameMessagePrefab;
    public GameObject rangerPermitNeededMessagePrefab;
    public GameObject rangerPermit1NeededMessagePrefab;
    public GameObject rangerPermit2NeededMessagePrefab;
    public GameObject rangerPermit3NeededMessagePrefab;

    [HideInInspector] public GameObject youHaveNoItemsToSellMessagePrefab;
    [HideInInspector] public GameObject youHaveAlreadySetUpStallMessagePrefab;
    [HideInInspector] public GameObject youHaveNoItemsTicketsMessagePrefab;

    [HideInInspector] public GameObject throwIntoSeaMessagePrefab;

    [HideInInspector] public GameObject needsMedicalAssistanceMessagePrefab;
    [HideInInspector] public GameObject hotelBossMessagePrefab;

    [HideInInspector] public GameObject dryItemMessagePrefab;

    [HideInInspector] public GameObject questBoardPanelPrefab;
    [HideInInspector] public GameObject npcRelationTrackerBoardPanelPrefab;
    [HideInInspector] public GameObject goldAmountChangeIndicatorPrefab;
    [HideInInspector] public GameObject goldChangeIndicatorInPlacePrefab;
    [HideInInspector] public GameObject ticketChangeIndicatorInPlacePrefab;
    public GameObject heartChangeIndicatorInPlacePrefab;
    [HideInInspector] public GameObject endOfDayPanelPrefab;
    [HideInInspector] public GameObject discoveryNotificationPrefab;
    [HideInInspector] public Transform notificationSpotOutside;
    [HideInInspector] public Transform notificationSpotInside;

    public List<Sprite> currentCustomerSprites = new List<Sprite>(); // Customer sprites that were instantiated in the beach scene

    /// <summary>
    /// Compared by name in Update for the Y and F shortcuts and against currentBeachParent for
    /// beach scrolling, so it must be set before those checks run.
    /// </summary>
    public GameObject currentScene;
    public GameObject currentBeachParent;

    /// <summary>
    /// Store tuning values that ApplyDIYUpgradeEffects shifts from whatever they currently hold,
    /// with no lower or upper bound applied here.
    /// </summary>
    public int baseBargainSuccessChance;
    public int priceIncreasePercentage;
    public int instantLeaveChance;
    public int baseCustomerPatience;
    public int patienceLostUponRejection;

    // SCENE CONTROL VARIABLES

    public GameObject beachParent;
    [HideInInspector] public GameObject island1Parent;
    [HideInInspector] public GameObject island2Parent;
    [HideInInspector] public GameObject island3Parent;
    [HideInInspector] public GameObject beachFairParent;
    [HideInInspector] public GameObject lawStoreParent;
    [HideInInspector] public GameObject electronicsStoreParent;
    [HideInInspector] public GameObject homeParent;
    [HideInInspector] public GameObject storeParent;
    [HideInInspector] public GameObject diyStoreParent;
    [HideInInspector] public GameObject junkSceneParent;
    [HideInInspector] public GameObject playerHomeParent;
    [HideInInspector] public GameObject hospitalParent;
    [HideInInspector] public GameObject townSquareParent;

    // Spine Curtain Animation
    [HideInInspector] public GameObject sceneTransitionCurtain;

    /// <summary>
    /// Every entry needs a BeachManager, because ApplyElectronicsUpgradeEffects reads its tool
    /// slots, tool holder, trash bin, treasure bag and shovel for each one.
    /// </summary>
    public List<GameObject> beachParents = new List<GameObject>();

    /// <summary>
    /// Cleared in OnAnimationComplete when the curtain finishes; SceneTransition itself leaves it
    /// unchanged.
    /// </summary>
    public bool isSceneTransitionInProgress = false;
    public bool isProceedingToNextDay = false;

    // PERMANENT UPGRADES & CHALLENGE VARIABLES

    public bool isTrashCanUpgradeUsed = false;
    public bool isTreasureBagUpgradeUsed = false;
    public bool isShelf1UpgradeUsed = false;
    public bool isShelf2UpgradeUsed = false;

    // DAILY STORE STATS

    public int totalMoneyMadeToday;
    public int totalItemsSoldToday;
    public int successfulBargainCountToday;
    public int unsuccessfulBargainCountToday;
    public int totalCustomersServedToday;

    // TicketMachine STATS
    public int taxPercentage;

    public List<int> itemsOnTheCounterIDs = new List<int>();
    public List<int> itemsOnTheCounterPrices = new List<int>();

    /// <summary>
    /// Must carry a SkeletonGraphic. Start hooks its Event and Complete callbacks, and
    /// SceneTransition and OnAnimationComplete switch it on and off and toggle whether it blocks
    /// raycasts.
    /// </summary>
    public GameObject transitionCurtain;
    public GameObject transitionCurtainToMap;
    public GameObject from;    // Scene we are leaving
    public GameObject to;      // Scene we are going to

    public int currentLoadPaperBin;
    public int currentLoadGlassBin;
    public int currentLoadMetalBin;
    public int currentLoadPlasticBin;
    public int currentLoadElectronicBin;
    public int currentLoadOrganicBin;
    public int currentLoadTextileBin;

    public int totalNumOfPaperItemsRecycled;
    public int totalNumOfGlassItemsRecycled;
    public int totalNumOfMetalItemsRecycled;
    public int totalNumOfPlasticItemsRecycled;
    public int totalNumOfElectronicItemsRecycled;
    public int totalNumOfOrganicItemsRecycled;
    public int totalNumOfTextileItemsRecycled;
    public int totalNumOfItemsRecycled;

    public List<GameObject> workshopDryingSlots = new List<GameObject>();
    /// <summary>
    /// Quest ids already claimed; TrackProgress does not light the house alert for any id listed
    /// here.
    /// </summary>
    public List<int> completedQuests = new List<int>();

    public List<int> discoveredItems = new List<int>();
    public List<int> ownedDIYUpgrades = new List<int>();
    public List<int> ownedElectronicsUpgrades = new List<int>();
    public List<int> ownedLawUpgrades = new List<int>();
    public List<int> pollutantsCleaned = new List<int>();

    /// <summary>
    /// Its Count is what UpdateSignatureAmountText shows; the text of the entries is not read in
    /// this class.
    /// </summary>
    public List<string> signaturesCollected = new List<string>();


    /// <summary>
    /// Order matters here: Instance is set first so other scripts can reach it once this has run,
    /// and localizationSuffixManager and currentLanguageIndex are set before LocalizeIngameTexts,
    /// which needs both to choose the field to read.
    /// </summary>
    void Awake()
    {
        Instance = this;
        localizationSuffixManager = GetComponent<LocalizationSuffixManager>();

        // Save.instance must already exist when this runs; 0 is used when no "Language" key is
        // stored.
        currentLanguageIndex = Save.instance.PlayerPrefs.GetInt("Language", 0);
        LocalizeIngameTexts();
    }
    /// <summary>
    /// The curtain callbacks are added once here and no handler is removed in this class; they fire
    /// for any animation played on the curtain skeleton, not only the ones SceneTransition starts.
    /// </summary>
    void Start()
    {
        transitionCurtain.GetComponent<SkeletonGraphic>().AnimationState.Event += HandleEvent;
        transitionCurtain.GetComponent<SkeletonGraphic>().AnimationState.Complete += OnAnimationComplete;
    }

    /// <summary>
    /// Stores the pair in the from and to fields instead of acting on them at once. The swap waits
    /// for the curtain's "transition" event, so a second call before that event replaces the pair
    /// ChangeScene will use. The parameters shadow the fields, hence the this prefix.
    /// </summary>
    public void SceneTransition(GameObject from, GameObject to)
    {
        this.from = from;
        this.to = to;

        foreach (GameObject displayLastTutorialButton in displayLastTutorialButtons)
        {
            displayLastTutorialButton.SetActive(false);
        }

        // The curtain is activated before SetAnimation so it is visible while the animation plays;
        // OnAnimationComplete deactivates it again.
        transitionCurtain.SetActive(true);

        // Random.Range with int arguments excludes the upper bound, so for a list of 3 names the
        // index is 0, 1 or 2.
        string chosenAnimation = transitionCurtainAnimations[Random.Range(0, transitionCurtainAnimations.Count)];

        // Beach and island destinations override the random pick with "wave-1" and play the wave
        // sound. The beach test is an exact name match, while any object whose name starts with
        // "Island" counts as an island.
        if (to.name == "Beach(Scrollable)" || to.name.StartsWith("Island"))
        {
            chosenAnimation = "wave-1";
            // The Audio object and its ScreenChangeWave child are looked up by name on each call,
            // so both must exist in the scene.
            GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("ScreenChangeWave").GetComponent<AudioSource>());
        }

        // These checks see the final animation name, so after a beach or island override neither
        // matches and only the wave sound plays; random picks other than these two names play no
        // sound here.
        if (chosenAnimation == "bubbles2")
        {
            GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("ScreenChangeBubbles").GetComponent<AudioSource>());
        }
        else if (chosenAnimation == "Leaf")
        {
            GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("ScreenChangeLeaves").GetComponent<AudioSource>());
        }

        // Played on track 0 without looping, so the Complete callback fires once when it ends, and
        // reaching its "transition" event triggers ChangeScene while the curtain covers the
        // screen.
        transitionCurtain.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, chosenAnimation, false);
        // The curtain catches UI raycasts during the transition so clicks do not reach the scenes
        // underneath until OnAnimationComplete turns this off.
        transitionCurtain.GetComponent<SkeletonGraphic>().raycastTarget = true;
    }

    /// <summary>
    /// Does nothing when no active object named DayInfoText exists, because GameObject.Find only
    /// returns active objects. The label is found again on each call, so it follows whichever
    /// DayInfoText is present in the current scene.
    /// </summary>
    public void UpdateDayInfoText()
    {
        if (GameObject.Find("DayInfoText") != null)
        {
            dayInfoText = GameObject.Find("DayInfoText").GetComponent<TMP_Text>();

            IngameText ingameText = ingameTexts.GetIngameTextByText("Day $");
            // Picks the IngameText field whose name is "Text" followed by the suffix for
            // currentLanguageIndex, so each language needs a field with exactly that name.
            string ingameTextLocalized = (string)ingameText.GetType().GetField("Text" + localizationSuffixManager.AddSuffixForLocalization(currentLanguageIndex)).GetValue(ingameText);

            // Every $ is replaced, so with day 12 the template "Day $" becomes "Day 12"; unlike
            // LocalizeIngameTexts, no punctuation clean-up is done on this string.
            dayInfoText.text = ingameTextLocalized.Replace("$", day.ToString());

            // The map keeps its own day label under dayInfoMap, and it is updated only while an
            // object named Map(Clone) is active.
            if (GameObject.Find("Map(Clone)") != null)
            {
                dayInfoMap.transform.Find("DayInfoText").GetComponent<TMP_Text>().text = ingameTextLocalized.Replace("$", day.ToString());
            }
        }
    }

    /// <summary>
    /// Refreshes the main gold label and, while the map is open, the map's gold label; nothing
    /// happens at all when GoldAmountText is not found.
    /// </summary>
    public void UpdateGoldAmountText()
    {
        if (GameObject.Find("GoldAmountText") != null)
        {
            // The clamp is written back into goldAmount itself, so a stored balance of -40 becomes
            // 0 here; 0 and positive values are unchanged.
            goldAmount = goldAmount <= 0 ? 0 : goldAmount;
            goldAmountText = GameObject.Find("GoldAmountText").GetComponent<TMP_Text>();

            // Under a culture that groups thousands with commas, 12345 shows as 12,345.
            goldAmountText.text = goldAmount.ToString("N0"); // Formatted with the number format N0, 0 decimal places

            if (GameObject.Find("Map(Clone)") != null)
            {
                goldInfoMap.transform.Find("GoldAmountText").GetComponent<TMP_Text>().text = goldAmount.ToString("N0");
            }
        }
    }

    /// <summary>
    /// Refreshes the main label like the parameterless overload, but not the map label, then spawns
    /// a floating indicator for price. It does not add price to goldAmount, so the caller must
    /// apply the change first for the label to match.
    /// </summary>
    public void UpdateGoldAmountText(int price)
    {
        if (GameObject.Find("GoldAmountText") != null)
        {
            goldAmount = goldAmount <= 0 ? 0 : goldAmount;
            goldAmountText = GameObject.Find("GoldAmountText").GetComponent<TMP_Text>();

            goldAmountText.text = goldAmount.ToString("N0"); // Formatted with the number format N0, 0 decimal places
        }

        // The indicator is created as a child of GoldAmountText, so that label must exist even
        // when the refresh block above was skipped.
        GameObject goldAmountChange = Instantiate(goldAmountChangeIndicatorPrefab, GameObject.Find("GoldAmountText").transform);
        // A price of 0 goes to the gain branch and shows "+0".
        if (price < 0)
        {
            // A loss indicator is only set up and animated while gold is above zero after the
            // change; otherwise it is removed.
            if (goldAmount != 0)
            {
                // A price of -25 shows as "-25": Mathf.Abs drops the original sign and the minus
                // is added here.
                goldAmountChange.GetComponent<TMP_Text>().text = "-" + Mathf.Abs(price).ToString();
                goldAmountChange.GetComponent<TMP_Text>().color = goldReducedColor;
                // moveLocalY moves to an absolute local Y of -3 over 0.5 seconds, downward for a
                // loss, and FadeAndDestroy is called on the indicator once the move ends.
                LeanTween.moveLocalY(goldAmountChange, -3f, 0.5f).setOnComplete(() =>
                {
                    goldAmountChange.GetComponent<FadeAndDestroyObject>().FadeAndDestroy();
                });
            }
            else
            {
                Destroy(goldAmountChange);
            }
        }
        else
        {
            goldAmountChange.GetComponent<TMP_Text>().text = "+" + price.ToString();
            goldAmountChange.GetComponent<TMP_Text>().color = goldGainedColor;
            // Gains move to local Y 3 instead, the mirror of the loss case.
            LeanTween.moveLocalY(goldAmountChange, 3f, 0.5f).setOnComplete(() =>
            {
                goldAmountChange.GetComponent<FadeAndDestroyObject>().FadeAndDestroy();
            });
        }
    }

    /// <summary>
    /// Same pattern as the gold refresh: ticketAmount is clamped at 0 in place, written with N0,
    /// and mirrored to the map ticket label while Map(Clone) is active.
    /// </summary>
    public void UpdateTicketAmountText()
    {
        if (GameObject.Find("TicketAmountText") != null)
        {
            ticketAmount = ticketAmount <= 0 ? 0 : ticketAmount;
            ticketAmountText = GameObject.Find("TicketAmountText").GetComponent<TMP_Text>();

            ticketAmountText.text = ticketAmount.ToString("N0"); // Formatted with the number format N0, 0 decimal places

            if (GameObject.Find("Map(Clone)") != null)
            {
                ticketInfoMap.transform.Find("TicketAmountText").GetComponent<TMP_Text>().text = ticketAmount.ToString("N0");
            }
        }
    }

    /// <summary>
    /// Shows how many entries signaturesCollected holds. There is no map copy of this label and no
    /// clamp, since a count cannot be negative.
    /// </summary>
    public void UpdateSignatureAmountText()
    {
        if (GameObject.Find("SignatureAmountText") != null)
        {
            signatureAmountText = GameObject.Find("SignatureAmountText").GetComponent<TMP_Text>();
            signatureAmountText.text = signaturesCollected.Count.ToString();
        }
    }

    /// <summary>
    /// Runs every frame. The Left Shift shortcuts come first, each checked with GetKeyDown so it
    /// fires once per key press while Shift is held, then held-key scrolling for the beach and the
    /// map.
    /// </summary>
    void Update()
    {
        // Cheat Codes
        if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.Alpha0))
        {
            goldAmount += 250;
            UpdateGoldAmountText();
        }

        if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.Alpha9))
        {
            ticketAmount++;
            UpdateTicketAmountText();
        }

        if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.Alpha8))
        {
            // Replaces instead of adding: the list is cleared and refilled with 7 identical
            // entries, so repeated presses keep the count at 7.
            Instance.signaturesCollected.Clear();
            for (int i = 0; i < 7; i++)
            {
                Instance.signaturesCollected.Add("Cheat");
            }
        }

        if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.Alpha5))
        {
            // Adds every pollutant id to pollutantsCleaned, sets all four collection counters to
            // 150, then adds law upgrade ids 1301 to 1303.
            foreach (Pollutant pollutant in pollutants.pollutants)
            {
                Instance.pollutantsCleaned.Add(pollutant.Id);
            }
            GameManagerTB.Instance.numOfItemsCollectedFromBeach = 150;
            GameManagerTB.Instance.numOfItemsCollectedFromIsland1 = 150;
            GameManagerTB.Instance.numOfItemsCollectedFromIsland2 = 150;
            GameManagerTB.Instance.numOfItemsCollectedFromIsland3 = 150;

            Instance.ownedLawUpgrades.Add(1301);
            Instance.ownedLawUpgrades.Add(1302);
            Instance.ownedLawUpgrades.Add(1303);
        }

        if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.Alpha6))
        {
            foreach (NPC npc in npcList.npcs)
            {
                // Assigning through the indexer adds a missing NPC id or overwrites an existing
                // one, so afterwards every NPC in npcList is at 7, the level TrackProgress treats
                // as complete.
                Instance.npcHeartLevels[npc.Id] = 7;
            }
            Instance.didHotelOwnerBecomeHippie = true;
        }

        if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.Y) && currentScene.name == "Beach(Scrollable)")
        {
            // ADDS TRAILER ITEMS TO BEACH SPOTS
            foreach (GameObject itemSpawnPoint in ItemSpawner.instance.itemSpawnPoints)
            {
                // Clears each occupied spawn point by destroying its first child. Destroy takes
                // effect at the end of the frame, so those children still count toward childCount
                // until then.
                if (itemSpawnPoint.transform.childCount > 0)
                {
                    Destroy(itemSpawnPoint.transform.GetChild(0).gameObject);
                }
            }

            // The 0.2 second delay lets the destroyed children disappear first, so the free-point
            // filter below sees the cleared spawn points as empty.
            LeanTween.delayedCall(0.2f, () =>
            {
                for (int i = 0; i < ItemSpawner.instance.trailerItems.Count; i++)
                {
                    // The free list is rebuilt on each pass because Instantiate below places the
                    // new item under the chosen point at once, which removes that point from the
                    // next pass; with 5 trailer items, 5 different points are used.
                    List<GameObject> itemSpawnPointsNotTaken = ItemSpawner.instance.itemSpawnPoints.Where(x => x.transform.childCount == 0).ToList();
                    GameObject itemSpawnPointToSpawnIn = itemSpawnPointsNotTaken[Random.Range(0, itemSpawnPointsNotTaken.Count)];

                    GameObject itemInstance = Instantiate(ItemSpawner.instance.itemPrefab, itemSpawnPointToSpawnIn.transform);
                    itemInstance.GetComponent<BeachItemInfo>().item = ItemSpawner.instance.items.GetItemById(ItemSpawner.instance.trailerItems[i]);
                    // Spawned as buried, drawn with a black tint at 40 percent opacity.
                    itemInstance.GetComponent<BeachItemInfo>().isBuried = true;

                    itemInstance.transform.SetParent(itemSpawnPointToSpawnIn.transform);

                    itemInstance.GetComponent<Image>().color = Color.black;
                    itemInstance.GetComponent<CanvasGroup>().alpha = 0.4f;

                    // The spawn point is the item's parent, so it must carry a DigSpot; its hold
                    // time is taken from the item's DigTime.
                    itemInstance.transform.parent.GetComponent<DigSpot>().holdTimeRequired = itemInstance.GetComponent<BeachItemInfo>().item.DigTime;
                }
            });
        }

        // Skipped while a TutorialMessage(Clone) object is active, so only one shortcut tutorial
        // shows at a time.
        if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.T) && GameObject.Find("TutorialMessage(Clone)") == null)
        {
            TutorialManagerTB.Instance.ShowTutorial(Random.Range(4001, 4011)); // Tutorial Messages (Their ID numbers, in other words) Are Between 4001-4010.
        }

        // Only empty JunkStore spawn points get a new item; occupied points keep the item they
        // have.
        if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.F) && currentScene.name == "JunkStore")
        {
            foreach (Transform spawnPoint in JunkStoreManager.Instance.spawnPoints)
            {
                if (spawnPoint.childCount == 0)
                {
                    GameObject itemInstance = Instantiate(ItemSpawner.instance.itemPrefab, transform); // So that it has a parent in hierarchy
                    itemInstance.transform.SetParent(spawnPoint);
                    itemInstance.transform.localPosition = Vector3.zero;
                    itemInstance.transform.localScale = Vector3.one * 0.4f; // InRestorationSpotWhileDescriptionIsOpen scale
                    // Any item in the full item list can be picked, and repeats are possible.
                    itemInstance.GetComponent<BeachItemInfo>().item = ItemSpawner.instance.items.items[Random.Range(0, ItemSpawner.instance.items.items.Count)];
                }
            }
        }

        // SCROLL UI ELEMENTS (SCROLLRECTS)
        if (currentScene == currentBeachParent)
        {
            if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow))
            {
                currentBeachParent.GetComponent<ScrollBeach>().ScrollOnClick(64);
            }
            else if (Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow))
            {
                currentBeachParent.GetComponent<ScrollBeach>().ScrollOnClick(-64);
            }
        }

        // The map scrolls in larger steps, 128 per frame against 64 on the beach, with the same
        // sign rule: A or Left passes a positive amount, D or Right a negative one. Both blocks
        // can run in the same frame if the map is open while the beach is the current scene.
        if (GameObject.Find("Map(Clone)") != null)
        {
            if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow))
            {
                ScrollMap.Instance.ScrollOnClick(128);
            }
            else if (Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow))
            {
                ScrollMap.Instance.ScrollOnClick(-128);
            }
        }
    }

    /// <summary>
    /// Spawns a floating gold delta at placeToSpawn. With setParent true the indicator is moved to
    /// placeToSpawn's parent right after spawning, keeping its world position, so destroying
    /// placeToSpawn does not take it along; with false it stays a child of placeToSpawn.
    /// </summary>
    public void DisplayInPlaceGoldChangeIndicator(int amount, Transform placeToSpawn, float scale = 1f, bool setParent = true)
    {
        GameObject goldChangeIndicatorInstance = Instantiate(goldChangeIndicatorInPlacePrefab, placeToSpawn);
        if (setParent)
        {
            goldChangeIndicatorInstance.transform.SetParent(placeToSpawn.parent);
        }
        // Scale and rotation are set after any reparenting, so they are local to the final parent;
        // a scale of 0.5 makes it half size there.
        goldChangeIndicatorInstance.transform.localScale = Vector3.one * scale;
        goldChangeIndicatorInstance.transform.localRotation = Quaternion.identity;

        // The RectTransform is set to 100 by 100 here, whatever size the prefab has.
        goldChangeIndicatorInstance.GetComponent<RectTransform>().sizeDelta = new Vector2(100f, 100f);
        // Only amounts above 0 count as gains; 0 falls to the else branch and shows "- 0" in
        // goldReducedColor, and -15 shows as "- 15".
        if (amount > 0)
        {
            goldChangeIndicatorInstance.transform.GetChild(0).GetComponent<TMP_Text>().text = "+ " + amount.ToString();
            goldChangeIndicatorInstance.transform.GetChild(0).GetComponent<TMP_Text>().color = goldGainedColor;
        }
        else
        {
            goldChangeIndicatorInstance.transform.GetChild(0).GetComponent<TMP_Text>().text = "- " + Mathf.Abs(amount).ToString();
            goldChangeIndicatorInstance.transform.GetChild(0).GetComponent<TMP_Text>().color = goldReducedColor;
        }

        // After a 0.1 second delay, alpha is set to 1 and a rise starts that is relative: it ends
        // 3 units above the local Y the indicator has when the delay ends, over 0.5 seconds.
        LeanTween.delayedCall(0.1f, () =>
       {
           goldChangeIndicatorInstance.GetComponent<CanvasGroup>().alpha = 1f;
           LeanTween.moveLocalY(goldChangeIndicatorInstance, goldChangeIndicatorInstance.transform.localPosition.y + 3f, 0.5f).setOnComplete(() =>
           {
               goldChangeIndicatorInstance.GetComponent<FadeAndDestroyObject>().FadeAndDestroy();
           });
       });
    }

    /// <summary>
    /// Same flow as the gold in-place indicator, but the indicator is always moved to
    /// placeToSpawn's parent, and the gold gain and loss colors are reused.
    /// </summary>
    public void DisplayInPlaceTicketChangeIndicator(int amount, Transform placeToSpawn, float scale = 1f)
    {
        GameObject ticketChangeIndicatorInstance = Instantiate(ticketChangeIndicatorInPlacePrefab, placeToSpawn);
        ticketChangeIndicatorInstance.transform.SetParent(placeToSpawn.parent);
        ticketChangeIndicatorInstance.transform.localScale = Vector3.one * scale;
        ticketChangeIndicatorInstance.transform.localRotation = Quaternion.identity;

        ticketChangeIndicatorInstance.GetComponent<RectTransform>().sizeDelta = new Vector2(100f, 100f);
        if (amount > 0)
        {
            ticketChangeIndicatorInstance.transform.GetChild(0).GetComponent<TMP_Text>().text = "+ " + amount.ToString();
            ticketChangeIndicatorInstance.transform.GetChild(0).GetComponent<TMP_Text>().color = goldGainedColor;
        }
        else
        {
            ticketChangeIndicatorInstance.transform.GetChild(0).GetComponent<TMP_Text>().text = "- " + Mathf.Abs(amount).ToString();
            ticketChangeIndicatorInstance.transform.GetChild(0).GetComponent<TMP_Text>().color = goldReducedColor;
        }

        LeanTween.delayedCall(0.1f, () =>
        {
            ticketChangeIndicatorInstance.GetComponent<CanvasGroup>().alpha = 1f;
            LeanTween.moveLocalY(ticketChangeIndicatorInstance, ticketChangeIndicatorInstance.transform.localPosition.y + 3f, 0.5f).setOnComplete(() =>
            {
                ticketChangeIndicatorInstance.GetComponent<FadeAndDestroyObject>().FadeAndDestroy();
            });
        });
    }

    /// <summary>
    /// Same flow again for heart changes, using heartChangeIndicatorInPlacePrefab; amounts of 0 or
    /// below show with a minus sign in goldReducedColor.
    /// </summary>
    public void DisplayInPlaceHeartChangeIndicator(int amount, Transform placeToSpawn, float scale = 1f)
    {
        GameObject heartChangeIndicatorInstance = Instantiate(heartChangeIndicatorInPlacePrefab, placeToSpawn);
        heartChangeIndicatorInstance.transform.SetParent(placeToSpawn.parent);
        heartChangeIndicatorInstance.transform.localScale = Vector3.one * scale;
        heartChangeIndicatorInstance.transform.localRotation = Quaternion.identity;

        heartChangeIndicatorInstance.GetComponent<RectTransform>().sizeDelta = new Vector2(100f, 100f);
        if (amount > 0)
        {
            heartChangeIndicatorInstance.transform.GetChild(0).GetComponent<TMP_Text>().text = "+ " + amount.ToString();
            heartChangeIndicatorInstance.transform.GetChild(0).GetComponent<TMP_Text>().color = goldGainedColor;
        }
        else
        {
            heartChangeIndicatorInstance.transform.GetChild(0).GetComponent<TMP_Text>().text = "- " + Mathf.Abs(amount).ToString();
            heartChangeIndicatorInstance.transform.GetChild(0).GetComponent<TMP_Text>().color = goldReducedColor;
        }

        LeanTween.delayedCall(0.1f, () =>
        {
            heartChangeIndicatorInstance.GetComponent<CanvasGroup>().alpha = 1f;
            LeanTween.moveLocalY(heartChangeIndicatorInstance, heartChangeIndicatorInstance.transform.localPosition.y + 3f, 0.5f).setOnComplete(() =>
            {
                heartChangeIndicatorInstance.GetComponent<FadeAndDestroyObject>().FadeAndDestroy();
            });
        });
    }

    /// <summary>
    /// Unlike the in-place indicators, the message stays a child of placeToSpawn and keeps the
    /// prefab's size. Its rise targets local Y 3 as an absolute value, so the distance moved
    /// depends on where the prefab starts, and moveDuration sets how long the move takes.
    /// </summary>
    public void DisplayWarningMessage(GameObject prefab, Transform placeToSpawn, float scale = 1f, float moveDuration = 0.5f)
    {
        GameObject warningMessageInstance = Instantiate(prefab, placeToSpawn);
        warningMessageInstance.transform.localScale = Vector3.one * scale;
        warningMessageInstance.transform.localRotation = Quaternion.identity;

        LeanTween.delayedCall(0.1f, () =>
        {
            warningMessageInstance.GetComponent<CanvasGroup>().alpha = 1f;
            LeanTween.moveLocalY(warningMessageInstance, 3f, moveDuration).setOnComplete(() =>
            {
                warningMessageInstance.GetComponent<FadeAndDestroyObject>().FadeAndDestroy();
            });
        });
    }

    /// <summary>
    /// Looks up each source string by its text, reads the field for the current language and caches
    /// the cleaned result in the matching localized field. The cache is filled only here, so after
    /// currentLanguageIndex changes this must run again for the fields to follow.
    /// </summary>
    public void LocalizeIngameTexts()
    {
        // Each key is the text an entry is found by, with markers such as $, $1 and <br> included.
        IngameText localizedDryingTextOBJ = ingameTexts.GetIngameTextByText("Drying");
        IngameText localizedDriedTextOBJ = ingameTexts.GetIngameTextByText("Dried");
        IngameText localizedWetTextOBJ = ingameTexts.GetIngameTextByText("Wet");
        IngameText localizedDryTextOBJ = ingameTexts.GetIngameTextByText("Dry");
        IngameText localizedDaysLeftTextOBJ = ingameTexts.GetIngameTextByText("Days Left: $");
        IngameText localizedRescuedAnimalsTodayTextOBJ = ingameTexts.GetIngameTextByText("You have rescued $ animals today");
        IngameText localizedRestoredTextOBJ = ingameTexts.GetIngameTextByText("Restored");
        IngameText localizedTicketTextOBJ = ingameTexts.GetIngameTextByText("Ticket");
        IngameText localizedPollutantTextOBJ = ingameTexts.GetIngameTextByText("You need to collect more items from the beach to get rid of this pollutant");
        IngameText localizedInjuredTextOBJ = ingameTexts.GetIngameTextByText("Injured");
        IngameText localizedCollectionLogProgressTextOBJ = ingameTexts.GetIngameTextByText("$1 out of $2 items found");
        IngameText localizedUnlocksOnDayXTextOBJ = ingameTexts.GetIngameTextByText("Unlocks on Day $");
        IngameText localizedLawStoreUnlockTextOBJ = ingameTexts.GetIngameTextByText("Unlocks after cleaning all pollutants from the beach");
        IngameText localizedHospitalUnlockTextOBJ = ingameTexts.GetIngameTextByText("Unlocks after cleaning all pollutants from the Whistle Island");
        IngameText localizedRestorationToolUnlockTextOBJ = ingameTexts.GetIngameTextByText("This restoration tool can be unlocked via Electronics Store and add more value to the restored item");
        IngameText localizedEmptyBagTextOBJ = ingameTexts.GetIngameTextByText("Empty the Bag");
        IngameText localizedDoYouWishToEatFruitTextOBJ = ingameTexts.GetIngameTextByText("Eating this fruit will induce a mystery effect.<br>Do you wish to eat it?");
        IngameText localizedMaxHeartRewardInfoTextOBJ = ingameTexts.GetIngameTextByText("Chat with this person in Town Square. Reach 7 Hearts and get a gift!");

        // The replace chain turns "/z" into a comma and the full-width colon, exclamation mark,
        // question mark, parentheses and semicolon into their ASCII forms; the exclamation mark
        // also gains a trailing space, so "A！B" becomes "A! B".
        localizedDryingText = ((string)localizedDryingTextOBJ.GetType().GetField("Text" + localizationSuffixManager.AddSuffixForLocalization(currentLanguageIndex)).GetValue(localizedDryingTextOBJ))
        .Replace("/z", ",").Replace("：", ":").Replace("！", "! ").Replace("？", "?").Replace("（", "(").Replace("）", ")").Replace("；", ";");
        localizedDriedText = ((string)localizedDriedTextOBJ.GetType().GetField("Text" + localizationSuffixManager.AddSuffixForLocalization(currentLanguageIndex)).GetValue(localizedDriedTextOBJ))
        .Replace("/z", ",").Replace("：", ":").Replace("！", "! ").Replace("？", "?").Replace("（", "(").Replace("）", ")").Replace("；", ";");
        localizedWetText = ((string)localizedWetTextOBJ.GetType().GetField("Text" + localizationSuffixManager.AddSuffixForLocalization(currentLanguageIndex)).GetValue(localizedWetTextOBJ))
        .Replace("/z", ",").Replace("：", ":").Replace("！", "! ").Replace("？", "?").Replace("（", "(").Replace("）", ")").Replace("；", ";");
        localizedDryText = ((string)localizedDryTextOBJ.GetType().GetField("Text" + localizationSuffixManager.AddSuffixForLocalization(currentLanguageIndex)).GetValue(localizedDryTextOBJ))
        .Replace("/z", ",").Replace("：", ":").Replace("！", "! ").Replace("？", "?").Replace("（", "(").Replace("）", ")").Replace("；", ";");
        // The $ in the result is left as it is, since only the listed characters are replaced.
        localizedDaysLeftText = ((string)localizedDaysLeftTextOBJ.GetType().GetField("Text" + localizationSuffixManager.AddSuffixForLocalization(currentLanguageIndex)).GetValue(localizedDaysLeftTextOBJ))
        .Replace("/z", ",").Replace("：", ":").Replace("！", "! ").Replace("？", "?").Replace("（", "(").Replace("）", ")").Replace("；", ";");
        localizedRescuedAnimalsTodayText = ((string)localizedRescuedAnimalsTodayTextOBJ.GetType().GetField("Text" + localizationSuffixManager.AddSuffixForLocalization(currentLanguageIndex)).GetValue(localizedRescuedAnimalsTodayTextOBJ))
        .Replace("/z", ",").Replace("：", ":").Replace("！", "! ").Replace("？", "?").Replace("（", "(").Replace("）", ")").Replace("；", ";");
        localizedRestoredText = ((string)localizedRestoredTextOBJ.GetType().GetField("Text" + localizationSuffixManager.AddSuffixForLocalization(currentLanguageIndex)).GetValue(localizedRestoredTextOBJ))
        .Replace("/z", ",").Replace("：", ":").Replace("！", "! ").Replace("？", "?").Replace("（", "(").Replace("）", ")").Replace("；", ";");
        localizedTicketText = ((string)localizedTicketTextOBJ.GetType().GetField("Text" + localizationSuffixManager.AddSuffixForLocalization(currentLanguageIndex)).GetValue(localizedTicketTextOBJ))
        .Replace("/z", ",").Replace("：", ":").Replace("！", "! ").Replace("？", "?").Replace("（", "(").Replace("）", ")").Replace("；", ";");
        localizedPollutantText = ((string)localizedPollutantTextOBJ.GetType().GetField("Text" + localizationSuffixManager.AddSuffixForLocalization(currentLanguageIndex)).GetValue(localizedPollutantTextOBJ))
        .Replace("/z", ",").Replace("：", ":").Replace("！", "! ").Replace("？", "?").Replace("（", "(").Replace("）", ")").Replace("；", ";");
        localizedInjuredText = ((string)localizedInjuredTextOBJ.GetType().GetField("Text" + localizationSuffixManager.AddSuffixForLocalization(currentLanguageIndex)).GetValue(localizedInjuredTextOBJ))
        .Replace("/z", ",").Replace("：", ":").Replace("！", "! ").Replace("？", "?").Replace("（", "(").Replace("）", ")").Replace("；", ";");
        // $1 and $2 both stay in the cached string, as neither is among the replaced characters.
        localizedCollectionLogProgressText = ((string)localizedCollectionLogProgressTextOBJ.GetType().GetField("Text" + localizationSuffixManager.AddSuffixForLocalization(currentLanguageIndex)).GetValue(localizedCollectionLogProgressTextOBJ))
        .Replace("/z", ",").Replace("：", ":").Replace("！", "! ").Replace("？", "?").Replace("（", "(").Replace("）", ")").Replace("；", ";");
        localizedUnlocksOnDayXText = ((string)localizedUnlocksOnDayXTextOBJ.GetType().GetField("Text" + localizationSuffixManager.AddSuffixForLocalization(currentLanguageIndex)).GetValue(localizedUnlocksOnDayXTextOBJ))
        .Replace("/z", ",").Replace("：", ":").Replace("！", "! ").Replace("？", "?").Replace("（", "(").Replace("）", ")").Replace("；", ";");
        localizedLawStoreUnlockText = ((string)localizedLawStoreUnlockTextOBJ.GetType().GetField("Text" + localizationSuffixManager.AddSuffixForLocalization(currentLanguageIndex)).GetValue(localizedLawStoreUnlockTextOBJ))
        .Replace("/z", ",").Replace("：", ":").Replace("！", "! ").Replace("？", "?").Replace("（", "(").Replace("）", ")").Replace("；", ";");
        localizedHospitalUnlockText = ((string)localizedHospitalUnlockTextOBJ.GetType().GetField("Text" + localizationSuffixManager.AddSuffixForLocalization(currentLanguageIndex)).GetValue(localizedHospitalUnlockTextOBJ))
        .Replace("/z", ",").Replace("：", ":").Replace("！", "! ").Replace("？", "?").Replace("（", "(").Replace("）", ")").Replace("；", ";");
        localizedRestorationToolUnlockText = ((string)localizedRestorationToolUnlockTextOBJ.GetType().GetField("Text" + localizationSuffixManager.AddSuffixForLocalization(currentLanguageIndex)).GetValue(localizedRestorationToolUnlockTextOBJ))
        .Replace("/z", ",").Replace("：", ":").Replace("！", "! ").Replace("？", "?").Replace("（", "(").Replace("）", ")").Replace("；", ";");
        localizedEmptyBagText = ((string)localizedEmptyBagTextOBJ.GetType().GetField("Text" + localizationSuffixManager.AddSuffixForLocalization(currentLanguageIndex)).GetValue(localizedEmptyBagTextOBJ))
        .Replace("/z", ",").Replace("：", ":").Replace("！", "! ").Replace("？", "?").Replace("（", "(").Replace("）", ")").Replace("；", ";");
        localizedDoYouWishToEatFruitText = ((string)localizedDoYouWishToEatFruitTextOBJ.GetType().GetField("Text" + localizationSuffixManager.AddSuffixForLocalization(currentLanguageIndex)).GetValue(localizedDoYouWishToEatFruitTextOBJ))
        .Replace("/z", ",").Replace("：", ":").Replace("！", "! ").Replace("？", "?").Replace("（", "(").Replace("）", ")").Replace("；", ";");
        localizedMaxHeartRewardInfoText = ((string)localizedMaxHeartRewardInfoTextOBJ.GetType().GetField("Text" + localizationSuffixManager.AddSuffixForLocalization(currentLanguageIndex)).GetValue(localizedMaxHeartRewardInfoTextOBJ))
        .Replace("/z", ",").Replace("：", ":").Replace("！", "! ").Replace("？", "?").Replace("（", "(").Replace("）", ")").Replace("；", ";");
    }

    /// <summary>
    /// Runs for every Spine event on the curtain skeleton; only the event named "transition" swaps
    /// scenes, and other events are ignored.
    /// </summary>
    void HandleEvent(TrackEntry trackEntry, Spine.Event e)
    {
        if (e.Data.Name == "transition")
        {
            ChangeScene();
        }
    }

    /// <summary>
    /// Uses the from and to stored by the last SceneTransition call. Map.DestroyExistingInstances
    /// runs first, then from is hidden before to is shown.
    /// </summary>
    void ChangeScene()
    {
        Map.DestroyExistingInstances();
        from.SetActive(false);
        to.SetActive(true);
    }

    /// <summary>
    /// Ends the transition: raycasts pass through the curtain again, the in-progress flag is
    /// cleared and the curtain is switched off.
    /// </summary>
    void OnAnimationComplete(TrackEntry trackEntry)
    {
        transitionCurtain.GetComponent<SkeletonGraphic>().raycastTarget = false;
        isSceneTransitionInProgress = false;
        transitionCurtain.SetActive(false);
    }

    /// <summary>
    /// Adjusts the store tuning fields for each owned DIY upgrade id. Every change is relative to
    /// the current value, so calling it twice applies each bonus twice; owning 1110 and 1111 lowers
    /// instantLeaveChance by 10 per call, and owning 1113 and 1114 raises baseCustomerPatience by
    /// 20.
    /// </summary>
    public void ApplyDIYUpgradeEffects()
    {
        //  SPECIALIZED SHELVES
        // Upgrade 2 - Art Piece Shelf
        if (ownedDIYUpgrades.Contains(1105))
        {
            baseBargainSuccessChance += 5;
        }

        // Upgrade 3 - Book Shelf
        if (ownedDIYUpgrades.Contains(1106))
        {
            baseBargainSuccessChance += 5;
        }

        //  Upgrade 6 - Save-Your-Tax Awareness Sticker
        if (ownedDIYUpgrades.Contains(1109))
        {
            taxPercentage -= 5;
        }

        //  ADVERTISING SIGNS
        // Upgrade 7 - Promotional Poster
        if (ownedDIYUpgrades.Contains(1110))
        {
            instantLeaveChance -= 5;
        }

        // Upgrade 8 - Neon Sign
        if (ownedDIYUpgrades.Contains(1111))
        {
            instantLeaveChance -= 5;
        }

        // Upgrade 9 - SnapTip 300mAh
        if (ownedDIYUpgrades.Contains(1112))
        {
            patienceLostUponRejection -= 5;
        }

        // Upgrade 10 - Lightning-C Port
        if (ownedDIYUpgrades.Contains(1113))
        {
            baseCustomerPatience += 10;
        }

        // Upgrade 11 - AirPods 110
        if (ownedDIYUpgrades.Contains(1114))
        {
            baseCustomerPatience += 10;
        }

        // Upgrade 15 - Wooden 3D Cash Register
        if (ownedDIYUpgrades.Contains(1115))
        {
            priceIncreasePercentage += 5;
        }

        // Upgrade 16 - Internal Circuits Diagram
        if (ownedDIYUpgrades.Contains(1116))
        {
            priceIncreasePercentage += 5;
        }
    }

    /// <summary>
    /// Applies owned electronics upgrade ids to every beach parent. Tiered upgrades are checked
    /// lowest first and each sets an absolute value, so the highest owned tier decides: owning 1204
    /// and 1206 leaves trash bin capacity at 10. The shovel skins follow the same rule, with the
    /// last matching SetSkin taking effect.
    /// </summary>
    public void ApplyElectronicsUpgradeEffects()
    {
        // MetalDetector
        if (ownedElectronicsUpgrades.Contains(1201))
        {
            foreach (GameObject beachParent in beachParents)
            {
                beachParent.GetComponent<BeachManager>().metalDetectorSlot.SetActive(true);

                Transform toolHolder = beachParent.GetComponent<BeachManager>().toolHolderFrontParent;
                // Scans the tool holder from its last child backward and activates the first
                // inactive child it finds, then stops. Each owned tool therefore turns on one more
                // holder child per beach, a repeat call turns on another while any are left
                // inactive, and nothing changes when all are active.
                for (int i = toolHolder.childCount - 1; i >= 0; i--)
                {
                    GameObject child = toolHolder.GetChild(i).gameObject;
                    if (!child.activeSelf)
                    {
                        child.SetActive(true);
                        break;
                    }
                }
            }
        }

        // RarityMeter
        if (ownedElectronicsUpgrades.Contains(1202))
        {
            foreach (GameObject beachParent in beachParents)
            {
                beachParent.GetComponent<BeachManager>().rarityMeterSlot.SetActive(true);

                Transform toolHolder = beachParent.GetComponent<BeachManager>().toolHolderFrontParent;
                for (int i = toolHolder.childCount - 1; i >= 0; i--)
                {
                    GameObject child = toolHolder.GetChild(i).gameObject;
                    if (!child.activeSelf)
                    {
                        child.SetActive(true);
                        break;
                    }
                }
            }
        }

        // SonarScanner
        if (ownedElectronicsUpgrades.Contains(1203))
        {
            foreach (GameObject beachParent in beachParents)
            {
                beachParent.GetComponent<BeachManager>().sonarScannerSlot.SetActive(true);

                Transform toolHolder = beachParent.GetComponent<BeachManager>().toolHolderFrontParent;
                for (int i = toolHolder.childCount - 1; i >= 0; i--)
                {
                    GameObject child = toolHolder.GetChild(i).gameObject;
                    if (!child.activeSelf)
                    {
                        child.SetActive(true);
                        break;
                    }
                }
            }
        }

        // Trash Bin Upgrades
        if (ownedElectronicsUpgrades.Contains(1204))
        {
            foreach (GameObject beachParent in beachParents)
            {
                beachParent.GetComponent<BeachManager>().trashBin.GetComponent<TrashBin>().capacity = 6;
                // UpdateCapacityText is called right after the new capacity is set, so the bin's
                // label reflects it.
                beachParent.GetComponent<BeachManager>().trashBin.GetComponent<TrashBin>().UpdateCapacityText();
            }
        }

        if (ownedElectronicsUpgrades.Contains(1205))
        {
            foreach (GameObject beachParent in beachParents)
            {
                beachParent.GetComponent<BeachManager>().trashBin.GetComponent<TrashBin>().capacity = 8;
                beachParent.GetComponent<BeachManager>().trashBin.GetComponent<TrashBin>().UpdateCapacityText();
            }
        }

        if (ownedElectronicsUpgrades.Contains(1206))
        {
            foreach (GameObject beachParent in beachParents)
            {
                beachParent.GetComponent<BeachManager>().trashBin.GetComponent<TrashBin>().capacity = 10;
                beachParent.GetComponent<BeachManager>().trashBin.GetComponent<TrashBin>().UpdateCapacityText();
            }
        }

        // Treasure Bag Upgrades
        // Coral Grip
        if (ownedElectronicsUpgrades.Contains(1207))
        {
            foreach (GameObject beachParent in beachParents)
            {
                beachParent.GetComponent<BeachManager>().treasureBag.GetComponent<TreasureBag>().capacity = 6;
                // Same tiering as the trash bin: 1207, 1208 and 1209 set 6, 8 and 10, and the
                // highest owned tier is what remains.
                beachParent.GetComponent<BeachManager>().treasureBag.GetComponent<TreasureBag>().UpdateCapacityText();
            }
        }

        if (ownedElectronicsUpgrades.Contains(1208))
        {
            foreach (GameObject beachParent in beachParents)
            {
                beachParent.GetComponent<BeachManager>().treasureBag.GetComponent<TreasureBag>().capacity = 8;
                beachParent.GetComponent<BeachManager>().treasureBag.GetComponent<TreasureBag>().UpdateCapacityText();
            }
        }

        if (ownedElectronicsUpgrades.Contains(1209))
        {
            foreach (GameObject beachParent in beachParents)
            {
                beachParent.GetComponent<BeachManager>().treasureBag.GetComponent<TreasureBag>().capacity = 10;
                beachParent.GetComponent<BeachManager>().treasureBag.GetComponent<TreasureBag>().UpdateCapacityText();
            }
        }

        // Better Shovels
        // Better Shovel
        if (ownedElectronicsUpgrades.Contains(1210))
        {
            foreach (GameObject beachParent in beachParents)
            {
                // After SetSkin, SetSlotsToSetupPose resets the slots to the new skin's setup
                // attachments, and AnimationState.Apply poses the skeleton again with its current
                // animation so the new skin shows at once.
                beachParent.GetComponent<BeachManager>().shovel.GetComponent<Shovel>().shovelSkeletonGraphic.Skeleton.SetSkin("better");
                beachParent.GetComponent<BeachManager>().shovel.GetComponent<Shovel>().shovelSkeletonGraphic.Skeleton.SetSlotsToSetupPose();
                beachParent.GetComponent<BeachManager>().shovel.GetComponent<Shovel>().shovelSkeletonGraphic.AnimationState.Apply(beachParent.GetComponent<BeachManager>().shovel.GetComponent<Shovel>().shovelSkeletonGraphic.Skeleton);
            }
        }
        // Even Better Shovel
        if (ownedElectronicsUpgrades.Contains(1211))
        {
            foreach (GameObject beachParent in beachParents)
            {
                beachParent.GetComponent<BeachManager>().shovel.GetComponent<Shovel>().shovelSkeletonGraphic.Skeleton.SetSkin("even-better");
                beachParent.GetComponent<BeachManager>().shovel.GetComponent<Shovel>().shovelSkeletonGraphic.Skeleton.SetSlotsToSetupPose();
                beachParent.GetComponent<BeachManager>().shovel.GetComponent<Shovel>().shovelSkeletonGraphic.AnimationState.Apply(beachParent.GetComponent<BeachManager>().shovel.GetComponent<Shovel>().shovelSkeletonGraphic.Skeleton);
            }
        }
        // Shovultra
        if (ownedElectronicsUpgrades.Contains(1212))
        {
            foreach (GameObject beachParent in beachParents)
            {
                beachParent.GetComponent<BeachManager>().shovel.GetComponent<Shovel>().shovelSkeletonGraphic.Skeleton.SetSkin("Shovultra");
                beachParent.GetComponent<BeachManager>().shovel.GetComponent<Shovel>().shovelSkeletonGraphic.Skeleton.SetSlotsToSetupPose();
                beachParent.GetComponent<BeachManager>().shovel.GetComponent<Shovel>().shovelSkeletonGraphic.AnimationState.Apply(beachParent.GetComponent<BeachManager>().shovel.GetComponent<Shovel>().shovelSkeletonGraphic.Skeleton);
            }
        }
    }

    /// <summary>
    /// Computes one quest's progress as a fraction from 0 to 1 and lights the house alert on the
    /// map when it is done and unclaimed. Map(Clone) must exist when this runs, because the alert is
    /// found through it. An id with no matching branch leaves the value at 0, so it lights
    /// nothing.
    /// </summary>
    public void TrackProgress(int id)
    {
        float value = 0;

        // Quests 6001 to 6021 map one to one onto collections 3001 to 3021: each gathers the item
        // ids of its collection and divides how many discoveredItems entries fall among them by
        // the collection size.
        if (id == 6001)
        {
            HashSet<int> collectionItemIds = Instance.beachItems.items
                .Where(item => item.CollectionId == 3001)
                .Select(item => item.ItemId)
                .ToHashSet();

            float collectionSize = collectionItemIds.Count;
            // Share of the collection discovered so far, for example 4 of 10 items gives 0.4. Each
            // entry in discoveredItems counts, so an id listed twice counts twice. If the
            // collection has no items, collectionSize is 0 and the float division gives NaN or
            // Infinity. NaN is never equal to 1, so the alert stays off in that case.
            value = Instance.discoveredItems.Count(itemId => collectionItemIds.Contains(itemId)) / collectionSize;
        }

        // Same ratio as above, for collection 3002.
        if (id == 6002)
        {
            HashSet<int> collectionItemIds = Instance.beachItems.items
                .Where(item => item.CollectionId == 3002)
                .Select(item => item.ItemId)
                .ToHashSet();

            float collectionSize = collectionItemIds.Count;
            value = Instance.discoveredItems.Count(itemId => collectionItemIds.Contains(itemId)) / collectionSize;
        }

        if (id == 6003)
        {
            HashSet<int> collectionItemIds = Instance.beachItems.items
                .Where(item => item.CollectionId == 3003)
                .Select(item => item.ItemId)
                .ToHashSet();

            float collectionSize = collectionItemIds.Count;
            value = Instance.discoveredItems.Count(itemId => collectionItemIds.Contains(itemId)) / collectionSize;
        }

        if (id == 6004)
        {
            HashSet<int> collectionItemIds = Instance.beachItems.items
                .Where(item => item.CollectionId == 3004)
                .Select(item => item.ItemId)
                .ToHashSet();

            float collectionSize = collectionItemIds.Count;
            value = Instance.discoveredItems.Count(itemId => collectionItemIds.Contains(itemId)) / collectionSize;
        }

        if (id == 6005)
        {
            HashSet<int> collectionItemIds = Instance.beachItems.items
                .Where(item => item.CollectionId == 3005)
                .Select(item => item.ItemId)
                .ToHashSet();

            float collectionSize = collectionItemIds.Count;
            value = Instance.discoveredItems.Count(itemId => collectionItemIds.Contains(itemId)) / collectionSize;
        }

        if (id == 6006)
        {
            HashSet<int> collectionItemIds = Instance.beachItems.items
                .Where(item => item.CollectionId == 3006)
                .Select(item => item.ItemId)
                .ToHashSet();

            float collectionSize = collectionItemIds.Count;
            value = Instance.discoveredItems.Count(itemId => collectionItemIds.Contains(itemId)) / collectionSize;
        }

        if (id == 6007)
        {
            HashSet<int> collectionItemIds = Instance.beachItems.items
                .Where(item => item.CollectionId == 3007)
                .Select(item => item.ItemId)
                .ToHashSet();

            float collectionSize = collectionItemIds.Count;
            value = Instance.discoveredItems.Count(itemId => collectionItemIds.Contains(itemId)) / collectionSize;
        }

        if (id == 6008)
        {
            HashSet<int> collectionItemIds = Instance.beachItems.items
                .Where(item => item.CollectionId == 3008)
                .Select(item => item.ItemId)
                .ToHashSet();

            float collectionSize = collectionItemIds.Count;
            value = Instance.discoveredItems.Count(itemId => collectionItemIds.Contains(itemId)) / collectionSize;
        }

        if (id == 6009)
        {
            HashSet<int> collectionItemIds = Instance.beachItems.items
                .Where(item => item.CollectionId == 3009)
                .Select(item => item.ItemId)
                .ToHashSet();

            float collectionSize = collectionItemIds.Count;
            value = Instance.discoveredItems.Count(itemId => collectionItemIds.Contains(itemId)) / collectionSize;
        }

        if (id == 6010)
        {
            HashSet<int> collectionItemIds = Instance.beachItems.items
                .Where(item => item.CollectionId == 3010)
                .Select(item => item.ItemId)
                .ToHashSet();

            float collectionSize = collectionItemIds.Count;
            value = Instance.discoveredItems.Count(itemId => collectionItemIds.Contains(itemId)) / collectionSize;
        }

        if (id == 6011)
        {
            HashSet<int> collectionItemIds = Instance.beachItems.items
                .Where(item => item.CollectionId == 3011)
                .Select(item => item.ItemId)
                .ToHashSet();

            float collectionSize = collectionItemIds.Count;
            value = Instance.discoveredItems.Count(itemId => collectionItemIds.Contains(itemId)) / collectionSize;
        }

        if (id == 6012)
        {
            HashSet<int> collectionItemIds = Instance.beachItems.items
                .Where(item => item.CollectionId == 3012)
                .Select(item => item.ItemId)
                .ToHashSet();

            float collectionSize = collectionItemIds.Count;
            value = Instance.discoveredItems.Count(itemId => collectionItemIds.Contains(itemId)) / collectionSize;
        }

        if (id == 6013)
        {
            HashSet<int> collectionItemIds = Instance.beachItems.items
                .Where(item => item.CollectionId == 3013)
                .Select(item => item.ItemId)
                .ToHashSet();

            float collectionSize = collectionItemIds.Count;
            value = Instance.discoveredItems.Count(itemId => collectionItemIds.Contains(itemId)) / collectionSize;
        }

        if (id == 6014)
        {
            HashSet<int> collectionItemIds = Instance.beachItems.items
                .Where(item => item.CollectionId == 3014)
                .Select(item => item.ItemId)
                .ToHashSet();

            float collectionSize = collectionItemIds.Count;
            value = Instance.discoveredItems.Count(itemId => collectionItemIds.Contains(itemId)) / collectionSize;
        }

        if (id == 6015)
        {
            HashSet<int> collectionItemIds = Instance.beachItems.items
                .Where(item => item.CollectionId == 3015)
                .Select(item => item.ItemId)
                .ToHashSet();

            float collectionSize = collectionItemIds.Count;
            value = Instance.discoveredItems.Count(itemId => collectionItemIds.Contains(itemId)) / collectionSize;
        }

        if (id == 6016)
        {
            HashSet<int> collectionItemIds = Instance.beachItems.items
                .Where(item => item.CollectionId == 3016)
                .Select(item => item.ItemId)
                .ToHashSet();

            float collectionSize = collectionItemIds.Count;
            value = Instance.discoveredItems.Count(itemId => collectionItemIds.Contains(itemId)) / collectionSize;
        }

        if (id == 6017)
        {
            HashSet<int> collectionItemIds = Instance.beachItems.items
                .Where(item => item.CollectionId == 3017)
                .Select(item => item.ItemId)
                .ToHashSet();

            float collectionSize = collectionItemIds.Count;
            value = Instance.discoveredItems.Count(itemId => collectionItemIds.Contains(itemId)) / collectionSize;
        }

        if (id == 6018)
        {
            HashSet<int> collectionItemIds = Instance.beachItems.items
                .Where(item => item.CollectionId == 3018)
                .Select(item => item.ItemId)
                .ToHashSet();

            float collectionSize = collectionItemIds.Count;
            value = Instance.discoveredItems.Count(itemId => collectionItemIds.Contains(itemId)) / collectionSize;
        }

        if (id == 6019)
        {
            HashSet<int> collectionItemIds = Instance.beachItems.items
                .Where(item => item.CollectionId == 3019)
                .Select(item => item.ItemId)
                .ToHashSet();

            float collectionSize = collectionItemIds.Count;
            value = Instance.discoveredItems.Count(itemId => collectionItemIds.Contains(itemId)) / collectionSize;
        }

        if (id == 6020)
        {
            HashSet<int> collectionItemIds = Instance.beachItems.items
                .Where(item => item.CollectionId == 3020)
                .Select(item => item.ItemId)
                .ToHashSet();

            float collectionSize = collectionItemIds.Count;
            value = Instance.discoveredItems.Count(itemId => collectionItemIds.Contains(itemId)) / collectionSize;
        }

        if (id == 6021)
        {
            HashSet<int> collectionItemIds = Instance.beachItems.items
                .Where(item => item.CollectionId == 3021)
                .Select(item => item.ItemId)
                .ToHashSet();

            float collectionSize = collectionItemIds.Count;
            value = Instance.discoveredItems.Count(itemId => collectionItemIds.Contains(itemId)) / collectionSize;
        }

        // Counter quests divide a running total by a fixed target: 25 sand-cleaned items give 25 /
        // 50 = 0.5. The float cast keeps the fraction, since integer division would give 0 until
        // the target is reached.
        if (id == 6022)
        {
            value = (float)Instance.totalNumOfSandCleanedItems / 50;
        }

        if (id == 6023)
        {
            value = (float)Instance.totalNumOfRustCleanedItems / 50;
        }

        if (id == 6024)
        {
            value = (float)Instance.totalNumOfItemsPolished / 50;
        }

        if (id == 6025)
        {
            value = (float)Instance.totalNumOfItemsSewed / 50;
        }

        if (id == 6026)
        {
            value = (float)Instance.totalNumOfItemsFullyRestored / 50;
        }

        // Shares totalNumOfItemsFullyRestored with 6026 but needs 100: at 60 restored, 6026 reads
        // 1.2 and is clamped to 1, while this quest reads 0.6.
        if (id == 6027)
        {
            value = (float)Instance.totalNumOfItemsFullyRestored / 100;
        }

        if (id == 6028)
        {
            // Needs 200 collected items in total to reach 1.
            value = (float)Instance.totalNumOfItemsCollected / 200;
        }

        if (id == 6029)
        {
            value = (float)Instance.totalNumOfItemsSold / 50;
        }

        if (id == 6030)
        {
            value = (float)Instance.totalNumOfItemsSold / 100;
        }

        if (id == 6031)
        {
            value = (float)Instance.totalNumOfSuccessfulHaggles / 50;
        }

        if (id == 6032)
        {
            // Yes-or-no quests give exactly 0 or 1: the ownership check becomes 1 or 0, and
            // dividing by 1 leaves it unchanged.
            value = (float)(Instance.ownedLawUpgrades.Contains(1301) ? 1 : 0) / 1;
        }

        if (id == 6033)
        {
            value = (float)(Instance.ownedLawUpgrades.Contains(1302) ? 1 : 0) / 1;
        }

        if (id == 6034)
        {
            value = (float)(Instance.ownedLawUpgrades.Contains(1303) ? 1 : 0) / 1;
        }

        if (id == 6035)
        {
            // Each recycling category needs 30 items; 6050 below uses the combined total with a
            // target of 150.
            value = (float)Instance.totalNumOfPlasticItemsRecycled / 30;
        }

        if (id == 6036)
        {
            value = (float)Instance.totalNumOfTextileItemsRecycled / 30;
        }

        if (id == 6037)
        {
            value = (float)Instance.totalNumOfPaperItemsRecycled / 30;
        }

        if (id == 6038)
        {
            value = (float)Instance.totalNumOfGlassItemsRecycled / 30;
        }

        if (id == 6039)
        {
            value = (float)Instance.totalNumOfMetalItemsRecycled / 30;
        }

        if (id == 6040)
        {
            value = (float)Instance.totalNumOfElectronicItemsRecycled / 30;
        }

        if (id == 6041)
        {
            value = (float)Instance.totalNumOfOrganicItemsRecycled / 30;
        }

        if (id == 6042)
        {
            // Uses the lifetime rescue total, not animalsRescuedToday; 10 rescues complete it.
            value = (float)Instance.totalNumOfAnimalsRescued / 10;
        }

        if (id == 6043)
        {
            value = (float)Instance.totalNumOfBeachFairGamesPlayed / 15;
        }

        if (id == 6044)
        {
            // Counts owned electronics upgrades of any id, so any 5 complete it; 6053 instead
            // divides by the size of the full upgrade list.
            value = (float)Instance.ownedElectronicsUpgrades.Count / 5;
        }

        if (id == 6045)
        {
            // 6045 and 6046 read the same DIY count against 5 and 10; with 7 owned they show 1
            // (after the clamp) and 0.7.
            value = (float)Instance.ownedDIYUpgrades.Count / 5;
        }

        if (id == 6046)
        {
            value = (float)Instance.ownedDIYUpgrades.Count / 10;
        }

        if (id == 6047)
        {
            value = (float)(Instance.didCatchDancingCrab ? 1 : 0) / 1;
        }

        if (id == 6048)
        {
            value = (float)(Instance.ownedLawUpgrades.Contains(1304) ? 1 : 0) / 1;
        }

        if (id == 6049)
        {
            value = (float)Instance.totalNumOfDonationsMadeHospital / 25;
        }

        if (id == 6050)
        {
            value = (float)Instance.totalNumOfItemsRecycled / 150;
        }

        if (id == 6051)
        {
            // Reuses the fair game total from 6043 with a higher target, 50 instead of 15.
            value = (float)Instance.totalNumOfBeachFairGamesPlayed / 50;
        }

        if (id == 6052)
        {
            // Complete only when pollutantsCleaned holds exactly as many entries as the pollutant
            // list; any other count gives 0.
            value = (float)(Instance.pollutantsCleaned.Count == Instance.pollutants.pollutants.Count ? 1 : 0) / 1;
        }


        if (id == 6053)
        {
            int totalElectronicsStoreUpgradesCount = Instance.electronicsStoreUpgrades.upgrades.Count;
            // Fraction of all electronics store upgrades owned; 3 of 12 gives 0.25.
            value = (float)Instance.ownedElectronicsUpgrades.Count / totalElectronicsStoreUpgradesCount;
        }

        if (id == 6054)
        {
            // npcHeartLevels must contain 9005, because the dictionary indexer throws
            // KeyNotFoundException for a missing key; a level of 7 or more gives 1.
            value = (float)(Instance.npcHeartLevels[9005] >= 7 ? 1 : 0) / 1;
        }

        if (id == 6055)
        {
            value = (float)Instance.totalNumOfDonationsMadeHomelessGuy / 10;
        }

        // Friendship quests
        if (id == 6056)
        {
            // The same 7-heart check covers NPC ids 9001 to 9004, 9006 and 9007 for quests 6056 to
            // 6061, and each of those ids must also be present as a key.
            value = (float)(Instance.npcHeartLevels[9001] >= 7 ? 1 : 0) / 1;
        }

        if (id == 6057)
        {
            value = (float)(Instance.npcHeartLevels[9002] >= 7 ? 1 : 0) / 1;
        }

        if (id == 6058)
        {
            value = (float)(Instance.npcHeartLevels[9003] >= 7 ? 1 : 0) / 1;
        }

        if (id == 6059)
        {
            value = (float)(Instance.npcHeartLevels[9004] >= 7 ? 1 : 0) / 1;
        }

        if (id == 6060)
        {
            value = (float)(Instance.npcHeartLevels[9006] >= 7 ? 1 : 0) / 1;
        }

        if (id == 6061)
        {
            value = (float)(Instance.npcHeartLevels[9007] >= 7 ? 1 : 0) / 1;
        }

        // Make sure progress is not more than 100% (1.0F)
        value = value >= 1 ? 1 : value;
        // The alert shows for a quest that is at 100%, not yet in completedQuests, and not in a
        // demo build. It is only switched on here (each map starts with it off), so any such
        // quest keeps it lit.
        if (value == 1 && !Instance.completedQuests.Contains(id) & !DemoManager.instance.IsDemo())
        {
            // Finds the alert by its full path under Map(Clone): ScrollableParent, then Home, then
            // AlertHouse, and each level must exist under those names.
            GameObject.Find("Map(Clone)").transform.Find("ScrollableParent").Find("Home").Find("AlertHouse").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Spawns the sparkle as a child of the given transform, so it moves and is destroyed along
    /// with it, and plays the Shimmer sound found under the Audio object. Inside this method the
    /// parameter hides the component's own transform property.
    /// </summary>
    public void PlayFullyRestoredSparkle(Transform transform)
    {
        Instantiate(fullyRestoredSparklePrefab, transform);
        GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("Shimmer").GetComponent<AudioSource>());
    }
}
