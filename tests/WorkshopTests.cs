// The workshop and its restoration minigames (W1-W13), reached from a continued game through the map's
// "Workshop".
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test builds its own TestGame from a written save, drives it with text commands (click,
    /// drag, wait) on hierarchy paths, checks state on GameManagerTB and HomeManager, and ends with
    /// game.AssertNoExceptions.
    /// </summary>
    public class WorkshopTests
    {
        /// <summary>
        /// Slot is the find sitting on the restoration slot; "(Clone)" is the suffix Unity gives an
        /// instantiated prefab.
        /// </summary>
        const string Home = "GameCanvas/Home";
        const string Slot = Home + "/RestorationSlot/BeachItem(Clone)";

        /// <summary>Continues a saved game, puts the bag's finds in as the beach's treasure bag does, buys the offers of
        /// the ids in buy at the electronics store, and goes to the workshop.</summary>
        static TestGame Workshop(string upgrades, string save = "", int[] bagFinds = null, bool steam = false, int[] buy = null)
        {
            // The save must be written into DataDir before Start so Continue loads it. upgrades is
            // joined into the array as given, and save is spliced into the object, so it must
            // start with a comma: upgrades "1214,1219" and save "" give
            // {"currentDay":5,"ownedElectronicsUpgrades":[1214,1219]}.
            TestGame game = new TestGame();
            // Steam is turned on before Start, so whatever the game does with Steam at startup
            // already sees it enabled.
            if (steam) Steamworks.SteamStandIn.Enable();
            File.WriteAllText(Path.Combine(game.DataDir, "Game.json"), "{\"currentDay\":5,\"ownedElectronicsUpgrades\":[" + upgrades + "]" + save + "}");
            // The 1.5 s wait lets Continue's transition finish before the game manager's lists are
            // touched.
            game.Start().Do("click Menu/MainPanel/ContinueButton").Do("wait 1.5");
            // The finds go in after loading and before travelling, so the workshop finds them on
            // entry; a null bagFinds adds nothing.
            GameManagerTB.Instance.itemsCollectedFromBeach.AddRange(bagFinds ?? new int[0]);
            // Buy travels to the store itself, so the following Travel starts from the store
            // rather than from the continued scene.
            if (buy != null) Buy(game, buy);
            Travel(game, "Workshop");
            return game;
        }

        /// <summary>A save's gold, and the find on the first drying slot.</summary>
        static string GoldAndShelf(int find) { return ",\"goldAmount\":1000,\"itemsOnDryingSlots\":[" + find + ",-1,-1,-1,-1,-1]"; }

        /// <summary>The map button of the current place, then the map's button of the place to go to.</summary>
        static void Travel(TestGame game, string to)
        {
            // The path is built from the current scene's name, so Travel works from any place
            // whose canvas child has that name. Each 3 s wait covers the map opening and then the
            // scene change.
            string place = "GameCanvas/" + GameManagerTB.Instance.currentScene.name;
            game.Do("click \"" + place + "/MapButton\"").Do("wait 3");
            game.Do("click \"" + place + "/Map(Clone)/ScrollableParent/" + to + "\"").Do("wait 3");
        }

        /// <summary>To the electronics store, and the buy button of the offer of each id.</summary>
        static void Buy(TestGame game, params int[] ids)
        {
            Travel(game, "Electronics Store");
            foreach (int id in ids)
            {
                // IndexOf gives the zero-based position of the id among the store's offers, and
                // adding one gives the number written after '#'. An id not on offer gives -1 + 1 =
                // 0.
                int offer = game.Find("GameCanvas/ElectronicsStore/Content").GetComponentsInChildren<ElectronicsShopUpgradeInfo>().Select(o => o.upgrade.Id).ToList().IndexOf(id) + 1;
                game.Do("click GameCanvas/ElectronicsStore/Content/ElectronicsStoreUpgrade(Clone)#" + offer + "/Info/BuyButton").Do("wait 0.5");
            }
        }

        /// <summary>Drags the find on the first drying slot onto the restoration slot and blows its sand off.</summary>
        static BeachItemInfo Bring(TestGame game)
        {
            game.Do("drag " + Home + "/ShelfLeft/ShelfBoardLeft/DryingSlot1/BeachItem(Clone) " + Home + "/RestorationSlot").Do("wait 1");
            BeachItemInfo find = game.Find(Slot).GetComponent<BeachItemInfo>();
            Open(game, "BlowingMachine");
            string panel = Panel("BlowerMinigamePanel");
            // At most four blower passes, stopping as soon as the sand is off, so a slow clean
            // gets more passes but the loop always ends.
            for (int i = 0; i < 4 && !find.isSandCleaned; i++)
                game.Do("drag " + panel + "/Blower " + panel + "/ItemSpawnPoint/BeachItem(Clone)").Do("wait 1.5");
            // The extra second lets the panel finish closing after the last pass.
            game.Do("wait 1");
            return find;
        }

        /// <summary>Puts a find straight on the restoration slot, its sand already blown off unless said.</summary>
        static BeachItemInfo OnSlot(TestGame game, int id, bool sandCleaned = true)
        {
            // Skips the drag from a shelf: the spawner's prefab is instantiated under
            // RestorationSlot and filled from the item with this id.
            GameObject go = Object.Instantiate(ItemSpawner.instance.itemPrefab, GameObject.Find("RestorationSlot").transform);
            BeachItemInfo info = go.GetComponent<BeachItemInfo>();
            info.item = GameManagerTB.Instance.beachItems.GetItemById(id);
            info.FillItemInfo();
            info.isSandCleaned = sandCleaned;
            // The visible SandLayer is kept in step with the flag, so the blower panel's copy
            // starts from the same state.
            go.transform.Find("SandLayer").gameObject.SetActive(!sandCleaned);
            // The tools on offer depend on the find on the slot, so they are filtered again once
            // it is there.
            HomeManager.Instance.FilterAvailableRestorationTools();
            game.Do("wait 0.5");
            return info;
        }

        static string Panel(string name) { return Home + "/" + name + "(Clone)"; }

        static void Open(TestGame game, string tool) { game.Do("click " + Home + "/RestorationTools/" + tool).Do("wait 1"); }

        /// <summary>
        /// Tests flip flags on a find directly and then call this to see which tool names the
        /// filter now keeps.
        /// </summary>
        static string[] Refilter()
        {
            HomeManager.Instance.FilterAvailableRestorationTools();
            return HomeManager.Instance.availableRestorationTools.Select(t => t.name).ToArray();
        }

        /// <summary>
        /// GameObject.Find only returns active objects, so a tool counts as offered only while its
        /// "Available" child is active.
        /// </summary>
        static bool Offered(string tool) { return GameObject.Find(Home + "/RestorationTools/" + tool + "/Available") != null; }

        [Fact]
        public void EnteringUnlocksBoughtToolsLaysOutTheBagAndDriesTheShelf()
        {
            using (TestGame game = Workshop("1214,1219", ",\"itemsOnDryingSlots\":[110,-1,-1,-1,-1,-1]", new[] { 140, 91 }))
            {
                // Null means Thread's overlay is missing or inactive, while PumpKit's is found and
                // active, so with these owned upgrades only PumpKit stays greyed.
                Assert.Null(GameObject.Find(Home + "/RestorationTools/Thread/GrayOverlay"));
                Assert.True(game.Find(Home + "/RestorationTools/PumpKit/GrayOverlay").activeSelf);
                Assert.Equal("RustSprayUpgrade", game.Find(Home + "/RestorationTools/RustSpray").GetComponent<Image>().sprite.name);
                // The loaded shelf find shows one day left and is not yet dried, so entering on
                // this day leaves it still drying.
                Assert.Contains("Days Left: 1", game.Show(Home + "/ShelfLeft"));
                Assert.False(game.Find(Home + "/ShelfLeft/ShelfBoardLeft/DryingSlot1/BeachItem(Clone)").GetComponent<BeachItemInfo>().isDried);

                game.Do("click " + Home + "/Chest").Do("wait 1");
                // The last argument is xUnit's precision, so the bag's height is compared rounded
                // to one decimal place.
                Assert.Equal(-330f, game.Find(Home + "/TreasureBag").transform.localPosition.y, 1);
                // Sorted, because the order of the bag's slots is not what is being checked.
                Assert.Equal(new[] { 91, 140 }, game.Find(Home + "/TreasureBag").GetComponentsInChildren<BeachItemInfo>().Select(i => i.id).OrderBy(i => i));

                // The same day again: nothing dries further and the bag is not refilled.
                Travel(game, "Workshop");
                // Entering again on the same day leaves the count at 1 and the bag at its two
                // finds.
                Assert.Equal(1, game.Find(Home + "/ShelfLeft/ShelfBoardLeft/DryingSlot1/BeachItem(Clone)").GetComponent<BeachItemInfo>().daysLeftToDry);
                Assert.Equal(2, game.Find(Home + "/TreasureBag").GetComponentsInChildren<BeachItemInfo>().Length);
                game.AssertNoExceptions();
            }
        }

        [Fact]
        public void TheFirstVisitInTheTutorialShows4010AndHidesTheMapButtonAndTheBin()
        {
            using (TestGame game = new TestGame().Start())
            {
                // The toggle is set after Start and before New Game, so the new game begins with
                // the tutorial on.
                Save.instance.PlayerPrefs.SetInt("TutorialToggle", 1);
                game.Do("click Menu/MainPanel/NewGameButton").Do("wait 2");
                // The beach's map button waits for the tutorial's first finds: travel as the map's Workshop does.
                GameManagerTB.Instance.SceneTransition(GameManagerTB.Instance.currentScene, GameManagerTB.Instance.homeParent);
                game.Do("wait 3");

                Assert.Equal(4010, GameObject.Find("GameCanvas").GetComponent<TutorialManagerTB>().currentTutorialId);
                // Alpha 0 hides the map button; the bin is absent or inactive, since Find returns
                // null.
                Assert.Equal(0f, game.Find(Home + "/MapButton").GetComponent<CanvasGroup>().alpha);
                Assert.Null(GameObject.Find("TrashBinWorkshop"));
                game.AssertNoExceptions();
            }
        }

        [Fact]
        public void ToolsOnOfferFollowTheFindOnTheSlot()
        {
            using (TestGame game = Workshop("1214,1215"))
            {
                // Before anything is on the slot, none of these four tools has an active
                // "Available" marker.
                Assert.DoesNotContain(new[] { "BlowingMachine", "RustSpray", "SandingMachine", "Thread" }, Offered);
                // Sandy: only the blower, whatever else the find needs.
                BeachItemInfo coin = OnSlot(game, 105, false);
                Assert.Equal(new[] { "BlowingMachine" }, Refilter());
                Assert.True(Offered("BlowingMachine"));
                // Sand off, rusty metal: the spray; rust off: the sanding machine.
                coin.isSandCleaned = true;
                // The order of the flags matters: with sand off and rust still on, only the spray
                // is kept; with rust off, only the sanding machine.
                Assert.Equal(new[] { "RustSpray" }, Refilter());
                coin.isRustCleaned = true;
                Assert.Equal(new[] { "SandingMachine" }, Refilter());
                // DestroyImmediate removes the find at once, so the next OnSlot's find is the only
                // one under the slot; Destroy would wait for the end of the frame.
                Object.DestroyImmediate(coin.gameObject);
                // A bought tool only once its upgrade is owned; jewellery waits for the polish.
                BeachItemInfo band = OnSlot(game, 161);
                // With upgrades 1214 and 1215 owned, find 161 unpolished is offered only the
                // sanding machine.
                Assert.Equal(new[] { "SandingMachine" }, Refilter());
                band.isPolished = true;
                Assert.Equal(new[] { "JewelleryStand" }, Refilter());
                Object.DestroyImmediate(band.gameObject);
                // With these owned upgrades, find 163 is offered no tool at all.
                OnSlot(game, 163);
                Assert.Empty(HomeManager.Instance.availableRestorationTools);
                game.AssertNoExceptions();
            }
        }

        [Fact]
        public void AnOfferedToolOpensItsPanelAndCloseButtonClosesIt()
        {
            using (TestGame game = Workshop(""))
            {
                OnSlot(game, 101, false);
                // Clicking the grey overlay of a locked tool starts no minigame.
                game.Do("click " + Home + "/RestorationTools/PumpKit/GrayOverlay").Do("wait 1");
                Assert.Null(GameManagerTB.Instance.currentMinigame);

                Open(game, "BlowingMachine");
                // Alpha 1 means the panel has fully faded in.
                Assert.Equal(1f, game.Find(Panel("BlowerMinigamePanel")).GetComponent<CanvasGroup>().alpha);
                Assert.True(GameManagerTB.Instance.isMinigameInProgress);
                game.Do("click " + Panel("BlowerMinigamePanel") + "/CloseButton").Do("wait 1");
                Assert.Null(GameObject.Find("BlowerMinigamePanel(Clone)"));
                Assert.False(GameManagerTB.Instance.isMinigameInProgress);
                // Closing the panel enables the tool's collider again, so it can be clicked a
                // second time.
                Assert.True(game.Find(Home + "/RestorationTools/BlowingMachine").GetComponent<BoxCollider2D>().enabled);
                game.AssertNoExceptions();
            }
        }

        [Fact]
        public void TheBlowerClearsTheSandAndAPlainFindIsRestored()
        {
            // The save starts at 49 sand-cleaned finds, so this one clean takes the count to 50;
            // Steam is enabled so the achievement can be read back.
            using (TestGame game = Workshop("", ",\"totalNumOfSandCleanedItems\":49" + GoldAndShelf(101), null, true))
            {
                // Find 101 needs nothing beyond the blower, so clearing its sand alone restores it
                // fully.
                BeachItemInfo bottle = Bring(game);

                Assert.True(bottle.isSandCleaned);
                Assert.True(bottle.isFullyRestored);
                Assert.Null(GameObject.Find("BlowerMinigamePanel(Clone)"));
                Assert.Null(GameObject.Find(Slot + "/SandLayer"));
                Assert.NotNull(game.Find(Slot + "/FullyRestoredSparkle(Clone)"));
                Assert.Contains("Restored", game.Show(Slot));
                Assert.Equal(50, GameManagerTB.Instance.totalNumOfSandCleanedItems);
                // SteamUserStats.GetAchievement returns whether the read succeeded and gives the
                // achievement's unlocked state in its out parameter; both must be true.
                Assert.True(Steamworks.SteamUserStats.GetAchievement("ach22", out bool ach22) && ach22);
                Assert.Equal(1, GameManagerTB.Instance.totalNumOfItemsFullyRestored);
                game.AssertNoExceptions();
            }
        }

        [Fact]
        public void TheSpongeScrubsTheRustOffOnlyAfterTheSpray()
        {
            using (TestGame game = Workshop(""))
            {
                BeachItemInfo can = OnSlot(game, 91);
                Open(game, "RustSpray");
                string panel = Panel("RustCleaningMinigamePanel");
                // The sponge works on a copy in the panel's spawn point, while the end of the test
                // checks the find on the slot.
                string copy = panel + "/ItemSpawnPoint/BeachItem(Clone)";
                game.Do("drag " + panel + "/Sponge " + copy).Do("wait 1");
                // Sponging before the spray erases nothing: the rust layer is still 100 percent
                // painted.
                Assert.Equal(100f, game.Find(copy + "/RustLayer").GetComponent<PaintingManager>().GetPaintedPercentage());

                game.Do("drag " + panel + "/RustSpray " + panel + "/RustSprayTarget 3").Do("wait 1");
                // After the spray, isRustSprayed is checked on the panel's copy, not on the slot's
                // find.
                Assert.True(game.Find(copy).GetComponent<BeachItemInfo>().isRustSprayed);
                // At most four sponge passes, stopping once the slot's find reports its rust
                // cleaned.
                for (int i = 0; i < 4 && !can.isRustCleaned; i++)
                    game.Do("drag " + panel + "/Sponge " + copy).Do("wait 1.5");
                game.Do("wait 1");

                Assert.True(can.isRustCleaned);
                Assert.True(can.isFullyRestored);
                Assert.Null(GameObject.Find(Slot + "/RustLayer"));
                Assert.Null(GameObject.Find("RustCleaningMinigamePanel(Clone)"));
                game.AssertNoExceptions();
            }
        }

        [Fact]
        public void ThePolisherPolishesASandCleanedPolishableFindAndTheBrushErases()
        {
            using (TestGame game = Workshop(""))
            {
                BeachItemInfo shell = OnSlot(game, 140, false);
                game.Do("drag " + Home + "/Polisher " + Slot + " 2.5").Do("wait 1");
                // The polisher does nothing while the find's sand is still on.
                Assert.False(shell.isPolished);

                shell.isSandCleaned = true;
                game.Do("drag " + Home + "/Polisher " + Slot + " 2.5").Do("wait 1");
                Assert.True(shell.isPolished);
                // After one polish the find is no longer polishable.
                Assert.False(shell.isPolishable);

                // The brush in the blower's panel erases the copy's sand where it passes.
                shell.isSandCleaned = false;
                HomeManager.Instance.FilterAvailableRestorationTools();
                game.Do("wait 0.5").Do("click " + Home + "/RestorationTools/BlowingMachine").Do("wait 1");
                string panel = Panel("BlowerMinigamePanel");
                game.Do("drag " + panel + "/Brush " + panel + "/ItemSpawnPoint/BeachItem(Clone)").Do("wait 0.5");
                // The copy's sand layer started full; a reading between 0 and 99 shows the brush
                // erased some but not all of it.
                Assert.InRange(game.Find(panel + "/ItemSpawnPoint/BeachItem(Clone)/SandLayer").GetComponent<PaintingManager>().GetPaintedPercentage(), 0f, 99f);
                game.AssertNoExceptions();
            }
        }

        [Fact]
        public void ADabPaintedWhileTheCoverageIsReadIsReadLater()
        {
            using (TestGame game = Workshop(""))
            {
                OnSlot(game, 101, false);
                Open(game, "BlowingMachine");
                PaintingManager sand = game.Find(Panel("BlowerMinigamePanel") + "/ItemSpawnPoint/BeachItem(Clone)/SandLayer").GetComponent<PaintingManager>();
                // A small brush keeps each dab to a patch, and the two dabs, at (-30,-30) and
                // (+30,+30) from the centre, are 60 px apart on each axis.
                sand.brushMaterial.SetFloat("_BrushSize", 0.2f);
                Vector2 centre = Host.Pointer.PointOf(sand.gameObject);
                // The first dab's read is asked for on the next frame; the second dab comes while it is under way.
                sand.PaintEraser(centre - new Vector2(30, 30));
                // Exactly one frame passes, so the second dab lands while the first dab's read is
                // under way.
                game.Host.Frames(1);
                sand.PaintEraser(centre + new Vector2(30, 30));
                game.Do("wait 1");
                float read = sand.GetPaintedPercentage();
                // The same dab again changes nothing but asks for a new read.
                sand.PaintEraser(centre + new Vector2(30, 30));
                game.Do("wait 1");
                // A repeated dab erases nothing new, so an equal reading shows the earlier read
                // already took in the second dab.
                Assert.Equal(sand.GetPaintedPercentage(), read);
                game.AssertNoExceptions();
            }
        }

        [Fact]
        public void TheBinTakesNoHoverWhileTheMapIsOpen()
        {
            using (TestGame game = Workshop(""))
            {
                // ReactToPointer is the component the test reads as the bin's hover; it must be
                // enabled before the map opens.
                LanleLor.TooltipDemo.ReactToPointer hover = game.Find(Home + "/TrashBinWorkshop").GetComponent<LanleLor.TooltipDemo.ReactToPointer>();
                Assert.True(hover.enabled);
                game.Do("click " + Home + "/MapButton").Do("wait 3");
                Assert.False(hover.enabled);
                game.AssertNoExceptions();
            }
        }

        [Fact]
        public void TheSandingMachinePolishesAndPaysMoreInTheGreenZone()
        {
            using (TestGame game = Workshop(""))
            {
                // Two rounds on the same game: the first stops outside the green zone, the second
                // inside it.
                foreach (bool inZone in new[] { false, true })
                {
                    BeachItemInfo shell = OnSlot(game, 140);
                    Open(game, "SandingMachine");
                    string panel = Panel("SandingMinigamePanel");
                    game.Do("click " + panel + "/StartButton").Do("wait 0.2");
                    // Pressing Start before the find has been put in the machine does not start
                    // it.
                    Assert.False(SandingMinigameManager.Instance.isMachineRunning);

                    // Only after clicking LidClosed, dragging the panel's copy onto the machine
                    // target and clicking LidOpen does Start run the machine.
                    game.Do("click " + panel + "/Lid/LidClosed").Do("drag " + panel + "/ItemSpawnPoint/BeachItem(Clone) " + panel + "/Machine/SandingMachineTarget").Do("wait 0.5");
                    game.Do("click " + panel + "/Lid/LidOpen").Do("click " + panel + "/StartButton");
                    Assert.True(SandingMinigameManager.Instance.isMachineRunning);
                    // The green zone sits low on the bar in the second round, where the fill is at once.
                    if (inZone) game.Find(panel + "/SandingProgressBar/GreenZone").transform.localPosition = new Vector3(0, -170, 0);
                    game.Do("wait 0.5").Do("click " + panel + "/StopButton").Do("wait 1.5");

                    Assert.True(shell.isPolished);
                    Assert.True(shell.isFullyRestored);
                    // Base price 12; in the zone it is (int)(12 * 1.1f), and 12 * 1.1f is about
                    // 13.2, which truncates to 13.
                    Assert.Equal(inZone ? (int)(12 * 1.1f) : 12, shell.price);
                    Assert.Null(GameObject.Find("SandingMinigamePanel(Clone)"));
                    Object.DestroyImmediate(shell.gameObject);
                }
                // Both rounds count, whether or not they stopped in the zone.
                Assert.Equal(2, GameManagerTB.Instance.totalNumOfItemsPolished);
                game.AssertNoExceptions();
            }
        }

        [Fact]
        public void AFindDriesOnAShelfAndOnlyADryOneGoesOnTheSlot()
        {
            using (TestGame game = Workshop("", "", new[] { 110, 140 }))
            {
                game.Do("click " + Home + "/Chest").Do("wait 1");
                // Each path goes through the bag slot that holds the find with that id, since the
                // test does not fix where in the bag a find lands.
                string bottle = Home + "/TreasureBag/" + game.Find(Home + "/TreasureBag").GetComponentsInChildren<BeachItemInfo>().First(i => i.id == 110).transform.parent.name + "/BeachItem(Clone)";
                string shell = Home + "/TreasureBag/" + game.Find(Home + "/TreasureBag").GetComponentsInChildren<BeachItemInfo>().First(i => i.id == 140).transform.parent.name + "/BeachItem(Clone)";
                game.Do("drag " + bottle + " " + Home + "/ShelfRight/ShelfBoardRight/DryingSlot5").Do("wait 1");
                string drying = Home + "/ShelfRight/ShelfBoardRight/DryingSlot5/BeachItem(Clone)";
                // A find just laid on a shelf starts with two days left to dry.
                Assert.Contains("Days Left: 2", game.Show(drying));

                game.Do("drag " + drying + " " + Home + "/RestorationSlot").Do("wait 0.3");
                // A find still drying is refused by the slot, which shows the dry-item message.
                Assert.NotNull(GameObject.Find("RestorationSlot/DryItemMessage(Clone)"));
                // The warning is a child of the slot until it has faded, and holds the slot till then.
                game.Do("wait 2.5");
                // After the message has faded, the refused find is still on its shelf slot.
                Assert.NotNull(game.Find(drying));

                game.Do("drag " + shell + " " + Home + "/RestorationSlot").Do("wait 1");
                // The shell, never put on a shelf, goes onto the slot, and its sand brings the
                // blower on offer.
                Assert.Equal(140, game.Find(Slot).GetComponent<BeachItemInfo>().id);
                Assert.True(Offered("BlowingMachine"));

                game.AssertNoExceptions();
            }
        }

        [Fact]
        public void TheJewelleryStandMakesARingFromThePolishedFind()
        {
            using (TestGame game = Workshop("", GoldAndShelf(161), buy: new[] { 1215 }))
            {
                // Buying upgrade 1215 takes 500 of the 1000 gold in the save.
                Assert.Equal(1000 - 500, GameManagerTB.Instance.goldAmount);
                Bring(game);
                Open(game, "SandingMachine");
                string sanding = Panel("SandingMinigamePanel");
                game.Do("click " + sanding + "/Lid/LidClosed").Do("drag " + sanding + "/ItemSpawnPoint/BeachItem(Clone) " + sanding + "/Machine/SandingMachineTarget").Do("wait 0.5");
                game.Do("click " + sanding + "/Lid/LidOpen").Do("click " + sanding + "/StartButton").Do("wait 0.5").Do("click " + sanding + "/StopButton").Do("wait 1.5");
                Open(game, "JewelleryStand");
                string panel = Panel("JewelleryMinigamePanel");
                // Before any choice is made, the panel has no NecklaceButton that Find can return.
                Assert.Null(GameObject.Find(panel + "/Buttons/NecklaceButton"));

                // The pliers take no press before the gem is set.
                game.Do("drag " + panel + "/Pliers " + panel + "/PliersSlot").Do("wait 0.5");
                // The pliers stay under the panel itself rather than moving into PliersSlot.
                Assert.Equal(panel.Split('/').Last(), game.Find(panel + "/Pliers").transform.parent.name);

                game.Do("click " + panel + "/Buttons/RingButton").Do("wait 0.5");
                game.Do("drag " + panel + "/GemSpawnPoint/BeachItem(Clone) " + panel + "/GemSlot").Do("wait 0.5");
                game.Do("drag " + panel + "/Pliers " + panel + "/PliersSlot").Do("wait 1");
                // Dragging the pliers bar's handle to its bottom finishes the ring.
                game.Do("drag " + panel + "/PliersSlot/Pliers/PliersBar/PliersBarHandle " + panel + "/PliersSlot/Pliers/PliersBar/BarBottom").Do("wait 1.5");

                BeachItemInfo ring = game.Find(Slot).GetComponent<BeachItemInfo>();
                Assert.Equal("Silver Band Ring", ring.itemName);
                Assert.True(ring.isFullyRestored);
                // The ring replaces the polished find, so one BeachItemInfo remains under the
                // slot.
                Assert.Single(game.Find(Home + "/RestorationSlot").GetComponentsInChildren<BeachItemInfo>());
                Assert.Null(GameManagerTB.Instance.currentMinigame);
                game.AssertNoExceptions();
            }
        }

        [Fact]
        public void TheSpatulaAlongThePathOpensTheOysterForItsPearl()
        {
            using (TestGame game = Workshop("", GoldAndShelf(164), buy: new[] { 1218 }))
            {
                // The demo walls the kit off: nothing is spent and the workshop keeps it grey; the full game sells it.
                Assert.Equal(1000, GameManagerTB.Instance.goldAmount);
                Assert.True(game.Find(Home + "/RestorationTools/OysterKit/GrayOverlay").activeSelf);
                // The version is set for the test before buying again, and this time the kit can
                // be bought and used.
                Application.SetVersionForTest("1.0.0");
                Buy(game, 1218);
                Travel(game, "Workshop");
                Bring(game);
                Open(game, "OysterKit");
                string panel = Panel("OysterOpeningMinigamePanel");
                // One drag of the spatula to the path's fourth point opens the oyster.
                game.Do("drag " + panel + "/Spatula " + panel + "/Path/PathPoint4").Do("wait 2");
                Assert.Equal("Pearl", game.Find(Slot).GetComponent<BeachItemInfo>().itemName);
                Assert.Null(GameObject.Find("OysterOpeningMinigamePanel(Clone)"));
                game.AssertNoExceptions();
            }
        }

        [Fact]
        public void OnlyARestoredFindGoesIntoTheTransferBoxWhileItHasRoom()
        {
            // The save puts six finds on the counter, so the box starts at 6 of 7 places.
            using (TestGame game = Workshop("", ",\"itemsOnTheCounterIDs\":[91,91,91,91,91,91],\"itemsOnTheCounterPrices\":[2,2,2,2,2,2]"))
            {
                Assert.Equal("6/7", game.Find(Home + "/TransferBox/TransferBoxCapacityText").GetComponent<TMP_Text>().text);
                BeachItemInfo bottle = OnSlot(game, 101);
                game.Do("drag " + Slot + " " + Home + "/TransferBox").Do("wait 0.3");
                // A find that is not fully restored is refused and a warning appears at the
                // warning spot.
                Assert.NotNull(GameObject.Find("TransferBoxWarningSpot/NotFullyRestoredMessage(Clone)"));
                // The wait lets that warning fade before the next drag.
                game.Do("wait 1");

                bottle.isFullyRestored = true;
                game.Do("drag " + Slot + " " + Home + "/TransferBox").Do("wait 1");
                Assert.Equal("7/7", game.Find(Home + "/TransferBox/TransferBoxCapacityText").GetComponent<TMP_Text>().text);
                Assert.Equal(101, GameManagerTB.Instance.itemsOnTheCounterIDs.Last());
                // The transferred find takes the last counter place; the price recorded for find
                // 101 is 8.
                Assert.Equal(8, GameManagerTB.Instance.itemsOnTheCounterPrices.Last());

                OnSlot(game, 140).isFullyRestored = true;
                game.Do("drag " + Slot + " " + Home + "/TransferBox").Do("wait 0.3");
                // With 7 of 7 places taken, even a fully restored find is refused, with a
                // different message.
                Assert.NotNull(GameObject.Find("TransferBoxWarningSpot/CantTransferItemMessage(Clone)"));
                // Any find into the workshop bin: a copy waits at the junk store.
                game.Do("wait 1.5").Do("drag " + Slot + " " + Home + "/TrashBinWorkshop").Do("wait 1");
                // The true argument includes inactive objects, so the copy is found even while the
                // junk store's scene is inactive.
                BeachItemInfo junk = GameManagerTB.Instance.junkSceneParent.GetComponentInChildren<BeachItemInfo>(true);
                Assert.True(junk.sentFromWorkshop);
                Assert.Equal(140, junk.item.ItemId);
                Assert.Null(GameObject.Find(Slot));

                // Each of the DIY store's two counter upgrades adds two places.
                GameObject box = game.Find(Home + "/TransferBox");
                // The box is switched off and on around each change so it recounts its capacity on
                // enable: 7 + 2 + 2 = 11 with both upgrades owned.
                foreach (int upgrade in new[] { 1101, 1102 })
                {
                    box.SetActive(false);
                    GameManagerTB.Instance.ownedDIYUpgrades.Add(upgrade);
                    box.SetActive(true);
                }
                Assert.Equal("7/11", box.GetComponentInChildren<TMP_Text>().text);
                GameManagerTB.Instance.ownedDIYUpgrades.Remove(1101);
                box.SetActive(false);
                box.SetActive(true);
                // With only 1102 left, the capacity is 7 + 2 = 9.
                Assert.Equal("7/9", box.GetComponentInChildren<TMP_Text>().text);
                game.AssertNoExceptions();
            }
        }

        [Fact]
        public void SewingAddsFivePerHitSpotAndRestores()
        {
            using (TestGame game = Workshop("", GoldAndShelf(104), buy: new[] { 1214 }))
            {
                BeachItemInfo flipFlop = Bring(game);
                int price = flipFlop.price;
                Open(game, "Thread");
                int hits = 0;
                // The loop ends when the panel closes, or after ten turns; a turn with no
                // highlight shown only waits, but still uses up one of the ten.
                for (int turn = 0; GameObject.Find("SewingMinigamePanel(Clone)") != null && turn < 10; turn++)
                {
                    Transform spot = GameObject.Find("HighlightCircle(Clone)")?.transform.parent;
                    if (spot == null) { game.Do("wait 0.2"); continue; }
                    // The first turn clicks a spot that is not highlighted: a miss.
                    string clicked = turn > 0 ? spot.name : (spot.name.StartsWith("Left") ? "Right" : "Left") + spot.name.Substring(spot.name.Length - 6);
                    // Every turn after the first clicks the highlighted spot, so each one counts
                    // as a hit.
                    hits += turn > 0 ? 1 : 0;
                    game.Do("click " + Panel("SewingMinigamePanel") + "/" + clicked);
                    // A second click on the first hit, while its highlight fades, counts for nothing.
                    if (turn > 0 && hits == 1) game.Do("click " + Panel("SewingMinigamePanel") + "/" + clicked);
                    game.Do("wait 0.5");
                }
                game.Do("wait 1");
                Assert.True(flipFlop.isSewed);
                Assert.True(flipFlop.isFullyRestored);
                // Each hit adds 5 to the price, so three hits raise it by 15.
                Assert.Equal(price + 5 * hits, flipFlop.price);
                // The panel has closed itself: the restored flip-flop goes to the stall at its price.
                Assert.Null(GameObject.Find("SewingMinigamePanel(Clone)"));
                game.Do("drag " + Slot + " " + Home + "/TransferBox").Do("wait 1");
                // The counter keeps the price the find had when it was transferred.
                Assert.Equal(price + 5 * hits, GameManagerTB.Instance.itemsOnTheCounterPrices.Last());
                game.AssertNoExceptions();
            }
        }

        [Fact]
        public void FourPumpsInflateAndRaiseThePrice()
        {
            using (TestGame game = Workshop("", GoldAndShelf(163), buy: new[] { 1216 }))
            {
                BeachItemInfo ball = Bring(game);
                Open(game, "PumpKit");
                // Four presses, 0.7 s apart, each on the InflateButton.
                for (int i = 0; i < 4; i++) game.Do("click " + Panel("InflationMinigamePanel") + "/InflateButton").Do("wait 0.7");
                game.Do("wait 1");
                Assert.True(ball.isInflated);
                Assert.True(ball.isFullyRestored);
                // (10 + 10) * 1.1f is about 22.0, which truncates to 22.
                Assert.Equal((int)((10 + 10) * 1.1f), ball.price);
                Assert.Null(GameManagerTB.Instance.currentMinigame);
                Assert.NotNull(game.Find(Slot + "/FullyRestoredSparkle(Clone)"));
                game.AssertNoExceptions();
            }
        }

        [Fact]
        public void AShelfRisesOnAClickAndItsRopeBringsItDown()
        {
            using (TestGame game = Workshop(""))
            {
                game.Do("click " + Home + "/ShelfLeft/ShelfBoardLeft").Do("wait 1.5");
                // Clicking the board raises it to y 1000 and its rope to 505, and the gold and day
                // panels fade fully in.
                Assert.Equal(1000f, game.Find(Home + "/ShelfLeft/ShelfBoardLeft").transform.localPosition.y, 1);
                Assert.Equal(505f, game.Find(Home + "/ShelfLeft/ShelfRope").transform.localPosition.y, 1);
                Assert.Equal(1f, game.Find(Home + "/GoldInfo").GetComponent<CanvasGroup>().alpha);
                Assert.Equal(1f, game.Find(Home + "/DayInfo").GetComponent<CanvasGroup>().alpha);

                game.Do("click " + Home + "/ShelfLeft/ShelfRope").Do("wait 1.5");
                // The rope brings the board back down to 305 and hides the gold panel again.
                Assert.Equal(305f, game.Find(Home + "/ShelfLeft/ShelfBoardLeft").transform.localPosition.y, 1);
                Assert.Equal(0f, game.Find(Home + "/GoldInfo").GetComponent<CanvasGroup>().alpha);
                game.AssertNoExceptions();
            }
        }
    }
}
