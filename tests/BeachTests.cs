// B1-B14: beach and island days and what is done on the sand, through the host's scenes and input.
using System.IO;
using System.Linq;
using Steamworks;
using TMPro;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Drives the beach and island scenes only through TestGame's Do commands (click, move, hold,
    /// drag, key, wait) on object paths, then checks GameManagerTB, the spawners and the on-screen
    /// text. NewGame and Continue set the starting state by writing Prefs.json and Game.json into
    /// the game's data folder before Start, and setting the version after it. NextDayAt, Spot, Dig
    /// and DayWhere then repeat the player's own steps. Finds and creatures are random, so tests
    /// pick matching spots at run time, move to new days with DayWhere until something suitable
    /// appears, or force a value such as a fruit.
    /// </summary>
    public class BeachTests
    {
        /// <summary>
        /// Root path of the beach under GameCanvas. Island paths are written out in full instead.
        /// </summary>
        const string B = "GameCanvas/Beach(Scrollable)";
        /// <summary>
        /// Prefs.json body with ClickToHoldToggle set to 1, written as parallel key and value
        /// arrays. Dig and the tool clicks rely on this mode: one click picks a tool up and the
        /// next click drops it.
        /// </summary>
        const string ClickToHold = "{\"keys\":[\"ClickToHoldToggle\"],\"values\":[\"1\"]}";

        /// <summary>A new game on the beach; full makes it the full game (a test's own version switch).</summary>
        static TestGame NewGame(bool full = false, bool clickToHold = true, bool tutorial = false)
        {
            TestGame game = new TestGame();
            // The prefs file must exist before Start so it is present when the game starts; an
            // empty object leaves every pref at its default.
            File.WriteAllText(Path.Combine(game.DataDir, "Prefs.json"), clickToHold ? ClickToHold : "{}");
            game.Start();
            // The tutorial toggle is set after Start through the game's Save, but before the
            // new-game click, so that click already sees it.
            if (tutorial) Save.instance.PlayerPrefs.SetInt("TutorialToggle", 1);
            if (full) Application.SetVersionForTest("0.9.3");
            // The two-second wait lets the beach scene come up before the test acts.
            game.Do("click Menu/MainPanel/NewGameButton").Do("wait 2");
            return game;
        }

        /// <summary>
        /// Names of the list fields a save always carries. Continue adds each one that the test's
        /// save leaves out.
        /// </summary>
        static readonly string[] s_SaveLists =
        {
            "discoveredItems", "ownedDIYUpgrades", "itemsOnTheCounterIDs", "itemsOnDryingSlots", "itemsOnTheCounterPrices", "ownedElectronicsUpgrades",
            "pollutantsCleaned", "ownedLawUpgrades", "completedQuests", "npcHeartLevels", "npcChatProgresses", "npcCompletionInfoList",
            "signaturesCollected", "seaShellsOnBoard",
        };

        /// <summary>Continues a saved game: the save's JSON fields, its other lists empty, as the game writes them;
        /// full makes it the full game; steam switches the Steam stand-in on.</summary>
        static TestGame Continue(string save, bool full, bool steam = false)
        {
            TestGame game = new TestGame();
            foreach (string list in s_SaveLists)
                if (!save.Contains("\"" + list + "\"")) save += ",\"" + list + "\":[]";
            File.WriteAllText(Path.Combine(game.DataDir, "Game.json"), "{" + save + "}");
            File.WriteAllText(Path.Combine(game.DataDir, "Prefs.json"), ClickToHold);
            // The Steam switch must be turned on before Start so the game sees it while starting.
            if (steam) SteamStandIn.Enable();
            game.Start();
            // As in NewGame, the version is set after Start and before the continue click.
            if (full) Application.SetVersionForTest("0.9.3");
            game.Do("click Menu/MainPanel/ContinueButton").Do("wait 2");
            return game;
        }

        /// <summary>The next day at a place through the map, as the player goes: the map button, a completion popup
        /// closed (it stops the map's scrolling), scrolled to the islands' end, the place's button, the new-day confirm
        /// (none on the tutorial's first day at the beach); an island with its permit (1301-1303) owned.</summary>
        static void NextDayAt(TestGame game, GameObject place)
        {
            // Index 0 in beachParents is the beach and 1 to 3 are the islands, so the permit id is
            // 1300 plus the index. For example, Island2 needs 1302.
            int island = GameManagerTB.Instance.beachParents.IndexOf(place);
            // The permit is added only if it is missing, so calling this again for the same island
            // leaves the list unchanged.
            if (island > 0 && !GameManagerTB.Instance.ownedLawUpgrades.Contains(1300 + island)) GameManagerTB.Instance.ownedLawUpgrades.Add(1300 + island);
            // No confirm is expected only on the beach on day 1 while the tutorial manager is
            // enabled. Every other case clicks MapConfirmButton.
            bool confirm = island > 0 || GameManagerTB.Instance.day > 1 || !GameObject.Find("GameCanvas").GetComponent<TutorialManagerTB>().enabled;
            string map = "GameCanvas/" + GameManagerTB.Instance.currentScene.name + "/Map(Clone)";
            game.Do("click \"GameCanvas/" + GameManagerTB.Instance.currentScene.name + "/MapButton\"").Do("wait 3");
            // ToList copies the popups first, because closing one changes the map's children while
            // they are being enumerated.
            foreach (Transform popup in game.Find(map).transform.Cast<Transform>().Where(t => t.name.Contains("Popu")).ToList())
                game.Do("click \"" + map + "/" + popup.name + "/CloseButton\"").Do("wait 1");
            // The arrow appears only while the map can still scroll, and holding it for 3 s
            // reaches the islands' end.
            if (game.Find(map + "/LeftArrowButton") != null) game.Do("hold \"" + map + "/LeftArrowButton\" 3");
            // The beach's map button is always named Beach, while each island button carries its
            // place's own name.
            game.Do("click \"" + map + "/ScrollableParent/" + (island > 0 ? place.name : "Beach") + "\"").Do("wait 1");
            if (confirm) game.Do("click \"" + map + "/NewDayWarningPanel(Clone)/Panel/MapConfirmButton\"");
            // Four seconds covers the day change and the new place's setup.
            game.Do("wait 4");
        }

        /// <summary>
        /// GameObject.Find returns null for a missing path, so a wrong path ends in a
        /// NullReferenceException rather than an empty string.
        /// </summary>
        static string Text(string path) { return GameObject.Find(path).GetComponent<TMP_Text>().text; }

        /// <summary>The path of the first dig spot on the screen (the sand is wider) whose buried find matches (or, with
        /// null, an empty one).</summary>
        static string Spot(string place, System.Func<BeachItem, bool> find)
        {
            // An absolute x below 9 world units counts as on screen. First throws
            // InvalidOperationException if no spot matches, which makes the test fail at this
            // line.
            DigSpot spot = GameObject.Find(place).GetComponentsInChildren<DigSpot>().First(s => Mathf.Abs(s.transform.position.x) < 9f && (find == null
                ? s.transform.childCount == 0 : s.transform.childCount > 0 && find(s.GetComponentInChildren<BeachItemInfo>().item)));
            return place + "/ScrollableParent/DigSpots/" + spot.name;
        }

        /// <summary>Goes on to the next day on the beach until ready holds (the finds and creatures are random).</summary>
        static void DayWhere(TestGame game, System.Func<bool> ready)
        {
            // At most 12 more days are tried; the assertion then fails the test instead of letting
            // it loop forever.
            for (int i = 0; i < 12 && !ready(); i++) NextDayAt(game, GameManagerTB.Instance.beachParent);
            Assert.True(ready());
        }

        static int FindsOnScreen(System.Func<BeachItem, bool> find)
        {
            // itemSpawnPoints are the dig spots, and a spot with a child still holds its buried
            // find.
            return ItemSpawner.instance.itemSpawnPoints.Count(s => Mathf.Abs(s.transform.position.x) < 9f && s.transform.childCount > 0 && find(s.GetComponentInChildren<BeachItemInfo>().item));
        }

        /// <summary>Rakes a spot open and digs it out with the shovel, as the player does with click-to-hold, dropping
        /// each tool over its slot (over the spot, the click would take the find).</summary>
        static void Dig(TestGame game, string place, string spot)
        {
            // The rake must come first: the shovel leaves an unrevealed spot's find in place. Each
            // tool is picked up, held over the spot for 3 s to fill its hold time, then dropped on
            // its own slot.
            game.Do("click " + place + "/RakeSlot/Rake").Do("move " + spot).Do("wait 3").Do("click " + place + "/RakeSlot").Do("wait 1");
            game.Do("click " + place + "/ShovelSlot/Shovel").Do("move " + spot).Do("wait 3").Do("click " + place + "/ShovelSlot").Do("wait 1");
        }

        [Fact]
        public void Island1IsTheNextDayWithItsFindsTutorialAndMusic()
        {
            using (TestGame game = NewGame(full: true))
            {
                // A new game is on day 1 at the beach, so this move makes day 2 the first day on
                // Island1.
                NextDayAt(game, GameManagerTB.Instance.island1Parent);

                Assert.Equal("Island1", GameManagerTB.Instance.currentBeachParent.name);
                Assert.Equal(2, GameManagerTB.Instance.day);
                Assert.Equal("island white", Music.Instance.source.clip.name);
                Assert.Equal(4026, GameObject.Find("GameCanvas").GetComponent<TutorialManagerTB>().currentTutorialId);
                BeachItemInfo[] buried = GameManagerTB.Instance.island1Parent.GetComponentsInChildren<BeachItemInfo>().Where(i => i.isBuried).ToArray();
                // The buried count on Island1 is random, so only its range is checked.
                Assert.InRange(buried.Length, 7, 14);
                Assert.All(buried, i => Assert.True(i.item.Beach2Jungle));
                game.AssertNoExceptions();
            }
        }
            [Fact]
        public void TheBinAndBagTakeTheirHighestOwnedTier()
        {
            // The owned ids are not in order, so the expected capacities can only come from the
            // highest tier owned, not from the first or last id in the list.
            using (TestGame game = Continue("\"currentDay\":5,\"ownedElectronicsUpgrades\":[1206,1204,1208]", full: true))
            {
                Assert.Equal("0/10", Text(B + "/TrashBinCapacityText"));
                Assert.Equal("0/8", Text(B + "/TreasureBagCapacityText"));
                // The same capacities must also appear on Island2, so each place takes the tier
                // rather than keeping its own.
                NextDayAt(game, GameManagerTB.Instance.island2Parent);
                Assert.Equal("0/10", Text("GameCanvas/Island2/TrashBinCapacityText"));
                Assert.Equal("0/8", Text("GameCanvas/Island2/TreasureBagCapacityText"));
                game.AssertNoExceptions();
            }
        }

        [Fact]
        public void APollutantGoesAtItsThresholdAndTheRescueBagOnlyInTheFullGame()
        {
            // 2001 is not in the cleaned list, but ten collected items reach its threshold.
            // Loading must therefore remove it and record it as cleaned.
            string save = "\"currentDay\":5,\"numOfItemsCollectedFromBeach\":10,\"pollutantsCleaned\":[2005,2006,2007,2008]";
            using (TestGame game = Continue(save, full: true))
            {
                Assert.Null(game.Find(B + "/ScrollableParent/Pollutant2001"));
                Assert.Contains(2001, GameManagerTB.Instance.pollutantsCleaned);
                Assert.NotNull(game.Find(B + "/ScrollableParent/Pollutant2002"));
                Assert.NotNull(game.Find(B + "/RescueBag"));
                game.AssertNoExceptions();
            }
            // The same save in the demo must show neither the next pollutant nor the rescue bag.
            using (TestGame game = Continue(save, full: false))
            {
                Assert.Null(game.Find(B + "/ScrollableParent/Pollutant2002"));
                Assert.Null(game.Find(B + "/RescueBag"));
            }
        }

        [Fact]
        public void AMapPopupLeftOverByTheDayChangeShowsAtTheNextMap()
        {
            // With all eight pollutants of the first place cleaned, the completion popup is due.
            using (TestGame game = Continue("\"currentDay\":5,\"pollutantsCleaned\":[2001,2002,2003,2004,2005,2006,2007,2008]", full: true))
            {
                NextDayAt(game, GameManagerTB.Instance.beachParent);
                // The map is opened directly here. NextDayAt would close any popup it finds before
                // the check.
                game.Do("click " + B + "/MapButton").Do("wait 3");
                Assert.NotNull(game.Find(B + "/Map(Clone)/WhistleIslandCompletePopup(Clone)"));
                game.AssertNoExceptions();
            }
        }

        [Fact]
        public void TheDemosFourthDayShowsTheWishlistPanelSavesAndBuries()
        {
            // Day 3 in the demo, so the next day is the fourth.
            using (TestGame game = Continue("\"currentDay\":3", full: false))
            {
                NextDayAt(game, GameManagerTB.Instance.beachParent);
                Assert.NotNull(game.Find(B + "/WishlistPanel(Clone)"));
                // Game.json is read back, so the new day must already be saved while the wishlist
                // panel is showing.
                Assert.Contains("\"currentDay\":4", File.ReadAllText(Path.Combine(game.DataDir, "Game.json")));
                Assert.InRange(GameManagerTB.Instance.beachParent.GetComponentsInChildren<BeachItemInfo>().Count(i => i.isBuried), 4, 12);
                game.AssertNoExceptions();
            }
        }

        [Fact]
        public void Island1BubblesPayOnceEach()
        {
            using (TestGame game = NewGame(full: true))
            {
                NextDayAt(game, GameManagerTB.Instance.island1Parent);
                // Twenty-one seconds is long enough for a bubble to appear on Island1.
                game.Do("wait 21");
                int gold = GameManagerTB.Instance.goldAmount;
                game.Do("click GameCanvas/Island1/Bubble(Clone)");
                Assert.InRange(GameManagerTB.Instance.goldAmount - gold, 2, 10);
                gold = GameManagerTB.Instance.goldAmount;
                // A second click on the same path must add nothing, so each bubble pays only once.
                game.Do("click GameCanvas/Island1/Bubble(Clone)");
                Assert.Equal(gold, GameManagerTB.Instance.goldAmount);
                game.AssertNoExceptions();
            }
        }

        [Fact]
        public void AnEatenFruitTakesEffectOnce()
        {
            using (TestGame game = NewGame(full: true))
            {
                NextDayAt(game, GameManagerTB.Instance.island2Parent);
                string fruit = "GameCanvas/Island2/ScrollableParent/TropicalFruitSpawnPoint/TropicalFruit(Clone)";
                FruitInfo info = game.Find(fruit).GetComponent<FruitInfo>();
                // The fruit is forced to id 10001 so its effect is fixed despite the random spawn.
                info.fruit = GameManagerTB.Instance.fruits.GetFruitById(10001);
                game.Do("click " + fruit).Do("wait 1").Do("click GameCanvas/Island2/FruitPanel(Clone)/EatButton").Do("wait 1");

                // A total of 110 holds only if the fruit's 10 gold was added exactly once.
                Assert.Equal(110, GameManagerTB.Instance.goldAmount);
                Assert.Contains("10 gold", game.Show("GameCanvas/Island2/FruitEffectPopup(Clone)"));
                Assert.Null(game.Find("GameCanvas/Island2/FruitPanel(Clone)"));
                Assert.Null(game.Find(fruit));
                game.AssertNoExceptions();
            }
        }

        /// <summary>Waits for the hammer in (or, with inside false, well outside) the green zone, then clicks the panel.</summary>
        static void Hit(TestGame game, bool inside)
        {
            string panel = "GameCanvas/Island3/RockBreakingMinigame(Clone)";
            RectTransform hammer = (RectTransform)game.Find(panel + "/Bar/Hammer").transform;
            RectTransform zone = (RectTransform)game.Find(panel + "/Bar/GreenZone").transform;
            // The loop steps one frame at a time for up to 600 frames. With inside true it waits
            // until the hammer is within 25 of the zone's centre. With inside false it waits until
            // the gap is at least 100. For example, a gap of 60 keeps waiting and a gap of 120
            // stops.
            for (int i = 0; i < 600 && (Mathf.Abs(hammer.anchoredPosition.x - zone.anchoredPosition.x) < 25) != inside
                || !inside && Mathf.Abs(hammer.anchoredPosition.x - zone.anchoredPosition.x) < 100; i++) game.Host.Frames(1);
            game.Do("click " + panel);
        }

        [Fact]
        public void TwoHitsInTheGreenZoneBreakTheRockForAGemAndAMissForNothing()
        {
            using (TestGame game = NewGame(full: true))
            {
                NextDayAt(game, GameManagerTB.Instance.island3Parent);
                string rock = "GameCanvas/Island3/ScrollableParent/RockSpawnPoint/Rock(Clone)";
                // Clicking the rock opens the minigame; the half second lets its bar appear.
                game.Do("click " + rock).Do("wait 0.5");
                Hit(game, true);
                Hit(game, true);
                game.Do("wait 3");
                BeachItemInfo gem = game.Find("GameCanvas/Island3/ScrollableParent/RockSpawnPoint/BeachItem(Clone)").GetComponent<BeachItemInfo>();
                // Two hits in the green zone must leave one of the three gem items at the rock's
                // spawn point.
                Assert.Contains(gem.item.ItemId, new[] { 231, 232, 233 });
                Assert.Null(game.Find(rock));
                Assert.Null(game.Find("GameCanvas/Island3/RockBreakingMinigame(Clone)"));

                // A new day brings a new rock, so the miss case reuses the same path.
                NextDayAt(game, GameManagerTB.Instance.island3Parent);
                game.Do("click " + rock).Do("wait 0.5");
                Hit(game, false);
                game.Do("wait 3");
                Assert.Null(game.Find(rock));
                // A miss ends the minigame with the rock gone and no item left behind.
                Assert.Null(game.Find("GameCanvas/Island3/ScrollableParent/RockSpawnPoint/BeachItem(Clone)"));
                game.AssertNoExceptions();
            }
        }
            [Fact]
        public void TheRakeShowsASpotWithAFindAndTheShovelDigsItOut()
        {
            using (TestGame game = NewGame())
            {
                // One spot with a find and one empty spot, both chosen on screen before any tool
                // moves.
                string find = Spot(B, i => true), empty = Spot(B, null);
                Assert.Equal(-540f, ((RectTransform)game.Find(B + "/WaveCurtain").transform).anchoredPosition.y);
                // The rake is picked up and dropped straight back on its slot, so no spot may be
                // revealed.
                game.Do("click " + B + "/RakeSlot/Rake").Do("click " + B + "/RakeSlot").Do("wait 1");
                Assert.DoesNotContain(ItemSpawner.instance.itemSpawnPoints, s => s.GetComponent<DigSpot>().isRevealed);
                // The shovel on an unrevealed spot leaves the find buried, so the spot keeps its
                // one child.
                game.Do("click " + B + "/ShovelSlot/Shovel").Do("move " + find).Do("wait 3").Do("click " + find).Do("wait 1");
                Assert.Equal(1, game.Find(find).transform.childCount);

                game.Do("click " + B + "/RakeSlot/Rake").Do("move " + empty).Do("wait 3");
                // The held rake follows the pointer in world units.
                Assert.True(Vector2.Distance(GameObject.Find(B + "/Rake").transform.position, game.Find(empty).transform.position) < 0.1f);
                game.Do("click " + empty).Do("wait 1");
                // Raking an empty spot does not reveal it.
                Assert.False(game.Find(empty).GetComponent<DigSpot>().isRevealed);
                game.Do("click " + B + "/RakeSlot/Rake").Do("move " + find).Do("wait 3").Do("click " + find).Do("wait 1");
                Assert.True(game.Find(find).GetComponent<DigSpot>().isRevealed);
                // An alpha of 1 means the revealed spot is fully shown.
                Assert.Equal(1f, game.Find(find).GetComponent<CanvasGroup>().alpha);

                // The id is read before digging, because the find then leaves the spot.
                int id = game.Find(find).GetComponentInChildren<BeachItemInfo>().item.ItemId;
                game.Do("click " + B + "/ShovelSlot/Shovel").Do("move " + find).Do("wait 3").Do("click " + find).Do("wait 1");
                Assert.Equal(0, game.Find(find).transform.childCount);
                // A dug-out find is moved under ScrollableParent, unburied.
                BeachItemInfo dug = game.Find(B + "/ScrollableParent/BeachItem(Clone)").GetComponent<BeachItemInfo>();
                Assert.False(dug.isBuried);
                Assert.Contains(id, GameManagerTB.Instance.discoveredItems);
                Assert.NotNull(game.Find(B + "/DiscoveryNotification(Clone)"));
                game.AssertNoExceptions();
            }
        }

        /// <summary>
        /// Waits for the next tutorial message and clicks it away. The tutorial steps are closed
        /// one message at a time.
        /// </summary>
        static void CloseTutorial(TestGame game) { game.Do("wait 3").Do("click GameCanvas/TutorialMessage(Clone)").Do("wait 1"); }

        static int Buried(TestGame game, string spot) { return game.Find(spot).GetComponentInChildren<BeachItemInfo>().item.ItemId; }

        [Fact]
        public void TheTutorialsFirstRevealTurnsTheFindTo140AndTheSecondTo91WithTheBagHidden()
        {
            using (TestGame game = NewGame(tutorial: true))
            {
                CloseTutorial(game);
                CloseTutorial(game);
                // Scrolling left for a second brings the spots at index 0 and 2 on screen.
                game.Do("hold " + B + "/ScrollButtonLeft 1").Do("wait 1");
                string first = B + "/ScrollableParent/DigSpots/" + ItemSpawner.instance.itemSpawnPoints[0].name;
                string second = B + "/ScrollableParent/DigSpots/" + ItemSpawner.instance.itemSpawnPoints[2].name;
                // Before the first reveal, the first spot holds 91; raking it must turn the find
                // into 140 and move the tutorial to step 4003.
                Assert.Equal(91, Buried(game, first));
                game.Do("click " + B + "/RakeSlot/Rake").Do("move " + first).Do("wait 3").Do("click " + B + "/RakeSlot").Do("wait 1");
                Assert.Equal(4003, GameObject.Find("GameCanvas").GetComponent<TutorialManagerTB>().currentTutorialId);
                Assert.Equal(140, Buried(game, first));

                CloseTutorial(game);
                game.Do("click " + B + "/ShovelSlot/Shovel").Do("move " + first).Do("wait 5");
                CloseTutorial(game);
                CloseTutorial(game);
                // The dug-out find is carried to the treasure bag, which moves the tutorial on to
                // its second reveal.
                game.Do("click " + B + "/ScrollableParent/BeachItem(Clone)").Do("move " + B + "/TreasureBag").Do("wait 1").Do("click " + B + "/TreasureBag").Do("wait 1");
                CloseTutorial(game);
                CloseTutorial(game);
                Assert.Equal(140, Buried(game, second));
                game.Do("click " + B + "/RakeSlot/Rake").Do("move " + second).Do("wait 3").Do("click " + B + "/RakeSlot").Do("wait 1");
                // The second reveal works the other way round: 140 before and 91 after, with the
                // treasure bag hidden.
                Assert.Equal(91, Buried(game, second));
                Assert.False(GameManagerTB.Instance.beachParent.GetComponent<BeachManager>().treasureBag.activeSelf);
                game.AssertNoExceptions();
            }
        }

        /// <summary>
        /// True only when the call succeeds and the achievement is set.
        /// </summary>
        static bool Achieved(string id) { return SteamUserStats.GetAchievement(id, out bool done) && done; }

        [Fact]
        public void TheDigThatCompletesACollectionEarnsItsAchievement()
        {
            using (TestGame game = Continue("\"currentDay\":5", full: false, steam: true))
            {
                // Days are skipped until some on-screen find belongs to a collection id above
                // 3000.
                DayWhere(game, () => FindsOnScreen(i => i.CollectionId > 3000) > 0);
                string spot = Spot(B, i => i.CollectionId > 3000);
                BeachItem find = game.Find(spot).GetComponentInChildren<BeachItemInfo>().item;
                // Every other item of that collection is marked discovered, so digging this one
                // completes the collection.
                GameManagerTB.Instance.discoveredItems.AddRange(GameManagerTB.Instance.beachItems.items.Where(i => i.CollectionId == find.CollectionId && i.ItemId != find.ItemId).Select(i => i.ItemId));
                // For example, collection id 3005 gives the achievement "ach5".
                string achievement = "ach" + (find.CollectionId - 3000);
                // Checking beforehand shows that the dig itself earns the achievement.
                Assert.False(Achieved(achievement));
                Dig(game, B, spot);
                Assert.Contains(find.ItemId, GameManagerTB.Instance.discoveredItems);
                Assert.True(Achieved(achievement));
                game.AssertNoExceptions();
            }
        }

        [Fact]
        public void ARestoredSaveGetsTheCollectionCountAndCleanupAchievementsItHasEarned()
        {
            // The ids 2001 to 2016, sixteen pollutants in all.
            string pollutants = string.Join(",", Enumerable.Range(2001, 16));
            // Each count in this save sits exactly at a threshold, so loading must grant all four
            // achievements but not ach1.
            string save = "\"currentDay\":5,\"discoveredItems\":[91,101,104,107,109],\"totalNumOfItemsCollected\":200,\"totalNumOfAnimalsRescued\":10,\"pollutantsCleaned\":[" + pollutants + "]";
            using (TestGame game = Continue(save, full: false, steam: true))
            {
                Assert.All(new[] { "ach2", "ach28", "ach42", "ach52" }, id => Assert.True(Achieved(id), id));
                Assert.False(Achieved("ach1"));
                game.AssertNoExceptions();
            }
            // Each count here is one below: four items, 199, 9, and Substring(5) drops the leading
            // "2001," to leave 15 pollutants. None of the four achievements may be granted.
            save = "\"currentDay\":5,\"discoveredItems\":[91,101,104,107],\"totalNumOfItemsCollected\":199,\"totalNumOfAnimalsRescued\":9,\"pollutantsCleaned\":[" + pollutants.Substring(5) + "]";
            using (TestGame game = Continue(save, full: false, steam: true))
                Assert.All(new[] { "ach2", "ach28", "ach42", "ach52" }, id => Assert.False(Achieved(id), id));
        }

        [Fact]
        public void TheMetalDetectorLightsGreenOverMetalAndRedOverTheRest()
        {
            using (TestGame game = Continue("\"currentDay\":5,\"ownedElectronicsUpgrades\":[1201]", full: false))
            {
                // Both a metal find and a non-metal find must be on screen before the test can
                // check both lights.
                DayWhere(game, () => FindsOnScreen(i => i.Metal) > 0 && FindsOnScreen(i => !i.Metal) > 0);
                string coil = B + "/MetalDetectorSlot/MetalDetector/SearchCoil";
                string metal = Spot(B, i => i.Metal), other = Spot(B, i => !i.Metal);
                // Holding the coil over a metal find lights green and also reveals that spot.
                game.Do("click " + coil).Do("move " + metal).Do("wait 3");
                Assert.Equal("LightGreenBright", MetalDetectorSearchCoil(game).greenLight.sprite.name);
                Assert.True(game.Find(metal).GetComponent<DigSpot>().isRevealed);
                game.Do("move " + other).Do("wait 3");
                Assert.Equal("LightRedBright", MetalDetectorSearchCoil(game).redLight.sprite.name);
                // Over any other find the light is red and the spot stays hidden.
                Assert.False(game.Find(other).GetComponent<DigSpot>().isRevealed);
                game.AssertNoExceptions();
            }
        }

        /// <summary>
        /// Single throws unless exactly one search coil exists.
        /// </summary>
        static MetalDetectorSearchCoil MetalDetectorSearchCoil(TestGame game) { return Object.FindObjectsByType<MetalDetectorSearchCoil>(FindObjectsSortMode.None).Single(); }

        [Fact]
        public void TheSonarCountsTheBuriedFindsOncePerScan()
        {
            using (TestGame game = Continue("\"currentDay\":5,\"ownedElectronicsUpgrades\":[1203]", full: false))
            {
                string sonar = B + "/SonarScannerSlot/SonarScanner";
                // The buried finds are counted before the scan, so the scan's number can be
                // compared with it.
                int buried = GameManagerTB.Instance.beachParent.GetComponentsInChildren<BeachItemInfo>().Count(i => i.isBuried);
                game.Do("click " + sonar).Do("wait 1").Do("click " + sonar).Do("wait 1.8");
                Assert.Equal(buried.ToString(), Text(B + "/SonarScannerSlot/SonarScanner/SonarScannerText"));
                // 1.8 s after the second click, the count is fully visible.
                Assert.Equal(1f, game.Find(B + "/SonarScannerSlot/SonarScanner/SonarScannerText").GetComponent<CanvasGroup>().alpha);
                game.Do("wait 1.5");
                // 1.5 s later it has faded out completely.
                Assert.Equal(0f, game.Find(B + "/SonarScannerSlot/SonarScanner/SonarScannerText").GetComponent<CanvasGroup>().alpha);
                game.AssertNoExceptions();
            }
        }
            [Fact]
        public void FindsGoIntoTheBinUntilItIsFullAndComeBackWhenEmptied()
        {
            using (TestGame game = NewGame())
            {
                // Five on-screen finds are needed for the five digs below.
                DayWhere(game, () => FindsOnScreen(i => true) >= 5);
                // Spot is chosen afresh each time, and dug spots have no child left, so each dig
                // takes a new find.
                for (int i = 0; i < 5; i++) Dig(game, B, Spot(B, f => true));
                // Click-to-hold is switched off so the following drag commands move finds.
                Save.instance.PlayerPrefs.SetInt("ClickToHoldToggle", 0);
                string find = B + "/ScrollableParent/BeachItem(Clone)";
                int onSand = GameManagerTB.Instance.beachParent.GetComponent<ScrollBeach>().scrollableParent.GetComponentsInChildren<BeachItemInfo>().Count(i => !i.isBuried);
                // With click-to-hold off, a plain click must leave the find on the sand.
                game.Do("click " + find).Do("wait 1");
                Assert.NotNull(game.Find(find));
                for (int i = 1; i <= 4; i++)
                {
                    game.Do("drag " + find + " " + B + "/TrashBin").Do("wait 1");
                    // This bin holds four. For example, the third drag shows "3/4".
                    Assert.Equal(i + "/4", Text(B + "/TrashBinCapacityText"));
                }
                game.Do("drag " + find + " " + B + "/TrashBin").Do("wait 0.3");
                // The short wait catches the full-bin message while it is still shown.
                Assert.Contains("The bag is full!", game.Show(B + "/TrashBin"));
                game.Do("wait 1").Do("click " + B + "/EmptyButtonTrashBin").Do("wait 1");
                Assert.Equal("0/4", Text(B + "/TrashBinCapacityText"));
                // Emptying the bin puts its finds back on the sand and counts none as collected.
                Assert.Equal(onSand, GameManagerTB.Instance.beachParent.GetComponent<ScrollBeach>().scrollableParent.GetComponentsInChildren<BeachItemInfo>().Count(i => !i.isBuried));
                Assert.Equal(0, GameManagerTB.Instance.numOfItemsCollectedFromBeach);

                game.Do("drag " + find + " " + B + "/TreasureBag").Do("wait 1");
                Assert.Equal("1/4", Text(B + "/TreasureBagCapacityText"));
                // The treasure bag, unlike the bin, counts a find as collected.
                Assert.Equal(1, GameManagerTB.Instance.numOfItemsCollectedFromBeach);
                game.Do("click " + B + "/EmptyButtonTreasureBag").Do("wait 1");
                Assert.Equal("0/4", Text(B + "/TreasureBagCapacityText"));
                game.AssertNoExceptions();
            }
        }

        [Fact]
        public void TheTidePaysForACreatureByPlaceAndTheBinWarns()
        {
            // Click-to-hold is off so creatures can be dragged.
            using (TestGame game = NewGame(full: true, clickToHold: false))
            {
                string[] places = { B, "GameCanvas/Island1", "GameCanvas/Island2", "GameCanvas/Island3" };
                GameObject[] roots = { GameManagerTB.Instance.beachParent, GameManagerTB.Instance.island1Parent, GameManagerTB.Instance.island2Parent, GameManagerTB.Instance.island3Parent };
                for (int p = 0; p < places.Length; p++)
                {
                    if (p > 0) NextDayAt(game, roots[p]);
                    // Island1 opens with a tutorial message that must be closed first.
                    if (p == 1) game.Do("click GameCanvas/TutorialMessage(Clone)").Do("wait 1");
                    TrashItem[] creatures = roots[p].GetComponentsInChildren<TrashItem>().Where(t => Mathf.Abs(t.transform.position.x) < 9f).ToArray();
                    int gold = GameManagerTB.Instance.goldAmount;
                    game.Do("drag \"" + places[p] + "/ScrollableParent/" + creatures[0].name + "\" " + places[p] + "/ScrollableParent/Tide").Do("wait 1");
                    // The tide pays one more gold at each place: beach 1, Island1 2, Island2 3 and
                    // Island3 4.
                    Assert.Equal(gold + p + 1, GameManagerTB.Instance.goldAmount);
                }
                TrashItem creature = GameManagerTB.Instance.island3Parent.GetComponentsInChildren<TrashItem>().First(t => Mathf.Abs(t.transform.position.x) < 9f);
                game.Do("drag \"GameCanvas/Island3/ScrollableParent/" + creature.name + "\" GameCanvas/Island3/TrashBin").Do("wait 0.3");
                // A creature dropped on the bin is refused with the message to throw it into the
                // sea.
                Assert.NotNull(game.Find("GameCanvas/Island3/TrashBin/ThrowIntoSeaMessage(Clone)"));
                game.AssertNoExceptions();
            }
        }

        [Fact]
        public void InjuredCreaturesGoToTheRescueBagOnceTheIslandIsClean()
        {
            // Nine animals already rescued, so this one rescue makes ten, the count that grants
            // ach42.
            using (TestGame game = Continue("\"currentDay\":5,\"totalNumOfAnimalsRescued\":9,\"pollutantsCleaned\":[2005,2006,2007,2008]", full: true, steam: true))
            {
                Save.instance.PlayerPrefs.SetInt("ClickToHoldToggle", 0);
                DayWhere(game, () => Object.FindObjectsByType<TrashItem>(FindObjectsSortMode.None).Any(t => t.isInjured && Mathf.Abs(t.transform.position.x) < 9f));
                TrashItem injured = Object.FindObjectsByType<TrashItem>(FindObjectsSortMode.None).First(t => t.isInjured && Mathf.Abs(t.transform.position.x) < 9f);
                string path = "\"" + B + "/ScrollableParent/" + injured.name + "\"";
                game.Do("drag " + path + " " + B + "/TrashBin").Do("wait 0.3");
                // The bin refuses an injured creature.
                Assert.NotNull(game.Find(B + "/TrashBin/NeedsMedicalAssistanceMessage(Clone)"));
                game.Do("wait 1").Do("drag " + path + " " + B + "/RescueBag").Do("wait 1");
                // Unity's == compares a destroyed object as null, so this checks the rescue bag
                // removed the creature.
                Assert.True(injured == null);
                Assert.Equal(1, GameManagerTB.Instance.animalsRescuedToday);
                Assert.True(Achieved("ach42"));
                game.AssertNoExceptions();
            }
        }

        [Fact]
        public void AnInjuredCreatureSentBackFromTheTideStaysOnTheSandWhereItIsDroppedNext()
        {
            using (TestGame game = Continue("\"currentDay\":5,\"pollutantsCleaned\":[2005,2006,2007,2008]", full: true))
            {
                Save.instance.PlayerPrefs.SetInt("ClickToHoldToggle", 0);
                DayWhere(game, () => Object.FindObjectsByType<TrashItem>(FindObjectsSortMode.None).Any(t => t.isInjured && Mathf.Abs(t.transform.position.x) < 9f));
                TrashItem injured = Object.FindObjectsByType<TrashItem>(FindObjectsSortMode.None).First(t => t.isInjured && Mathf.Abs(t.transform.position.x) < 9f);
                string path = "\"" + B + "/ScrollableParent/" + injured.name + "\"", spot = Spot(B, null);
                Vector3 start = injured.transform.position;
                game.Do("drag " + path + " " + B + "/ScrollableParent/Tide").Do("wait 1");
                // The tide sends an injured creature back to where it was picked up.
                Assert.True(Vector3.Distance(start, injured.transform.position) < 0.1f);
                game.Do("drag " + path + " " + spot).Do("wait 1");
                // Vector2.Distance converts both positions implicitly and ignores z, so only the
                // on-screen x and y must match.
                Assert.True(Vector2.Distance(game.Find(spot).transform.position, injured.transform.position) < 0.1f);
                game.AssertNoExceptions();
            }
        }

        [Fact]
        public void TheArrowsKeysAndSandScrollTheBeachWithinItsEdges()
        {
            using (TestGame game = NewGame())
            {
                Transform sand = GameManagerTB.Instance.beachParent.GetComponent<ScrollBeach>().scrollableParent.transform;
                // Holding right for a second reaches the edge at -320, and the right button is
                // then removed.
                game.Do("hold " + B + "/ScrollButtonRight 1").Do("wait 1");
                Assert.Equal(-320f, sand.localPosition.x, 1);
                Assert.Null(game.Find(B + "/ScrollButtonRight"));
                game.Do("key A").Do("wait 1");
                // One press of A scrolls back by 64, from -320 to -256.
                Assert.Equal(-256f, sand.localPosition.x, 1);
                game.Do("drag " + B + "/ScrollableParent/Sand " + B + "/ScrollButtonRight").Do("wait 1");
                // Dragging the sand toward the right button carries it to the other edge at +320.
                Assert.Equal(320f, sand.localPosition.x, 1);
                game.AssertNoExceptions();
            }
        }

        [Fact]
        public void TheDigTimeTakesTheBestShovelUpgradeAndTheFruit()
        {
            using (TestGame game = Continue("\"currentDay\":5,\"ownedElectronicsUpgrades\":[1212,1210]", full: true))
            {
                // With both shovel upgrades owned, each hold time is half the dig time, so the
                // better one applies alone and the two do not stack.
                Assert.All(ItemSpawner.instance.itemSpawnPoints.Where(s => s.transform.childCount > 0),
                    s => Assert.Equal(s.GetComponentInChildren<BeachItemInfo>().item.DigTime * 0.5f, s.GetComponent<DigSpot>().holdTimeRequired, 3));
                NextDayAt(game, GameManagerTB.Instance.island2Parent);
                string fruit = "GameCanvas/Island2/ScrollableParent/TropicalFruitSpawnPoint/TropicalFruit(Clone)";
                // Fruit 10002 is forced so its effect is known: a further factor of 0.6.
                game.Find(fruit).GetComponent<FruitInfo>().fruit = GameManagerTB.Instance.fruits.GetFruitById(10002);
                game.Do("click " + fruit).Do("wait 1").Do("click GameCanvas/Island2/FruitPanel(Clone)/EatButton").Do("wait 1");
                string spot = Spot("GameCanvas/Island2", i => true);
                DigSpot dig = game.Find(spot).GetComponent<DigSpot>();
                float digTime = game.Find(spot).GetComponentInChildren<BeachItemInfo>().item.DigTime;
                game.Do("click GameCanvas/Island2/RakeSlot/Rake").Do("move " + spot).Do("wait 3").Do("click " + spot).Do("wait 1");
                game.Do("click GameCanvas/Island2/ShovelSlot/Shovel").Do("move " + spot).Do("wait 0.1");
                // For example, a dig time of 2 gives 1 s without the fruit and 0.6 s with it. The
                // value is read just after the shovel reaches the spot.
                Assert.Equal(digTime * 0.5f * 0.6f, dig.holdTimeRequired, 3);
                game.AssertNoExceptions();
            }
        }
    }
}
