// M1-M7 (map and travel), S3 (Continue) and S9 (back to the menu, quit), through the host's scenes and input.
using System.IO;
using System.Linq;
using Host;
using TMPro;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class MapTests
    {
        const string Beach = "GameCanvas/Beach(Scrollable)";
        const string M = Beach + "/Map(Clone)";
        const string P = M + "/ScrollableParent";

        static TestGame NewGame()
        {
            TestGame game = new TestGame().Start();
            game.Do("click Menu/MainPanel/NewGameButton").Do("wait 2");
            return game;
        }

        static string Text(string path) { return GameObject.Find(path).GetComponent<TMP_Text>().text; }

        /// <summary>Clicks a map place by name (names with spaces included).</summary>
        static void ClickPlace(TestGame game, string place)
        {
            Pointer.Click(game.Host, GameObject.Find(P + "/" + place));
        }

        [Fact]
        public void TheMapButtonOpensOneMapBeforeTheHudWithItsCopies()
        {
            using (TestGame game = NewGame())
            {
                game.Do("click " + Beach + "/MapButton").Do("click " + Beach + "/MapButton").Do("wait 3");

                Transform beach = GameObject.Find(Beach).transform;
                Assert.Single(Object.FindObjectsByType<Map>(FindObjectsInactive.Include, FindObjectsSortMode.None));
                Assert.Equal(beach.Find("DayInfo").GetSiblingIndex() - 1, beach.Find("Map(Clone)").GetSiblingIndex());
                Assert.Equal("Day 1", Text("GameCanvas/DayInfoMap/DayInfoText"));
                // The tide has washed the sand's creatures out by now (+1 gold each): the copy follows the HUD.
                Assert.Equal(Text(Beach + "/GoldInfo/GoldAmountText"), Text("GameCanvas/GoldInfoMap/GoldAmountText"));
                Assert.False(game.Find("GameCanvas/TransitionCanvas") != null && GameManagerTB.Instance.isSceneTransitionInProgress);
                game.AssertNoExceptions();
            }
        }

        [Fact]
        public void OnlyTheClickedMapButtonBuildsTheMapAfterAnotherPlace()
        {
            using (TestGame game = NewGame())
            {
                game.Do("click " + Beach + "/MapButton").Do("wait 3");
                ClickPlace(game, "Workshop");
                game.Do("wait 3").Do("click GameCanvas/Home/MapButton").Do("wait 3");

                Assert.Single(Object.FindObjectsByType<Map>(FindObjectsInactive.Include, FindObjectsSortMode.None));
                Assert.NotNull(game.Find("GameCanvas/Home/Map(Clone)"));
                Assert.True(GameManagerTB.Instance.dayInfoMap.activeSelf);
                Assert.True(GameManagerTB.Instance.mapAmb1.isPlaying);
                Assert.Single(GameObject.Find("GameCanvas").GetComponentsInChildren<OpenMap>(true).Where(o => o.mapPrefab != null).Select(o => o.mapPrefab).Distinct());
            }
        }
    }
}
