using UnityEngine;
using UnityEngine.SceneManagement;
using LanleLor.TooltipDemo;

public class WorkshopTrashBin : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        // These panels are detected only by their default "(Clone)" instance names.
        if(GameObject.Find("Map(Clone)") != null || GameObject.Find("TutorialMessage(Clone)") != null || GameManagerTB.Instance.currentMinigame != null || GameObject.Find("CollectionLogPanelNEW(Clone)") != null)
        {
            GetComponent<ReactToPointer>().enabled = false;
            return;
        }

        if(PauseManager.instance.Paused)
        {
            GetComponent<ReactToPointer>().enabled = false;
            return;
        }

        // Runs every frame. Outside those panels and the pause, the hover reaction is off while an
        // item is held and back on as soon as the hand is empty.
        if(GameManagerTB.Instance.hasItemInHand)
        {
            GetComponent<ReactToPointer>().enabled = false;
        }
        else
        {
            GetComponent<ReactToPointer>().enabled = true;
        }
    }
}
