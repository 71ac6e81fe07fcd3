// S5-S8, S10 (settings, pause, languages, demo build, cheat keys) and U2-U3 (tooltips, collection log), through
// the host's scenes and input.
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Most tests write Prefs.json or Game.json through Start, start at the main menu and play from
    /// there; PlayerPrefs-style settings are only read at startup, so they must be on disk first.
    /// </summary>
    public class SettingsTests
    {
        /// <summary>
        /// Beach screen path; its scrollable name needs quoting in click commands when a child name
        /// contains spaces.
        /// </summary>
        const string Beach = "GameCanvas/Beach(Scrollable)";
        /// <summary>
        /// The collection log is instantiated under the beach screen, so its path only resolves
        /// while the log is open.
        /// </summary>
        const string Log = Beach + "/CollectionLogPanelNEW(Clone)/Book/CollectionLogPanel";

        /// <summary>The game started with these saved settings (Prefs.json) and, if given, a saved game continued.</summary>
        static TestGame Start(string prefs = null, string saveJson = null, bool steam = false)
        {
            // Files go into game.DataDir before game.Start so the game reads them during startup
            // rather than after.
            TestGame game = new TestGame();
            if (steam) Steamworks.SteamStandIn.Enable();
            // Prefs.json holds parallel keys and values arrays of strings: the value at index i
            // belongs to the key at index i.
            if (prefs != null) File.WriteAllText(Path.Combine(game.DataDir, "Prefs.json"), prefs);
            if (saveJson != null) File.WriteAllText(Path.Combine(game.DataDir, "Game.json"), saveJson);
            return game.Start();
        }

        /// <summary>
        /// Reads a TMP text by scene path; the object must exist, or Find returns null before the
        /// text is read.
        /// </summary>
        static string Text(string path) { return GameObject.Find(path).GetComponent<TMP_Text>().text; }

        [Fact]
        public void EscapePausesTheFirstTimeTooAndEscapeResumes()
        {
            using (TestGame game = Start())
            {
                game.Do("click Menu/MainPanel/NewGameButton").Do("wait 2").Do("key Escape").Do("wait 1");
                Assert.NotNull(GameObject.Find("MenuCanvas/PausePanel"));
                // The first Escape after a new game already pauses: the pause panel appears and
                // time stops at 0.
                Assert.Equal(0f, Time.timeScale);
                game.Do("key Escape").Do("wait 1");
                // The second Escape removes the whole MenuCanvas and restores normal time.
                Assert.Null(GameObject.Find("MenuCanvas"));
                Assert.Equal(1f, Time.timeScale);
                game.AssertNoExceptions();
            }
        }

        [Fact]
        public void SettingsTabsCycleWithTheKeysAndShowTheKeyboardIcon()
        {
            using (TestGame game = Start())
            {
                game.Do("click Menu/MainPanel/SettingsButton").Do("wait 1");
                Assert.NotNull(GameObject.Find("Menu/SettingsPanel/GeneralContent"));
                // E moves to the next settings tab, so the General content disappears and the
                // controls tab shows the keyboard icon.
                game.Do("key E").Do("wait 1");
                Assert.Null(GameObject.Find("Menu/SettingsPanel/GeneralContent"));
                Image icon = GameObject.Find("Menu/SettingsPanel/ControlsContent/ControlButton/ControlImage").GetComponent<Image>();
                Assert.Equal("KeyboardControlIcon", icon.sprite.name);
                game.AssertNoExceptions();
            }
        }

        [Fact]
        public void GermanTranslatesTheMenuTheHudAndTheMapTooltipAndKeepsEnglishWithoutATranslation()
        {
            using (TestGame game = Start("{\"keys\":[\"Language\"],\"values\":[\"1\"]}"))
            {
                game.Do("wait 1");
                // With the Language pref set to 1 the menu text is already translated on the first
                // screen.
                Assert.Equal("Neues Spiel", Text("Menu/MainPanel/NewGameButton/Text"));
                game.Do("click Menu/MainPanel/NewGameButton").Do("wait 2");
                Assert.Equal("Tag 1", Text(Beach + "/DayInfo/DayInfoText"));
                Assert.Equal("Karte", GameObject.Find(Beach + "/MapButton").GetComponent<LanleLor.TooltipDemo.ReactToPointer>().TooltipMessage);
                // A key with no translation comes back unchanged from Translate instead of empty.
                Assert.Equal("Paused", LocalizationManager.instance.Translate("Paused"));
                // Every collection and its finds carry a German name (the English one where none is translated).
                game.Do("click \"" + Beach + "/CollectionLogButton\"").Do("wait 1");
                Assert.All(GameObject.Find(Log + "/Collections").GetComponentsInChildren<TMP_Text>(), t => Assert.NotEmpty(t.text));
                // The "#i" path suffix picks the i-th clone with that name, counting from 1, so
                // every collection is opened in turn and its items' tooltips checked.
                for (int i = 1; i <= GameManagerTB.Instance.collections.collections.Count; i++)
                {
                    game.Do("click \"" + Log + "/Collections/Viewport/Content/CollectionLogListElementNew(Clone)#" + i + "\"").Do("wait 0.5");
                    Assert.All(GameObject.Find(Log + "/CollectionDetails/Items").GetComponentsInChildren<LanleLor.TooltipDemo.ReactToPointer>(), r => Assert.NotEmpty(r.TooltipMessage));
                }
                game.AssertNoExceptions();
            }
        }

        [Fact]
        public void ABrokenPrefsFileLogsItsErrorAndKeepsTheDefaults()
        {
            using (TestGame game = Start("{broken"))
            {
                // The unreadable JSON is reported in the game's output and the menu stays on its
                // default English text.
                Assert.Contains("Prefs load error", game.Output.ToString());
                Assert.Equal("New Game", Text("Menu/MainPanel/NewGameButton/Text"));
            }
        }

        [Fact]
        public void TheDemoPanelOpensInTheMainMenuWithQQForChineseAndNotInTheFullGame()
        {
            using (TestGame game = Start("{\"keys\":[\"Language\"],\"values\":[\"4\"]}"))
            {
                // A demoTime of 1 makes TriggerDemoEnd end the demo almost at once, so the demo
                // panel is up after the wait.
                DemoManager.instance.demoTime = 1;
                DemoManager.instance.TriggerDemoEnd();
                game.Do("wait 2").Do("click Menu/DemoPanel/DiscordButton").Do("click Menu/DemoPanel/WishlistButton");
                Assert.NotNull(GameObject.Find("Menu/DemoPanel/QQButton"));
                Assert.Equal("logo_zh_simplified", GameObject.Find("Menu/MainPanel/Logo").GetComponent<Image>().sprite.name);
                // Single shows only the Discord button opened a URL; the wishlist click adds
                // nothing to OpenedUrls.
                Assert.StartsWith("https://discord.gg/", Application.OpenedUrls.Single());
                game.AssertNoExceptions();
            }
            using (TestGame game = Start())
            {
                // Setting version 1.0.0 marks the full game, and the same demo-end trigger then
                // shows no panel.
                Application.SetVersionForTest("1.0.0");
                DemoManager.instance.demoTime = 1;
                DemoManager.instance.TriggerDemoEnd();
                game.Do("wait 2");
                Assert.Null(GameObject.Find("Menu/DemoPanel"));
            }
        }

        [Fact]
        public void TheLinksFollowTheLanguageAndTheCrossPromoNeedsSteam()
        {
            using (TestGame game = Start("{\"keys\":[\"Language\"],\"values\":[\"4\"]}"))
            {
                game.Do("click Menu/MainPanel/BelraLioButton").Do("click Menu/MainPanel/StudioLogo").Do("wait 0.1");
                // Both buttons' URLs are recorded in click order; with this language the community
                // link is the QQ-group one.
                Assert.Equal(new[] { "https://groups.example/q/community", "https://lanlelor.studio" }, Application.OpenedUrls);
                game.Do("click Menu/MainPanel/CrossPromo/CozyButton");
                // Without Steam the cross-promotion button opens no overlay page; the second run
                // enables Steam and expects exactly one.
                Assert.Empty(Steamworks.SteamStandIn.OverlayPages);
            }
            using (TestGame game = Start(null, null, true))
            {
                game.Do("click Menu/MainPanel/CrossPromo/CozyButton");
                Assert.Single(Steamworks.SteamStandIn.OverlayPages);
                game.AssertNoExceptions();
            }
        }

        [Fact]
        public void CheatKeysGiveGoldHeartsAndTheTrailerFindsAndTheSpeedKeysScaleTime()
        {
            using (TestGame game = Start())
            {
                game.Do("click Menu/MainPanel/NewGameButton").Do("wait 2");
                int gold = GameManagerTB.Instance.goldAmount;
                // Shift with 0, 6 and Y are cheat keys: 0 adds 250 gold, 6 sets hearts and Y
                // buries trailer finds.
                game.Do("key LeftShift Alpha0").Do("key LeftShift Alpha6").Do("key LeftShift Y").Do("wait 0.5");
                Assert.Equal(gold + 250, GameManagerTB.Instance.goldAmount);
                // Enumerable.Range(9001, 7) yields ids 9001 through 9007, each expected at heart
                // level 7.
                Assert.All(Enumerable.Range(9001, 7), id => Assert.Equal(7, GameManagerTB.Instance.npcHeartLevels[id]));
                int[] buried = ItemSpawner.instance.itemSpawnPoints.SelectMany(p => p.GetComponentsInChildren<BeachItemInfo>())
                    .Where(i => i.isBuried).Select(i => i.item.ItemId).OrderBy(id => id).ToArray();
                // xUnit's Subset takes the superset first, so all four listed ids must be among
                // the buried items; other buried items are allowed.
                Assert.Subset(buried.ToHashSet(), new[] { 105, 108, 110, 140 }.ToHashSet());
                // Equals doubles the time scale to 2, and Show's text then carries the FPS
                // counter.
                game.Do("key Equals");
                Assert.Equal(2f, Time.timeScale);
                Assert.Contains("FPS: ", game.Show());
                game.AssertNoExceptions();
            }
        }

        [Fact]
        public void TheCollectionLogListsTheCollectionsTurnsItsCardsAndEscapeClosesItWithoutPausing()
        {
            using (TestGame game = Start())
            {
                game.Do("click Menu/MainPanel/NewGameButton").Do("wait 2");
                // Hovering the log button shows its tooltip text without clicking.
                game.Do("move \"" + Beach + "/CollectionLogButton\"").Do("wait 0.1");
                Assert.Equal("Collection Log", Text("GameCanvas/Controller/Pointers/Tooltip/TextPanel/Text"));
                // Marking item 140 discovered before opening the log gives the first collection's
                // progress of 1 out of 9.
                GameManagerTB.Instance.discoveredItems.Add(140);
                game.Do("click \"" + Beach + "/CollectionLogButton\"").Do("wait 1");
                Assert.Equal("Shore Treasures", Text(Log + "/CollectionDetails/CollectionNameText"));
                Assert.Equal("1 out of 9 items found", Text(Log + "/Collections/Viewport/Content/CollectionLogListElementNew(Clone)/ProgressText"));
                Assert.Equal(9, GameObject.Find(Log + "/CollectionDetails/Items/Viewport/Content").transform.childCount);
                // The last card, hovered and left, stays the last.
                GameObject lastCard = GameObject.Find(Log + "/CollectionDetails/Items/Viewport/Content").transform.GetChild(8).gameObject;
                game.Do("move \"" + Log + "/CollectionDetails/Items/Viewport/Content/CollectionItemListElement(Clone)#9\"").Do("wait 0.1");
                game.Do("move " + Log + "/CollectionDetails/CollectionNameText").Do("wait 0.1");
                Assert.Equal(8, lastCard.transform.GetSiblingIndex());
                CanvasGroup left = GameObject.Find(Log + "/CollectionDetails/Arrows/LeftArrow").GetComponent<CanvasGroup>();
                // On the first page the left arrow is fully transparent; one click right makes it
                // visible.
                Assert.Equal(0f, left.alpha);
                game.Do("click " + Log + "/CollectionDetails/Arrows/RightArrow").Do("wait 1");
                Assert.Equal(1f, left.alpha);
                game.Do("key Escape").Do("wait 1");
                Assert.Null(GameObject.Find(Beach + "/CollectionLogPanelNEW(Clone)"));
                // Escape closes the log itself, and time stays at 1, so it did not open the pause
                // menu on the way.
                Assert.Equal(1f, Time.timeScale);
                game.AssertNoExceptions();
            }
        }

        [Fact]
        public void TutorialsNeedTheirSettingWaitTwoSecondsChainAndShowAgain()
        {
            using (TestGame game = Start())
            {
                game.Do("click Menu/MainPanel/NewGameButton").Do("wait 2");
                // With no TutorialToggle pref, no tutorial message appears after a new game.
                Assert.Null(GameObject.Find("GameCanvas/TutorialMessage(Clone)"));
            }
            using (TestGame game = Start("{\"keys\":[\"TutorialToggle\"],\"values\":[\"1\"]}"))
            {
                game.Do("click Menu/MainPanel/NewGameButton").Do("wait 1.2");
                // Escape, a click on the message and Shift+T within two seconds of its appearance
                // change nothing: still one tutorial, and no pause menu.
                game.Do("key Escape").Do("click GameCanvas/TutorialMessage(Clone)").Do("key LeftShift T").Do("wait 0.5");
                Assert.Single(Object.FindObjectsByType<TutorialInfo>(FindObjectsSortMode.None));
                Assert.False(GameObject.Find("MenuCanvas") != null);
                game.Do("wait 2").Do("click GameCanvas/TutorialMessage(Clone)").Do("wait 1");
                TutorialManagerTB tutorials = GameObject.Find("GameCanvas").GetComponent<TutorialManagerTB>();
                // A click after the two seconds moves the chain on to tutorial 4002.
                Assert.Equal(4002, tutorials.currentTutorialId);
                game.Do("wait 2.5").Do("click GameCanvas/TutorialMessage(Clone)").Do("wait 4");
                game.Do("click \"" + Beach + "/DisplayLastTutorialButton\"").Do("wait 1");
                // The replay button brings back the last tutorial shown, keeping 4002 as the
                // current one.
                Assert.Equal(4002, tutorials.currentTutorialId);
                Assert.NotNull(GameObject.Find("GameCanvas/TutorialMessage(Clone)"));
                game.AssertNoExceptions();
            }
        }

        [Fact]
        public void ClickToHoldTheVolumesAndTheAutismFilterComeFromThePrefs()
        {
            using (TestGame game = Start("{\"keys\":[\"ClickToHoldToggle\",\"MasterVolume\",\"TrackVolume\",\"SoundEffects\",\"AutismFilter\"],\"values\":[\"1\",\"0.5\",\"0.8\",\"0.4\",\"1\"]}"))
            {
                game.Do("click Menu/MainPanel/NewGameButton").Do("wait 2").Do("click " + Beach + "/ShovelSlot/Shovel").Do("wait 1");
                // With click-to-hold on, one click lifts the shovel out of its slot and a click
                // elsewhere puts it back.
                Assert.Null(GameObject.Find(Beach + "/ShovelSlot/Shovel"));
                game.Do("click " + Beach + "/DayInfo").Do("wait 1");
                Assert.NotNull(GameObject.Find(Beach + "/ShovelSlot/Shovel"));
                // Music volume is master times track: 0.5 × 0.8 = 0.4; the click effect is master
                // times effects: 0.5 × 0.4 = 0.2.
                Assert.Equal(0.4f, GameObject.Find("Music").GetComponent<AudioSource>().volume, 3);
                Assert.Equal(0.2f, GameObject.Find("Audio/ClickGeneral").GetComponent<AudioSource>().volume, 3);

                // Takes the first dig spot within 9 units of x 0 to hover the rake over.
                DigSpot spot = ItemSpawner.instance.itemSpawnPoints.Select(s => s.GetComponent<DigSpot>()).First(s => Mathf.Abs(s.transform.position.x) < 9f);
                game.Do("click " + Beach + "/RakeSlot/Rake").Do("move " + Beach + "/ScrollableParent/DigSpots/" + spot.name).Do("wait 0.1");
                // With the filter pref on, the rake's scraping loop is kept at volume 0.
                Assert.Equal(0f, GameObject.Find("Audio/SandScrapingWithRakeLoop").GetComponent<AudioSource>().volume);
                // Sources whose name starts with AUDIOTODISABLE are refused by Play, which logs a
                // message instead.
                GameAudioManager.instance.Play(new GameObject("AUDIOTODISABLEWaves").AddComponent<AudioSource>());
                Assert.Contains("Not playing this", game.Output.ToString());
                game.AssertNoExceptions();
            }
        }

        [Fact]
        public void MusicStartsAtStoredVolumesAboveOneScaledDownAsTheSettingsReadThem()
        {
            using (TestGame game = Start("{\"keys\":[\"MasterVolume\",\"TrackVolume\"],\"values\":[\"50\",\"8\"]}"))
            {
                game.Do("click Menu/MainPanel/NewGameButton").Do("wait 2");
                // Stored 50 and 8 end at the same 0.4 the previous test gets from 0.5 and 0.8.
                Assert.Equal(0.4f, GameObject.Find("Music").GetComponent<AudioSource>().volume, 3);
            }
        }

        [Fact]
        public void QuitInTheDemoMainMenuAsksForFeedbackAndRejectQuits()
        {
            using (TestGame game = Start())
            {
                game.Do("click Menu/MainPanel/QuitButton").Do("wait 1");
                // In the demo, Quit first shows the feedback popup and does not quit; only Reject
                // requests the quit.
                Assert.False(Application.QuitRequested);
                game.Do("click \"Menu/MainPanel/DemoFeedbackPopup(Clone)/Box/RejectButton\"");
                Assert.True(Application.QuitRequested);
            }
        }
    }
}
