// The "MainMenu" scene: the menu canvas with its screens (main, settings, loading...), New Game with its
// confirmation, Continue and Quit, and the sound and demo objects the menu calls.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;
using static Host.Builder;

namespace Host
{
    public static class MainMenuScene
    {
        /// <summary>
        /// Builds the whole main menu in a fixed order: the shared services first (camera, event
        /// system, sounds, translator, pointer, demo manager), then the menu canvas, then the
        /// demo's end panel. Last come the extras on the main screen, which is looked up by the
        /// name MenuCanvas gave it.
        /// </summary>
        public static void Build()
        {
            // The pointer controller that Services hands back is discarded here, because nothing
            // else in this scene refers to it.
            DemoManager demoManager = Services(out _);
            // Sorting order 0 and pause false, so the menu opens on screen 0 (MainPanel), the same
            // index its Back button returns to.
            Menu menu = MenuCanvas("Menu", 0, demoManager, false);
            // Added after MenuCanvas, so the demo panel is a later child of the canvas than every
            // screen and draws above them.
            DemoPanel(menu.transform, demoManager);

            // the main panel's logo, community and cross-promotion buttons and the studio's logo
            Transform main = menu.transform.Find("MainPanel");
            // The logo starts on the "logo_eng" sprite. The LogoLocalizer below holds all six
            // language sprites to swap between.
            GameObject logo = UI("Logo", main, 0, 330, 800, 300);
            logo.Image("logo_eng");
            LogoLocalizer logoLocalizer = logo.Add<LogoLocalizer>();
            logoLocalizer.logo_eng = Assets.Sprite("logo_eng");
            logoLocalizer.logo_eng_demo = Assets.Sprite("logo_eng_demo");
            logoLocalizer.logo_zh_simplified = Assets.Sprite("logo_zh_simplified");
            logoLocalizer.logo_zh_trad = Assets.Sprite("logo_zh_trad");
            logoLocalizer.logo_jp = Assets.Sprite("logo_jp");
            logoLocalizer.logo_kr = Assets.Sprite("logo_kr");
            // The builder is given no target or method here, so any click behaviour comes from the
            // BelraLioButton component added to it.
            Button("BelraLioButton", main, null, null, 800, -440, 120, 120).gameObject.Add<BelraLioButton>();
            // The group sits at the lower left (-760, -300) and holds three 280x50 buttons stacked
            // 60 units apart (y 60, 0, -60). Each button calls its own method on the CrossPromo
            // component.
            GameObject crossPromo = UI("CrossPromo", main, -760, -300, 300, 200);
            CrossPromo promo = crossPromo.Add<CrossPromo>();
            Button("CozyButton", crossPromo.transform, promo, "OpenCozy", 0, 60, 280, 50);
            Button("WitchyButton", crossPromo.transform, promo, "OpenWitchy", 0, 0, 280, 50);
            Button("VendingButton", crossPromo.transform, promo, "OpenVending", 0, -60, 280, 50);
            GameObject studioLogo = UI("StudioLogo", main, 640, -440, 160, 100);
            studioLogo.Image("StudioLogo");
            // ReactToPointer is added to the same studio logo object and handed straight to the
            // view controller, so both components live on one GameObject.
            studioLogo.Add<LanleLorLogoViewController>().ReactToPointer = studioLogo.Add<LanleLor.TooltipDemo.ReactToPointer>();
        }

        /// <summary>What a menu scene holds beside its menu: the camera, event system, sounds, translator, pointer and
        /// tooltip (before the menu: Menu.Awake finds it), and the demo manager.</summary>
        public static DemoManager Services(out GameObject controller)
        {
            // Camera and event system come first; every other service is built after them.
            Common();

            GameObject audio = Obj("Audio", null);
            audio.AddComponent<GameAudioManager>();
            // The object name doubles as the clip name, because Sound loads its clip by that name.
            Sound("ClickGeneral", audio.transform);

            GameObject uiAudio = Obj("UIAudio", null);
            uiAudio.AddComponent<UIAudioManager>();
            Sound("ButtonHovered", uiAudio.transform);
            Sound("ButtonClicked", uiAudio.transform);
            Sound("ScreenChange", uiAudio.transform);

            // the texts' translator, and the pointer and tooltip before the menu (Menu.Awake finds it)
            Localization();
            // Sorting order 20 draws this canvas above the menu canvas, which Build gives order 0.
            GameObject pointerCanvas = Canvas("PointerCanvas", 20);
            // The pointer and tooltip must exist before the menu is built, so this call has to
            // stay ahead of MenuCanvas; the controller goes back through the out parameter.
            controller = GameScene.Controller(pointerCanvas.transform);

            GameObject demo = Obj("DemoManager", null);
            // Made last and returned so that MenuCanvas and DemoPanel can write the popup, panel
            // and QQ button references into it.
            return demo.AddComponent<DemoManager>();
        }

        /// <summary>The LocalizationManager both scenes hold, with the in-game text table.</summary>
        public static void Localization()
        {
            Obj("LocalizationManager", null).Add<LocalizationManager>().ingameTexts = Assets.Table<IngameTextList>();
        }

        /// <summary>The demo's end panel, hidden until DemoManager shows it: Wishlist, Discord, QQ (languages 4 and 5)
        /// and Close; its text a translated paragraph.</summary>
        public static void DemoPanel(Transform canvas, DemoManager demoManager)
        {
            GameObject demoPanel = UI("DemoPanel", canvas, 0, 0, 800, 500).Inactive();
            demoPanel.Image("DemoPanel");
            Label("Text", demoPanel.transform, "Thanks for playing the demo!", 0, 120, 700, 80).gameObject.Add<LocalizedParagraph>().paragraph = Assets.Table<ParagraphSO>();
            Button("WishlistButton", demoPanel.transform, demoManager, "Wishlist", -200, -150, 180, 60);
            Button("DiscordButton", demoPanel.transform, demoManager, "Discord", 0, -150, 180, 60);
            GameObject qq = Button("QQButton", demoPanel.transform, demoManager, "QQ", 200, -150, 180, 60).gameObject.Inactive();
            Button("CloseButton", demoPanel.transform, demoManager, "Close", 360, 210, 60, 60);
            demoManager.DemoPanel = demoPanel;
            demoManager.QQButton = qq;
        }

        /// <summary>The menu, as both scenes hold it: its screens (0 main, 1 planet, 2 credits, 3 settings, 4 pause,
        /// 5 loading, 6 settlers, 7 leaderboard), the main panel (Continue, New Game with its confirmation,
        /// Settings, Quit), the pause panel, the settings panel and the demo's quit feedback popup. The pause menu
        /// opens on the pause panel.</summary>
        public static Menu MenuCanvas(string name, int sortingOrder, DemoManager demoManager, bool pause)
        {
            // Each call overwrites DemoManager's popup reference. The popup is built through
            // Prefab with no parent rather than under this canvas, and it is made before the
            // canvas itself.
            demoManager.DemoFeedbackPopup = Prefab(() =>
            {
                GameObject popup = UI("DemoFeedbackPopup", null, 0, 0, 1920, 1080);
                popup.Group(0f);
                GameObject box = UI("Box", popup.transform, 0, 0, 800, 400);
                box.Image("DemoFeedbackPopup");
                Label("Text", box.transform, "Before you go: tell us what you think!", 0, 80, 700, 80);
                // Built without a target; the listener is attached on the next line to a
                // DemoFeedbackConfirmButton added in the same expression.
                Button confirm = Button("ConfirmButton", box.transform, null, null, -150, -120);
                confirm.onClick.AddPersistentListener(confirm.gameObject.AddComponent<DemoFeedbackConfirmButton>(), "OpenFeedbackForm");
                Button reject = Button("RejectButton", box.transform, null, null, 150, -120);
                reject.onClick.AddPersistentListener(reject.gameObject.AddComponent<DemoFeedbackRejectButton>(), "QuitOnReject");
                return popup;
            });

            GameObject canvas = Canvas(name, sortingOrder);
            Menu menu = canvas.AddComponent<Menu>();
            // Besides this flag, pause also picks the background sprite, the first active screen
            // and the Back button's target.
            menu.isPauseMenu = pause;
            // The background is 2112x1188, 1.1 times the 1920x1080 screens, so it overhangs every
            // edge by 96 units horizontally and 54 vertically.
            GameObject background = UI("Background", canvas.transform, 0, 0, 2112, 1188);
            // raycastTarget is off so the background never catches pointer clicks meant for the
            // screens.
            background.Image(pause ? "PauseBackground" : "MenuBackground").raycastTarget = false;

            // The array order fixes the screen indices that the buttons below pass to OpenPanel: 3
            // is Settings and 4 is Pause. Reordering this array would break those buttons.
            string[] screenNames = { "MainPanel", "PlanetPanel", "CreditsPanel", "SettingsPanel", "PausePanel", "LoadingPanel", "SettlersPanel", "LeaderboardPanel" };
            GameObject[] screens = new GameObject[screenNames.Length];
            // The starting screen is 4 (PausePanel) in pause mode and 0 (MainPanel) otherwise.
            int first = pause ? 4 : 0;
            for (int i = 0; i < screens.Length; i++)
            {
                screens[i] = UI(screenNames[i], canvas.transform, 0, 0, 1920, 1080);
                // Every screen except the starting one is deactivated, so exactly one screen is
                // visible at start.
                if (i != first) screens[i].SetActive(false);
            }

            // The Continue, New Game, Settings and Quit buttons always go on screen 0, even when
            // building the pause menu.
            Transform main = screens[0].transform;
            // The version label starts empty and sits on the starting screen, so it shows on
            // MainPanel in the menu and on PausePanel in the pause menu.
            TextMeshProUGUI version = Label("VersionText", screens[first].transform, "", -840, -510, 200, 40);
            Button continueButton = Button("ContinueButton", main, menu, "Continue", 0, 120, 360, 80);
            Label("Text", continueButton.transform, "Continue", 0, 0, 360, 80).gameObject.Add<LocalizedText>();
            continueButton.gameObject.Add<ButtonSFX>();
            Button newGame = Button("NewGameButton", main, null, null, 0, 20, 360, 80);
            Label("Text", newGame.transform, "New Game", 0, 0, 360, 80).gameObject.Add<LocalizedText>();
            newGame.gameObject.Add<ButtonSFX>();
            NewGameButton newGameButton = newGame.gameObject.AddComponent<NewGameButton>();
            newGame.onClick.AddPersistentListener(newGameButton, "OpenNewGameConfirmationPanel");
            newGameButton.continueButton = continueButton.gameObject;
            // NewGameButton receives a prefab of the confirmation panel along with the Continue
            // button object.
            newGameButton.newGameConfirmationPanel = Prefab(() => ConfirmationPanel());
            // Argument 3 calls OpenPanel(3), which is SettingsPanel in screenNames.
            MenuButton("SettingsButton", "Settings", main, -80, menu, "OpenPanel", 3);
            // A null argument makes MenuButton add the no-argument listener for QuitGame.
            MenuButton("QuitButton", "Quit", main, -180, menu, "QuitGame", null);

            Transform pausePanel = screens[4].transform;
            Label("Title", pausePanel, "Paused", 0, 250, 400, 80);
            // Resume calls OnCancelKey, the same method a cancel key would use. Its object becomes
            // PausePanelActiveObject further down.
            Button resume = MenuButton("ResumeButton", "Resume", pausePanel, 120, menu, "OnCancelKey", null);
            MenuButton("SettingsButton", "Settings", pausePanel, 20, menu, "OpenPanel", 3);
            MenuButton("MainMenuButton", "Main Menu", pausePanel, -80, menu, "MainMenu", null);
            MenuButton("QuitButton", "Quit", pausePanel, -180, menu, "QuitGame", null);

            Transform settingsPanel = screens[3].transform;
            // the settings' tabs (Q/E or a click): General with the language dropdown, Controls with the control icon
            ControlSchemeTab tabs = settingsPanel.gameObject.Add<ControlSchemeTab>();
            Button settingsTab = SettingsTab("GeneralTab", "General", settingsPanel, -300, tabs, 0);
            Button controlsTab = SettingsTab("ControlsTab", "Controls", settingsPanel, 0, tabs, 1);
            GameObject general = UI("GeneralContent", settingsPanel, 0, 0, 1400, 700);
            GameObject languages = UI("LanguageDropdown", general.transform, 0, 200, 400, 60);
            languages.Image("Dropdown");
            TMP_Dropdown dropdown = languages.Add<TMP_Dropdown>();
            dropdown.captionText = Label("Label", languages.transform, "", 0, 0, 380, 60);
            // The options are English and German, in that order.
            dropdown.AddOptions(new System.Collections.Generic.List<string> { "English", "German" });
            languages.Add<LocalizedDropdown>();
            // Controls content starts inactive, so only General is visible when the settings open.
            GameObject controls = UI("ControlsContent", settingsPanel, 0, 0, 1400, 700).Inactive();
            ControlButton control = UI("ControlButton", controls.transform, 0, 200, 300, 200).Add<ControlButton>();
            control.ControlImage = UI("ControlImage", control.transform, 0, 0, 300, 200).Image();
            control.KeyboardControlIcon = Assets.Sprite("KeyboardControlIcon");
            control.XboxControlIcon = Assets.Sprite("XboxControlIcon");
            control.PlaystationControlIcon = Assets.Sprite("PlaystationControlIcon");
            control.SteamDeckControlIcon = Assets.Sprite("SteamDeckControlIcon");
            // tabs[i] and contents[i] must stay paired, because SettingsTab passes index i to
            // OpenPanel.
            tabs.tabs = new[] { settingsTab.gameObject, controlsTab.gameObject };
            tabs.contents = new[] { general, controls };
            Button back = Button("BackButton", settingsPanel, null, null, 0, -450, 240, 60);
            // Back returns to `first`: MainPanel (0) from the menu, PausePanel (4) from the pause
            // menu.
            back.onClick.AddPersistentListener(menu, "OpenPanel", first);
            Label("Text", screens[5].transform, "Loading...", 0, 0, 400, 80);
            // The pause menu's own MainPanel, always active: Quit puts the demo's feedback popup in it.
            if (pause) UI("MainPanel", canvas.transform, 0, 0, 1920, 1080);

            // Set takes member names as strings, so a renamed member on Menu is not caught at
            // compile time. The arrays for levels, glossary and planets are empty because this
            // scene builds none of them.
            menu.Set("Background", background)
                .Set("Screens", screens)
                .Set("DefaultSettingsTab", settingsTab)
                .Set("versionTexts", new TMP_Text[] { version })
                .Set("PlayButton", newGame.gameObject)
                .Set("ContinueButton", continueButton.gameObject)
                .Set("MainPanelActiveObject", new[] { continueButton.gameObject, newGame.gameObject })
                .Set("PausePanelActiveObject", resume.gameObject)
                .Set("SettingsPanelActiveObject", settingsTab.gameObject)
                .Set("SettingsTabs", new[] { settingsTab.gameObject, controlsTab.gameObject })
                .Set("GlossaryTabs", new GameObject[0])
                .Set("LevelText", new TextMeshProUGUI[0])
                .Set("LevelBar", new Slider[0])
                .Set("PlanetBackgrounds", new Sprite[0]);
            return menu;
        }

        /// <summary>
        /// Every menu button is 360x80 and centred at x 0. Only y changes, and the callers space
        /// them 100 apart (120, 20, -80, -180).
        /// </summary>
        public static Button MenuButton(string name, string text, Transform parent, float y, Menu menu, string method, object argument)
        {
            Button button = Button(name, parent, null, null, 0, y, 360, 80);
            // A null argument selects the no-argument listener, so there is no way to pass null
            // itself as a call argument.
            if (argument == null) button.onClick.AddPersistentListener(menu, method);
            else button.onClick.AddPersistentListener(menu, method, argument);
            Label("Text", button.transform, text, 0, 0, 360, 80).gameObject.Add<LocalizedText>();
            button.gameObject.Add<ButtonSFX>();
            return button;
        }

        /// <summary>A settings tab: child 0 its selection mark, a click shows its content (ControlSchemeTab).</summary>
        static Button SettingsTab(string name, string text, Transform parent, float x, ControlSchemeTab tabs, int index)
        {
            // Tabs sit on one row at y 400; each caller supplies only x (-300 or 0).
            Button button = Button(name, parent, null, null, x, 400, 240, 60);
            button.onClick.AddPersistentListener(tabs, "OpenPanel", index);
            // Built before the label, so it takes child index 0. raycastTarget is off so clicks
            // reach the button underneath.
            UI("Selected", button.transform, 0, -35, 240, 10).Image("TabSelected").raycastTarget = false;
            Label("Text", button.transform, text, 0, 0, 240, 60).gameObject.Add<LocalizedText>();
            button.gameObject.Add<ButtonSFX>();
            return button;
        }

        /// <summary>The main camera and the event system every scene has.</summary>
        public static Camera Common()
        {
            // The "MainCamera" tag is set so lookups by that tag, such as Camera.main, find this
            // camera.
            Camera camera = SceneCamera("Main Camera");
            camera.tag = "MainCamera";
            GameObject events = Obj("EventSystem", null);
            events.AddComponent<EventSystem>();
            return camera;
        }

        public static AudioSource Sound(string name, Transform parent, float seconds = 1f)
        {
            // The object and the clip share one name; `seconds` is passed to Assets.Clip along
            // with it.
            AudioSource source = Obj(name, parent).AddComponent<AudioSource>();
            source.clip = Assets.Clip(name, seconds);
            // playOnAwake is off, so the sound plays only when code starts it, never on scene
            // load.
            source.playOnAwake = false;
            return source;
        }

        // The new-game confirmation: the panel fades in; Yes starts a new game, No fades it out.
        static GameObject ConfirmationPanel()
        {
            GameObject panel = UI("NewGameConfirmationPanel", null, 0, 0, 1920, 1080);
            panel.Group(0f);
            panel.Image("Dim");
            FadeAndDestroyObject fade = panel.AddComponent<FadeAndDestroyObject>();
            GameObject box = UI("Box", panel.transform, 0, 0, 800, 400);
            box.Image("DialogueBox");
            Label("Text", box.transform, "Start a new game? Your saved progress will be lost.", 0, 80, 700, 120);
            Button yes = Button("YesButton", box.transform, null, null, -150, -120);
            Label("Text", yes.transform, "Yes", 0, 0, 200, 60);
            // Yes gets a NewGameConfirmButton, whose StartNewGame method is wired on the next
            // line.
            NewGameConfirmButton confirm = yes.gameObject.AddComponent<NewGameConfirmButton>();
            yes.onClick.AddPersistentListener(confirm, "StartNewGame");
            Button no = Button("NoButton", box.transform, fade, "FadeAndDestroy", 150, -120);
            Label("Text", no.transform, "No", 0, 0, 200, 60);
            return panel;
        }
    }
}
