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
            if (full) Application.SetVersionForTest("0.9.3");
            File.WriteAllText(Path.Combine(game.DataDir, "Prefs.json"), clickToHold ? "{\"keys\":[\"ClickToHoldToggle\"],\"values\":[\"1\"]}" : "{}");
            game.Start();
            game.Do("click Menu/MainPanel/NewGameButton").Do("wait 2");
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
    }
}
