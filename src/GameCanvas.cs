/*
 * Handles shortcuts for the in-game canvas. Awake builds one PlayerControls and wires its UI
 * actions to handlers, and enabling or disabling the component turns both action maps and the
 * Controller object on or off. The cancel key cascades. It does nothing while a tablet UI is
 * active, closes the first known popup it finds by name, and offers the map in shop and home
 * scenes. Otherwise it opens the menu and pauses. Speed keys scale Time.timeScale, and two helpers
 * pick a menu panel one frame after showing the menu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening; 
using UnityEngine.InputSystem;

public class GameCanvas : MonoBehaviour
{
    public static GameCanvas instance { get; private set; }

    [SerializeField]
    GameObject MenuCanvas;
    [SerializeField]
    GameObject Controller;
    PlayerControls playerInputs;
    private void Awake()
    {
        instance = this;
        // Shortcuts that are always on
        playerInputs = new PlayerControls();
        playerInputs.UI.Cancel.started += _ => OnCancelKey();
        playerInputs.UI.Test.started += _ => OnTestKey();
        // HideUI passes true on press and false on release.
        playerInputs.UI.HideUI.started += _ => OnHideUI(true);
        playerInputs.UI.HideUI.canceled += _ => OnHideUI(false);
        playerInputs.UI.SpeedUp.started += _ => OnSpeedUp();
        playerInputs.UI.SpeedDown.started += _ => OnSpeedDown();
        playerInputs.UI.SpeedZero.started += _ => OnSpeedZero();

    }
    
    public void OpenJournalPanel()
    {
        Journal.Instance.OpenJournal();
    }

    public void OnHideUI(bool status)
    {
    }
    void OnEnable()
    {
        Controller.SetActive(true);
        // Awake runs before OnEnable, so playerInputs already exists here. The wired actions fire
        // only while these maps are enabled.
        playerInputs.UI.Enable();
        playerInputs.Player.Enable();
    }

    void OnDisable()
    {
        Controller.SetActive(false);
        playerInputs.UI.Disable();
        playerInputs.Player.Disable();
    }
    public void OnCancelKey()
    {
        // A tablet UI whose object is active swallows the key entirely, before any popup or menu
        // check.
        TabletUIController tabletUIController = FindObjectOfType<TabletUIController>();

        if (tabletUIController != null)
        {
            if (tabletUIController.gameObject.activeSelf)
            {
                return;
            }
        }
        OnDismissKey();

        // GameObject.Find only sees active objects, so each check matches an open popup. The first
        // popup found is closed and the key goes no further.
        if (GameObject.Find("CollectionLogPanelNEW(Clone)") != null)
        {
            GameObject.Find("CollectionLogPanelNEW(Clone)").transform.GetChild(0).transform.Find("CollectionLogPanel").GetComponent<CloseButton>().ClosePanel();
            return;
        }
        if (GameObject.Find("YouHaveNoTicketsMessagePrefab(Clone)") != null)
        {
            GameObject.Find("YouHaveNoTicketsMessagePrefab(Clone)").GetComponent<MessageTimer>().FadeAndDestroyObject();
            return;
        }
        if (GameObject.Find("JunkmanGreetingMessage(Clone)") != null)
        {
            GameObject.Find("JunkmanGreetingMessage(Clone)").GetComponent<JunkmanGreetingInfo>().FadeAndDestroyObject();
            return;
        }
        if (GameObject.Find("TutorialMessage(Clone)") != null)
        {
            GameObject.Find("TutorialMessage(Clone)").GetComponent<TutorialInfo>().FadeAndDestroyObject();
            return;
        }
        // In these scenes, or in Home outside a minigame, a press opens the map instead of the
        // menu. The press falls through to the menu and pause only when a map instance is already
        // open.
        if (GameManagerTB.Instance.currentScene.name == "BeachFair" 
            || GameManagerTB.Instance.currentScene.name == "LAWStore" 
            || GameManagerTB.Instance.currentScene.name == "ElectronicsStore" 
            || GameManagerTB.Instance.currentScene.name == "JunkStore" 
            || GameManagerTB.Instance.currentScene.name == "DIYStore"
            || (GameManagerTB.Instance.currentScene.name == "Home" && GameManagerTB.Instance.currentMinigame == null) )
        {
            if (GameObject.Find("Map(Clone)") == null)
            {
                // If the map button is missing or not interactable, the press is used up and
                // nothing happens.
                if (GameObject.Find("MapButton") != null
                    && GameObject.Find("MapButton").GetComponent<UnityEngine.UI.Button>().interactable)
                {
                    GameObject.Find("MapButton").GetComponent<OpenMap>().OpenMapOnClick();
                }
                return;
            }
        }
       
        MenuCanvas.SetActive(true);
        PauseManager.instance.PauseGame();
        return;
    }
    public void OpenLeaderboardOnGameOverPanel()
    {
        MenuCanvas.SetActive(true);
        // The panel is chosen one frame after activation, which gives scripts under MenuCanvas
        // their first frame, such as Start, before OpenPanel runs.
        StartCoroutine(Co());
        IEnumerator Co()
        {
            yield return null;
            Menu.instance.OpenPanel(7);
        }
    }
    public void OpenCreditsOnGameWinPanel()
    {
        MenuCanvas.SetActive(true);
        StartCoroutine(Co());
        IEnumerator Co()
        {
            yield return null;
            Menu.instance.OpenPanel(2);
        }
    }

    public void OnDismissKey()
    {
        return;
    }
    private void OnSpeedDown()
    {
        // No bound is applied. From 1, two SpeedUp presses give 4, and one SpeedDown press gives
        // 0.5.
        Time.timeScale /= 2;
        
    }
    private void OnSpeedUp()
    {
        Time.timeScale *= 2;
    }
    private void OnSpeedZero()
    {
        // Resets to normal speed 1, not to zero.
        Time.timeScale = 1;
    }
    public void OnTestKey()
    {
    }
    private void OnMouseDown()
    {
    }
    void Start()
    {
        StartCoroutine(LateStart(1f));
    }
    public void OpenGaveUpPanel()
    {
    }
    IEnumerator LateStart(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
    }
    void Update()
    {
    }
    
}
