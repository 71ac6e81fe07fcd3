/*
 * Runs a curtain transition from the current scene to the map when this button is clicked, and
 * builds the map midway through the curtain animation. OpenMapOnClick sets the shared transition
 * flag and this instance's isOpeningMap, activates the shared curtain and plays an animation on
 * it. When the curtain fires its "transition" event, HandleEvent calls EnableMap, which
 * instantiates the map under the current scene, shows its info panels and, after a short delay,
 * places tutorial arrows and locks map buttons. OnAnimationComplete then hides the curtain and
 * clears the flag, so a click only works after Start has subscribed the handlers.
 */
using UnityEngine;
using UnityEngine.UI;

using Spine;
using Spine.Unity;
using AnimationState = Spine.AnimationState;

public class OpenMap : MonoBehaviour
{
    public GameObject mapPrefab;
    public GameObject mapCloseButton;
    // Set by this button's click, so only the clicked OpenMap builds the map at the curtain's event.
    private bool isOpeningMap;

    private void OnEnable()
    {
        IngameText ingameText = GameManagerTB.Instance.ingameTexts.GetIngameTextByText("Map");
        // Reads the localized text by reflection, looking up the field named "Text" plus the
        // suffix for the current language index, and reading its value from this IngameText.
        string localeText = (string)ingameText.GetType().GetField("Text" + GameManagerTB.Instance.localizationSuffixManager.AddSuffixForLocalization(GameManagerTB.Instance.currentLanguageIndex)).GetValue(ingameText);
        GetComponent<LanleLor.TooltipDemo.ReactToPointer>().TooltipMessage = localeText;
    }

    private void Start()
    {
        // These handlers are attached to the shared curtain and never removed here; every OpenMap
        // that reached Start hears each curtain animation, and only the clicked one builds the map.
        GameManagerTB.Instance.transitionCurtainToMap.GetComponent<SkeletonGraphic>().AnimationState.Event += new AnimationState.TrackEntryEventDelegate(HandleEvent);
        GameManagerTB.Instance.transitionCurtainToMap.GetComponent<SkeletonGraphic>().AnimationState.Complete += new AnimationState.TrackEntryDelegate(OnAnimationComplete);
    }

    // Transition with curtains from Store(Day X) to Map(Day X)
    public void OpenMapOnClick()
    {
        // The flag stays set from here until OnAnimationComplete, so clicks during a running
        // curtain do nothing.
        if(GameManagerTB.Instance.isSceneTransitionInProgress) { return; }

        // Fades the blur overlay to fully transparent over half a second.
        LeanTween.alphaCanvas(GameManagerTB.Instance.blurryVision.GetComponent<CanvasGroup>(), 0f, .5f);

        // Reset necessary variables
        GameManagerTB.Instance.isDiggingSpeedIncreasedByFruit = false;
        GameManagerTB.Instance.isDiggingSpeedSlowedByFruit = false;

        // Remove the tutorial arrow if one is shown
        if(GameObject.Find("TutorialArrowTB(Clone)") != null)
        {
            GameObject.Find("TutorialArrowTB(Clone)").GetComponent<FadeAndDestroyObject>().FadeAndDestroy();
        }

        // Stop currently playing ambient sounds in current scene
        foreach(AudioSource source in GameManagerTB.Instance.ambLoops)
        {
            source.Stop();
        }
        GameManagerTB.Instance.yaBuGeceGel.Stop();

        // Show curtain, Map appears behind it
        GameManagerTB.Instance.isSceneTransitionInProgress = true;
        // Must be set before the animation starts, because HandleEvent only builds the map while
        // this is true.
        isOpeningMap = true;
        GameManagerTB.Instance.transitionCurtainToMap.SetActive(true);

        // Choose transition curtain animation randomly
        string transitionCurtainAnimation = GameManagerTB.Instance.transitionCurtainAnimations[UnityEngine.Random.Range(0, GameManagerTB.Instance.transitionCurtainAnimations.Count)];
        // Beach and island scenes override the random pick with the wave animation and play the
        // wave sound.
        if(GameManagerTB.Instance.currentScene.name == "Beach(Scrollable)" || GameManagerTB.Instance.currentScene.name.StartsWith("Island"))
        {
            transitionCurtainAnimation = "wave-1";
            GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("ScreenChangeWave").GetComponent<AudioSource>());
        }

        // Only these two animations get a sound here; any other random pick plays the curtain
        // silently.
        if(transitionCurtainAnimation == "bubbles2")
        {
            GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("ScreenChangeBubbles").GetComponent<AudioSource>());
        }
        else if(transitionCurtainAnimation == "Leaf")
        {
            GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("ScreenChangeLeaves").GetComponent<AudioSource>());
        }

        // Start animation, disable the curtain when animation is over
        GameManagerTB.Instance.transitionCurtainToMap.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, transitionCurtainAnimation, false);
        // Makes the curtain catch clicks while it plays, so nothing behind it can be pressed until
        // OnAnimationComplete turns this off.
        GameManagerTB.Instance.transitionCurtainToMap.GetComponent<SkeletonGraphic>().raycastTarget = true;
    }

    private void HandleEvent(TrackEntry trackEntry, Spine.Event e)
    {
        // Clearing isOpeningMap first means a repeated "transition" event in the same animation
        // cannot build a second map.
        if(e.Data.Name == "transition" && isOpeningMap)
        {
            isOpeningMap = false;
            EnableMap();
        }
    }

    // Enable Map
    private void EnableMap()
    {
        // Removes any earlier map first, so at most one map exists after each transition.
        Map.DestroyExistingInstances();

        // Enable map objects
        GameObject map = Object.Instantiate(mapPrefab, GameManagerTB.Instance.currentScene.transform);

        foreach(GameObject button in GameManagerTB.Instance.displayLastTutorialButtons)
        {
            button.SetActive(false);
        }

        // Puts the map directly before GoldInfo among its siblings so it renders beneath it; with
        // GoldInfo at index 5, the map moves to index 4.
        map.transform.SetSiblingIndex(GameObject.Find("GoldInfo").transform.GetSiblingIndex() - 1);
        GameManagerTB.Instance.dayInfoMap.SetActive(true);
        GameManagerTB.Instance.goldInfoMap.SetActive(true);
        GameManagerTB.Instance.ticketInfoMap.SetActive(true);

        GameManagerTB.Instance.UpdateDayInfoText();
        GameManagerTB.Instance.UpdateGoldAmountText();
        GameManagerTB.Instance.UpdateTicketAmountText();

        // After 0.25 sec show tutorial guidance on the map
        LeanTween.delayedCall(0.25f, () => {
            // Each tutorial step below checks the progress flags and that the tutorial manager is
            // enabled, places an arrow at one map spot and disables every map button except the
            // target and the two arrow buttons.
            if(!GameManagerTB.Instance.didOpenMap && GameObject.Find("GameCanvas").GetComponent<TutorialManagerTB>().enabled)
            {
                GameManagerTB.Instance.didOpenMap = true;
                GameObject.Instantiate(GameManagerTB.Instance.tutorialArrowPrefab, GameObject.Find("ArrowSpawnPointWorkshop").transform);

                foreach(Button button in GameObject.Find("Map(Clone)").GetComponentsInChildren<Button>())
                {
                    if(button.name != "Workshop" && button.name != "LeftArrowButton" && button.name != "RightArrowButton")
                    {
                        button.interactable = false;
                    }
                }
            }

            // The stall step needs a home visit first and is marked shown so it happens once.
            if(!GameManagerTB.Instance.didShowStallTutorial && GameManagerTB.Instance.didVisitHome && GameObject.Find("GameCanvas").GetComponent<TutorialManagerTB>().enabled)
            {
                // Tutorial
                TutorialManagerTB.Instance.ShowTutorial(4015);
                GameManagerTB.Instance.didShowStallTutorial = true;
                GameObject.Instantiate(GameManagerTB.Instance.tutorialArrowPrefab, GameObject.Find("ArrowSpawnPointShop").transform);

                foreach(Button button in GameObject.Find("Map(Clone)").GetComponentsInChildren<Button>())
                {
                    if(button.name != "Shop" && button.name != "LeftArrowButton" && button.name != "RightArrowButton")
                    {
                        button.interactable = false;
                    }
                }
            }

            // Points to the junk store once the stall is visited and the junk store is not yet
            // visited.
            if(GameManagerTB.Instance.didVisitStall && !GameManagerTB.Instance.didVisitJunkStore && GameObject.Find("GameCanvas").GetComponent<TutorialManagerTB>().enabled)
            {
                GameObject.Instantiate(GameManagerTB.Instance.tutorialArrowPrefab, GameObject.Find("ArrowSpawnPointJunkStore").transform);

                foreach(Button button in GameObject.Find("Map(Clone)").GetComponentsInChildren<Button>())
                {
                    if(button.name != "Recycle Bin" && button.name != "LeftArrowButton" && button.name != "RightArrowButton")
                    {
                        button.interactable = false;
                    }
                }
            }

            // Points to the beach fair once the junk store is visited and the fair is not yet
            // visited.
            if(GameManagerTB.Instance.didVisitJunkStore && !GameManagerTB.Instance.didVisitBeachFair && GameObject.Find("GameCanvas").GetComponent<TutorialManagerTB>().enabled)
            {
                GameObject.Instantiate(GameManagerTB.Instance.tutorialArrowPrefab, GameObject.Find("ArrowSpawnPointBeachFair").transform);

                foreach(Button button in GameObject.Find("Map(Clone)").GetComponentsInChildren<Button>())
                {
                    if(button.name != "Beach Fair" && button.name != "LeftArrowButton" && button.name != "RightArrowButton")
                    {
                        button.interactable = false;
                    }
                }
            }

            // Final step, shown once after the beach fair visit, pointing back to the beach.
            if(GameManagerTB.Instance.didVisitBeachFair && !GameManagerTB.Instance.didShowNextDayTutorial && GameObject.Find("GameCanvas").GetComponent<TutorialManagerTB>().enabled)
            {
                // Tutorial
                TutorialManagerTB.Instance.ShowTutorial(4022);
                GameManagerTB.Instance.didShowNextDayTutorial = true;
                GameObject.Instantiate(GameManagerTB.Instance.tutorialArrowPrefab, GameObject.Find("ArrowSpawnPointBeach").transform);

                foreach(Button button in GameObject.Find("Map(Clone)").GetComponentsInChildren<Button>())
                {
                    if(button.name != "Beach" && button.name != "LeftArrowButton" && button.name != "RightArrowButton")
                    {
                        button.interactable = false;
                    }
                }
            }
        });
    }

    // Animation is over
    private void OnAnimationComplete(TrackEntry trackEntry)
    {
        // Runs for every completion on the shared curtain in every subscribed OpenMap, not only
        // the one that was clicked.
        GameManagerTB.Instance.transitionCurtainToMap.GetComponent<SkeletonGraphic>().raycastTarget = false;
        GameManagerTB.Instance.isSceneTransitionInProgress = false;
        GameManagerTB.Instance.transitionCurtainToMap.SetActive(false);
    }
}
