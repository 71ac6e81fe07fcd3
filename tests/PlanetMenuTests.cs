// O9 leaderboards, O10 the planet menu's screens, O11 IconParser.Parse, through the host's PlanetMenu and PlanetPause
// scenes.
using System.IO;
using System.Linq;
using Steamworks;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test drives the host through TestGame's Do commands (key, click, wait, move), inspects
    /// scene objects by path, and disposes its TestGame through using so one game never leaks into
    /// the next.
    /// </summary>
    public class PlanetMenuTests
    {
        /// <summary>
        /// Path prefix shared by Rows and the tab assertions; the rows and the tab buttons all hang
        /// under this panel.
        /// </summary>
        const string Board = "MenuCanvas/LeaderboardPanel";

        /// <summary>
        /// Reads every UserInfoUI under the board's Rows object, in hierarchy order, and joins
        /// rank, name and score with single spaces, so a first-place score of 900 reads "1
        /// &lt;name&gt; 900". An empty board gives an empty array, which the no-Steam test asserts.
        /// </summary>
        static string[] Rows()
        {
            return GameObject.Find(Board + "/Rows").GetComponentsInChildren<UserInfoUI>()
                .Select(r => r.rankText.text + " " + r.userNameText.text + " " + r.scoreText.text).ToArray();
        }

        [Fact]
        public void PlanetThenSettlersThenHardStartsTheGameOnDifficultyTwo()
        {
            using (TestGame game = new TestGame().Start("PlanetMenu"))
            {
                // A save with currentDay 3 is written before the run so the final File.Exists
                // check can show that choosing a difficulty deletes it.
                File.WriteAllText(Save.instance.savePathGame, "{\"currentDay\":3}");
                game.Do("key P").Do("click MenuCanvas/MainPanel/PlayButton").Do("key P").Do("wait 1");
                Assert.NotNull(game.Find("MenuCanvas/PlanetPanel"));
                game.Do("key Return");
                Assert.NotNull(game.Find("MenuCanvas/SettlersPanel"));
                game.Do("key F1");
                // F1 on the settlers panel is expected to leave LevelManager at level 6 before any
                // difficulty is picked.
                Assert.Equal(6, LevelManager.instance.level);

                game.Do("click MenuCanvas/SettlersPanel/HardButton").Do("wait 1");
                Assert.Equal("Game", Engine.ActiveSceneName);
                // The difficulty is checked in both places: the stored PlayerPrefs value and the
                // running GameController, both 2 after the Hard button.
                Assert.Equal(2, PlayerPrefs.GetInt("Difficulty"));
                Assert.Equal(2, GameController.instance.difficulty);
                Assert.False(File.Exists(Save.instance.savePathGame));
                game.AssertNoExceptions();
            }
        }

        [Fact]
        public void PauseGiveUpShowsTheGameAndRestartLoadsTheGame()
        {
            using (TestGame game = new TestGame().Start("PlanetPause"))
            {
                File.WriteAllText(Save.instance.savePathGame, "{\"currentDay\":3}");
                game.Do("click GameCanvas/PauseButton").Do("click MenuCanvas/PausePanel/GiveUpButton").Do("wait 1");
                // Giving up removes the whole MenuCanvas while GameCanvas stays, and the save
                // written just before is gone.
                Assert.Null(game.Find("MenuCanvas"));
                Assert.NotNull(game.Find("GameCanvas"));
                Assert.False(File.Exists(Save.instance.savePathGame));

                // Restarted from the paused game.
                game.Do("click GameCanvas/PauseButton").Do("click MenuCanvas/PausePanel/RestartButton");
                // Checked before the wait: the loading panel exists only while the restart is in
                // progress, and after the wait the Game scene has replaced it.
                Assert.NotNull(game.Find("MenuCanvas/LoadingPanel"));
                game.Do("wait 1");
                Assert.Equal("Game", Engine.ActiveSceneName);
                game.AssertNoExceptions();
            }
        }

        [Fact]
        public void LeaderboardStaysEmptyAndUploadsNothingWithoutSteam()
        {
            using (TestGame game = new TestGame().Start("PlanetMenu"))
            {
                // Steam is never enabled here, so the board gets no rows and UpdateScore logs its
                // refusal to the game's output instead of uploading.
                game.Do("click MenuCanvas/MainPanel/LeaderboardButton").Do("wait 3");
                SteamLeaderboards.instance.UpdateScore(700, "leaderboard2");
                Assert.Empty(Rows());
                Assert.Contains("Can't upload to the leaderboard", game.Output.ToString());
                game.AssertNoExceptions();
            }
        }

        [Fact]
        public void LeaderboardShowsTheBoardsRowsAndTheUploadedScore()
        {
            using (TestGame game = new TestGame())
            {
                // Enabled before Start so Steam is already available when the PlanetMenu scene
                // comes up.
                SteamStandIn.Enable();
                game.Start("PlanetMenu");
                SteamStandIn.SetScore("leaderboard2", SteamStandIn.AddPlayer("Ann"), 900);
                SteamStandIn.SetScore("leaderboard1", SteamStandIn.AddPlayer("Bo"), 50);

                game.Do("click MenuCanvas/MainPanel/LeaderboardButton").Do("wait 3");
                Assert.Equal(new[] { "1 Ann 900" }, Rows());
                // The open tab's button is the one made non-interactable, so this shows board 2 is
                // the one displayed first.
                Assert.False(game.Find(Board + "/Tab2").GetComponent<UnityEngine.UI.Button>().interactable);
                // The avatar stands the way Steam gives it: its top row at the top.
                Texture2D avatar = game.Find(Board + "/Rows/UserInfo(Clone)/Avatar").GetComponent<UnityEngine.UI.Image>().sprite.texture;
                // Texture rows are counted from the bottom, so y 63 is the top row of the 64-pixel
                // avatar; white there and not at y 0 shows the image is not flipped.
                Assert.Equal(Color.white, avatar.GetPixel(0, 63));
                Assert.NotEqual(Color.white, avatar.GetPixel(0, 0));

                // T is no score of the player's: it uploads nothing.
                game.Do("key T").Do("wait 2").Do("click " + Board + "/Tab1").Do("wait 3");
                Assert.Equal(new[] { "1 Bo 50" }, Rows());
                game.Do("click " + Board + "/Tab2").Do("wait 3");
                Assert.Equal(new[] { "1 Ann 900" }, Rows());
                // The upload only shows after leaving Tab2 and coming back, because switching tabs
                // reloads the rows; the new score ranks second under the name "Player".
                SteamLeaderboards.instance.UpdateScore(700, "leaderboard2");
                game.Do("wait 2").Do("click " + Board + "/Tab1").Do("wait 3").Do("click " + Board + "/Tab2").Do("wait 3");
                Assert.Equal(new[] { "1 Ann 900", "2 Player 700" }, Rows());
                game.AssertNoExceptions();
            }
        }

        [Fact]
        public void TheMenuLoadedAgainKeepsTheOneLeaderboardService()
        {
            using (TestGame game = new TestGame().Start("PlanetMenu"))
            {
                SteamLeaderboards first = SteamLeaderboards.instance;
                UnityEngine.SceneManagement.SceneManager.LoadScene("PlanetMenu");
                game.Do("wait 0.5");
                UnityEngine.SceneManagement.SceneManager.LoadScene("MainMenu");
                game.Do("wait 0.5");
                // Reloading PlanetMenu and then moving to MainMenu must keep the first instance; a
                // second copy from the reloaded scene would also fail the Single check below.
                Assert.True(SteamLeaderboards.instance == first);
                Assert.Single(Object.FindObjectsByType<Transform>(FindObjectsSortMode.None), t => t.name == "SteamLeaderboards");
                game.AssertNoExceptions();
            }
        }

        [Fact]
        public void IconParserTurnsKeywordsIntoSpriteTags()
        {
            using (TestGame game = new TestGame().Start("PlanetMenu"))
            {
                // Each keyword becomes a sprite tag and the rest of the text is kept; the double
                // space before each tag is the original space plus one the parser inserts.
                Assert.Equal("5  <sprite name=\"EnergyMaterial\"/> and 2  <sprite name=\"Population\"/>",
                    IconParser.instance.Parse("5 EnergyMaterial and 2 Population"));
            }
        }
    }
}
