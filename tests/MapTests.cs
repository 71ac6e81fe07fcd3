// M1-M7 (map and travel), S3 (Continue) and S9 (back to the menu, quit), through the host's scenes and input.
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class MapTests
    {
        /// <summary>
        /// Path of the beach scene under the game canvas; M is the map that the map button clones
        /// into it, and P is the map's scrolling content, where the place buttons live, so a place
        /// click targets P + "/" + name.
        /// </summary>
        const string Beach = "GameCanvas/Beach(Scrollable)";
        const string M = Beach + "/Map(Clone)";
        const string P = M + "/ScrollableParent";

        /// <summary>
        /// Starts the host on the main menu and clicks New Game, then waits two seconds so that
        /// callers get a game that is already on the beach.
        /// </summary>
        static TestGame NewGame()
        {
            TestGame game = new TestGame().Start();
            game.Do("click Menu/MainPanel/NewGameButton").Do("wait 2");
            return game;
        }

        /// <summary>A saved game continued from the main menu (the full game when full is set, by the test's own switch).</summary>
        static TestGame Continue(string saveJson, bool full = false, bool steam = false)
        {
            TestGame game = new TestGame();
            // The save is written into the game's data directory before Start, so the Continue
            // button has a Game.json to load; each test's JSON lists only the fields that test
            // needs.
            File.WriteAllText(Path.Combine(game.DataDir, "Game.json"), saveJson);
            // Steam is enabled before Start, because the hotel-demolish test later reads an
            // achievement through SteamUserStats.
            if (steam) Steamworks.SteamStandIn.Enable();
            game.Start();
            // The version is set after Start but before the Continue click, so the continued game
            // runs as the full game when full is passed.
            if (full) Application.SetVersionForTest("1.0.0");
            game.Do("click Menu/MainPanel/ContinueButton").Do("wait 2");
            return game;
        }

        /// <summary>
        /// Calls the map button's handler directly instead of clicking it, then waits three seconds
        /// for the map to build; tests that change state and then reopen the map use this.
        /// </summary>
        static void OpenMap(TestGame game)
        {
            GameObject.Find(Beach + "/MapButton").GetComponent<OpenMap>().OpenMapOnClick();
            game.Do("wait 3");
        }

        /// <summary>
        /// GameObject.Find sees only active objects, so a hidden or missing path throws on
        /// GetComponent here instead of failing an assertion.
        /// </summary>
        static string Text(string path) { return GameObject.Find(path).GetComponent<TMP_Text>().text; }

        /// <summary>
        /// The place name is quoted in the command because names such as "LAW Store" contain
        /// spaces.
        /// </summary>
        static void ClickPlace(TestGame game, string place)
        {
            game.Do("click \"" + P + "/" + place + "\"");
        }

        /// <summary>
        /// Two quick clicks on the map button must still leave exactly one map, placed just below
        /// the HUD, and the map's own day and gold copies must match the HUD.
        /// </summary>
        [Fact]
        public void TheMapButtonOpensOneMapBeforeTheHudWithItsCopies()
        {
            using (TestGame game = NewGame())
            {
                game.Do("click " + Beach + "/MapButton").Do("click " + Beach + "/MapButton").Do("wait 3");

                Transform beach = GameObject.Find(Beach).transform;
                // FindObjectsInactive.Include also counts hidden maps, so a second map that was
                // built and then hidden would still fail Assert.Single.
                Assert.Single(Object.FindObjectsByType<Map>(FindObjectsInactive.Include, FindObjectsSortMode.None));
                // Sibling order sets draw order in a Unity canvas: the map's index must be one
                // less than DayInfo's, so the HUD draws directly over the map.
                Assert.Equal(beach.Find("DayInfo").GetSiblingIndex() - 1, beach.Find("Map(Clone)").GetSiblingIndex());
                Assert.Equal("Day 1", Text("GameCanvas/DayInfoMap/DayInfoText"));
                // The tide has washed the sand's creatures out by now (+1 gold each): the copy follows the HUD.
                Assert.Equal(Text(Beach + "/GoldInfo/GoldAmountText"), Text("GameCanvas/GoldInfoMap/GoldAmountText"));
                // The transition canvas may be absent; this fails only if it exists and a
                // transition is still running three seconds after the clicks.
                Assert.False(game.Find("GameCanvas/TransitionCanvas") != null && GameManagerTB.Instance.isSceneTransitionInProgress);
                game.AssertNoExceptions();
            }
        }

        /// <summary>
        /// After travelling to the workshop, Escape opens that place's own map; only that map may
        /// exist, and the map's day info and its first ambience sound must be on.
        /// </summary>
        [Fact]
        public void OnlyTheClickedMapButtonBuildsTheMapAfterAnotherPlace()
        {
            using (TestGame game = NewGame())
            {
                game.Do("click " + Beach + "/MapButton").Do("wait 3");
                ClickPlace(game, "Workshop");
                // Escape in the workshop opens its map.
                game.Do("wait 3").Do("key Escape").Do("wait 3");

                Assert.Single(Object.FindObjectsByType<Map>(FindObjectsInactive.Include, FindObjectsSortMode.None));
                Assert.NotNull(game.Find("GameCanvas/Home/Map(Clone)"));
                Assert.True(GameManagerTB.Instance.dayInfoMap.activeSelf);
                Assert.True(GameManagerTB.Instance.mapAmb1.isPlaying);
                // Every OpenMap under the canvas, inactive ones included, must reference one and
                // the same prefab, so each place builds the same map.
                Assert.Single(GameObject.Find("GameCanvas").GetComponentsInChildren<OpenMap>(true).Where(o => o.mapPrefab != null).Select(o => o.mapPrefab).Distinct());
            }
        }

        /// <summary>
        /// With the tutorial setting on, the map first lets only the workshop be clicked; once the
        /// home counts as visited, reopening the map moves the tutorial on and points the arrow at
        /// the shop.
        /// </summary>
        [Fact]
        public void TheTutorialPointsAtTheWorkshopFirstAndTheStallAfterTheHome()
        {
            using (TestGame game = new TestGame().Start())
            {
                // The setting is stored before New Game is clicked, so the new game starts with
                // the tutorial on.
                Save.instance.PlayerPrefs.SetInt("TutorialToggle", 1);
                game.Do("click Menu/MainPanel/NewGameButton").Do("wait 2");
                OpenMap(game);
                Assert.NotNull(GameObject.Find(P + "/ArrowSpawnPointWorkshop/TutorialArrowTB(Clone)"));
                Assert.True(GameObject.Find(P + "/Workshop").GetComponent<UnityEngine.UI.Button>().interactable);
                Assert.False(GameObject.Find(P + "/Beach").GetComponent<UnityEngine.UI.Button>().interactable);

                // Setting the flag directly skips a real trip to the home; OpenMap then builds the
                // map again from the changed state.
                GameManagerTB.Instance.didVisitHome = true;
                OpenMap(game);
                Assert.Equal(4015, GameObject.Find("GameCanvas").GetComponent<TutorialManagerTB>().currentTutorialId);
                Assert.NotNull(GameObject.Find(P + "/ArrowSpawnPointShop/TutorialArrowTB(Clone)"));
                Assert.True(GameObject.Find(P + "/Shop").GetComponent<UnityEngine.UI.Button>().interactable);
                Assert.False(GameObject.Find(P + "/Workshop").GetComponent<UnityEngine.UI.Button>().interactable);
                game.AssertNoExceptions();
            }
        }

        /// <summary>
        /// Day 4 in the full game with all four pollutants cleaned: the map shows the clean-beach
        /// popup, lights the home's alert and highlights both stores; after the popup is closed and
        /// the player travels away, the next map must not show it again.
        /// </summary>
        [Fact]
        public void ACleanBeachShowsItsPopupOnceAndTheAlertLightsForAnyUnclaimedQuest()
        {
            using (TestGame game = Continue("{\"currentDay\":4,\"pollutantsCleaned\":[2001,2002,2003,2004],\"ownedLawUpgrades\":[1301]}", true))
            {
                OpenMap(game);
                Assert.NotNull(GameObject.Find(M + "/Beach1CompletePopup(Clone)"));
                // Quest 6032 (permit 1301) is done and unclaimed; the last quest isn't.
                Assert.True(GameObject.Find(P + "/Home").transform.Find("AlertHouse").gameObject.activeSelf);
                // An enabled UIEffect on a store button is the highlight this test checks for.
                Assert.True(GameObject.Find(P + "/LAW Store").GetComponent<Coffee.UIEffects.UIEffect>().enabled);
                Assert.True(GameObject.Find(P + "/Electronics Store").GetComponent<Coffee.UIEffects.UIEffect>().enabled);

                game.Do("click " + M + "/Beach1CompletePopup(Clone)/CloseButton").Do("wait 1");
                ClickPlace(game, "Workshop");
                // The map is opened from the home scene's own button, which builds a map under
                // Home instead of under the beach.
                game.Do("wait 3").Do("click GameCanvas/Home/MapButton").Do("wait 3");
                Assert.NotNull(GameObject.Find("GameCanvas/Home/Map(Clone)"));
                // The popup is searched for by name over the whole scene, not just under the new
                // map.
                Assert.Null(GameObject.Find("Beach1CompletePopup(Clone)"));
            }
        }

        /// <summary>
        /// The same save without the full flag runs as the demo, so there is no popup and no alert;
        /// didDemolishHotel removes the hotel button and makes the clean background fully opaque.
        /// </summary>
        [Fact]
        public void TheDemoShowsNoPopupNorAlertAndADemolishedHotelIsGone()
        {
            using (TestGame game = Continue("{\"currentDay\":4,\"pollutantsCleaned\":[2001,2002,2003,2004],\"ownedLawUpgrades\":[1301],\"didDemolishHotel\":true}"))
            {
                OpenMap(game);
                Assert.Null(GameObject.Find("Beach1CompletePopup(Clone)"));
                Assert.False(GameObject.Find(P + "/Home").transform.Find("AlertHouse").gameObject.activeSelf);
                Assert.Null(GameObject.Find(P + "/Hotel"));
                Assert.Equal(1f, GameObject.Find(P + "/MapBackground/CleanMapBackground").GetComponent<CanvasGroup>().alpha);
                game.AssertNoExceptions();
            }
        }

        /// <summary>
        /// One right-arrow click moves the content 128 units left, and a long hold stops at
        /// ScrollMap.MinX; key A steps 128 back, a drag moves the content right, and key D does
        /// nothing while the new-day warning is open.
        /// </summary>
        [Fact]
        public void TheMapScrollsWithinItsLimitsByArrowsKeysAndDrag()
        {
            using (TestGame game = NewGame())
            {
                game.Do("click " + Beach + "/MapButton").Do("wait 3");
                Transform content = GameObject.Find(P).transform;
                ScrollMap scroll = GameObject.Find(M).GetComponent<ScrollMap>();

                game.Do("click " + M + "/RightArrowButton").Do("wait 1");
                // The last argument is a precision in decimal digits: both values are rounded to
                // one digit, so -128 matches within about 0.05.
                Assert.Equal(-128f, content.localPosition.x, 1);
                game.Do("hold " + M + "/RightArrowButton 3");
                Assert.Equal(scroll.MinX, content.localPosition.x, 1);
                Assert.True(scroll.MinX < -128f);
                // GameObject.Find skips inactive objects, so an arrow that is hidden at the left
                // limit counts as gone here.
                Assert.Null(GameObject.Find(M + "/RightArrowButton"));
                game.Do("key A").Do("wait 1");
                // From the limit, one press of A moves 128 units back, e.g. a MinX of -400 becomes
                // -272.
                Assert.Equal(scroll.MinX + 128f, content.localPosition.x, 1);

                float before = content.localPosition.x;
                // The drag runs from the background toward the right arrow, so the pointer moves
                // right and pulls the content right.
                game.Do("drag " + P + "/MapBackground " + M + "/RightArrowButton");
                Assert.True(content.localPosition.x > before);

                before = content.localPosition.x;
                // With the new-day warning open, key D must leave the content's x exactly where it
                // was.
                ClickPlace(game, "Beach");
                game.Do("wait 1").Do("key D").Do("wait 1");
                Assert.NotNull(GameObject.Find("NewDayWarningPanel(Clone)"));
                Assert.Equal(before, content.localPosition.x, 1);
                game.AssertNoExceptions();
            }
        }

        /// <summary>
        /// Each locked place shows its own message and starts no transition: a full-game notice, a
        /// day-3 unlock, no items to sell, and a line from the hotel owner; only the workshop
        /// travels.
        /// </summary>
        [Fact]
        public void RefusedPlacesShowTheirMessageAndLeaveTheMapClickable()
        {
            using (TestGame game = NewGame())
            {
                game.Do("click " + Beach + "/MapButton").Do("wait 3");

                ClickPlace(game, "LAW Store");
                Assert.False(GameManagerTB.Instance.isSceneTransitionInProgress);
                Assert.NotNull(GameObject.Find(P + "/LAW Store/AvailableInFullGameMessage(Clone)"));

                ClickPlace(game, "Electronics Store");
                Assert.False(GameManagerTB.Instance.isSceneTransitionInProgress);
                Assert.Equal("Unlocks on Day 3", Text(P + "/Electronics Store/UnlocksOnDayXWarningMessage(Clone)"));

                ClickPlace(game, "Shop");
                Assert.False(GameManagerTB.Instance.isSceneTransitionInProgress);
                Assert.NotNull(GameObject.Find(M + "/YouHaveNoItemsToSellMessage(Clone)"));

                ClickPlace(game, "Hotel");
                Assert.False(GameManagerTB.Instance.isSceneTransitionInProgress);
                int line = GameObject.Find(M + "/HotelBossMessage(Clone)").GetComponent<HotelBossMessageInfo>().hotelBossLine.Id;
                // The owner's line ids must fall in 5001 to 5006; the text is checked a second
                // later, once the message box has been filled.
                Assert.InRange(line, 5001, 5006);
                game.Do("wait 1");
                Assert.Equal(GameManagerTB.Instance.hotelBossLines.GetHotelBossLineById(line).Text, Text(M + "/HotelBossMessage(Clone)/Box/TutorialText"));

                // The owner turned hippie: his lines 5007-5011 and his hippie skeleton.
                Object.Destroy(GameObject.Find(M + "/HotelBossMessage(Clone)"));
                // The flag is set directly instead of being earned in play; the next hotel click
                // should then pick a hippie line and skeleton.
                GameManagerTB.Instance.didHotelOwnerBecomeHippie = true;
                // Object.Destroy takes effect at the end of the frame, so this wait makes sure the
                // old message is gone before the new one is searched for.
                game.Do("wait 1");
                ClickPlace(game, "Hotel");
                game.Do("wait 1");
                GameObject hippie = GameObject.Find(M + "/HotelBossMessage(Clone)");
                Assert.InRange(hippie.GetComponent<HotelBossMessageInfo>().hotelBossLine.Id, 5007, 5011);
                Assert.Equal("HotelOwnerHippieSkeletonData", hippie.GetComponentInChildren<Spine.Unity.SkeletonGraphic>().skeletonDataAsset.name);

                ClickPlace(game, "Workshop");
                game.Do("wait 3");
                // homeParent is the workshop's scene; after all the refusals, this click alone
                // makes it the current scene.
                Assert.Same(GameManagerTB.Instance.homeParent, GameManagerTB.Instance.currentScene);
            }
        }

        /// <summary>
        /// One collected trash item makes the new-day warning include the recycling-center
        /// reminder; confirming starts day 2 and writes it to Game.json.
        /// </summary>
        [Fact]
        public void TheBeachStartsTheNextDayAfterTheWarningWithItsReminder()
        {
            using (TestGame game = NewGame())
            {
                GameManagerTB.Instance.trashItemsCollectedFromBeach.Add(1);
                game.Do("click " + Beach + "/MapButton").Do("wait 3");
                ClickPlace(game, "Beach");
                game.Do("wait 1");
                Assert.NotNull(GameObject.Find("NewDayWarningPanel(Clone)/Panel/NotificationContainer/RecyclingCenterNotification"));

                game.Do("click " + M + "/NewDayWarningPanel(Clone)/Panel/MapConfirmButton").Do("wait 4");
                Assert.Equal("Day 2", Text(Beach + "/DayInfo/DayInfoText"));
                // The save is checked as raw text, so the JSON must hold "currentDay":2 with no
                // space after the colon.
                Assert.Contains("\"currentDay\":2", File.ReadAllText(Path.Combine(game.DataDir, "Game.json")));
                Assert.False(GameManagerTB.Instance.isSceneTransitionInProgress);
                game.AssertNoExceptions();
            }
        }

        /// <summary>
        /// Full game with Steam, on day 5 with upgrade 1304 owned: accepting demolition sets the
        /// flag, shows the clean map, three postcards and achievement ach48, and the hotel stays
        /// clickable without travelling.
        /// </summary>
        [Fact]
        public void DemolishingTheHotelShowsThreePostcardsAndTheCleanMap()
        {
            using (TestGame game = Continue("{\"currentDay\":5,\"ownedLawUpgrades\":[1304]}", true, true))
            {
                OpenMap(game);
                ClickPlace(game, "Hotel");
                // Ten seconds covers the demolition and the postcard sequence before anything is
                // checked.
                game.Do("wait 1").Do("click " + M + "/DemolishHotelPanel(Clone)/Box/AcceptButton").Do("wait 10");

                Assert.True(GameManagerTB.Instance.didDemolishHotel);
                Assert.Equal(1f, GameObject.Find(P + "/MapBackground/CleanMapBackground").GetComponent<CanvasGroup>().alpha);
                // Postcards are counted by name among the panel's active descendants.
                Assert.Equal(3, GameObject.Find(M + "/PostcardPanel(Clone)").GetComponentsInChildren<Transform>().Count(t => t.name == "Postcard(Clone)"));
                // GetAchievement returns whether the query worked and gives the state through
                // achieved, and both must be true.
                Assert.True(Steamworks.SteamUserStats.GetAchievement("ach48", out bool achieved) && achieved);

                game.Do("click " + M + "/PostcardPanel(Clone)/CloseButton").Do("wait 1");
                Assert.Null(GameObject.Find("PostcardPanel(Clone)"));
                // The demolished hotel stays on this map; a click on it leaves the map clickable.
                ClickPlace(game, "Hotel");
                Assert.False(GameManagerTB.Instance.isSceneTransitionInProgress);
                game.AssertNoExceptions();
            }
        }

        /// <summary>
        /// The LeftShift+Alpha0 cheat adds 250 gold; the expected text uses the "N0" format, so
        /// 1250 would read "1,250" in an English culture, on both the HUD and the map copy.
        /// </summary>
        [Fact]
        public void TheGoldCheatShowsOnTheHudAndItsMapCopy()
        {
            using (TestGame game = NewGame())
            {
                game.Do("click " + Beach + "/MapButton").Do("wait 3");
                // The expected value is computed before the cheat, from the gold held at that
                // moment.
                string gold = (GameManagerTB.Instance.goldAmount + 250).ToString("N0");
                game.Do("key LeftShift Alpha0");
                Assert.Equal(gold, Text(Beach + "/GoldInfo/GoldAmountText"));
                Assert.Equal(gold, Text("GameCanvas/GoldInfoMap/GoldAmountText"));
                game.AssertNoExceptions();
            }
        }

        /// <summary>
        /// Continue must restore day, gold and tickets to the HUD, and the saved electronics
        /// upgrade 1201 must put the metal detector slot on the beach.
        /// </summary>
        [Fact]
        public void ContinueRestoresTheSavedDay()
        {
            using (TestGame game = Continue("{\"currentDay\":3,\"goldAmount\":250,\"ticketAmount\":2,\"ownedElectronicsUpgrades\":[1201]}"))
            {
                Assert.Equal("Day 3", Text(Beach + "/DayInfo/DayInfoText"));
                Assert.Equal("250", Text(Beach + "/GoldInfo/GoldAmountText"));
                Assert.Equal("2", Text(Beach + "/TicketInfo/TicketAmountText"));
                Assert.NotNull(GameObject.Find(Beach + "/MetalDetectorSlot"));
                game.AssertNoExceptions();
            }
        }

        /// <summary>
        /// In the demo, Quit in the pause menu shows a fully visible feedback popup instead of
        /// quitting; Main Menu then loads the MainMenu scene with its Continue button.
        /// </summary>
        [Fact]
        public void ThePauseMenuGoesBackToTheMainMenuAndQuitAsksTheDemoForFeedback()
        {
            using (TestGame game = Continue("{\"currentDay\":3}"))
            {
                game.Do("key Escape").Do("wait 1").Do("click MenuCanvas/PausePanel/QuitButton").Do("wait 1");
                Assert.Equal(1f, GameObject.Find("MenuCanvas/MainPanel/DemoFeedbackPopup(Clone)").GetComponent<CanvasGroup>().alpha);
                Assert.False(Application.QuitRequested);

                // The popup is destroyed by hand, and the wait lets that happen at the end of the
                // frame before the next click.
                Object.Destroy(GameObject.Find("DemoFeedbackPopup(Clone)"));
                game.Do("wait 1").Do("click MenuCanvas/PausePanel/MainMenuButton").Do("wait 3");
                Assert.Equal("MainMenu", Engine.ActiveSceneName);
                Assert.NotNull(GameObject.Find("Menu/MainPanel/ContinueButton"));
                game.AssertNoExceptions();
            }
        }

        /// <summary>
        /// In the full game the same Quit click requests quitting immediately, with no wait needed.
        /// </summary>
        [Fact]
        public void QuitInTheFullGameQuits()
        {
            using (TestGame game = Continue("{\"currentDay\":3}", true))
            {
                game.Do("key Escape").Do("wait 1").Do("click MenuCanvas/PausePanel/QuitButton");
                Assert.True(Application.QuitRequested);
            }
        }
    }
}
