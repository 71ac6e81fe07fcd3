/*
 * Fills a beach scene with buried items and loose trash or sea creatures. Start narrows the item
 * catalogue to the current beach. SpawnItem then places a random number of items on empty dig
 * spots, each drawn as a faint black silhouette whose dig time is shortened by the best owned
 * electronics upgrade. On early days the first one or two picks are limited to ITEM-category
 * entries. The method then scatters distinct trash prefabs on distinct spawn points, and during
 * the day-one tutorial it replaces the random items with two fixed catalogue entries.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using NaughtyAttributes;
using System.Linq;
using Michsky.UI.Heat;

public class ItemSpawner : MonoBehaviour
{
    /// <summary>
    /// Each entry holds at most one buried item as its child, and a point with no children counts
    /// as free.
    /// </summary>
    public List<GameObject> itemSpawnPoints = new List<GameObject>();
    public List<Transform> trashAndSeaCreatureSpawnPoints = new List<Transform>();
    /// <summary>
    /// Prefabs, each used at most once per SpawnItem call.
    /// </summary>
    public List<GameObject> trashAndSeaCreatures = new List<GameObject>();
    public List<Sprite> digSprites = new List<Sprite>();
    public List<int> trailerItems = new List<int>();
    public BeachItemList items;
    public GameObject itemPrefab;
    /// <summary>
    /// Filled in Start by each beach's flag; if the grandparent name matches none of the four
    /// cases, the list keeps whatever was assigned in the Inspector.
    /// </summary>
    public List<BeachItem> itemsToChooseFrom = new List<BeachItem>();
    /// <summary>
    /// Set in Awake, so the last ItemSpawner to wake is the one stored.
    /// </summary>
    public static ItemSpawner instance;
    /// <summary>
    /// Its sibling index decides where spawned trash is inserted.
    /// </summary>
    public GameObject mapButton;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // The beach is identified by this object's grandparent name, while SpawnItem uses the
        // current scene's name for its item count.
        if (transform.parent.parent.name == "Beach(Scrollable)")
        {
            // Each beach keeps only the catalogue entries whose matching flag is set.
            itemsToChooseFrom = items.items.Where(x => x.Beach1Main).ToList();
        }
        else if(transform.parent.parent.name == "Island1")
        {
            itemsToChooseFrom = items.items.Where(x => x.Beach2Jungle).ToList();
        }
        else if(transform.parent.parent.name == "Island2")
        {
            itemsToChooseFrom = items.items.Where(x => x.Beach3Whistle).ToList();
        }
        else if(transform.parent.parent.name == "Island3")
        {
            itemsToChooseFrom = items.items.Where(x => x.Beach4Lava).ToList();
        }
    }

    public void SpawnItem()
    {
        // Unity's integer Random.Range excludes the maximum, so the main beach gets 4 to 12 items,
        // Island1 gets 7 to 14 and any other scene gets 8 to 14.
        var randomNum = 0;

        if (GameManagerTB.Instance.currentScene.name == "Beach(Scrollable)")
        {
            randomNum = Random.Range(4, 13);
        }
        else if(GameManagerTB.Instance.currentScene.name == "Island1")
        {
            randomNum = Random.Range(7, 15);
        }
        else
        {
            randomNum = Random.Range(8, 15);
        }

        for (int i = 0; i < randomNum; i++)
        {
            // Rebuilt on every pass, so a point filled in an earlier pass is no longer offered and
            // two items never share a point.
            List<GameObject> availableItemSpawnPoints = itemSpawnPoints.Where(x => x.transform.childCount == 0).ToList();
            // Picks uniformly among the free points.
            GameObject gameobjectSpawnPoint = availableItemSpawnPoints[Random.Range(0, availableItemSpawnPoints.Count)];
            

            // Before day 3, passes 0 and 1 pick only ITEM-category entries with no drying time.
            // From day 3 only pass 0 is restricted, to the ITEM category with any drying time. All
            // later passes draw from the whole beach list.
            if(GameManagerTB.Instance.day < 3)
            {
                if (i == 0 || i == 1)
                {
                    GameObject item = Instantiate(itemPrefab, gameobjectSpawnPoint.transform);
                    // The same filter is built twice, once for the index range and once for the
                    // indexing; both results match because the list does not change in between.
                    item.GetComponent<BeachItemInfo>().item = itemsToChooseFrom.Where(x => x.Category == "ITEM" && x.DryingTime == 0).ToList()[Random.Range(0, itemsToChooseFrom.Where(x => x.Category == "ITEM" && x.DryingTime == 0).ToList().Count)];
                    item.GetComponent<BeachItemInfo>().isBuried = true;
                    item.transform.SetParent(gameobjectSpawnPoint.transform);
                    // Drawn as a black silhouette at 16% opacity while buried.
                    item.GetComponent<Image>().color = Color.black;
                    item.GetComponent<CanvasGroup>().alpha = 0.16f;
                    // The DigSpot sits on the spawn point, so the hold time needed to dig comes
                    // from the item chosen here, before the upgrade multiplier is applied.
                    item.transform.parent.GetComponent<DigSpot>().holdTimeRequired = item.GetComponent<BeachItemInfo>().item.DigTime;
                    float electronicsUpgradeEffect = 1;
                    // Only the first upgrade found in the order 1212, 1211, 1210 applies, and they
                    // do not stack. For example, a DigTime of 4 s with only 1211 becomes 2.8 s,
                    // and with 1212 it becomes 2 s.
                    if (GameManagerTB.Instance.ownedElectronicsUpgrades.Contains(1212))
                    {
                        electronicsUpgradeEffect = 0.5f;
                    }
                    else if (GameManagerTB.Instance.ownedElectronicsUpgrades.Contains(1211))
                    {
                        electronicsUpgradeEffect = 0.7f;
                    }
                    else if (GameManagerTB.Instance.ownedElectronicsUpgrades.Contains(1210))
                    {
                        electronicsUpgradeEffect = 0.85f;
                    }
                    // Applied once to the hold time set just above.
                    item.transform.parent.GetComponent<DigSpot>().holdTimeRequired *= electronicsUpgradeEffect;
                }
                else
                {
                    GameObject item = Instantiate(itemPrefab, gameobjectSpawnPoint.transform);
                    // Any entry of this beach's list, whatever its category.
                    item.GetComponent<BeachItemInfo>().item = itemsToChooseFrom[Random.Range(0, itemsToChooseFrom.Count)];
                    item.GetComponent<BeachItemInfo>().isBuried = true;
                    item.transform.SetParent(gameobjectSpawnPoint.transform);
                    item.GetComponent<Image>().color = Color.black;
                    item.GetComponent<CanvasGroup>().alpha = 0.16f;
                    item.transform.parent.GetComponent<DigSpot>().holdTimeRequired = item.GetComponent<BeachItemInfo>().item.DigTime;
                    // The same upgrade multiplier as the first branch; with only 1210 owned, a 4 s
                    // dig becomes 3.4 s.
                    float electronicsUpgradeEffect = 1;
                    if (GameManagerTB.Instance.ownedElectronicsUpgrades.Contains(1212))
                    {
                        electronicsUpgradeEffect = 0.5f;
                    }
                    else if (GameManagerTB.Instance.ownedElectronicsUpgrades.Contains(1211))
                    {
                        electronicsUpgradeEffect = 0.7f;
                    }
                    else if (GameManagerTB.Instance.ownedElectronicsUpgrades.Contains(1210))
                    {
                        electronicsUpgradeEffect = 0.85f;
                    }
                    item.transform.parent.GetComponent<DigSpot>().holdTimeRequired *= electronicsUpgradeEffect;
                }
            }
            else if(GameManagerTB.Instance.day >= 3)
            {
                if (i == 0)
                {
                    GameObject item = Instantiate(itemPrefab, gameobjectSpawnPoint.transform);
                    // From day 3 the first pick only requires the ITEM category, so items with a
                    // drying time can appear.
                    item.GetComponent<BeachItemInfo>().item = itemsToChooseFrom.Where(x => x.Category == "ITEM").ToList()[Random.Range(0, itemsToChooseFrom.Where(x => x.Category == "ITEM").ToList().Count)];
                    item.GetComponent<BeachItemInfo>().isBuried = true;
                    item.transform.SetParent(gameobjectSpawnPoint.transform);
                    item.GetComponent<Image>().color = Color.black;
                    item.GetComponent<CanvasGroup>().alpha = 0.16f;
                    item.transform.parent.GetComponent<DigSpot>().holdTimeRequired = item.GetComponent<BeachItemInfo>().item.DigTime;
                    // Same best-upgrade-wins multiplier as the branches above.
                    float electronicsUpgradeEffect = 1;
                    if (GameManagerTB.Instance.ownedElectronicsUpgrades.Contains(1212))
                    {
                        electronicsUpgradeEffect = 0.5f;
                    }
                    else if (GameManagerTB.Instance.ownedElectronicsUpgrades.Contains(1211))
                    {
                        electronicsUpgradeEffect = 0.7f;
                    }
                    else if (GameManagerTB.Instance.ownedElectronicsUpgrades.Contains(1210))
                    {
                        electronicsUpgradeEffect = 0.85f;
                    }
                    item.transform.parent.GetComponent<DigSpot>().holdTimeRequired *= electronicsUpgradeEffect;
                }
                else
                {
                    GameObject item = Instantiate(itemPrefab, gameobjectSpawnPoint.transform);
                    // An unrestricted pick for every pass after the first.
                    item.GetComponent<BeachItemInfo>().item = itemsToChooseFrom[Random.Range(0, itemsToChooseFrom.Count)];
                    item.GetComponent<BeachItemInfo>().isBuried = true;
                    item.transform.SetParent(gameobjectSpawnPoint.transform);
                    item.GetComponent<Image>().color = Color.black;
                    item.GetComponent<CanvasGroup>().alpha = 0.16f;
                    item.transform.parent.GetComponent<DigSpot>().holdTimeRequired = item.GetComponent<BeachItemInfo>().item.DigTime;
                    float electronicsUpgradeEffect = 1;
                    if (GameManagerTB.Instance.ownedElectronicsUpgrades.Contains(1212))
                    {
                        electronicsUpgradeEffect = 0.5f;
                    }
                    else if (GameManagerTB.Instance.ownedElectronicsUpgrades.Contains(1211))
                    {
                        electronicsUpgradeEffect = 0.7f;
                    }
                    else if (GameManagerTB.Instance.ownedElectronicsUpgrades.Contains(1210))
                    {
                        electronicsUpgradeEffect = 0.85f;
                    }
                    item.transform.parent.GetComponent<DigSpot>().holdTimeRequired *= electronicsUpgradeEffect;
                }
            }
        }

        // Copies are made so that removing picks below leaves the Inspector lists intact.
        List<Transform> availableTrashSpawnPoints = new List<Transform>(trashAndSeaCreatureSpawnPoints);
        List<GameObject> availableTrash = new List<GameObject>(trashAndSeaCreatures);

        // Define the maximum number of trash objects to spawn
        int maxTrashCount = Mathf.Min(Random.Range(3, 7), availableTrashSpawnPoints.Count, availableTrash.Count);

        // The count is 3 to 6, capped by both list sizes: with 4 spawn points and 10 prefabs, a
        // roll of 6 yields 4.
        for (int i = 0; i < maxTrashCount; i++)
        {
            // Randomly select a spawn point from the available ones
            int spawnPointIndex = Random.Range(0, availableTrashSpawnPoints.Count);
            Transform trashSpawnPoint = availableTrashSpawnPoints[spawnPointIndex];

            // Remove the selected spawn point to prevent future selection
            availableTrashSpawnPoints.RemoveAt(spawnPointIndex);

            // Randomly select a trash object from the available ones
            int trashIndex = Random.Range(0, availableTrash.Count);
            GameObject selectedTrash = availableTrash[trashIndex];

            // Remove the selected trash object to prevent future selection
            availableTrash.RemoveAt(trashIndex);

            // Instantiate the selected trash object at the selected spawn point
            GameObject trash = Instantiate(selectedTrash, trashSpawnPoint.position, selectedTrash.transform.rotation);
            // The object is instantiated at the spawn point's world position with the prefab's own
            // rotation, then moved under the spawn point's grandparent.
            trash.transform.SetParent(trashSpawnPoint.transform.parent.parent);
            // Set after reparenting, so the scale is 0.3 in the new parent's space whatever the
            // prefab's own scale was.
            trash.transform.localScale = Vector3.one * 0.3f;
            // In a UI hierarchy, sibling order is draw order. When the trash shares mapButton's
            // parent, index mapButton−1 places it before the map button, so the button draws over
            // it.
            trash.transform.SetSiblingIndex(mapButton.transform.GetSiblingIndex() - 1);
        }

        // On day 1 of the tutorial the random items are removed and two fixed catalogue entries
        // are buried at points 2 and 0, which needs at least three item spawn points.
        if (GameObject.Find("GameCanvas").GetComponent<TutorialManagerTB>().enabled && GameManagerTB.Instance.day == 1)
        {
            foreach (GameObject itemSpawnPoint in itemSpawnPoints)
            {
                if (itemSpawnPoint.transform.childCount > 0)
                {
                    // Destroy takes effect at the end of the frame, so the old child still exists
                    // while the replacement is added.
                    Destroy(itemSpawnPoint.transform.GetChild(0).gameObject);
                }
            }
            GameObject item = Instantiate(itemPrefab, itemSpawnPoints[2].transform);
            // Entry 140 is looked up by id in the full catalogue rather than drawn from this
            // beach's list.
            item.GetComponent<BeachItemInfo>().item = items.GetItemById(140);
            item.GetComponent<BeachItemInfo>().isBuried = true;
            item.transform.SetParent(itemSpawnPoints[2].transform);
            item.GetComponent<Image>().color = Color.black;
            item.GetComponent<CanvasGroup>().alpha = 0.16f;
            item.transform.parent.GetComponent<DigSpot>().holdTimeRequired = item.GetComponent<BeachItemInfo>().item.DigTime;
            // Same upgrade rule as above: the best owned one wins and the effects do not stack.
            float electronicsUpgradeEffect1 = 1;
            if (GameManagerTB.Instance.ownedElectronicsUpgrades.Contains(1212))
            {
                electronicsUpgradeEffect1 = 0.5f;
            }
            else if (GameManagerTB.Instance.ownedElectronicsUpgrades.Contains(1211))
            {
                electronicsUpgradeEffect1 = 0.7f;
            }
            else if (GameManagerTB.Instance.ownedElectronicsUpgrades.Contains(1210))
            {
                electronicsUpgradeEffect1 = 0.85f;
            }
            item.transform.parent.GetComponent<DigSpot>().holdTimeRequired *= electronicsUpgradeEffect1;


            GameObject item2 = Instantiate(itemPrefab, itemSpawnPoints[0].transform);
            // Entry 91 gets the same buried setup and dig-time multiplier as the first fixed item.
            item2.GetComponent<BeachItemInfo>().item = items.GetItemById(91);
            item2.GetComponent<BeachItemInfo>().isBuried = true;
            item2.transform.SetParent(itemSpawnPoints[0].transform);
            item2.GetComponent<Image>().color = Color.black;
            item2.GetComponent<CanvasGroup>().alpha = 0.16f;
            item2.transform.parent.GetComponent<DigSpot>().holdTimeRequired = item2.GetComponent<BeachItemInfo>().item.DigTime;
            float electronicsUpgradeEffect2 = 1;
            if (GameManagerTB.Instance.ownedElectronicsUpgrades.Contains(1212))
            {
                electronicsUpgradeEffect2 = 0.5f;
            }
            else if (GameManagerTB.Instance.ownedElectronicsUpgrades.Contains(1211))
            {
                electronicsUpgradeEffect2 = 0.7f;
            }
            else if (GameManagerTB.Instance.ownedElectronicsUpgrades.Contains(1210))
            {
                electronicsUpgradeEffect2 = 0.85f;
            }
            item2.transform.parent.GetComponent<DigSpot>().holdTimeRequired *= electronicsUpgradeEffect2;
        }
    }
}
