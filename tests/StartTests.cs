// S1 start and S2 new game, through the host's scenes and input.
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test builds its own TestGame and disposes it through the using block. The save file the
    /// main menu checks for is Game.json in that game's DataDir.
    /// </summary>
    public class StartTests
    {
        [Fact]
        public void MainMenuShowsNewGameAndNoContinueWithoutASave()
        {
            using (TestGame game = new TestGame().Start())
            {
                string screen = game.Show();
                Assert.Contains("NewGameButton", screen);
                Assert.DoesNotContain("ContinueButton", screen);
                game.AssertNoExceptions();
            }
        }

        [Fact]
        public void MainMenuShowsContinueWhenASaveExists()
        {
            // Here Start is called only after Game.json is written, not chained onto the
            // constructor. A file holding nothing but currentDay 3 is enough for ContinueButton to
            // be listed.
            using (TestGame game = new TestGame())
            {
                File.WriteAllText(Path.Combine(game.DataDir, "Game.json"), "{\"currentDay\":3}");
                game.Start();
                Assert.Contains("ContinueButton", game.Show());
            }
        }

        [Fact]
        public void NewGameBuildsDayOneOnTheBeachWithTheFirstTutorial()
        {
            using (TestGame game = new TestGame().Start())
            {
                // The toggle is set before the New Game click. With it at 1, exactly items 91 and
                // 140 are buried and tutorial 4001 starts. Without it, the next test expects 4 to
                // 12 random burials and a disabled TutorialManagerTB.
                Save.instance.PlayerPrefs.SetInt("TutorialToggle", 1);
                game.Do("click Menu/MainPanel/NewGameButton").Do("wait 2");

                Assert.Equal("Game", Engine.ActiveSceneName);
                Assert.Equal("Day 1", GameObject.Find("DayInfoText").GetComponent<TMP_Text>().text);
                Assert.Equal("100", GameObject.Find("GoldAmountText").GetComponent<TMP_Text>().text);
                // Only spawn points with exactly one child count. The buried ids are sorted so the
                // comparison does not depend on spawn order.
                int[] buried = ItemSpawner.instance.itemSpawnPoints.Where(p => p.transform.childCount == 1)
                    .Select(p => p.GetComponentInChildren<BeachItemInfo>()).Where(i => i.isBuried).Select(i => i.item.ItemId).OrderBy(id => id).ToArray();
                Assert.Equal(new[] { 91, 140 }, buried);
                Assert.Equal(4001, GameObject.Find("GameCanvas").GetComponent<TutorialManagerTB>().currentTutorialId);
                game.AssertNoExceptions();
            }
        }

        [Fact]
        public void NewGameWithoutTheTutorialBuriesRandomFinds()
        {
            using (TestGame game = new TestGame().Start())
            {
                game.Do("click Menu/MainPanel/NewGameButton").Do("wait 2");

                // This uses the same one-child filter, counted rather than listed. Random burial
                // only fixes a range, so InRange checks 4 to 12 inclusive.
                int buried = ItemSpawner.instance.itemSpawnPoints.Count(p => p.transform.childCount == 1 && p.GetComponentInChildren<BeachItemInfo>().isBuried);
                Assert.InRange(buried, 4, 12);
                Assert.False(GameObject.Find("GameCanvas").GetComponent<TutorialManagerTB>().enabled);
                Assert.Equal("100", GameObject.Find("GoldAmountText").GetComponent<TMP_Text>().text);
                game.AssertNoExceptions();
            }
        }
    }
}
