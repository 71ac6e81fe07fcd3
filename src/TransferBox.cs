/*
 * Shows how many items sit on the counter against a capacity that depends on two upgrades, and
 * each frame enables or disables the pointer-reaction component on this object. Capacity is 11
 * when upgrades 1101 and 1102 are both owned, 9 with either one, and 7 with neither, so four
 * counter items with one upgrade read "4/9".
 */
using TMPro;
using LanleLor.TooltipDemo;
using UnityEngine;

public class TransferBox : MonoBehaviour
{
    public int capacity; 
    public int currentLoad;
    public TMP_Text capacityText;    
      
    void OnEnable()
    {
         // Load and capacity are only recomputed here, so an upgrade bought while this object
         // stays enabled shows after it is disabled and enabled again.
         currentLoad = GameManagerTB.Instance.itemsOnTheCounterIDs.Count;
        if (GameManagerTB.Instance.ownedDIYUpgrades.Contains(1101) && GameManagerTB.Instance.ownedDIYUpgrades.Contains(1102))
        {
            capacity = 11;
        }
        else if (GameManagerTB.Instance.ownedDIYUpgrades.Contains(1101) || GameManagerTB.Instance.ownedDIYUpgrades.Contains(1102))
        {
            capacity = 9;
        }
        else
        {
            capacity = 7;
        }
        UpdateCapacityText();
               
    }
    public void UpdateCapacityText()
    {
        capacityText.text = currentLoad.ToString() + "/" + capacity.ToString();
    }

    void Update()
    {
        // Any of these overlays, or a running minigame, switches pointer reaction off and skips
        // the held-item check below.
        if (GameObject.Find("Map(Clone)") != null || GameObject.Find("TutorialMessage(Clone)") != null || GameManagerTB.Instance.currentMinigame != null || GameObject.Find("CollectionLogPanelNEW(Clone)") != null)  
        {
            GetComponent<ReactToPointer>().enabled = false;
            return;
        }

        if (PauseManager.instance.Paused)
        {
            GetComponent<ReactToPointer>().enabled = false;
            return;
        }
        
        // Pointer reaction is off while any item is in hand and back on once the hand is empty.
        if (GameManagerTB.Instance.hasItemInHand)
        {
            GetComponent<ReactToPointer>().enabled = false;
        }
        else
        {
            GetComponent<ReactToPointer>().enabled = true;
        }      
        
    }
}
