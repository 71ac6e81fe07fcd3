/*
 * Shows the localized restoration-tool unlock text as this object's tooltip. It hides the tooltip
 * while an item is held, a minigame is running, or the treasure bag sits at local y -330.
 */
using UnityEngine;

public class RestorationToolUnlockText : MonoBehaviour
{
    private void OnEnable()
    {
        // Set in OnEnable, so it is reapplied every time the object becomes active.
        GetComponent<LanleLor.TooltipDemo.ReactToPointer>().TooltipMessage = GameManagerTB.Instance.localizedRestorationToolUnlockText;
    }

    private void Update()
    {
        if (GameObject.Find("Map(Clone)") != null || GameObject.Find("TutorialMessage(Clone)") != null || GameObject.Find("CollectionLogPanelNEW(Clone)") != null)
        {
            return;
        }

        if (GameManagerTB.Instance.hasItemInHand || GameManagerTB.Instance.currentMinigame != null || GameObject.Find("TreasureBag").transform.localPosition.y == -330)
        {
            GetComponent<LanleLor.TooltipDemo.ReactToPointer>().enabled = false;
        }
        else
        {
            GetComponent<LanleLor.TooltipDemo.ReactToPointer>().enabled = true;
        }
    }
}
