// The "Game" scene, as Unity would load it from its scene file: the managers (GameManager, DemoManager, Music,
// audio, pause), the "Audio" sounds, the camera and event system, the GameCanvas with its tutorial manager,
// the pointer and tooltip controller, the beach (GameBeach) and the transition curtains.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Spine.Unity;
using TMPro;
using AYellowpaper.SerializedCollections;
using static Host.Builder;

namespace Host
{
    /// <summary>
    /// Each Build call creates fresh root objects; nothing here checks for or removes an earlier
    /// build.
    /// </summary>
    public static class GameScene
    {
        /// <summary>The named sounds the scripts find under "Audio" (Find("Audio").transform.Find(name)).</summary>
        static readonly string[] s_Sounds =
        {
            "Airpump", "AirpumpLast", "AttachJewel", "BasketImpact", "BrushingLoop", "BubblePop", "BulletinBoardHover",
            "BuySomething", "CatchCrab", "ChangeSlot", "ChestHover", "ClamClose", "ClamOpen", "ClamSlide", "ClickGeneral",
            "CloseMachineDoor", "CoconutSuccess", "CrystalDrop", "DestroyHotel", "DropObjectIntoMachine", "DropObjectOnSand",
            "DropObjectToRestorationSlot", "DropObjectToTrashCan", "DropObjectToTreasureBag", "DropPliers",
            "DropRakeMetalDetector", "DropSeaCreatureIntoWater", "DropSeaCreatureOnSand", "DropShovel", "DropWoodbrush",
            "FishClick", "FishingPole", "FoundTreasure", "GrabHairdryer", "GrabObject", "GrabRakeMetalDetector",
            "GrabSeaCreature", "GrabShovel", "GrabWoodbrush", "HairDryerStartWorking", "HairDryerStopWorking",
            "HairDryerWorkingLoop", "HoverJewel", "MachineButton", "MachineWorkingLoop", "MetalDetectorGreenLoop",
            "MetalDetectorRedLight", "MetalDetectorWorkingLoop", "MetalDetectorYellowLoop", "Munch1", "OpenBulletinBoard",
            "OpenCollectionLog", "OpenMachineDoor", "OpenQuestBoard", "OpenScrapbook", "PearlFound", "Postcard", "PullRope",
            "PutAnimalInRescueBag", "PutItemToShelf", "PutItemToTransferBox", "Recycling", "RecyclingCorrect",
            "RecyclingWrong", "RescueBagHover", "RockBreak", "RockHit1", "SandingMachineHumLoop", "SandScrapingWithRakeLoop",
            "ScrapbookHover", "ScreenChangeBubbles", "ScreenChangeLeaves", "ScreenChangeWave", "SeashellCombo",
            "SeashellSpawn", "SellItem", "Shimmer", "SlotMachineLever", "SlotMachineLoop", "SlotMachineStop", "SonarPing",
            "SprayLoop", "Stitch", "TrashCanLidClosed", "TrashCanLidSlide", "TurnPage", "UIBoxAppear", "UINegative",
            "UsePliers",
        };

        /// <summary>Sounds the scene's scripts hold by reference (inspector fields), not by name.</summary>
        static readonly string[] s_Loops = { "BeachDistantWavesAmbLoop", "WavesAmbLoop", "YaBuGeceGel" };
        /// <summary>
        /// Non-looping sounds added to the same "Audio" parent and dictionary as s_Sounds, under
        /// their own names.
        /// </summary>
        static readonly string[] s_Extra = { "RevealDigSpot1", "RevealDigSpot2", "ShovelDig1", "ShovelDig2", "ShovelStab1" };

        public static void Build()
        {
            // Pictures runs first, so the item, pollutant and collection tables already have
            // sprites when the beach, the collection log and GameManagerTB's table fields use
            // them.
            Pictures();

            // Roots wake in this order, so GameManagerTB and the managers the beach reads in its
            // OnEnable (Music, DemoManager) come first.
            GameObject gm = Obj("GameManager", null);
            GameManagerTB game = gm.Add<GameManagerTB>();
            gm.Add<LocalizationSuffixManager>();

            GameObject demo = Obj("DemoManager", null);
            DemoManager demoManager = demo.Add<DemoManager>();

            GameObject music = Obj("Music", null);
            AudioSource musicSource = music.Add<AudioSource>();
            // The music clip is given 120 as the second argument of Assets.Clip, where Sound uses
            // 30 for loops and 1 otherwise. It loops but does not play on awake, so starting it is
            // left to the Music component holding this source.
            musicSource.clip = Assets.Clip("beach_2", 120f);
            musicSource.loop = true;
            musicSource.playOnAwake = false;
            Music musicPlayer = music.Add<Music>();
            musicPlayer.source = musicSource;

            Obj("GameAudioManager", null).Add<GameAudioManager>();
            Obj("PauseManager", null).Add<PauseManager>();

            GameObject uiAudio = Obj("UIAudioManager", null);
            uiAudio.Add<UIAudioManager>();
            // These three UI sounds are children of UIAudioManager, not of "Audio", and are kept
            // out of the sounds dictionary.
            foreach (string s in new[] { "ButtonHovered", "ButtonClicked", "ScreenChange" }) Sound(s, uiAudio.transform, false);

            Transform audio = Obj("Audio", null).transform;
            Dictionary<string, AudioSource> sounds = new Dictionary<string, AudioSource>();
            // Loops are chosen by name: "BrushingLoop" ends with "Loop" and loops, while
            // "AirpumpLast" does not. The indexer overwrites on a repeated name, so a later Sound
            // with the same name replaces the earlier entry while the earlier child stays under
            // "Audio".
            foreach (string s in s_Sounds) sounds[s] = Sound(s, audio, s.EndsWith("Loop"));
            foreach (string s in s_Loops) sounds[s] = Sound(s, audio, true);
            foreach (string s in s_Extra) sounds[s] = Sound(s, audio, false);

            // The camera and the event system, as in every scene.
            MainMenuScene.Common();

            // ---- the game canvas: the beach, the tutorial manager, the pointer and tooltip ----
            GameObject canvas = Canvas("GameCanvas", 0);
            GameCanvas gameCanvas = canvas.Add<GameCanvas>();
            TutorialManagerTB tutorials = canvas.Add<TutorialManagerTB>();
            // Set assigns the manager's fields by name, as with the upgrade components. The
            // tutorial prefab is built now, before the manager is switched off below.
            tutorials.Set("tutorialMessageList", Assets.Table<TutorialMessageList>());
            tutorials.Set("tutorialPrefab", GamePrefabs.TutorialMessage());
            // Off in the scene: BeachManager.Start turns it on when the tutorial setting is on.
            tutorials.enabled = false;

            // The beach is built after the dictionary is filled, because it is handed the sounds
            // and the Music player it uses.
            GameBeach beach = GameBeach.Build(canvas.transform, musicPlayer, sounds);

            // ---- the stall ("Store"): its sounds, root and prefabs, GameManagerTB's stall fields and tuning values ----
            foreach (string s in GameStore.Sounds) sounds[s] = Sound(s, audio, false);
            GameStore store = GameStore.Build(canvas.transform, sounds);
            game.storeParent = store.Root;
            game.endOfDayPanelPrefab = GameStore.EndOfDayPanel();
            game.smacksounds = new List<AudioSource> { sounds["Smack1"], sounds["Smack2"] };
            game.DIYStoreUpgrades = Assets.Table<DIYStoreUpgradesList>();
            // Plain numbers set directly on GameManagerTB, not read from a table.
            game.baseBargainSuccessChance = 25;
            game.priceIncreasePercentage = 10;
            game.instantLeaveChance = 10;
            game.patienceLostUponRejection = 5;
            game.baseCustomerPatience = 20;

            // ---- the DIY, electronics and law stores and the player's home, with their tables and prefabs ----
            game.storeLadyLines = Assets.Table<StoreLadyLineList>();
            game.lawStoreUpgrades = Assets.Table<LawOfficeUpgradeList>();
            game.diyStoreParent = GameDIYStore.Build(canvas.transform);
            game.electronicsStoreParent = GameElectronicsStore.Build(canvas.transform);
            game.lawStoreParent = GameLawStore.Build(canvas.transform);
            GamePlayerHome playerHome = GamePlayerHome.Build(canvas.transform);
            game.playerHomeParent = playerHome.Root;
            game.alertQuestBoard = playerHome.AlertQuestBoard;
            // Transform.Find with a plain name searches direct children only. If either root has
            // no "SignatureInfo" child, Find returns null and .gameObject throws, stopping Build.
            game.signatureInfoLaw = game.lawStoreParent.transform.Find("SignatureInfo").gameObject;
            game.signatureInfoHome = game.playerHomeParent.transform.Find("SignatureInfo").gameObject;
            game.DIYStoreUpgradePrefab = GameDIYStore.Offer<DIYShopUpgradeInfo>("DIYStoreUpgrade");
            game.ElectronicsStoreUpgradePrefab = GameDIYStore.Offer<ElectronicsShopUpgradeInfo>("ElectronicsStoreUpgrade");
            game.LawStoreUpgradePrefab = GameLawStore.Offer();
            game.questBoardPanelPrefab = GamePlayerHome.QuestBoardPanel();
            game.questPrefab = GamePlayerHome.QuestRow();
            game.completedQuestSprite = Assets.Sprite("QuestCompleted");
            game.npcRelationTrackerBoardPanelPrefab = GamePlayerHome.TrackerPanel();
            game.npcRelationshipListElementPrefab = GamePlayerHome.TrackerRow();
            // GetComponent on each store root must find its manager, or reading
            // displayLastTutorialButton throws. The home's button comes from the GamePlayerHome
            // result instead.
            List<GameObject> shopTutorialButtons = new List<GameObject>
            {
                game.diyStoreParent.GetComponent<DIYStoreManager>().displayLastTutorialButton,
                game.electronicsStoreParent.GetComponent<ElectronicsStoreManager>().displayLastTutorialButton,
                game.lawStoreParent.GetComponent<LawStoreManager>().displayLastTutorialButton,
                playerHome.DisplayLastTutorialButton,
            };

            // ---- the map's places: the workshop and the junk store ----
            GameWorkshop workshop = GameWorkshop.Build(canvas.transform, game);
            GameJunkStore junkStore = GameJunkStore.Build(canvas.transform, audio);
            game.homeParent = workshop.Root;
            game.workshopDryingSlots = workshop.DryingSlots;
            game.junkSceneParent = junkStore.Root;

            // ---- the hospital, the junk store's greeting and tutorial arrow, the town square: tables and prefabs ----
            game.nurseLines = Assets.Table<NurseLineList>();
            game.careUnitAnimals = Assets.Table<CareUnitAnimalList>();
            game.junkmanLines = Assets.Table<JunkmanLineList>();
            game.npcList = Assets.Table<NPCList>();
            game.townSquareLineList = Assets.Table<TownSquareLineList>();
            game.arrowSpawnPointMapButtonJunkStore = junkStore.ArrowSpawnPointMapButton;
            GameHospital hospital = GameHospital.Build(canvas.transform, audio);
            game.hospitalParent = hospital.Root;
            GameTownSquare townSquare = GameTownSquare.Build(game, canvas.transform, audio);
            game.townSquareParent = townSquare.Root;
            // Worked order of displayLastTutorialButtons at the end of Build: beach, store,
            // hospital, junk store, town square, DIY, electronics, law, home, then each island,
            // then the fair.
            List<GameObject> placeTutorialButtons = new List<GameObject> { hospital.DisplayLastTutorialButton, junkStore.DisplayLastTutorialButton, townSquare.DisplayLastTutorialButton };

            GameObject notificationSpotInside = UI("NotificationSpotInside", canvas.transform, 760, 300, 10, 10);
            GameObject notificationSpotOutside = UI("NotificationSpotOutside", canvas.transform, 1200, 300, 10, 10);

            // The blurry overlay starts off, given 0 through Group, and ignores raycasts, so even
            // when shown it never blocks clicks.
            GameObject blurryVision = UI("BlurryVision", canvas.transform, 0, 0, 1920, 1080).Inactive();
            blurryVision.Image("BlurryVision").raycastTarget = false;
            blurryVision.Group(0f);

            MainMenuScene.DemoPanel(canvas.transform, demoManager);

            GameObject controller = Controller(canvas.transform);
            gameCanvas.Set("Controller", controller);
            // The pause menu canvas gets 5 against the game canvas's 0. It is told which canvas it
            // belongs to, then turned off, and GameCanvas keeps it as MenuCanvas.
            Menu pauseMenu = MainMenuScene.MenuCanvas("MenuCanvas", 5, demoManager, true);
            pauseMenu.Set("GameCanvas", canvas);
            pauseMenu.gameObject.SetActive(false);
            gameCanvas.Set("MenuCanvas", pauseMenu.gameObject);

            // ---- the curtains, over everything ----
            GameObject curtains = Canvas("TransitionCanvas", 10);
            GameObject sceneCurtain = UI("SceneTransitionCurtain", curtains.transform, 0, 0, 1920, 1080);
            sceneCurtain.Image("SceneTransitionCurtain").raycastTarget = false;
            // The scene curtain stays active with Group 1, while the two Spine curtains are left
            // off by Curtain.
            sceneCurtain.Group(1f);
            GameObject transitionCurtain = Curtain("TransitionCurtain", curtains.transform);
            GameObject transitionCurtainToMap = Curtain("TransitionCurtainToMap", curtains.transform);

            // ---- GameManagerTB's inspector fields ----
            game.ingameTexts = Assets.Table<IngameTextList>();
            game.beachItems = Assets.Table<BeachItemList>();
            game.collections = Assets.Table<CollectionList>();
            game.pollutants = Assets.Table<PollutantList>();
            game.transitionCurtainAnimations = new List<string> { "wave-1", "bubbles2", "Leaf" };
            game.transitionCurtain = transitionCurtain;
            game.transitionCurtainToMap = transitionCurtainToMap;
            game.sceneTransitionCurtain = sceneCurtain;
            game.blurryVision = blurryVision;
            game.beachParent = beach.Root;
            // beachParents starts with the beach alone; the islands are appended below.
            // currentScene and currentBeachParent both point at the beach, so play begins there.
            game.beachParents = new List<GameObject> { beach.Root };
            game.currentScene = beach.Root;
            game.currentBeachParent = beach.Root;
            game.displayLastTutorialButton = beach.DisplayLastTutorialButton;
            game.displayLastTutorialButtons = new List<GameObject> { beach.DisplayLastTutorialButton, store.DisplayLastTutorialButton };
            game.displayLastTutorialButtons.AddRange(placeTutorialButtons);
            game.displayLastTutorialButtons.AddRange(shopTutorialButtons);
            game.arrowSpawnPointMapButtonBeach = beach.ArrowSpawnPointMapButton;
            game.notificationSpotInside = notificationSpotInside.transform;
            game.notificationSpotOutside = notificationSpotOutside.transform;
            game.goldGainedColor = new Color(0.45f, 0.85f, 0.35f, 1f);
            game.goldReducedColor = new Color(0.9f, 0.3f, 0.3f, 1f);
            game.goldAmountChangeIndicatorPrefab = GamePrefabs.GoldAmountChangeIndicator();
            game.goldChangeIndicatorInPlacePrefab = GamePrefabs.InPlaceChangeIndicator("GoldChangeIndicatorInPlace");
            game.ticketChangeIndicatorInPlacePrefab = GamePrefabs.InPlaceChangeIndicator("TicketChangeIndicatorInPlace");
            game.heartChangeIndicatorInPlacePrefab = GamePrefabs.InPlaceChangeIndicator("HeartChangeIndicatorInPlace");
            game.bagIsFullMessagePrefab = GamePrefabs.WarningMessage("BagIsFullMessage", "The bag is full!");
            game.tutorialArrowPrefab = GamePrefabs.TutorialArrow();
            game.discoveryNotificationPrefab = GamePrefabs.DiscoveryNotification();
            // The two ambience loops and YaBuGeceGel come from s_Loops, so these lookups rely on
            // that array and would throw if a name were missing.
            game.ambLoops = new[] { sounds["BeachDistantWavesAmbLoop"], sounds["WavesAmbLoop"] };
            game.yaBuGeceGel = sounds["YaBuGeceGel"];
            game.normalCursor = Assets.Sprite("CursorNormal");
            game.holdingCursor = Assets.Sprite("CursorHolding");
            game.needleCursor = Assets.Sprite("CursorNeedle");
            // The town's NPCs, keyed by id (9001-9007): a saved game's lists fill them by position (BeachManager.Start).
            game.npcHeartLevels = new SerializedDictionary<int, int>();
            game.npcChatProgresses = new SerializedDictionary<int, int>();
            game.npcCompletionInfoList = new SerializedDictionary<int, bool>();
            // The bounds are inclusive, giving seven ids, each starting at heart level 0, chat
            // progress 0 and not complete.
            for (int id = 9001; id <= 9007; id++)
            {
                game.npcHeartLevels[id] = 0;
                game.npcChatProgresses[id] = 0;
                game.npcCompletionInfoList[id] = false;
            }

            // ---- the islands beside the beach (off until the map's island buttons), the fruits, the rock, the beach's messages ----
            List<GameBeach> islands = GameIslands.Build(canvas.transform, musicPlayer, sounds);
            // Each island is placed just after the beach among the canvas's children: with the
            // beach at index 3, islands land at 4, 5 and 6. Later siblings draw on top.
            for (int i = 0; i < islands.Count; i++) islands[i].Root.transform.SetSiblingIndex(beach.Root.transform.GetSiblingIndex() + 1 + i);
            // Indexing 0 to 2 requires GameIslands.Build to return at least three islands, or this
            // throws ArgumentOutOfRangeException.
            game.island1Parent = islands[0].Root;
            game.island2Parent = islands[1].Root;
            game.island3Parent = islands[2].Root;
            foreach (GameBeach island in islands)
            {
                game.beachParents.Add(island.Root);
                game.displayLastTutorialButtons.Add(island.DisplayLastTutorialButton);
            }
            game.fruits = Assets.Table<FruitList>();
            foreach (TropicalIslandFruit fruit in game.fruits.fruits)
                fruit.Image = fruit.PanelImage = Assets.Sprite("Fruit" + fruit.FruitId);
            game.tropicalIslandFruitPrefab = GameIslands.TropicalFruit();
            game.tropicalIslandFruitPanelPrefab = GameIslands.FruitPanel();
            game.fruitEffectPopupPrefab = GameIslands.FruitEffectPopup();
            game.rockPrefab = GameIslands.Rock();
            game.splashPrefab = GameBeach.Splash();
            game.throwIntoSeaMessagePrefab = GamePrefabs.WarningMessage("ThrowIntoSeaMessage", "Put it back into the sea!");
            game.needsMedicalAssistanceMessagePrefab = GamePrefabs.WarningMessage("NeedsMedicalAssistanceMessage", "It needs medical assistance!");

            // The workshop's GameManagerTB fields
            workshop.SetFields(game);

            // ---- the beach fair: its root (off until the map's "Beach Fair"), its prefabs, the seashell sounds ----
            GameBeachFair fair = GameBeachFair.Build(canvas.transform);
            // The fair takes the index right after the beach, pushing the islands down one: with
            // the beach at 3, the fair is 4 and the islands become 5, 6 and 7.
            fair.Root.transform.SetSiblingIndex(beach.Root.transform.GetSiblingIndex() + 1);
            game.beachFairParent = fair.Root;
            game.displayLastTutorialButtons.Add(fair.DisplayLastTutorialButton);
            game.youHaveNoItemsTicketsMessagePrefab = GameBeachFair.NoTicketsMessage();
            game.seaShellMinigamePanelPrefab = GameBeachFair.SeaShellPanel();
            // The seashell merge sound is made here under "Audio" but is not added to the sounds
            // dictionary.
            game.seaShellSounds = new[] { Sound("SeashellMerge", audio, false) };

            // ---- settings, languages, demo, tooltips and the collection log: the translator, the FPS overlay, the
            // beach's hover effects, the collection log's and the wishlist panel's prefabs ----
            MainMenuScene.Localization();
            Obj("FPS", null).Add<FPS>();
            // Both buttons must be direct children of the beach root, since Find with a plain name
            // looks no deeper; a missing one makes .gameObject throw.
            beach.Root.transform.Find("MapButton").gameObject.Add<HoverAnimation>();
            beach.Root.transform.Find("CollectionLogButton").gameObject.Add<HoverAnimation>();
            game.collectionLogPrefabNew = GameCollectionLog.Panel();
            game.collectionLogListElementPrefabNew = GameCollectionLog.ListElement();
            game.collectionItemListElementPrefab = GameCollectionLog.ItemCard();
            game.wishlistPanelPrefab = GameCollectionLog.WishlistPanel(demoManager);

            // ---- the map, last: every place's map button gets it ----
            GameMap.Build(game, canvas.transform, audio);
        }

        /// <summary>The tables' pictures (the art is missing): a placeholder sprite named after each row, as large as
        /// the object showing it (a find 100x100, a pollutant 200x140).</summary>
        static void Pictures()
        {
            // Only rows without an image are filled, so a table that already carries sprites keeps
            // them. A find's sprite is named from its id, for example ItemId 12 gives "Item12".
            foreach (BeachItem item in Assets.Table<BeachItemList>().items)
                if (item.Image == null) item.Image = Assets.Sprite("Item" + item.ItemId);
            foreach (Pollutant pollutant in Assets.Table<PollutantList>().pollutants)
                if (pollutant.Image == null) pollutant.Image = Assets.Sprite("Pollutant" + pollutant.Id, 200, 140);
            foreach (Collection collection in Assets.Table<CollectionList>().collections)
                if (collection.Image == null) collection.Image = Assets.Sprite("Collection" + collection.Id);
        }

        /// <summary>An AudioSource child named after its sound, with a silent clip of the same name.</summary>
        static AudioSource Sound(string name, Transform parent, bool loop)
        {
            GameObject go = Obj(name, parent);
            AudioSource source = go.Add<AudioSource>();
            source.clip = Assets.Clip(name, loop ? 30f : 1f);
            source.loop = loop;
            source.playOnAwake = false;
            // Every sound object also gets an SFX component beside its AudioSource.
            go.Add<SFX>();
            return source;
        }

        /// <summary>A full-screen Spine curtain, hidden until a transition plays one of its animations.</summary>
        static GameObject Curtain(string name, Transform parent)
        {
            GameObject go = UI(name, parent, 0, 0, 1920, 1080);
            SkeletonGraphic graphic = go.Add<SkeletonGraphic>();
            graphic.skeletonDataAsset = GamePrefabs.CurtainSkeleton();
            // The curtain ignores raycasts, so while it plays it does not take clicks.
            graphic.raycastTarget = false;
            go.SetActive(false);
            return go;
        }

        /// <summary>The drawn cursor and the tooltip panel, driven by ControlSystem (GameCanvas turns it on).</summary>
        public static GameObject Controller(Transform canvas)
        {
            GameObject controller = UI("Controller", canvas, 0, 0, 1920, 1080);
            LanleLor.TooltipDemo.ControlSystem control = controller.Add<LanleLor.TooltipDemo.ControlSystem>();
            // The raycaster is read from the canvas passed in; GetComponent returns null if that
            // canvas has no GraphicRaycaster.
            control.Raycaster = canvas.GetComponent<GraphicRaycaster>();

            GameObject pointers = UI("Pointers", controller.transform, 0, 0, 1, 1);
            LanleLor.TooltipDemo.PointerViewController pointer = pointers.Add<LanleLor.TooltipDemo.PointerViewController>();
            GameObject normal = UI("Normal", pointers.transform, 0, 0, 48, 48);
            normal.Image("CursorNormal").raycastTarget = false;
            // Only the normal cursor starts active; the holding cursor is off until the pointer
            // view switches to it.
            GameObject holding = UI("Holding", pointers.transform, 0, 0, 48, 48).Inactive();
            holding.Image("CursorHolding").raycastTarget = false;
            pointer.Normal = normal;
            pointer.Holding = holding;

            GameObject tooltip = UI("Tooltip", pointers.transform, 0, 0, 1, 1);
            LanleLor.TooltipDemo.Tooltip follow = tooltip.Add<LanleLor.TooltipDemo.Tooltip>();
            follow.Pointer = pointer;
            // The tooltip follows the pointer offset 24 right and 24 down, in a 300x60 panel whose
            // MaxWidth is 400.
            follow.Offset = new Vector2(24, -24);
            GameObject panel = UI("TextPanel", tooltip.transform, 0, 0, 300, 60).Inactive();
            LanleLor.TooltipDemo.TextPanelViewController textPanel = panel.Add<LanleLor.TooltipDemo.TextPanelViewController>();
            GameObject background = UI("Background", panel.transform, 0, 0, 300, 60);
            Image image = background.Image("TooltipBackground");
            image.raycastTarget = false;
            textPanel.Image = image;
            textPanel.Text = Label("Text", panel.transform, "", 0, 0, 300, 60);
            textPanel.MaxWidth = 400;
            textPanel.AnchorToCursor = true;

            // ControlSystem gets the pointer and text panel last, after both are fully built.
            control.Pointer = pointer;
            control.TextPanel = textPanel;
            return controller;
        }
    }
}
