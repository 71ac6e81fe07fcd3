/*
 * Keeps a scene-wide instance that creates tutorial popups by id from a message list. It respects
 * the tutorial setting kept in save data and records the id last shown.
 */
using UnityEngine;

public class TutorialManagerTB : MonoBehaviour
{
    public static TutorialManagerTB Instance;

    [SerializeField] private TutorialMessageList tutorialMessageList;
    [SerializeField] private GameObject tutorialPrefab;

    public int currentTutorialId;
    /// <summary>
    /// Tutorials named by the screen they show; the value is the tutorial id.
    /// </summary>
    public enum NativeScreenshotType
    {
        DIYShop = 4021 // the DIY store's first-visit tutorial
    }

    void Awake()
    {
        Instance = this;
    }
    private void OnEnable()
    {
    }

    public void ShowTutorial(NativeScreenshotType type)
    {
        ShowTutorial((int)type);
    }

    public void ShowTutorial(int tutorialId)
    {
        // A popup appears only when TutorialToggle is 1 (the default is 0). The exceptions are ids
        // 4023 to 4028, which always appear and leave the last-tutorial button untouched.
        if (Save.instance.PlayerPrefs.GetInt("TutorialToggle", 0) == 1 || tutorialId == 4023 || tutorialId == 4024 || tutorialId == 4025 || tutorialId == 4026 || tutorialId == 4027 || tutorialId == 4028)
        {
            if (tutorialId != 4023 && tutorialId != 4024 && tutorialId != 4025 && tutorialId != 4026 && tutorialId != 4027 && tutorialId != 4028)
            {
                GameManagerTB.Instance.displayLastTutorialButton.GetComponent<CanvasGroup>().alpha = 0f;
                GameManagerTB.Instance.displayLastTutorialButton.SetActive(false);
            }

            GameObject tutorial = Instantiate(tutorialPrefab, transform);
            // The message is assigned right after Instantiate, before the popup's Start reads it.
            tutorial.GetComponent<TutorialInfo>().tutorialMessage = tutorialMessageList.GetMessageById(tutorialId);
            LeanTween.alphaCanvas(tutorial.GetComponent<CanvasGroup>(), 1f, 0.25f);
            // This is set only when a popup is actually created, so a skipped id leaves the
            // previous value.
            currentTutorialId = tutorialId;
        }
    }
}
