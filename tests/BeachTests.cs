// B1-B14: beach and island days and what is done on the sand, through the host's scenes and input.
using System.IO;
using System.Linq;
using Steamworks;
using TMPro;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class BeachTests
    {
        const string B = "GameCanvas/Beach(Scrollable)";

        /// <summary>A new game on the beach; full makes it the full game (a test's own version switch).</summary>
        static TestGame NewGame(bool full = false, bool clickToHold = true)
        {
            TestGame game = new TestGame();
            File.WriteAllText(Path.Combine(game.DataDir, "Prefs.json"), clickToHold ? "{\"keys\":[\"ClickToHoldToggle\"],\"values\":[\"1\"]}" : "{}");
            game.Start();
            if (full) Application.SetVersionForTest("0.9.3");
            game.Do("click Menu/MainPanel/NewGameButton").Do("wait 2");
            return game;
        }

        static readonly string[] s_SaveLists =
        {
            "discoveredItems", "ownedDIYUpgrades", "itemsOnTheCounterIDs", "itemsOnDryingSlots", "itemsOnTheCounterPrices", "ownedElectronicsUpgrades",
            "pollutantsCleaned", "ownedLawUpgrades", "completedQuests", "npcHeartLevels", "npcChatProgresses", "npcCompletionInfoList",
            "signaturesCollected", "seaShellsOnBoard",
        };

        /// <summary>Continues a saved game: the save's JSON fields, its other lists empty, as the game writes them;
        /// full makes it the full game.</summary>
        static TestGame Continue(string save, bool full)
        {
            TestGame game = new TestGame();
            foreach (string list in s_SaveLists)
                if (!save.Contains("\"" + list + "\"")) save += ",\"" + list + "\":[]";
            File.WriteAllText(Path.Combine(game.DataDir, "Game.json"), "{" + save + "}");
            game.Start();
            if (full) Application.SetVersionForTest("0.9.3");
            game.Do("click Menu/MainPanel/ContinueButton").Do("wait 2");
            return game;
        }

        /// <summary>The next day at a place, as the map's confirm does it.</summary>
        static void NextDayAt(TestGame game, GameObject place)
        {
            GameManagerTB.Instance.SceneTransition(GameManagerTB.Instance.currentScene, place);
            GameManagerTB.Instance.isProceedingToNextDay = true;
            game.Do("wait 4");
        }

        static string Text(string path) { return GameObject.Find(path).GetComponent<TMP_Text>().text; }

        [Fact]
        public void Island1IsTheNextDayWithItsFindsTutorialAndMusic()
        {
            using (TestGame game = NewGame(full: true))
            {
                NextDayAt(game, GameManagerTB.Instance.island1Parent);

                Assert.Equal("Island1", GameManagerTB.Instance.currentBeachParent.name);
                Assert.Equal(2, GameManagerTB.Instance.day);
                Assert.Equal("island white", Music.Instance.source.clip.name);
                Assert.Equal(4026, GameObject.Find("GameCanvas").GetComponent<TutorialManagerTB>().currentTutorialId);
                BeachItemInfo[] buried = GameManagerTB.Instance.island1Parent.GetComponentsInChildren<BeachItemInfo>().Where(i => i.isBuried).ToArray();
                Assert.InRange(buried.Length, 7, 14);
                Assert.All(buried, i => Assert.True(i.item.Beach2Jungle));
                game.AssertNoExceptions();
            }
        }
            [Fact]
        public void TheBinAndBagTakeTheirHighestOwnedTier()
        {
            using (TestGame game = Continue("\"currentDay\":5,\"ownedElectronicsUpgrades\":[1206,1204,1208]", full: true))
            {
                Assert.Equal("0/10", Text(B + "/TrashBinCapacityText"));
                Assert.Equal("0/8", Text(B + "/TreasureBagCapacityText"));
                NextDayAt(game, GameManagerTB.Instance.island2Parent);
                Assert.Equal("0/10", Text("GameCanvas/Island2/TrashBinCapacityText"));
                Assert.Equal("0/8", Text("GameCanvas/Island2/TreasureBagCapacityText"));
                game.AssertNoExceptions();
            }
        }

        [Fact]
        public void APollutantGoesAtItsThresholdAndTheRescueBagOnlyInTheFullGame()
        {
            string save = "\"currentDay\":5,\"numOfItemsCollectedFromBeach\":10,\"pollutantsCleaned\":[2005,2006,2007,2008]";
            using (TestGame game = Continue(save, full: true))
            {
                Assert.Null(game.Find(B + "/ScrollableParent/Pollutant2001"));
                Assert.NotNull(game.Find(B + "/ScrollableParent/Pollutant2002"));
                Assert.Contains(2001, GameManagerTB.Instance.pollutantsCleaned);
                Assert.NotNull(game.Find(B + "/RescueBag"));
                game.AssertNoExceptions();
            }
            using (TestGame game = Continue(save, full: false))
            {
                Assert.Null(game.Find(B + "/ScrollableParent/Pollutant2002"));
                Assert.Null(game.Find(B + "/RescueBag"));
            }
        }

        [Fact]
        public void TheDemosFourthDayShowsTheWishlistPanelSavesAndBuries()
        {
            using (TestGame game = Continue("\"currentDay\":3", full: false))
            {
                NextDayAt(game, GameManagerTB.Instance.beachParent);
                Assert.NotNull(game.Find(B + "/WishlistPanel(Clone)"));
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
                game.Do("wait 21");
                int gold = GameManagerTB.Instance.goldAmount;
                game.Do("click GameCanvas/Island1/Bubble(Clone)");
                Assert.InRange(GameManagerTB.Instance.goldAmount - gold, 2, 10);
                gold = GameManagerTB.Instance.goldAmount;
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
                info.fruit = GameManagerTB.Instance.fruits.GetFruitById(10001);
                game.Do("click " + fruit).Do("wait 1").Do("click GameCanvas/Island2/FruitPanel(Clone)/EatButton").Do("wait 1");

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
                game.Do("click " + rock).Do("wait 0.5");
                Hit(game, true);
                Hit(game, true);
                game.Do("wait 3");
                BeachItemInfo gem = game.Find("GameCanvas/Island3/ScrollableParent/RockSpawnPoint/BeachItem(Clone)").GetComponent<BeachItemInfo>();
                Assert.Contains(gem.item.ItemId, new[] { 231, 232, 233 });
                Assert.Null(game.Find(rock));
                Assert.Null(game.Find("GameCanvas/Island3/RockBreakingMinigame(Clone)"));

                NextDayAt(game, GameManagerTB.Instance.island3Parent);
                game.Do("click " + rock).Do("wait 0.5");
                Hit(game, false);
                game.Do("wait 3");
                Assert.Null(game.Find(rock));
                Assert.Null(game.Find("GameCanvas/Island3/ScrollableParent/RockSpawnPoint/BeachItem(Clone)"));
                game.AssertNoExceptions();
            }
        }
    }
}
