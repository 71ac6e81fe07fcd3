/*
 * Re-opens the current tutorial when no tutorial message is showing and marks that message as
 * shown again.
 */
using UnityEngine;

public class DisplayLastTutorialButton : MonoBehaviour
{
    public void DisplayLastTutorial()
    {
        if (!GameObject.Find("TutorialMessage(Clone)"))
        {
            TutorialManagerTB.Instance.ShowTutorial(TutorialManagerTB.Instance.currentTutorialId);
            // Expects ShowTutorial to have created the message already.
            GameObject.Find("TutorialMessage(Clone)").GetComponent<TutorialInfo>().beingShownAgain = true;
        }

    }
}
