/*
 * Drives one tutorial message popup from its appearance to its removal. Start picks the character
 * animation, fades the popup in and fills the text with the message variant for the current
 * language. Update runs a skip countdown that makes the popup closable once it ends. Once the
 * popup is closable, FadeAndDestroyObject fades it out, starts the follow-up step tied to this
 * message's id and destroys it. Three seconds later it may bring back the button that shows the
 * last tutorial.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using Spine;

public class TutorialInfo : MonoBehaviour
{
    public TutorialMessage tutorialMessage;
    public TMP_Text tutorialText;

    public bool canClose;

    public Image timerImage;
    public float skipDuration = 2f;
    public float skipTimer;
    public bool beingShownAgain;

    public GameObject character;
    public GameObject timerArrow;
    void Start()
    {
        // This runs in Start rather than Awake or OnEnable because TutorialManagerTB assigns
        // tutorialMessage only after Instantiate has already run those two.
        SetAnimationState(tutorialMessage.CharacterState);
        FadeIn();

        // Get the message with the localisation language
        string localisation = (string)tutorialMessage.GetType().GetField("Message" + LocalizationSuffixManager.Instance.AddSuffixForLocalization(GameManagerTB.Instance.currentLanguageIndex)).GetValue(tutorialMessage);
        // The text is read by reflection from a field named Message plus the language suffix, so
        // each language needs a matching string field on TutorialMessage. The replacements then
        // map /z to a comma and full-width punctuation to ASCII, and the exclamation mark also
        // gets a trailing space.
        tutorialText.text = localisation.Replace("/z", ",").Replace("：", ":").Replace("！", "! ").Replace("？", "?").Replace("（", "(").Replace("）", ")").Replace("；", ";");
    }
    void Update()
    {
        // On the frame that pushes skipTimer to or past skipDuration, Clamp01 yields exactly 1, so
        // fillAmount becomes exactly 0 and the exact comparison in CheckIfCanSkip succeeds. After
        // that frame this block no longer runs. With the default of 2, the fill drains from 1 to 0
        // over two seconds.
        if (skipTimer < skipDuration)
        {
            skipTimer += Time.deltaTime;
            timerImage.GetComponent<Image>().fillAmount = 1f - Mathf.Clamp01(skipTimer / skipDuration);

            CheckIfCanSkip();
        }
    }

    void CheckIfCanSkip()
    {
        if (timerImage.GetComponent<Image>().fillAmount == 0f)
        {
            // This is reached once, on the last counting frame, and it both reveals the arrow and
            // allows closing.
            LeanTween.alphaCanvas(timerArrow.GetComponent<CanvasGroup>(), 1f, 0.25f);
            canClose = true;
        }
    }

    private void OnEnable()
    {
        // Fades in again whenever the object is re-enabled. The tween ignores time scale, so it
        // also runs when Time.timeScale is 0.
        FadeIn();
    }

    public void FadeAndDestroyObject()
    {
        if (canClose)
        {
            // A second call during the fade starts no second fade or timer.
            canClose = false;
            // The fade ignores time scale. Its completion handler uses this message's id either to
            // start the next tutorial after a further 0.25 seconds or to unlock dragging, and then
            // destroys the popup.
            LeanTween.alphaCanvas(GetComponent<CanvasGroup>(), 0f, 0.25f).setIgnoreTimeScale(true).setOnComplete(() =>
            {
                if (tutorialMessage.Id == 4001)
                {
                    LeanTween.delayedCall(0.25f, () =>
                    {
                        TutorialManagerTB.Instance.ShowTutorial(4002);
                        Instantiate(GameManagerTB.Instance.tutorialArrowPrefab, GameObject.Find("ArrowSpawnPointRake").transform);
                    });
                }
                else if (tutorialMessage.Id == 4004)
                {
                    LeanTween.delayedCall(0.25f, () =>
                    {
                        TutorialManagerTB.Instance.ShowTutorial(4005);
                    });
                }
                else if (tutorialMessage.Id == 4005)
                {
                    // Unlocks dragging for every item with id 140 in the scene.
                    foreach (var item in FindObjectsByType<BeachItemInfo>(FindObjectsSortMode.None).Where(item => item.item.ItemId == 140).ToList())
                    {
                        item.isDraggable = true;
                    }
                }
                else if (tutorialMessage.Id == 4006)
                {
                    LeanTween.delayedCall(0.25f, () =>
                    {
                        TutorialManagerTB.Instance.ShowTutorial(4007);
                        // GameObject.Find looks the beach up by name on each use, so an active
                        // object named Beach(Scrollable) must exist when this runs.
                        GameObject.Find("Beach(Scrollable)").GetComponent<BeachManager>().trashBin.SetActive(true);
                        GameObject.Find("Beach(Scrollable)").GetComponent<BeachManager>().trashBinCapacityText.SetActive(true);
                        LeanTween.alphaCanvas(GameObject.Find("Beach(Scrollable)").GetComponent<BeachManager>().trashBin.GetComponent<CanvasGroup>(), 1f, 0.25f);
                        LeanTween.alphaCanvas(GameObject.Find("Beach(Scrollable)").GetComponent<BeachManager>().trashBinCapacityText.GetComponent<CanvasGroup>(), 1f, 0.25f);
                    });
                }
                else if (tutorialMessage.Id == 4010)
                {
                    LeanTween.delayedCall(0.25f, () =>
                    {
                        TutorialManagerTB.Instance.ShowTutorial(4011);
                    });
                }
                else if (tutorialMessage.Id == 4012)
                {
                    LeanTween.delayedCall(0.25f, () =>
                    {
                        TutorialManagerTB.Instance.ShowTutorial(4013);
                    });
                }
                else if (tutorialMessage.Id == 4016)
                {
                    LeanTween.delayedCall(0.25f, () =>
                    {
                        TutorialManagerTB.Instance.ShowTutorial(4017);
                    });
                }
                else if (tutorialMessage.Id == 4017)
                {
                    LeanTween.delayedCall(0.25f, () =>
                    {
                        TutorialManagerTB.Instance.ShowTutorial(4018);
                    });
                }
                else if (tutorialMessage.Id == 4018)
                {
                    LeanTween.delayedCall(0.25f, () =>
                    {
                        TutorialManagerTB.Instance.ShowTutorial(4019);
                    });
                }
                else if (tutorialMessage.Id == 4019)
                {
                    // Only the item in the first store slot, if there is one, becomes draggable.
                    if (StoreManager.Instance.itemSlots[0].transform.childCount > 0)
                    {
                        StoreManager.Instance.itemSlots[0].GetChild(0).GetComponent<BeachItemInfo>().isDraggable = true;
                    }
                }
                Destroy(gameObject);
            });
            // This timer is not tied to the popup and reads only singletons, so it still fires
            // after the popup has been destroyed.
            LeanTween.delayedCall(3f, () =>
            {
                //Check if need to display last tutorial button
                if (TutorialManagerTB.Instance.currentTutorialId == 4022)
                {
                    return;
                }
                else if (TutorialManagerTB.Instance.currentTutorialId == 4023)
                {
                    return;
                }
                else if (TutorialManagerTB.Instance.currentTutorialId == 4024)
                {
                    return;
                }
                else if (TutorialManagerTB.Instance.currentTutorialId == 4025)
                {
                    return;
                }
                else if (TutorialManagerTB.Instance.currentTutorialId == 4026)
                {
                    return;
                }
                else if (TutorialManagerTB.Instance.currentTutorialId == 4027)
                {
                    return;
                }
                else if (TutorialManagerTB.Instance.currentTutorialId == 4028)
                {
                    return;
                }

                // For current tutorial ids 4022 to 4028, the button is left alone. Otherwise it is
                // shown only if no tutorial popup is open by then, such as a follow-up started
                // 0.25 seconds after the fade.
                if (!GameObject.Find("TutorialMessage(Clone)"))
                {
                    GameManagerTB.Instance.displayLastTutorialButton.SetActive(true);
                    LeanTween.alphaCanvas(GameManagerTB.Instance.displayLastTutorialButton.GetComponent<CanvasGroup>(), 1f, 0.25f);
                }
            });
        }
    }
    public void FadeIn()
    {
        LeanTween.alphaCanvas(GetComponent<CanvasGroup>(), 1f, 0.25f).setIgnoreTimeScale(true);
    }

    public void SetAnimationState(string animationState)
    {
        // Only the exact name shrug uses the character's second child skeleton. Every other state
        // goes to the first child, and the chosen animation loops on track 0.
        if (animationState == "shrug")
        {
            character.transform.GetChild(1).gameObject.SetActive(true);
            character.transform.GetChild(1).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, animationState, true);
            return;

        }
        character.transform.GetChild(0).gameObject.SetActive(true);
        character.transform.GetChild(0).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, animationState, true);
    }
}
