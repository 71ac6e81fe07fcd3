// The beach fair (F1-F8, T8): the daily booth, tickets, each booth's rounds and pays, the seashell board.
using System.Collections.Generic;
using System.Linq;
using EasyUI.PickerWheelUI;
using Spine.Unity;
using Steamworks;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class FairTests
    {
        /// <summary>
        /// Booth paths below are built by appending a booth's clone name to this prefix, so the
        /// fair's parent object must sit directly under GameCanvas with this name.
        /// </summary>
        const string Fair = "GameCanvas/BeachFair/";

        /// <summary>A new game, then the fair through the map, with the booth of that index pinned as the day's.</summary>
        static TestGame AtTheFair(int booth, int tickets = 0, bool tutorials = false)
        {
            TestGame game = new TestGame().Start();
            game.Do("click Menu/MainPanel/NewGameButton").Do("wait 2");
            // Tutorials on, as far as the map's step to the fair (the beach's own chain runs on the beach).
            GameObject.Find("GameCanvas").GetComponent<TutorialManagerTB>().enabled = tutorials;
            GameManagerTB.Instance.didOpenMap = GameManagerTB.Instance.didVisitJunkStore = tutorials;
            BeachFairManager fair = GameManagerTB.Instance.beachFairParent.GetComponent<BeachFairManager>();
            // Cutting the prefab list down to the one chosen prefab makes that booth the only one
            // the fair can put up for the day. It is set before the map is opened, so the visit
            // below already uses the shortened list. A negative index leaves the full list, as the
            // vendor and tutorial tests need.
            if (booth >= 0) fair.minigamePrefabs = new List<GameObject> { fair.minigamePrefabs[booth] };
            // The ticket count is written straight into the game state, so a test with the default
            // of 0 arrives holding no tickets, which the no-ticket test relies on.
            GameManagerTB.Instance.ticketAmount = tickets;
            game.Do("click GameCanvas/Beach(Scrollable)/MapButton").Do("wait 3");
            // The path is wrapped in quotes because "Beach Fair" contains a space, and commands
            // such as drag split their arguments on spaces.
            game.Do("click \"GameCanvas/Beach(Scrollable)/Map(Clone)/ScrollableParent/Beach Fair\"").Do("wait 3");
            return game;
        }

        /// <summary>
        /// This reads the live amount on every access, so each read after a step sees that step's
        /// payout.
        /// </summary>
        static int Gold { get { return GameManagerTB.Instance.goldAmount; } }

        /// <summary>
        /// True while the map button cannot be clicked; the tests use it to check that a round
        /// blocks leaving the fair and that its end allows it again.
        /// </summary>
        static bool MapLocked { get { return !BeachFairManager.Instance.mapButton.GetComponent<Button>().interactable; } }

        [Fact]
        public void TheVendorSellsATicketForAHundredGold()
        {
            using (TestGame game = AtTheFair(-1))
            {
                // 150 gold covers exactly one ticket at 100, so the second click below meets 50
                // gold and must change nothing.
                GameManagerTB.Instance.goldAmount = 150;
                game.Do("click " + Fair + "TicketVendor");
                // The gold and ticket texts are checked as well as the fields, so the displayed
                // amounts must update on purchase.
                Assert.Equal("50", GameObject.Find("GoldAmountText").GetComponent<TMP_Text>().text);
                Assert.Equal("1", GameObject.Find("TicketAmountText").GetComponent<TMP_Text>().text);
                game.Do("click " + Fair + "TicketVendor");
                Assert.Equal(50, Gold);
                Assert.Equal(1, GameManagerTB.Instance.ticketAmount);
                game.AssertNoExceptions();
            }
        }

        [Fact]
        public void TheFirstVisitWithTutorialsGetsTheTutorialWheelAndANewDayANewBooth()
        {
            using (TestGame game = AtTheFair(-1, 0, true))
            {
                // With tutorials on and no booth pinned, the fair is expected to put up the
                // tutorial version of the wheel.
                GameObject booth = game.Find(Fair + "WheelOfFortuneMinigameTutorialVersion(Clone)");
                Assert.NotNull(booth);
                Assert.True(MapLocked);
                // The wait gives the spin time to finish; only then may the map button work again.
                game.Do("click " + Fair + "WheelOfFortuneMinigameTutorialVersion(Clone)/SpinButton").Do("wait 5");
                Assert.False(MapLocked);
                Assert.True(GameManagerTB.Instance.didVisitBeachFair);

                // Back to the beach for the next day (as its confirmation does), then to the fair again.
                GameManagerTB.Instance.SceneTransition(GameManagerTB.Instance.currentScene, GameManagerTB.Instance.beachParent);
                // The flag is set in the same frame as the transition to the beach, so the arrival
                // is handled as a day change, which also writes the save checked next.
                GameManagerTB.Instance.isProceedingToNextDay = true;
                game.Do("wait 4");
                Assert.Contains("\"didVisitBeachFair\":true", System.IO.File.ReadAllText(System.IO.Path.Combine(game.DataDir, "Game.json")));
                GameManagerTB.Instance.SceneTransition(GameManagerTB.Instance.currentScene, GameManagerTB.Instance.beachFairParent);
                game.Do("wait 4");
                // The reference is kept from before the day change, and Unity's overloaded
                // equality makes a destroyed object compare equal to null; Assert.Null would fail
                // on it, so == is used.
                Assert.True(booth == null);
                GameObject today = BeachFairManager.Instance.currentMinigame;
                // Unity names an instantiated object after its prefab plus "(Clone)", which is how
                // the day's booth is matched to an entry in the prefab list.
                Assert.Contains(BeachFairManager.Instance.minigamePrefabs, p => p.name + "(Clone)" == today.name);
                Assert.False(MapLocked);
            }
        }

        [Fact]
        public void ARoundSpendsATicketAndWithNoneTheMessageShowsOnce()
        {
            // Enabled before the game is created, so it is in effect for the SteamUserStats reads
            // at the end of this test.
            SteamStandIn.Enable();
            using (TestGame game = AtTheFair(4))
            {
                // Booth index 4 is the duck booth, the same index the duck test below uses.
                string play = Fair + "ShootADuckMinigame(Clone)/PlayButton";
                // Both clicks are made with no tickets; only direct children of the fair parent
                // are counted, and exactly one message is expected after the second click.
                game.Do("click " + play).Do("click " + play);
                Assert.Equal(1, GameManagerTB.Instance.beachFairParent.transform.Cast<Transform>().Count(t => t.name == "YouHaveNoTicketsMessagePrefab(Clone)"));
                // No round started, so the games-played counter stays at zero.
                Assert.Equal(0, GameManagerTB.Instance.totalNumOfBeachFairGamesPlayed);
                // The message is dismissed by clicking it after the wait, and one more second lets
                // it be removed.
                game.Do("wait 3").Do("click " + Fair + "YouHaveNoTicketsMessagePrefab(Clone)").Do("wait 1");
                Assert.Null(game.Find(Fair + "YouHaveNoTicketsMessagePrefab(Clone)"));

                GameManagerTB.Instance.ticketAmount = 2;
                // The counter is set to 14 so that this round makes it 15; at that count ach43 is
                // expected to be unlocked and ach51 not.
                GameManagerTB.Instance.totalNumOfBeachFairGamesPlayed = 14;
                game.Do("click " + play);
                Assert.Equal(1, GameManagerTB.Instance.ticketAmount);
                Assert.Equal(15, GameManagerTB.Instance.totalNumOfBeachFairGamesPlayed);
                Assert.True(MapLocked);
                // The text that game.Show returns for the booth is expected to contain the "- 1"
                // ticket notice while the round runs.
                Assert.Contains("- 1", game.Show(Fair + "ShootADuckMinigame(Clone)"));
                Assert.True(SteamUserStats.GetAchievement("ach43", out bool ach43) && ach43);
                Assert.False(SteamUserStats.GetAchievement("ach51", out bool ach51) && ach51);
                game.AssertNoExceptions();
            }
        }

        [Fact]
        public void CoconutsPayForThreeAlike()
        {
            using (TestGame game = AtTheFair(0, 1))
            {
                string b = Fair + "CoconutMinigame(Clone)/";
                int before = Gold;
                game.Do("click " + b + "PlayButton");
                CoconutMinigameManager manager = CoconutMinigameManager.Instance;
                // Holders are clicked in order from 1 to 9, stopping as soon as the round ends, so
                // at most nine coconuts are revealed.
                for (int i = 1; i <= 9 && !manager.gameEnded; i++) game.Do("click " + b + "CoconutHolder" + i + "/Coconut");
                Assert.True(manager.gameEnded);
                // Exactly one reward name must appear on three revealed coconuts; Single throws if
                // there is none or more than one, which fails the test.
                string won = manager.coconuts.Where(c => c.isRevealed).GroupBy(c => c.reward.name).Single(g => g.Count() == 3).Key;
                // The amount is parsed from the reward name's characters after the first four. For
                // example, a name whose tail after those four characters is "25" means a payout of
                // 25.
                Assert.Equal(before + int.Parse(won.Substring(4)), Gold);
                Assert.False(MapLocked);
                game.AssertNoExceptions();
            }
        }

        [Fact]
        public void AFishUnderTheHookPaysAndAMissBringsTheButtonsBack()
        {
            using (TestGame game = AtTheFair(1, 2))
            {
                string b = Fair + "FishingMinigame(Clone)/";
                FishingMinigameManager manager = FishingMinigameManager.Instance;
                // The hook's transform is taken once and read again on every frame of the loops
                // below.
                Transform hook = manager.hook.transform;
                int before = Gold;
                game.Do("click " + b + "PlayButton");
                while (manager.fishSpots.Any(s => Mathf.Abs(s.transform.localPosition.x - hook.localPosition.x) < 150)) game.Host.Frames(1);
                // The pond is clicked only when no fish spot lies within 150 units of the hook
                // horizontally, so this drop is a miss. The wait lets the drop finish.
                game.Do("click " + b + "Pond").Do("wait 3");
                Assert.Equal(before, Gold);
                // After a miss the play button is clickable again, ready for the second round.
                Assert.True(game.Find(b + "PlayButton").GetComponent<Button>().interactable);
                Assert.False(MapLocked);

                game.Do("click " + b + "PlayButton");
                GameObject spot = null;
                // The hook, going right, drops over the fish's body a little off its centre (it moves on during the click).
                while (spot == null) { game.Host.Frames(1); spot = manager.fishSpots.FirstOrDefault(s => hook.localPosition.x - s.transform.localPosition.x is > -75f and < -55f); }
                // The reward is read before the catch because the spot's fish changes when it is
                // caught; afterwards each spot is expected to hold exactly one child again.
                int reward = spot.GetComponentInChildren<Fish>().rewardValue;
                // The drop is accepted when the hook is 55 to 75 units left of the spot's centre.
                // For example, a hook at x 100 over a spot at x 165 gives -65, which falls inside
                // that band.
                game.Do("click " + b + "Pond").Do("wait 6");
                Assert.Equal(before + reward, Gold);
                Assert.All(manager.fishSpots, s => Assert.Equal(1, s.transform.childCount));
                Assert.False(MapLocked);
                game.AssertNoExceptions();
            }
        }

        [Fact]
        public void TheBasketCatchesFruitAndTheBoundaryTakesTheRest()
        {
            using (TestGame game = AtTheFair(2, 1))
            {
                string b = Fair + "FruitCollectorMinigame(Clone)/";
                int before = Gold;
                // Random here is UnityEngine.Random, since System is not imported; seeding it
                // fixes the fruit sequence so the catch count repeats from run to run.
                Random.InitState(3);
                game.Do("click " + b + "PlayButton").Do("drag " + b + "Basket " + b + "FruitSpawnPoint 16");
                int caught = FruitCollectorMinigameManager.Instance.fruitsCollected;
                Assert.True(caught > 0);
                Assert.Equal(caught.ToString(), game.Find(b + "ScoreText").GetComponent<TMP_Text>().text);
                // Each caught fruit pays 5 gold; for example, 4 caught adds 20.
                Assert.Equal(before + 5 * caught, Gold);
                // No Fruit component is left anywhere under the fair after the round, so fruit
                // that was not caught has been removed.
                Assert.Empty(GameManagerTB.Instance.beachFairParent.GetComponentsInChildren<Fruit>());
                Assert.False(MapLocked);
                game.AssertNoExceptions();
            }
        }

        [Fact]
        public void ThePearlPaysMoreInAStreakAndAMissResetsIt()
        {
            using (TestGame game = AtTheFair(3, 3))
            {
                string b = Fair + "OysterShuffleMinigame(Clone)/";
                // The manager is taken from the spawned booth object rather than from a static
                // instance.
                OysterShuffleMinigameManager manager = GameObject.Find("OysterShuffleMinigame(Clone)").GetComponent<OysterShuffleMinigameManager>();
                int gold = Gold;
                // Two wins in a row pay 50 and then 55, so the streak raises the pay for the
                // second win.
                foreach (int pay in new[] { 50, 55 })
                {
                    game.Do("click " + b + "PlayButton").Do("wait 1");
                    Oyster pearl = manager.oysters.Single(o => o.HasPearl);
                    // At the start of a round the pearl's oyster plays "close2open full", which is
                    // how the player sees where the pearl is.
                    Assert.Equal("close2open full", pearl.GetComponentInChildren<SkeletonGraphic>().AnimationState.GetCurrent(0).Animation.Name);
                    // Clicking the pearl before the shuffle ends must pay nothing.
                    game.Do("click " + b + pearl.name);
                    Assert.Equal(gold, Gold);
                    // The wait covers the shuffle; the pearl is clicked afterwards, and the second
                    // wait lets the payout land.
                    game.Do("wait 6").Do("click " + b + pearl.name).Do("wait 4");
                    // The assignment inside the assert raises the running expected total, so the
                    // next round compares against 50 and then 105 more than the start.
                    Assert.Equal(gold += pay, Gold);
                }
                game.Do("click " + b + "PlayButton").Do("wait 7");
                // The third round is lost on purpose by clicking the first oyster without the
                // pearl, after a longer wait for the shuffle.
                game.Do("click " + b + manager.oysters.First(o => !o.HasPearl).name).Do("wait 4");
                Assert.Equal(gold, Gold);
                // After the miss the shuffle count is expected to be 5.
                Assert.Equal(5, manager.shuffleCount);
                Assert.False(MapLocked);
                game.AssertNoExceptions();
            }
        }

        [Fact]
        public void RaisedDucksPayWhenShotAndLoweredOnesDoNot()
        {
            using (TestGame game = AtTheFair(4, 1))
            {
                string b = Fair + "ShootADuckMinigame(Clone)/";
                int gold = Gold, shots = 0;
                game.Do("click " + b + "PlayButton");
                // 64 passes with a quarter-second wait each give about 16 seconds of play.
                for (int i = 0; i < 64; i++)
                {
                    foreach (DuckTarget duck in GameObject.Find("ShootADuckMinigame(Clone)").GetComponentsInChildren<DuckTarget>())
                    {
                        // A duck counts as raised only when it is up, can be shot and is not
                        // moving.
                        bool raised = duck.isUp && duck.canBeShot && !LeanTween.isTweening(duck.gameObject);
                        // Ducks that are up but cannot be shot, and ducks in motion, are skipped.
                        // That leaves raised ducks, which must pay, and fully lowered ducks, which
                        // must not.
                        if (!raised && (duck.isUp || LeanTween.isTweening(duck.gameObject))) continue;
                        game.Do("click " + b + duck.name);
                        if (raised) shots++;
                        // Every hit on a raised duck pays 10; for example, after 3 such shots the
                        // expected gold is 30 above the start, and a click on a lowered duck
                        // leaves it there.
                        Assert.Equal(gold + 10 * shots, Gold);
                    }
                    game.Do("wait 0.25");
                }
                Assert.True(shots > 0);
                Assert.False(MapLocked);
                game.AssertNoExceptions();
            }
        }

        [Fact]
        public void TheTenthSpinAfterNineLossesIsATriple()
        {
            using (TestGame game = AtTheFair(5, 1))
            {
                string b = Fair + "SlotMachineMinigame(Clone)/";
                SlotMachineMinigameManager manager = GameObject.Find("SlotMachineMinigame(Clone)").GetComponent<SlotMachineMinigameManager>();
                // Host.Builder.Set writes the field by name, making this spin the tenth since the
                // last win.
                Host.Builder.Set(manager, "spinsSinceLastWin", 9);
                int gold = Gold;
                game.Do("click " + b + "MachineHandle").Do("wait 6");
                int[] r = manager.reelResults;
                Assert.True(r[0] == r[1] && r[1] == r[2]);
                // The payout is picked by the tripled symbol's index; for example, three of symbol
                // 2 pay 300 and three of symbol 3 pay 50.
                Assert.Equal(gold + new[] { 100, 150, 300, 50 }[r[0]], Gold);
                // The only ticket was spent on this spin.
                Assert.Equal(0, GameManagerTB.Instance.ticketAmount);
                Assert.False(MapLocked);
                game.AssertNoExceptions();
            }
        }

        [Fact]
        public void TheWheelPaysTheLandedPieceAndKeepsTheTickets()
        {
            using (TestGame game = AtTheFair(6, 2))
            {
                string b = Fair + "WheelOfFortuneMinigame(Clone)/";
                int gold = Gold;
                game.Do("click " + b + "SpinButton").Do("wait 5");
                // The win is measured as the change in gold and must equal the amount on one of
                // the wheel's pieces.
                int won = Gold - gold;
                Assert.Contains(GameObject.Find("WheelOfFortuneMinigame(Clone)").GetComponent<PickerWheel>().wheelPieces, p => p.Amount == won);
                Assert.Equal(2, GameManagerTB.Instance.ticketAmount);
                game.AssertNoExceptions();
            }
        }

        const string Board = "GameCanvas/Beach(Scrollable)/Map(Clone)/SeaShellMinigamePanel(Clone)/";

        /// <summary>A new game on day 3 with the map open over the beach, then the seashell board.</summary>
        static TestGame AtTheBoard(TestGame game)
        {
            game.Do("click Menu/MainPanel/NewGameButton").Do("wait 2");
            // The day is set before the board is first opened, since opening it reads the game
            // state.
            GameManagerTB.Instance.day = 3;
            return OpenBoard(game);
        }

        static TestGame OpenBoard(TestGame game)
        {
            game.Do("click GameCanvas/Beach(Scrollable)/MapButton").Do("wait 3");
            return game.Do("click GameCanvas/Beach(Scrollable)/Map(Clone)/ScrollableParent/SeaShellMinigame").Do("wait 1");
        }

        /// <summary>
        /// Returns the first child of the tile tagged SeaShell, with "(Clone)" stripped; shell
        /// objects are named by level, so "3(Clone)" gives "3". An empty tile gives "". Tiles are
        /// numbered from 1.
        /// </summary>
        static string Shell(int tile)
        {
            Transform shell = GameObject.Find(Board + "Tiles/Tile" + tile).transform.Cast<Transform>().FirstOrDefault(t => t.CompareTag("SeaShell"));
            return shell == null ? "" : shell.name.Replace("(Clone)", "");
        }

        static string Moves { get { return GameObject.Find(Board + "MovesLeftText").GetComponent<TMP_Text>().text; } }

        [Fact]
        public void TileClicksSpawnShellsEqualOnesMergeAndTheBoardIsKept()
        {
            using (TestGame game = AtTheBoard(new TestGame().Start()))
            {
                Assert.Equal("16", Moves);
                // At this point the tutorial id is 4023, and its message is dismissed before any
                // tile is clicked.
                Assert.Equal(4023, TutorialManagerTB.Instance.currentTutorialId);
                game.Do("wait 2").Do("click GameCanvas/TutorialMessage(Clone)").Do("wait 1");

                // Each click on an empty tile spawns one shell and costs one move, so five clicks
                // take 16 moves to 11.
                for (int i = 1; i <= 5; i++) game.Do("click " + Board + "Tiles/Tile" + i);
                Assert.Equal("11", Moves);
                // a is the first of the five tiles whose level repeats on a later tile, and b is
                // the first such later tile. If spawned levels stay within 1 to 4, five shells
                // always contain such a pair.
                int a = Enumerable.Range(1, 5).First(i => Enumerable.Range(i + 1, 5 - i).Any(j => Shell(j) == Shell(i)));
                int b = Enumerable.Range(a + 1, 5 - a).First(j => Shell(j) == Shell(a));
                int level = int.Parse(Shell(a)), gold = Gold;
                Assert.InRange(level, 1, 4);
                // The shell object on tile a is dragged onto tile b, which merges the two into a
                // single shell one level higher on b.
                game.Do("drag " + Board + "Tiles/Tile" + a + "/" + level + "(Clone) " + Board + "Tiles/Tile" + b).Do("wait 1");
                Assert.Equal("", Shell(a));
                Assert.Equal((level + 1).ToString(), Shell(b));
                // A merge at a low level pays 1 gold, and the map's gold text shows the new total.
                Assert.Equal(gold + 1, Gold);
                Assert.Equal((gold + 1).ToString(), GameObject.Find("GameCanvas/GoldInfoMap/GoldAmountText").GetComponent<TMP_Text>().text);

                string[] board = Enumerable.Range(1, 16).Select(Shell).ToArray();
                game.Do("click " + Board + "ClosePanel").Do("wait 1");
                Assert.Null(game.Find(Board));
                game.Do("click GameCanvas/Beach(Scrollable)/Map(Clone)/ScrollableParent/SeaShellMinigame").Do("wait 1");
                // After closing and reopening, the board, the move count and the dismissed
                // tutorial are all unchanged.
                Assert.Equal(board, Enumerable.Range(1, 16).Select(Shell).ToArray());
                Assert.Equal("11", Moves);
                Assert.Null(game.Find("GameCanvas/TutorialMessage(Clone)"));
                game.AssertNoExceptions();
            }
        }

        [Fact]
        public void MergesPayByLevelMovesRunOutAndTheBoardIsSavedAtTheDayChange()
        {
            using (TestGame game = new TestGame().Start())
            {
                game.Do("click Menu/MainPanel/NewGameButton").Do("wait 2");
                GameManagerTB g = GameManagerTB.Instance;
                g.day = 5;
                g.didVisitSeaShellMinigame = true;
                // Tiles 1 to 4 hold two level-5 shells and two level-16 shells, padded below with
                // empty tiles to 16.
                g.seaShellsOnBoard = new List<string> { "5", "5", "16", "16" };
                g.seaShellsOnBoard.AddRange(Enumerable.Repeat("", 12));
                // The last interaction day is set to the current day, so opening the board does
                // not refill the moves and they stay at 0.
                g.lastInteractedDayMergeMinigame = 5;
                g.movesLeft = 0;
                OpenBoard(game);
                Assert.Equal("0", Moves);
                // With no moves left, clicking an empty tile spawns nothing.
                game.Do("click " + Board + "Tiles/Tile5");
                Assert.Equal("", Shell(5));

                int gold = Gold;
                game.Do("drag " + Board + "Tiles/Tile1/5(Clone) " + Board + "Tiles/Tile2").Do("wait 1");
                // Merging two level-5 shells pays 2 gold.
                Assert.Equal(gold += 2, Gold);
                game.Do("drag " + Board + "Tiles/Tile3/16(Clone) " + Board + "Tiles/Tile4").Do("wait 1");
                Assert.Equal(gold += 100, Gold);
                // Two level-16 shells pay 100 and leave both tiles empty, while the earlier merge
                // left a 6 on tile 2.
                Assert.Equal(new[] { "", "6", "", "" }, Enumerable.Range(1, 4).Select(Shell).ToArray());
                game.Do("click " + Board + "ClosePanel").Do("wait 1");

                // The next day: the board is saved, and the moves refill (24 with DIY 1120, +10 at heart 7, +2 from fruit).
                g.ownedDIYUpgrades.Add(1120);
                // 24 + 10 + 2 = 36, the count expected after the next day's refill.
                g.npcHeartLevels[9003] = 7;
                g.extraMoveInSeashellMergeByFruit = 2;
                g.SceneTransition(g.currentScene, g.beachParent);
                g.isProceedingToNextDay = true;
                game.Do("wait 4");
                // The saved file must begin the board with an empty tile, the 6 and an empty tile.
                Assert.Contains("\"seaShellsOnBoard\":[\"\",\"6\",\"\"", System.IO.File.ReadAllText(System.IO.Path.Combine(game.DataDir, "Game.json")));
                OpenBoard(game);
                Assert.Equal("6", Shell(2));
                Assert.Equal("36", Moves);
                // A reset clears the board and refills to the same day's count.
                game.Do("click " + Board + "Tiles/Tile1");
                MergeMinigameManager.instance.ResetBoard();
                game.Do("wait 1");
                Assert.Equal("", Shell(2));
                Assert.Equal("36", Moves);
                game.AssertNoExceptions();
            }
        }
    }
}
