/*
 * Each frame, turns off the pointer tooltip reaction while the player holds an item and turns it
 * back on otherwise.
 */
using UnityEngine;

public class RescueBagBeach : MonoBehaviour
{
    void Update() 
    {
        // While any of these panels exists, the tooltip keeps whatever state it last had.
        if (GameObject.Find("Map(Clone)") != null || GameObject.Find("TutorialMessage(Clone)") != null || 
            GameObject.Find("FruitPanel(Clone)") != null || GameObject.Find("RockBreakingMinigame(Clone)") != null || 
            GameObject.Find("CollectionLogPanelNEW(Clone)") != null)
        {
            return; 
        }

        if (GameManagerTB.Instance.hasItemInHand)
        {
            GetComponent<LanleLor.TooltipDemo.ReactToPointer>().enabled = false;
        }
        else
        {
            GetComponent<LanleLor.TooltipDemo.ReactToPointer>().enabled = true;
        }
    }
}
