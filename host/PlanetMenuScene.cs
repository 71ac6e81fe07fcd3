// The "PlanetMenu" scene: the settlers game's menu (Menu's panels: main with Play and Leaderboard, planet, settlers
// with the difficulties, leaderboard with its tabs and rows, pause with give-up, restart and the returns), its
// GameCanvas, and the managers it calls: pause, level, game controller, Steam and its leaderboards, the icon parser.
// The "PlanetPause" scene: the same menu in its pause role, hidden; the GameCanvas shows, and its PauseButton hides
// it and opens the menu on the pause panel with the game paused.
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using static Host.Builder;

namespace Host
{
    public static class PlanetMenuScene
    {
        public static void Build(bool pause)
        {
            DemoManager demoManager = MainMenuScene.Services(out GameObject controller);
            PauseManager pauseManager = Obj("PauseManager", null).Add<PauseManager>();
            Obj("LevelManager", null).Add<LevelManager>();
            Obj("GameController", null).Add<GameController>();
            Obj("SteamManager", null).Add<SteamManager>();
            Obj("SteamLeaderboards", null).Add<SteamLeaderboards>();
            Obj("IconParser", null).Add<IconParser>();

            // the game's canvas, hidden under the menu until the player gives up (shown in the pause scene)
            GameObject gameCanvas = Canvas("GameCanvas", 0).Inactive();
            GameCanvas game = gameCanvas.Add<GameCanvas>();
            game.Set("Controller", controller);

            Menu menu = MainMenuScene.MenuCanvas("MenuCanvas", 5, demoManager, pause);
            MainMenuScene.DemoPanel(menu.transform, demoManager);
            menu.Set("GameCanvas", gameCanvas);
            game.Set("MenuCanvas", menu.gameObject);
            Transform main = menu.transform.Find("MainPanel");
            Button play = MainMenuScene.MenuButton("PlayButton", "Play", main, 220, menu, "OpenPanel", 1);
            MainMenuScene.MenuButton("LeaderboardButton", "Leaderboard", main, -280, menu, "OpenPanel", 7);

            // the planet panel: Enter goes on to the settlers
            Transform planets = menu.transform.Find("PlanetPanel");
            Button planet = MainMenuScene.MenuButton("PlanetButton", "Planet", planets, 0, menu, "ChoosePlanet", 1);
            MainMenuScene.MenuButton("BackButton", "Back", planets, -400, menu, "OpenPanel", 0);

            // the settlers panel: a difficulty starts a new game, P continues the saved one
            Transform settlers = menu.transform.Find("SettlersPanel");
            string[] difficulties = { "Easy", "Normal", "Hard" };
            Button[] difficultyButtons = new Button[difficulties.Length];
            for (int i = 0; i < difficulties.Length; i++)
                difficultyButtons[i] = MainMenuScene.MenuButton(difficulties[i] + "Button", difficulties[i], settlers, 120 - 100 * i, menu, "SelectDifficulty", i);
            MainMenuScene.MenuButton("BackButton", "Back", settlers, -400, menu, "OpenPanel", 1);

            // the pause panel's give-up, restart and returns, beside its resume, settings, main menu and quit
            Transform pausePanel = menu.transform.Find("PausePanel");
            string[] pauseButtons = { "GiveUp", "Restart", "GaveUpReturnToMainMenu", "SuccessReturnToMainMenu" };
            for (int i = 0; i < pauseButtons.Length; i++)
                ((RectTransform)MainMenuScene.MenuButton(pauseButtons[i] + "Button", pauseButtons[i], pausePanel, 120 - 100 * i, menu, pauseButtons[i], null).transform).anchoredPosition += new Vector2(450, 0);

            Button[] tabs = Leaderboard(menu.transform.Find("LeaderboardPanel"), menu);

            menu.Set("PlayButton", play.gameObject)
                .Set("PlanetPanelActiveObject", planet.gameObject)
                .Set("SettlersPanelActiveObject", difficultyButtons[1].gameObject)
                .Set("LeaderboardPanelActiveObject", tabs[2].gameObject)
                .Set("GlossaryTabs", new[] { tabs[0].gameObject, tabs[1].gameObject, tabs[2].gameObject });

            if (!pause) return;
            Button pauseButton = Button("PauseButton", gameCanvas.transform, null, null, 880, 480, 80, 80);
            pauseButton.onClick.AddPersistentListener(menu.gameObject, "SetActive", true);
            pauseButton.onClick.AddPersistentListener(pauseManager, "PauseGame");
            pauseButton.onClick.AddPersistentListener(gameCanvas, "SetActive", false);
            menu.gameObject.SetActive(false);
            gameCanvas.SetActive(true);
        }

        /// <summary>The leaderboard panel: LeaderboardUI, a tab a board (0-2; the open one not clickable), the rows
        /// (the UserInfo prefab) under Rows, and Back.</summary>
        static Button[] Leaderboard(Transform panel, Menu menu)
        {
            LeaderboardUI leaderboard = panel.gameObject.Add<LeaderboardUI>();
            Button[] tabs = new Button[3];
            UpdateLeaderboardButton[] tabButtons = new UpdateLeaderboardButton[tabs.Length];
            for (int i = 0; i < tabs.Length; i++)
            {
                tabs[i] = Button("Tab" + i, panel, null, null, -300 + 300 * i, 400, 240, 60);
                tabs[i].onClick.AddPersistentListener(leaderboard, "UpdateLeaderboard", i);
                Label("Text", tabs[i].transform, "Board " + i, 0, 0, 240, 60);
                tabButtons[i] = tabs[i].gameObject.Add<UpdateLeaderboardButton>();
                tabButtons[i].modeId = i;
            }
            GameObject rows = UI("Rows", panel, 0, 0, 1000, 600);
            rows.Add<VerticalLayoutGroup>().spacing = 10;
            MainMenuScene.MenuButton("BackButton", "Back", panel, -450, menu, "OpenPanel", 0);

            GameObject row = Prefab(() =>
            {
                GameObject go = UI("UserInfo", null, 0, 0, 1000, 64);
                UserInfoUI info = go.Add<UserInfoUI>();
                info.rankText = Label("RankText", go.transform, "", -420, 0, 100, 60);
                info.avatarImage = UI("Avatar", go.transform, -320, 0, 64, 64).Image();
                info.userNameText = Label("NameText", go.transform, "", 0, 0, 500, 60);
                info.scoreText = Label("ScoreText", go.transform, "", 400, 0, 200, 60);
                return go;
            });
            leaderboard.Set("userInfoPrefab", row)
                .Set("userInfoParentObject", rows.transform)
                .Set("updateLeaderboardButtonList", new System.Collections.Generic.List<UpdateLeaderboardButton>(tabButtons));
            return tabs;
        }
    }
}
