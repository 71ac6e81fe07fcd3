/*
 * Shows and empties the collected-item bag on the beach screen. OnEnable resets the displayed
 * load. Update lets the bag react to the pointer only when nothing is held and no overlay panel is
 * open. EmptyTreasureBag turns every collected item id held in GameManagerTB into a visible item
 * object, lowers the shared collection counters, clears the list and refreshes the pollutant
 * tooltips.
 */
using System.Collections.Generic;
using TMPro;
using LanleLor.TooltipDemo;
using UnityEngine;

public class TreasureBag : MonoBehaviour
{
    public int capacity;
    public int currentLoad;

    public TMP_Text capacityText;

    public List<Transform> treasureBagSpawnPoints;
    public Transform scrollableParent;

    private void OnEnable()
    {
        currentLoad = 0;
        UpdateCapacityText();
    }
    /// <summary>
    /// Formats load over capacity; for example, currentLoad 3 and capacity 10 give "3/10".
    /// </summary>
    public void UpdateCapacityText()
    {
        capacityText.text = currentLoad.ToString() + "/" + capacity.ToString();
    }

    void Update()
    {
        // While any of these overlay clones exists, the pointer reaction keeps whatever state it
        // last had.
        if (GameObject.Find("Map(Clone)") != null || GameObject.Find("TutorialMessage(Clone)") != null ||
        GameObject.Find("FruitPanel(Clone)") != null || GameObject.Find("RockBreakingMinigame(Clone)") != null || GameObject.Find("CollectionLogPanelNEW(Clone)") != null)
        {
            return;
        }
        // Checked every frame: the pointer reaction is off while GameManagerTB reports an item in
        // hand and on otherwise.
        if (GameManagerTB.Instance.hasItemInHand)
        {
            GetComponent<ReactToPointer>().enabled = false;
        }
        else
        {
            GetComponent<ReactToPointer>().enabled = true;
        }
    }
    public void EmptyTreasureBag()
    {

        // Item i is placed at spawn point i, so treasureBagSpawnPoints needs at least as many
        // entries as there are collected ids.
        for (int i = 0; i < GameManagerTB.Instance.itemsCollectedFromBeach.Count; i++)
        {
            GameObject newItem = Instantiate(ItemSpawner.instance.itemPrefab, treasureBagSpawnPoints[i]);
            newItem.transform.SetParent(treasureBagSpawnPoints[i]);
            newItem.transform.localPosition = Vector3.zero;
            newItem.transform.localScale = Vector3.one * 0.3f;
            newItem.GetComponent<CanvasGroup>().alpha = 0f;
            LeanTween.alphaCanvas(newItem.GetComponent<CanvasGroup>(), 1f, 0.125f);
            newItem.GetComponent<BeachItemInfo>().item = ItemSpawner.instance.items.GetItemById(GameManagerTB.Instance.itemsCollectedFromBeach[i]);
            // Each item lowers the total and the counter of the current scene by one. A scene name
            // other than the four below lowers only the total.
            GameManagerTB.Instance.totalNumOfItemsCollected--;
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
            // SetParent keeps the world position by default, so the item stays where the spawn
            // point put it but now moves with scrollableParent.
            newItem.transform.SetParent(scrollableParent);
        }
        GameManagerTB.Instance.itemsCollectedFromBeach.Clear();
        currentLoad = 0;
        UpdateCapacityText();

        // Runs after the list is cleared and the load reset, so each pollutant of the current
        // beach rebuilds its tooltip message from the emptied state.
        foreach (var item in GameManagerTB.Instance.currentBeachParent.GetComponent<BeachManager>().pollutants)
        {
            item.GetComponent<PollutantInfo>().UpdateTooltipMessage();
        }
    }
}
