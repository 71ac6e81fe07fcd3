// The workshop of the "Game" scene, the place root "Home" (GameManagerTB.homeParent), as its scene file would
// hold it: the chest and the treasure bag with the day's finds, the two shelves with their drying slots and
// ropes, the restoration slot and the nine restoration tools (each opening its minigame panel,
// GameWorkshopPanels), the polisher, the transfer box, the workshop bin, the map button and the gold/day HUD.
// HomeManager's and GameManagerTB's workshop fields point at these.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using TMPro;
using static Host.Builder;

namespace Host
{
    public class GameWorkshop
    {
        public GameObject Root;
        public List<GameObject> DryingSlots = new List<GameObject>();
        public GameObject DisplayLastTutorialButton;
        public Transform ArrowSpawnPointMapButton;

        const int SlotsPerShelf = 3;
        const int BagSpawnPoints = 8;

        public static GameWorkshop Build(Transform canvas, GameManagerTB game)
        {
            GameWorkshop result = new GameWorkshop();
            GameObject root = UI("Home", canvas, 0, 0, 1920, 1080).Inactive();
            result.Root = root;
            root.Image("Workshop").raycastTarget = false;
            HomeManager home = root.Add<HomeManager>();
            home.workshopMusic = Assets.Clip("workshop", 120f);
            GameObject itemPrefab = GamePrefabs.BeachItem();

            // ---- the shelves: a board with drying slots that rises on a click, and the rope that brings it down ----
            Shelf(root.transform, "Left", -560, result.DryingSlots, out home.shelfUpgrade1);
            Shelf(root.transform, "Right", 560, result.DryingSlots, out home.shelfUpgrade2);

            // ---- the restoration table: the slot, the nine tools, the polisher ----
            GameObject slot = UI("RestorationSlot", root.transform, 0, -150, 220, 220);
            slot.tag = "RestorationSlot";
            slot.Image("RestorationSlot").raycastTarget = false;
            slot.Add<BoxCollider2D>().isTrigger = true;
            home.restorationSlot = slot;

            GameObject tools = UI("RestorationTools", root.transform, 0, 100, 1440, 160);
            home.blowingMachine = Tool(tools.transform, 0, "BlowingMachine", false, GameWorkshopPanels.Blower(itemPrefab));
            home.rustSpray = Tool(tools.transform, 1, "RustSpray", false, GameWorkshopPanels.Rust(itemPrefab));
            home.sandingMachine = Tool(tools.transform, 2, "SandingMachine", false, GameWorkshopPanels.Sanding(itemPrefab));
            home.thread = Tool(tools.transform, 3, "Thread", true, GameWorkshopPanels.Sewing(itemPrefab));
            home.jewelleryStand = Tool(tools.transform, 4, "JewelleryStand", true, GameWorkshopPanels.Jewellery(itemPrefab));
            home.pumpKit = Tool(tools.transform, 5, "PumpKit", true, GameWorkshopPanels.Inflation());
            home.oysterKit = Tool(tools.transform, 6, "OysterKit", true, GameWorkshopPanels.Oyster());
            home.batteryKit = Tool(tools.transform, 7, "BatteryKit", true, null);
            home.glassRepairingKit = Tool(tools.transform, 8, "GlassRepairingKit", true, null);
            home.restorationTools = new List<GameObject> { home.blowingMachine, home.rustSpray, home.sandingMachine, home.thread,
                home.jewelleryStand, home.pumpKit, home.oysterKit, home.batteryKit, home.glassRepairingKit };
            home.blowerTableUpgrade = Assets.Sprite("BlowingMachineUpgrade");
            home.rustSprayTableUpgrade = Assets.Sprite("RustSprayUpgrade");
            home.sandingMachineTableUpgrade = Assets.Sprite("SandingMachineUpgrade");
            game.sewingMinigamePanelPrefab = home.thread.GetComponent<OpenMinigamePanel>().minigamePanelPrefab;
            Polisher(root.transform, 240, -150);

            // ---- the transfer box to the stall, the workshop bin to the junk store ----
            GameObject box = UI("TransferBox", root.transform, 700, -300, 220, 200);
            box.tag = "TransferBox";
            box.Image("TransferBox");
            box.Add<BoxCollider2D>().isTrigger = true;
            box.Add<LanleLor.TooltipDemo.ReactToPointer>();
            TransferBox transferBox = box.Add<TransferBox>();
            transferBox.capacityText = Label("TransferBoxCapacityText", box.transform, "", 0, -130, 120, 40);
            home.transferBox = box;
            UI("ArrowSpawnPointTransferBox", root.transform, 700, -150, 10, 10);
            UI("TransferBoxWarningSpot", root.transform, 700, -200, 10, 10);

            GameObject bin = UI("TrashBinWorkshop", root.transform, -700, -350, 180, 200);
            bin.tag = "TrashBinWorkshop";
            bin.Image("TrashBinWorkshop");
            bin.Add<BoxCollider2D>().isTrigger = true;
            bin.Add<LanleLor.TooltipDemo.ReactToPointer>();
            bin.Add<WorkshopTrashBin>();
            UI("Lid", bin.transform, 0, 100, 180, 40).Image("TrashBinWorkshopLid").raycastTarget = false;
            home.trashBin = bin;
            home.trashBinWorkshop = bin;

            // ---- the chest and the treasure bag it raises, holding the day's finds ----
            GameObject chestObject = UI("Chest", root.transform, -150, -380, 260, 200);
            chestObject.Image("Chest");
            GamePrefabs.SkeletonChild("SkeletonGraphic (Chest)", chestObject.transform, ChestSkeleton(), "close-loop", 260, 200);
            chestObject.Add<HoverAnimation>();
            chestObject.Add<Chest>();
            GameObject bag = UI("TreasureBag", root.transform, -150, -800, 420, 260);
            bag.Image("TreasureBagOpen").raycastTarget = false;
            home.spawnPoints = new List<Transform>();
            for (int i = 0; i < BagSpawnPoints; i++)
                home.spawnPoints.Add(UI("SpawnPoint" + (i + 1), bag.transform, -150 + 100 * (i % 4), 50 - 100 * (i / 4), 10, 10).transform);
            home.treasureBag = bag;

            // ---- the buttons and the HUD, last so a carried find passes under them ----
            GameObject log = UI("CollectionLogButton", root.transform, 860, 300, 100, 100);
            log.Image("CollectionLogButton");
            log.Add<LanleLor.TooltipDemo.ReactToPointer>();
            log.Add<Button>().onClick.AddPersistentListener(log.Add<CollectionLogButton>(), "OpenCollectionLog");
            home.collectionLogButton = log;

            result.DisplayLastTutorialButton = home.displayLastTutorialButton = LastTutorialButton(root.transform);

            home.mapButton = GameMap.MapButton(root.transform, 860, 440);
            GameMap.Hud(root.transform);
            // Behind the shelves: the HUD fades in when the left shelf is up (Shelf, ShelfRope).
            root.transform.Find("DayInfo").gameObject.Group(0f);
            root.transform.Find("GoldInfo").gameObject.Group(0f);
            result.ArrowSpawnPointMapButton = UI("ArrowSpawnPointMapButtonHome", root.transform, 860, 320, 10, 10).transform;

            return result;
        }

        /// <summary>A shelf: "Shelf&lt;side&gt;" holds the board (child 0, Shelf: a click lifts it) with its drying
        /// slots and an unused upgrade board, and the rope, resting above the screen until the board is up.</summary>
        static void Shelf(Transform root, string side, float x, List<GameObject> slots, out GameObject upgrade)
        {
            GameObject holder = UI("Shelf" + side, root, x, 0, 640, 1080);
            GameObject board = UI("ShelfBoard" + side, holder.transform, 0, 305, 600, 160);
            board.Image("ShelfBoard");
            for (int i = 0; i < SlotsPerShelf; i++)
            {
                GameObject slot = UI("DryingSlot" + (slots.Count + 1), board.transform, -200 + 200 * i, 20, 140, 140);
                slot.tag = "DryingSlot";
                slot.Add<BoxCollider2D>().isTrigger = true;
                slots.Add(slot);
            }
            upgrade = UI("ShelfUpgrade", board.transform, 0, -100, 600, 60).Inactive();
            upgrade.Image("ShelfUpgrade" + side).raycastTarget = false;
            GameObject rope = UI("ShelfRope", holder.transform, 0, 1000, 60, 300);
            rope.Image("ShelfRope");
            rope.Add<ShelfRope>().shelf = board;
            Shelf shelf = board.Add<Shelf>();
            shelf.shelf = board;
            shelf.rope = rope;
        }

        /// <summary>A restoration tool on the table (tag RestorationTool): child 0 lights up while it is on offer;
        /// a bought one has a GrayOverlay with the unlock tooltip until its upgrade is owned.</summary>
        static GameObject Tool(Transform tools, int index, string name, bool bought, GameObject panel)
        {
            GameObject tool = UI(name, tools, -640 + 160 * index, 0, 140, 140);
            tool.tag = "RestorationTool";
            tool.Image(name);
            tool.Add<BoxCollider2D>().isTrigger = true;
            GameObject offered = UI("Available", tool.transform, 0, 0, 150, 150).Inactive();
            offered.Image("RestorationToolHighlight").raycastTarget = false;
            offered.Group(0f);
            if (bought)
            {
                GameObject gray = UI("GrayOverlay", tool.transform, 0, 0, 140, 140);
                gray.Image("GrayOverlay");
                gray.Add<LanleLor.TooltipDemo.ReactToPointer>();
                gray.Add<RestorationToolUnlockText>();
            }
            tool.Add<HoverAnimation>();
            tool.Add<OpenMinigamePanel>().minigamePanelPrefab = panel;
            return tool;
        }

        /// <summary>The polisher beside the restoration slot: held on a sand-cleaned polishable find for its
        /// duration, it polishes it and shows its checkmark.</summary>
        static void Polisher(Transform root, float x, float y)
        {
            GameObject go = UI("Polisher", root, x, y, 100, 100);
            go.Image("Polisher");
            go.Add<BoxCollider2D>().isTrigger = true;
            GameObject timer = UI("PolishingTimer", go.transform, 0, 70, 80, 16);
            timer.Image("PolishingTimer").raycastTarget = false;
            timer.Group(0f);
            Image fill = UI("Fill", timer.transform, 0, 0, 80, 16).Image("PolishingTimerFill");
            fill.type = Image.Type.Filled;
            fill.fillAmount = 0f;
            fill.raycastTarget = false;
            GameObject checkmark = UI("Checkmark", root, x + 70, y + 70, 40, 40).Inactive();
            checkmark.Image("Checkmark").raycastTarget = false;
            Polisher polisher = go.Add<Polisher>();
            polisher.checkmark = checkmark;
            polisher.polishingDuration = 2f;
        }

        /// <summary>The chest: closed or open, and the two ways between.</summary>
        static SkeletonDataAsset ChestSkeleton()
        {
            return SkeletonDataAsset.Create("ChestSkeletonData")
                .AddAnimation("close-loop", 1f).AddAnimation("close-to-open", 0.5f)
                .AddAnimation("open-loop", 1f).AddAnimation("open-to-close", 0.5f);
        }

        /// <summary>GameManagerTB's workshop fields.</summary>
        public void SetFields(GameManagerTB game)
        {
            game.arrowSpawnPointMapButtonHome = ArrowSpawnPointMapButton;
            game.displayLastTutorialButtons.Add(DisplayLastTutorialButton);
            game.fullyRestoredSparklePrefab = Prefab(() =>
            {
                GameObject go = UI("FullyRestoredSparkle", null, 0, 0, 200, 200);
                go.Image("FullyRestoredSparkle").raycastTarget = false;
                return go;
            });
            game.dryItemMessagePrefab = GamePrefabs.WarningMessage("DryItemMessage", "The item must dry first!");
            game.notFullyRestoredMessagePrefab = GamePrefabs.WarningMessage("NotFullyRestoredMessage", "Restore the item first!");
            game.cantTransferItemMessagePrefab = GamePrefabs.WarningMessage("CantTransferItemMessage", "The transfer box is full!");
        }
    }
}
