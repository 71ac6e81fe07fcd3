/*
 * Runs both the main menu and the in-game pause menu. OpenPanel shows one numbered screen at a
 * time and gives controller focus to that screen's default object. Awake routes the UI submit,
 * cancel, start and tab actions to handlers that check the current panel number. OnEnable and
 * OnDisable switch between the UI and Player action maps and point the tooltip ControlSystem at
 * the menu's raycaster or the game canvas's raycaster. Scene loads go through LoadScene after
 * switching to screen 5, and menu animations run on unscaled time so they keep moving while the
 * game is paused.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

using TMPro;
using UnityEngine.InputSystem;
using Spine.Unity;

public class Menu : MonoBehaviour
{

#region  Declare
    /// <summary>
    /// Assigned in Awake by each Menu, so if there are several, the last one to wake is the
    /// instance.
    /// </summary>
    public static Menu instance { get; private set; }
		/// <summary>
		/// When set, Start forces timeScale back to 1 even for the pause menu.
		/// </summary>
		public bool FixTimeScale;

    [SerializeField]
    private GameObject GameCanvas;

    [SerializeField]
    private GameObject Background;

    private LanleLor.TooltipDemo.ControlSystem Control;

    [SerializeField]
    private Sprite[] PlanetBackgrounds;
    [SerializeField]
    private GameObject[] Screens; // 0-Main 1-Planet 2-Credits 3-Settings
    private int currentPlanetId = 1;
    [SerializeField]
    private Button DefaultSettingsTab;
    [SerializeField]
    private TMP_Text[] versionTexts;

    /// <summary>
    /// 99 matches no panel, so the first OnBoot always opens panel 0, and the key handlers do
    /// nothing until a panel is opened.
    /// </summary>
    private int activePanel = 99;
    private PlayerControls playerInputs;
    /// <summary>
    /// Makes OnBoot open panel 4, makes Cancel close the menu and resume play, and stops Start from
    /// resetting time.
    /// </summary>
    public bool isPauseMenu = false;
    /// <summary>
    /// Read by the next OnBoot, which opens panel 5 and clears the flag.
    /// </summary>
    public bool returnToMainMenu = false;
    public bool gaveUpExpAdded = false;

    [SerializeField]
    private GameObject PlayButton;
    [SerializeField]
    private GameObject ContinueButton;
    [SerializeField]
    private TextMeshProUGUI[] LevelText;

    [SerializeField]
    private Slider[] LevelBar;

    [SerializeField]
    private GameObject[] MainPanelActiveObject;

    [SerializeField]
    private GameObject PlanetPanelActiveObject;

    [SerializeField]
    private GameObject OptionPanelActiveObject;
    
    [SerializeField]
    private GameObject CreditsPanelActiveObject;
    
    [SerializeField]
    private GameObject SettingsPanelActiveObject;

    [SerializeField]
    private GameObject PausePanelActiveObject;

	[SerializeField]
	private GameObject SettlersPanelActiveObject;

	[SerializeField]
    private GameObject GlossaryPanelActiveObject;

	[SerializeField]
	private GameObject LeaderboardPanelActiveObject;

	[Space(25)]
    [Header("SettingsTabs")]
	[SerializeField]
	private int activeSettingsTab = 0;
	[SerializeField]
	private GameObject[] SettingsTabs;

	[Space(25)]
	[Header("GlossaryTabs")]
	[SerializeField]
	private int activeGlossaryTab = 0;
	[SerializeField]
	private GameObject[] GlossaryTabs;




    private Animator[] animators;
#endregion

#region Input Key Functions
    private void Awake()
    {
        instance = this;
        if (!Control)
        {
            Control = FindObjectOfType<LanleLor.TooltipDemo.ControlSystem>();
        }
        // Inactive children are included, so animators on hidden screens also ignore timeScale
        // once they are shown.
        animators = GetComponentsInChildren<Animator>(true);
        foreach (Animator animator in animators)
        {
            animator.updateMode = AnimatorUpdateMode.UnscaledTime;
        }
        if (Background != null)
        {
            foreach (SkeletonGraphic skeletonGraphic in Background.GetComponentsInChildren<SkeletonGraphic>(true))
            {
                // Keeps the background's Spine animations playing while timeScale is 0.
                skeletonGraphic.UnscaledTime = true;
            }
        }
        // The actions do nothing until OnEnable enables the UI map.
        playerInputs = new PlayerControls();
        playerInputs.UI.Submit.started += _ => OnSubmitKey();
        playerInputs.UI.Cancel.started += _ => OnCancelKey();
        playerInputs.UI.Test.started += _ => OnTestKey();
        playerInputs.UI.Start.started += _ => OnStartKey();
        // OnTabChange treats any direction other than "left" as right.
        playerInputs.UI.TabLeft.started += _ => OnTabChange("left");
        playerInputs.UI.TabRight.started += _ => OnTabChange("right");
    }

    private void OnTabChange(string direction)
    {
        // Tab cycling works only on panel 3 (settings) and panel 7; on other panels the tab keys
        // do nothing.
        if (activePanel == 3)
        {
            if (direction == "left")
            {
                // Wraps around: with 4 tabs, left from 0 goes to 3, and right from 3 goes back to
                // 0.
                if (activeSettingsTab == 0)
                    activeSettingsTab = SettingsTabs.Length - 1;
                else
                    activeSettingsTab--;
            }
            else if (activeSettingsTab == SettingsTabs.Length - 1)
            {
                activeSettingsTab = 0;
            }
            else
            {
                activeSettingsTab++;
            }
            // Invoking onClick runs whatever the tab button is wired to, as a mouse click would;
            // the selection then moves controller focus onto that tab.
            SettingsTabs[activeSettingsTab].GetComponent<Button>().onClick.Invoke();
            EventSystem.current.SetSelectedGameObject(SettingsTabs[activeSettingsTab]);
            return;
        }
        if (activePanel == 7)
        {
            if (direction == "left")
            {
                if (activeGlossaryTab == 0)
                    activeGlossaryTab = GlossaryTabs.Length - 1;
                else
                    activeGlossaryTab--;
            }
            else if (activeGlossaryTab == GlossaryTabs.Length - 1)
            {
                activeGlossaryTab = 0;
            }
            else
            {
                activeGlossaryTab++;
            }
            GlossaryTabs[activeGlossaryTab].GetComponent<Button>().onClick.Invoke();
            EventSystem.current.SetSelectedGameObject(GlossaryTabs[activeGlossaryTab]);
        }
    }

    private void Start()
    {
        // Time is reset here because a scene can be left with timeScale 0, e.g. after a released
        // hold on ResetScene. The pause menu starts at the first pause, which keeps time stopped.
        if (!isPauseMenu) Time.timeScale = 1f;
        // The system cursor stays hidden; the game draws its own pointer images.
        Cursor.visible = false;
        StartCoroutine(InitializeMenuAnimations());
        // OnBoot picks the first panel from returnToMainMenu, needForWin and isPauseMenu, so those
        // must be set before Start runs.
        OnBoot();
        foreach (TMP_Text versionText in versionTexts)
        {
            versionText.text = "v" + Application.version;
        }
        // Clicking the default settings tab puts the settings screen in its first-tab state.
        DefaultSettingsTab.onClick.Invoke();
        PlayButton.SetActive(true);
        if (FixTimeScale)
        {
            Time.timeScale = 1f;
        }
        // The Continue button is shown only when a game save file exists at startup.
        if (File.Exists(Save.instance.savePathGame))
            ContinueButton.SetActive(true);
        else
            ContinueButton.SetActive(false);
        gaveUpExpAdded = false;
    }

    private IEnumerator InitializeMenuAnimations()
    {
        // Waits one frame, then advances each active animator by 0.01 seconds so its animation
        // starts regardless of timeScale.
        yield return null;
        if (animators != null)
        {
            foreach (Animator animator in animators)
            {
                if (animator != null && animator.isActiveAndEnabled)
                {
                    animator.updateMode = AnimatorUpdateMode.UnscaledTime;
                    animator.Update(0.01f);
                }
            }
        }
    }

    private void OnEnable()
    {
        // Only in the scene at build index 1, the pointer images take GameManagerTB's normal and
        // holding cursors; OnDisable restores the needle cursor when the current minigame's name
        // starts with "Sewing".
        if (SceneManager.GetActiveScene().buildIndex == 1)
        {
            GameObject.Find("Pointers").transform.Find("Normal").GetComponent<Image>().sprite = GameManagerTB.Instance.normalCursor;
            GameObject.Find("Pointers").transform.Find("Holding").GetComponent<Image>().sprite = GameManagerTB.Instance.holdingCursor;
        }
        // Each enable sets timeScale to 1 and turns on this instance's UI map while turning off
        // its Player map.
        Time.timeScale = 1f;
        playerInputs.UI.Enable();
        playerInputs.Player.Disable();
        if (Control != null)
        {
            Control.Raycaster = gameObject.GetComponent<GraphicRaycaster>();
        }
        StartCoroutine(UpdateLevel());
    }

    private void OnDisable()
    {
        // Reverses OnEnable: the Player map comes back on, and the tooltip ControlSystem raycasts
        // against the game canvas again.
        playerInputs.Player.Enable();
        playerInputs.UI.Disable();
        if (Control != null && GameCanvas != null)
        {
            Control.Raycaster = GameCanvas.GetComponent<GraphicRaycaster>();
        }
        if (GameManagerTB.Instance != null && GameManagerTB.Instance.currentMinigame != null && GameManagerTB.Instance.currentMinigame.name.StartsWith("Sewing"))
        {
            GameObject.Find("Pointers").transform.Find("Normal").GetComponent<Image>().sprite = GameManagerTB.Instance.needleCursor;
            GameObject.Find("Pointers").transform.Find("Holding").GetComponent<Image>().sprite = GameManagerTB.Instance.needleCursor;
        }
    }

    /// <summary>
    /// OnDisable runs first when the menu is destroyed and enables the player map again; nothing
    /// listens to it after this.
    /// </summary>
    private void OnDestroy()
    {
        playerInputs.Player.Disable();
    }

    public void OnSubmitKey()
    {
        // Submit on panel 1 moves to panel 6; Start on panel 6 then continues the game.
        if (activePanel == 1)
        {
            OpenPanel(6);
        }
    }
    public void OnStartKey()
    {
        if (activePanel == 6)
        {
            Continue();
        }
    }
    public void OnCancelKey()
    {
        // In the pause menu, Cancel hides the menu, shows the game canvas and resumes play; OnBoot
        // still runs afterwards and sets activePanel back to 4.
        if (isPauseMenu) {
            this.gameObject.SetActive(false);
            GameCanvas.SetActive(true);
            PauseManager.instance.ContinueGame();
        }
        OnBoot();
    }
    /// <summary>
    /// While true, every OnBoot opens panel 5; unlike returnToMainMenu, this flag is not cleared
    /// there.
    /// </summary>
    public bool needForWin;
    private void OnBoot()
    {
        // Checked in order: returnToMainMenu, then needForWin, then the pause menu, then the main
        // panel.
        if(returnToMainMenu)
        {
            OpenPanel(5);
            returnToMainMenu = false;
            return;
        }
        if(needForWin)
        {
            OpenPanel(5);
            return;
        }
        if (isPauseMenu) {
            OpenPanel(4);
            return;
        }
        if (activePanel != 0) OpenPanel(0);
    }

    public void OpenPanel(int panelId)
    {
        // activePanel is set before the screens change, so the input handlers see the new panel at
        // once; panelId must be a valid Screens index, and panel 5 gets no focus target.
        activePanel = panelId;
        foreach (GameObject screen in Screens)
        {
            screen.SetActive(false);
        }
        Screens[panelId].SetActive(true);
        UIAudioManager.instance.Play("ScreenChange");

        if (panelId == 0) {
            // With a save file, focus goes to the first main-panel object, otherwise to the
            // second, matching whether Start showed the Continue button.
            if (File.Exists(Save.instance.savePathGame))
            {
                EventSystem.current.SetSelectedGameObject(MainPanelActiveObject[0]);
            } else {
                EventSystem.current.SetSelectedGameObject(MainPanelActiveObject[1]);
            }
        } else if (panelId == 1) {
            EventSystem.current.SetSelectedGameObject(PlanetPanelActiveObject);
        } else if (panelId == 2) {
            EventSystem.current.SetSelectedGameObject(CreditsPanelActiveObject);
        } else if (panelId == 3) {
            EventSystem.current.SetSelectedGameObject(SettingsPanelActiveObject);
        }
        else if (panelId == 4) {
            EventSystem.current.SetSelectedGameObject(PausePanelActiveObject);
        }
        else if (panelId == 6) {
            EventSystem.current.SetSelectedGameObject(SettlersPanelActiveObject);
        }
        else if(panelId == 7) {
			EventSystem.current.SetSelectedGameObject(LeaderboardPanelActiveObject);
		}
	}

    #endregion

    #region Debugging
    public void OnTestKey()
    {
        // Debug action that adds 5000 experience through LevelManager.
        LevelManager.instance.AddExp(5000);
        StartCoroutine(UpdateLevel());
    }
    #endregion


    #region Game Triggers
    public void Continue()
    {
        OpenPanel(5);
        // A LoadGame value of 2 is kept; any other value becomes 1 before the Game scene loads,
        // while NewGame and SelectDifficulty set it to 0.
        if (PlayerPrefs.GetInt("LoadGame") != 2)
            PlayerPrefs.SetInt("LoadGame", 1);
        StartCoroutine(LoadScene("Game"));

    }
    private void PlayChosenPlanet()
    {
        OpenPanel(5);
        StartCoroutine(LoadScene("Game"));
    }
    public void ResetSave()
    {
        Save.instance.CurrentGameReset();
    }

    public void NewGame()
    {
        ResetSave();
        OpenPanel(5);
		PlayerPrefs.SetInt("LoadGame", 0);
		StartCoroutine(LoadScene("Game"));
    }

    public void SelectDifficulty(int diffId)
    {
        ResetSave();
        GameController.instance.difficulty = diffId;
        // Besides ResetSave, this deletes save.dat under persistentDataPath and stores the
        // difficulty in PlayerPrefs as well as on GameController.
        string _setSavePath = Application.persistentDataPath + "/save.dat";
        if (File.Exists(_setSavePath)) {
            File.Delete(_setSavePath);
        }
        PlayerPrefs.SetInt("Difficulty", diffId);
        OpenPanel(5);
		PlayerPrefs.SetInt("LoadGame", 0);
		StartCoroutine(LoadScene("Game"));
    }

    public void ChoosePlanet(int PlanetId)
    {

    }

    public void GiveUp()
    {
        ResetSave();
        // The game canvas is activated before OpenGaveUpPanel is called on it, and the menu hides
        // itself last.
        GameCanvas.SetActive(true);
        GameCanvas.GetComponent<GameCanvas>().OpenGaveUpPanel();
        PauseManager.instance.ContinueGame();
        this.gameObject.SetActive(false);
    }

    public IEnumerator LoadScene(string SceneName)
    {
        Debug.Log("Waiting Load scene");
        // WaitForSeconds counts scaled time, so this 0.2 second delay passes only while timeScale
        // is above 0.
        yield return new WaitForSeconds(0.2f);
        Debug.Log("Load scene");

        SceneManager.LoadScene(SceneName);
    }

    public void Restart()
    {
        PauseManager.instance.ContinueGame();
        PlayChosenPlanet();
    }

    public void SuccessReturnToMainMenu()
    {
        ResetSave();
        PauseManager.instance.ContinueGame();
        OpenPanel(5);
        StartCoroutine(LoadScene("MainMenu"));
    }
    public void GaveUpReturnToMainMenu()
	{
		Debug.Log("gave up return to main menu");

		PauseManager.instance.ContinueGame();
        OpenPanel(5);
        StartCoroutine(LoadScene("MainMenu"));

	}
    public void MainMenu()
    {
        if (PauseManager.instance != null)
            PauseManager.instance.ContinueGame();
        // Sets timeScale to 1 even when there is no PauseManager, so LoadScene's scaled delay can
        // pass.
        Time.timeScale = 1f;
        OpenPanel(5);
        StartCoroutine(LoadScene("MainMenu"));
    }

    public void QuitGame()
    {
        // In the demo, quitting instead opens a feedback popup under MainPanel and fades it in
        // over 0.25 seconds, ignoring timeScale.
        if (DemoManager.instance.IsDemo())
        {
            var demo = Instantiate(DemoManager.instance.DemoFeedbackPopup, GameObject.Find("MainPanel").transform);
			LeanTween.alphaCanvas(demo.GetComponent<CanvasGroup>(), 1f, 0.25f).setIgnoreTimeScale(true);
            return;
        }
		Application.Quit();
	}

    private void LateUpdate()
    {
        // Parallax: the mouse's offset from the screen centre, divided by 80 and clamped to 10% of
        // screen height, moves the background; on a 1920x1080 screen the clamp is 108, so a cursor
        // at the right edge (offset 960) moves it 12 units.
        Vector3 mousePosition = Input.mousePosition;
        mousePosition.x -= Screen.width / 2;
        mousePosition.y -= Screen.height / 2;
        float maxOffset = Screen.height * 0.1f;
        Background.GetComponent<RectTransform>().localPosition = new Vector3(
            Mathf.Clamp(mousePosition.x / 80f, -maxOffset, maxOffset),
            Mathf.Clamp(mousePosition.y / 80f, -maxOffset, maxOffset),
            0f);
    }

	public IEnumerator UpdateLevel()
    {
        yield return new WaitForSeconds(0.1f);
    }
#endregion

	}
