/*
 * Shows trash collected from the beach against an inspector-set capacity as "load/capacity", and
 * turns pointer reaction on or off by whether an item is held. EmptyTrashBin puts every collected
 * item back into the scene: each is spawned at its matching spawn point, faded in and moved under
 * the scrolling parent. The collection counters are rolled back for each item, then the list is
 * cleared and the pollutant tooltips are refreshed.
 */
using Spine.Unity;
using System.Collections.Generic;
using TMPro;
using LanleLor.TooltipDemo;
using UnityEngine;

public class TrashBin : MonoBehaviour
{
    public int capacity; 
    public int currentLoad;
    public TMP_Text capacityText;  
    public List<Transform> trashBinSpawnPoints;  
    public Transform scrollableParent;  

     
    /// <summary>
    /// Load is re-read from trashItemsCollectedFromBeach on every enable.
    /// </summary>
    void OnEnable()
    {
        currentLoad = GameManagerTB.Instance.trashItemsCollectedFromBeach.Count;
        UpdateCapacityText();
        
    }
    public void UpdateCapacityText()
    {
        capacityText.text = currentLoad.ToString() + "/" + capacity.ToString();
    }

    void Update()
    {
        // Unlike the held-item check below, this early return leaves ReactToPointer as it was last
        // frame while an overlay is open.
        if (GameObject.Find("Map(Clone)") != null || GameObject.Find("TutorialMessage(Clone)") != null || GameObject.Find("FruitPanel(Clone)") != null || GameObject.Find("RockBreakingMinigame(Clone)") != null || GameObject.Find("CollectionLogPanelNEW(Clone)") != null)  
        {
            return;
        }
        
        if (GameManagerTB.Instance.hasItemInHand)
        {
            GetComponent<ReactToPointer>().enabled = false;
        }
        else
        {
            GetComponent<ReactToPointer>().enabled = true;
        }      
        
    }

    public void EmptyTrashBin()
    {       
        
        // The loop reads the list's Count on every pass, which is why the list is cleared only
        // after it ends.
        for(int i = 0; i < GameManagerTB.Instance.trashItemsCollectedFromBeach.Count; i++)
        {             
            // Item i goes to spawn point i, so list order decides where each returned item
            // appears.
            GameObject item = Instantiate(ItemSpawner.instance.itemPrefab, trashBinSpawnPoints[i]);

            item.transform.SetParent(trashBinSpawnPoints[i]);
            item.transform.localPosition = Vector3.zero;
            item.transform.localScale = Vector3.one * 0.3f;
            // Alpha starts at 0 and tweens to 1 over 0.125 s, fading the item in.
            item.GetComponent<CanvasGroup>().alpha = 0;
            LeanTween.alphaCanvas(item.GetComponent<CanvasGroup>(), 1, .125f);

            // The stored ID is turned back into item data so the spawned object shows the thrown
            // item.
            item.GetComponent<BeachItemInfo>().item = ItemSpawner.instance.items.GetItemById(GameManagerTB.Instance.trashItemsCollectedFromBeach[i]);

            GameManagerTB.Instance.totalNumOfItemsThrownInTheTrashCan--;
            // The overall counters drop by one per returned item, so three items lower each of
            // them by 3.
            GameManagerTB.Instance.totalNumOfItemsCollected--;

            // Only the counter for the current scene is lowered; a scene with any other name
            // leaves every per-area counter unchanged.
            if (GameManagerTB.Instance.currentScene.name == "Beach(Scrollable)")
            {
                GameManagerTB.Instance.numOfItemsCollectedFromBeach--;
            }
            else if (GameManagerTB.Instance.currentScene.name == "Island1")
            {
                GameManagerTB.Instance.numOfItemsCollectedFromIsland1--; 
            }
            else if (GameManagerTB.Instance.currentScene.name == "Island2")
            {
                GameManagerTB.Instance.numOfItemsCollectedFromIsland2--; 
            }
            else if (GameManagerTB.Instance.currentScene.name == "Island3")
            {
                GameManagerTB.Instance.numOfItemsCollectedFromIsland3--;                 
            }

            // SetParent keeps world position by default, so the item stays at its spawn point
            // while moving under the scrolling content.
            item.transform.SetParent(scrollableParent);
        }

        GameManagerTB.Instance.trashItemsCollectedFromBeach.Clear();
       
        // Load is zeroed directly rather than re-read, since the list is now empty.
        currentLoad = 0;
        UpdateCapacityText();

        //update tooltips
        foreach (GameObject p in GameManagerTB.Instance.currentBeachParent.GetComponent<BeachManager>().pollutants)
        {
            // Each pollutant rebuilds its tooltip after the collection counters above have
            // changed.
            p.GetComponent<PollutantInfo>().UpdateTooltipMessage();
        }

    }
}
