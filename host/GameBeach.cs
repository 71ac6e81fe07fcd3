// The main beach of the "Game" scene, "Beach(Scrollable)", as its scene file would hold it: the scrolling sand
// (ScrollableParent) with the dig spots, pollutants, the ItemSpawner and its spawn points; over it the tools
// (shovel, rake and the upgrade slots), the trash bin, treasure bag and rescue bag, the dig timer, the scroll
// arrows, the map and collection log buttons and the day/gold/ticket HUD. BeachManager's fields point at these.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using TMPro;
using static Host.Builder;

namespace Host
{
    public class GameBeach
    {
        public GameObject Root;
        public GameObject DisplayLastTutorialButton;
        public Transform ArrowSpawnPointMapButton;

        const int DigSpotCount = 16;

        public ItemSpawner Spawner;
        public GameObject Content;

        /// <summary>A beach or island named name, with its four pollutants from firstPollutant and its music.</summary>
        public static GameBeach Build(Transform canvas, Music music, Dictionary<string, AudioSource> sounds,
            string name = "Beach(Scrollable)", int firstPollutant = 2001, string musicName = "beach_2")
        {
            GameBeach result = new GameBeach();
            GameObject root = UI(name, canvas, 0, 0, 1920, 1080);
            result.Root = root;
            BeachManager beach = root.Add<BeachManager>();
            ScrollBeach scroll = root.Add<ScrollBeach>();

            // ---- the sand, wider than the screen, moved by ScrollBeach and by dragging it ----
            GameObject content = UI("ScrollableParent", root.transform, 0, 0, 2560, 1080);
            ScrollBeachByDrag drag = content.Add<ScrollBeachByDrag>();
            UI("Sand", content.transform, 0, 0, 2560, 1080).Image("Sand");

            // The sea along the top of the sand: Tide rises from here to world y 10 and back, so the creatures
            // left on the sand below stay out of its reach.
            GameObject tide = UI("Tide", content.transform, 0, 480, 2560, 240);
            tide.tag = "Tide";
            tide.Image("Tide").raycastTarget = false;
            tide.Add<BoxCollider2D>().isTrigger = true;
            tide.Add<Tide>();

            List<GameObject> pollutants = new List<GameObject>();
            float[] pollutantX = { -1000, -400, 400, 1000 };
            for (int i = 0; i < 4; i++)
            {
                GameObject p = UI("Pollutant" + (firstPollutant + i), content.transform, pollutantX[i], 300, 200, 140);
                PollutantInfo info = p.Add<PollutantInfo>();
                info.id = firstPollutant + i;
                // Its threshold as the scene holds it: BeachManager.Start checks it before PollutantInfo.Start reads the table.
                info.thresholdToClean = Assets.Table<PollutantList>().GetPollutantById(info.id).ThresholdToClean;
                info.pollutantImage = p.Image();
                p.Group(1f);
                p.Add<LanleLor.TooltipDemo.ReactToPointer>();
                pollutants.Add(p);
            }

            // The wave curtain along the bottom of the screen, over the sand; WaveCurtain puts it at the screen's edge.
            GameObject waveCurtain = UI("WaveCurtain", root.transform, 0, 0, 1920, 200);
            waveCurtain.Image("WaveCurtain").raycastTarget = false;
            waveCurtain.Add<WaveCurtain>();

            GameObject digSpots = UI("DigSpots", content.transform, 0, 0, 2560, 1080);
            List<GameObject> spots = new List<GameObject>();
            // Two rows above the tools, the bins and the bags at rest (y -490 to -240), so none lies under them.
            // Named as the scene names the finds' spawn points (BeachItemInfo.OnTriggerExit2D).
            for (int i = 0; i < DigSpotCount; i++)
            {
                float x = -1120 + 320 * (i % 8);
                float y = i < 8 ? -40 : -180;
                GameObject spot = UI("SpawnPoint" + (i + 1), digSpots.transform, x, y, 120, 120);
                spot.tag = "DigSpot";
                spot.Image().raycastTarget = false;
                spot.Group(0f);
                spot.Add<CircleCollider2D>().radius = 50f;
                spot.GetComponent<CircleCollider2D>().isTrigger = true;
                spot.Add<DigSpot>();
                spots.Add(spot);
            }

            GameObject trashPoints = UI("TrashSpawnPoints", content.transform, 0, 0, 2560, 1080);
            List<Transform> trashSpawnPoints = new List<Transform>();
            // The creatures' spots lie between the tool slots and the bins, so a creature is never under either.
            for (int i = 0; i < 8; i++)
                trashSpawnPoints.Add(UI("TrashSpawnPoint" + (i + 1), trashPoints.transform, -320 + 100 * i, -400, 10, 10).transform);

            GameObject binPoints = UI("TrashBinSpawnPoints", content.transform, 0, 0, 2560, 1080);
            GameObject bagPoints = UI("TreasureBagSpawnPoints", content.transform, 0, 0, 2560, 1080);
            List<Transform> trashBinSpawnPoints = new List<Transform>();
            List<Transform> treasureBagSpawnPoints = new List<Transform>();
            for (int i = 0; i < 10; i++)
            {
                trashBinSpawnPoints.Add(UI("TrashBinSpawnPoint" + (i + 1), binPoints.transform, -300 + 70 * (i % 5), 150 - 80 * (i / 5), 10, 10).transform);
                treasureBagSpawnPoints.Add(UI("TreasureBagSpawnPoint" + (i + 1), bagPoints.transform, 100 + 70 * (i % 5), 150 - 80 * (i / 5), 10, 10).transform);
            }

            GameObject spawnerObject = UI("ItemSpawner", content.transform, 0, 0, 10, 10);
            ItemSpawner spawner = spawnerObject.Add<ItemSpawner>();
            spawner.itemSpawnPoints = spots;
            spawner.trashAndSeaCreatureSpawnPoints = trashSpawnPoints;
            spawner.trashAndSeaCreatures = new List<GameObject>
            {
                GamePrefabs.SeaCreature("Starfish", false),
                GamePrefabs.SeaCreature("Jellyfish", false),
                GamePrefabs.SeaCreature("SeaTurtle", false),
                GamePrefabs.SeaCreature("Crab", true),
            };
            spawner.digSprites = new List<Sprite> { Assets.Sprite("DigSpot1"), Assets.Sprite("DigSpot2"), Assets.Sprite("DigSpot3") };
            spawner.trailerItems = new List<int> { 140, 105, 108, 110 };
            spawner.items = Assets.Table<BeachItemList>();
            spawner.itemPrefab = GamePrefabs.BeachItem();
            // The finds dug out are put just under this marker (DigSpot), over the sand and the spots.
            UI("Tool", content.transform, 0, 0, 10, 10).tag = "Tool";

            // ---- the tools, in their slots at the bottom left ----
            GameObject holders = UI("ToolHolderFront", root.transform, -900, -440, 10, 10);
            // The shovel's and the rake's holders, then the electronics store's, which it shows from the last child
            // back (BeachManager moves ToolHolderFront3 and ToolHolderFront2 by name).
            int[] holderNumbers = { 1, 4, 5, 2, 3 };
            float[] holderX = { 27.5f, 137.5f, 467.5f, 247.5f, 357.5f };
            for (int i = 0; i < 5; i++)
            {
                GameObject holder = UI("ToolHolderFront" + holderNumbers[i], holders.transform, holderX[i], -5.5f, 100, 100);
                holder.Image("ToolHolderFront").raycastTarget = false;
                if (i >= 2) holder.SetActive(false);
            }

            // The held shovel digs just under this marker's previous sibling (Shovel.rake): over the sand, under the tools.
            Transform shovelLayer = UI("ShovelLayer", root.transform, 0, 0, 10, 10).transform;
            GameObject shovelSlot = UI("ShovelSlot", root.transform, -870, -380, 10, 10);
            GameObject shovelObject = UI("Shovel", shovelSlot.transform, 0, 0, 80, 200);
            shovelObject.transform.localRotation = Quaternion.Euler(0, 0, 180);
            shovelObject.Image("Shovel");
            Rigidbody2D shovelBody = shovelObject.Add<Rigidbody2D>();
            shovelBody.bodyType = RigidbodyType2D.Kinematic;
            shovelObject.Add<BoxCollider2D>().isTrigger = true;
            shovelObject.Add<LanleLor.TooltipDemo.ReactToPointer>();
            SkeletonGraphic shovelGraphic = GamePrefabs.SkeletonChild("SkeletonGraphic (Shovel)", shovelObject.transform, GamePrefabs.ShovelSkeleton(), "idle", 80, 200);
            Shovel shovel = shovelObject.Add<Shovel>();
            shovel.shovelSkeletonGraphic = shovelGraphic;
            shovel.shovelAudios = new[] { sounds["ShovelDig1"], sounds["ShovelDig2"] };
            shovel.shovelStabAudios = new[] { sounds["ShovelStab1"] };

            GameObject rakeSlot = UI("RakeSlot", root.transform, -760, -380, 10, 10);
            GameObject rakeObject = UI("Rake", rakeSlot.transform, 0, 0, 100, 220);
            rakeObject.Image("Rake");
            Rigidbody2D rakeBody = rakeObject.Add<Rigidbody2D>();
            rakeBody.gravityScale = 0f;
            rakeObject.Add<BoxCollider2D>().isTrigger = true;
            rakeObject.Add<LanleLor.TooltipDemo.ReactToPointer>();
            Rake rake = rakeObject.Add<Rake>();
            // The teeth: one collider across the rake's head, found by name by the fruits that reveal spots.
            GameObject teeth = UI("Teeth", rakeObject.transform, 0, 90, 100, 40);
            CircleCollider2D teethCollider = teeth.Add<CircleCollider2D>();
            teethCollider.radius = 50f;
            teethCollider.isTrigger = true;
            teeth.Add<RevealDigSpot>().revealDigSpotAudios = new[] { sounds["RevealDigSpot1"], sounds["RevealDigSpot2"] };
            rake.rakeTeeth.Add(teeth);
            shovel.rake = shovelLayer;

            GameObject metalSlot = UI("MetalDetectorSlot", root.transform, -650, -380, 10, 10);
            GameObject metalDetector = MetalDetector(metalSlot.transform);
            metalSlot.SetActive(false);
            GameObject sonarSlot = UI("SonarScannerSlot", root.transform, -540, -380, 10, 10);
            SonarScanner(sonarSlot.transform, sounds);
            sonarSlot.SetActive(false);
            GameObject rarityMeterSlot = UI("RarityMeterSlot", root.transform, -430, -380, 10, 10);
            UI("RarityMeter", rarityMeterSlot.transform, 0, 0, 80, 160).Image("RarityMeter");
            rarityMeterSlot.SetActive(false);

            // ---- the bins and bags at the bottom right ----
            GameObject rescueBag = UI("RescueBag", root.transform, 500, -380, 140, 180);
            rescueBag.tag = "RescueBag";
            rescueBag.Image("RescueBag");
            rescueBag.Add<BoxCollider2D>().isTrigger = true;
            rescueBag.Add<LanleLor.TooltipDemo.ReactToPointer>();
            rescueBag.Add<RescueBagBeach>();
            rescueBag.SetActive(false);

            // The bins and the bag rest at 0.4 scale, as the finds leaving them scale them back (BeachItemInfo).
            GameObject trashBinObject = UI("TrashBin", root.transform, 680, -380, 400, 500);
            trashBinObject.transform.localScale = Vector3.one * 0.4f;
            trashBinObject.tag = "TrashBin";
            trashBinObject.Image("TrashBin");
            trashBinObject.Group(1f);
            trashBinObject.Add<BoxCollider2D>().isTrigger = true;
            trashBinObject.Add<LanleLor.TooltipDemo.ReactToPointer>();
            UI("Lid", trashBinObject.transform, 0, 0, 400, 500).Image("TrashBinLid").raycastTarget = false;
            TextMeshProUGUI trashBinCapacity = Label("TrashBinCapacityText", root.transform, "0/4", 680, -500, 120, 40);
            trashBinCapacity.gameObject.Group(1f);
            TrashBin trashBin = trashBinObject.Add<TrashBin>();
            trashBin.capacity = 4;
            trashBin.capacityText = trashBinCapacity;
            trashBin.trashBinSpawnPoints = trashBinSpawnPoints;
            trashBin.scrollableParent = content.transform;
            GameObject emptyTrashBin = Button("EmptyButtonTrashBin", root.transform, trashBin, "EmptyTrashBin", 680, -250, 140, 40).gameObject;

            GameObject treasureBagObject = UI("TreasureBag", root.transform, 860, -380, 350, 450);
            treasureBagObject.transform.localScale = Vector3.one * 0.4f;
            treasureBagObject.tag = "TreasureBag";
            treasureBagObject.Image("TreasureBag");
            treasureBagObject.Group(1f);
            treasureBagObject.Add<BoxCollider2D>().isTrigger = true;
            treasureBagObject.Add<LanleLor.TooltipDemo.ReactToPointer>();
            TextMeshProUGUI treasureBagCapacity = Label("TreasureBagCapacityText", root.transform, "0/4", 860, -500, 120, 40);
            treasureBagCapacity.gameObject.Group(1f);
            TreasureBag treasureBag = treasureBagObject.Add<TreasureBag>();
            treasureBag.capacity = 4;
            treasureBag.capacityText = treasureBagCapacity;
            treasureBag.treasureBagSpawnPoints = treasureBagSpawnPoints;
            treasureBag.scrollableParent = content.transform;
            GameObject emptyTreasureBag = Button("EmptyButtonTreasureBag", root.transform, treasureBag, "EmptyTreasureBag", 860, -250, 140, 40).gameObject;

            // ---- the dig timer, the tutorial's arrow spots, the scroll arrows ----
            GameObject digTimer = UI("DigTimer", root.transform, 0, 440, 400, 30);
            digTimer.Image("DigTimer").raycastTarget = false;
            digTimer.Group(0f);
            Image fill = UI("Fill", digTimer.transform, 0, 0, 400, 30).Image("DigTimerFill");
            fill.type = Image.Type.Filled;
            fill.fillAmount = 0f;
            fill.raycastTarget = false;

            UI("ArrowSpawnPointShovel", root.transform, -870, -200, 10, 10);
            UI("ArrowSpawnPointRake", root.transform, -760, -200, 10, 10);
            UI("ArrowSpawnPointTrashBin", root.transform, 680, -180, 10, 10);
            UI("ArrowSpawnPointTreasureBag", root.transform, 860, -180, 10, 10);

            GameObject left = UI("ScrollButtonLeft", root.transform, -900, 60, 80, 160);
            left.Image("ScrollButtonLeft");
            BeachScrollButton leftButton = left.Add<BeachScrollButton>();
            GameObject right = UI("ScrollButtonRight", root.transform, 900, 60, 80, 160);
            right.Image("ScrollButtonRight");
            BeachScrollButton rightButton = right.Add<BeachScrollButton>();
            // The edge zones stop above the tool slots and the bins, so taking a tool doesn't scroll the beach.
            UI("AutoScrollZoneLeft", root.transform, -910, 150, 100, 700).Add<AutoScrollZone>().beachScrollButton = leftButton;
            UI("AutoScrollZoneRight", root.transform, 910, 150, 100, 700).Add<AutoScrollZone>().beachScrollButton = rightButton;

            // ---- the map and collection log buttons, the last-tutorial button ----
            GameObject mapButton = GameMap.MapButton(root.transform);
            result.ArrowSpawnPointMapButton = UI("ArrowSpawnPointMapButtonBeach", root.transform, 860, 180, 10, 10).transform;

            GameObject collectionLog = UI("CollectionLogButton", root.transform, 860, 460, 100, 100);
            collectionLog.Image("CollectionLogButton");
            collectionLog.Add<LanleLor.TooltipDemo.ReactToPointer>();
            CollectionLogButton logButton = collectionLog.Add<CollectionLogButton>();
            collectionLog.Add<Button>().onClick.AddPersistentListener(logButton, "OpenCollectionLog");

            GameObject lastTutorial = LastTutorialButton(root.transform);
            result.DisplayLastTutorialButton = lastTutorial;
            result.Spawner = spawner;
            result.Content = content;

            // ---- the HUD: day, gold, tickets, signatures ----
            GameMap.Hud(root.transform);

            // ---- the scripts' fields ----
            scroll.scrollableParent = content;
            scroll.scrollBeachByDrag = drag;
            scroll.leftArrowButton = left;
            scroll.rightArrowButton = right;
            drag.scrollBeach = scroll;
            drag.Set("scrollableParent", (RectTransform)content.transform);
            drag.Set("rake", rake);
            spawner.mapButton = mapButton;

            beach.beachMusic = Assets.Clip(musicName, 120f);
            beach.metalDetector = metalDetector;
            beach.metalDetectorSlot = metalSlot;
            beach.sonarScannerSlot = sonarSlot;
            beach.rarityMeterSlot = rarityMeterSlot;
            beach.mapButton = mapButton;
            beach.trashBin = trashBinObject;
            beach.trashBinCapacityText = trashBinCapacity.gameObject;
            beach.treasureBag = treasureBagObject;
            beach.treasureBagCapacityText = treasureBagCapacity.gameObject;
            beach.rescueBag = rescueBag;
            beach.collectionLogButton = collectionLog;
            beach.shovel = shovelObject;
            beach.displayLastTutorialButton = lastTutorial;
            beach.pollutants = pollutants;
            beach.beachDistantWavesAmbLoop = sounds["BeachDistantWavesAmbLoop"];
            beach.wavesAmbLoop = sounds["WavesAmbLoop"];
            beach.musicManager = music;
            beach.itemSpawner = spawner;
            beach.emptyButtonTrashBin = emptyTrashBin;
            beach.emptyButtonTreasureBag = emptyTreasureBag;
            beach.toolHolderFrontParent = holders.transform;
            return result;
        }

        /// <summary>GameManagerTB.splashPrefab: the splash where a creature goes back into the sea.</summary>
        public static GameObject Splash()
        {
            return Prefab(() =>
            {
                GameObject go = UI("Splash", null, 0, 0, 200, 200);
                go.Image("Splash").raycastTarget = false;
                return go;
            });
        }

        /// <summary>The metal detector (bought at the electronics store): its tooltip target first, then the search
        /// coil with its three lights.</summary>
        static GameObject MetalDetector(Transform slot)
        {
            GameObject go = UI("MetalDetector", slot, 0, 0, 100, 220);
            go.Image("MetalDetector");
            Rigidbody2D body = go.Add<Rigidbody2D>();
            body.bodyType = RigidbodyType2D.Kinematic;
            GameObject tooltip = UI("TooltipRaycastTarget", go.transform, 0, 0, 100, 220);
            tooltip.Image("MetalDetectorTooltip").color = new Color(1f, 1f, 1f, 0f);
            tooltip.Add<LanleLor.TooltipDemo.ReactToPointer>();
            GameObject coil = UI("SearchCoil", go.transform, 0, 90, 90, 50);
            CircleCollider2D coilCollider = coil.Add<CircleCollider2D>();
            coilCollider.radius = 40f;
            coilCollider.isTrigger = true;
            MetalDetectorSearchCoil search = coil.Add<MetalDetectorSearchCoil>();
            search.greenLight = UI("GreenLight", go.transform, -25, -60, 20, 20).Image("LightGreen");
            search.yellowLight = UI("YellowLight", go.transform, 0, -60, 20, 20).Image("LightYellow");
            search.redLight = UI("RedLight", go.transform, 25, -60, 20, 20).Image("LightRed");
            GameObject bolt = UI("LightningBolt", go.transform, 0, -20, 30, 30);
            bolt.Image("LightningBolt").raycastTarget = false;
            bolt.Group(0f);
            search.lightningBolt = bolt;
            search.brightLightSprites = new[] { Assets.Sprite("LightGreenBright"), Assets.Sprite("LightYellowBright"), Assets.Sprite("LightRedBright") };
            search.defaultLightSprites = new[] { Assets.Sprite("LightGreen"), Assets.Sprite("LightYellow"), Assets.Sprite("LightRed") };
            MetalDetector detector = go.Add<MetalDetector>();
            detector.tooltipRaycastTarget = tooltip;
            return go;
        }

        /// <summary>The sonar scanner (bought at the electronics store): a click pings the sand around it.</summary>
        static GameObject SonarScanner(Transform slot, Dictionary<string, AudioSource> sounds)
        {
            GameObject go = UI("SonarScanner", slot, 0, 0, 100, 160);
            go.Image("SonarScanner");
            go.Add<LanleLor.TooltipDemo.ReactToPointer>();
            GamePrefabs.SkeletonChild("SkeletonGraphic (SonarScanner)", go.transform, GamePrefabs.SonarSkeleton(), "idle", 100, 160);
            SonarScanner sonar = go.Add<SonarScanner>();
            sonar.sonarScannerText = Label("SonarScannerText", go.transform, "", 0, 100, 120, 40);
            sonar.sonarScannerText.gameObject.Group(0f);
            sonar.sonarScannerAudio = sounds["SonarPing"];
            sonar.sonarWavePrefab = Prefab(() =>
            {
                GameObject wave = UI("SonarWave", null, 0, 0, 200, 200);
                wave.Image("SonarWave").raycastTarget = false;
                wave.Group(0f);
                return wave;
            });
            return go;
        }
    }
}
