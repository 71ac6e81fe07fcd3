using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Electronics store. On the first visit of a day it lists every electronics upgrade not yet owned
/// whose lower tier is owned, prioritized ones first; the offers are built under content, a child
/// of this object (UpgradeButton rechecks them all through this object's children).
/// </summary>
public class ElectronicsStoreManager : MonoBehaviour
{
    public static ElectronicsStoreManager Instance;

    public Transform content;
    public List<ElectronicsUpgrade> upgradesToChooseFrom = new List<ElectronicsUpgrade>();

    public GameObject displayLastTutorialButton;

    public AudioClip electronicsStoreMusic;

    private void Awake()
    {
        Instance = this;
    }

    private void OnEnable()
    {
        GameManagerTB.Instance.currentScene = gameObject;
        GameManagerTB.Instance.displayLastTutorialButton = displayLastTutorialButton;
        // Ends the map highlight that Map shows from day 3 until the first visit.
        GameManagerTB.Instance.didVisitElectronicsStore = true;

        if (electronicsStoreMusic != null && Music.Instance.source.clip != electronicsStoreMusic)
        {
            Music.Instance.source.clip = electronicsStoreMusic;
            Music.Instance.source.Play();
        }

        if (GameManagerTB.Instance.lastInteractedDayElectronicsStore != GameManagerTB.Instance.day)
        {
            foreach (Transform child in content)
            {
                Destroy(child.gameObject);
            }

            upgradesToChooseFrom.Clear();
            upgradesToChooseFrom.AddRange(GameManagerTB.Instance.electronicsStoreUpgrades.upgrades);
            upgradesToChooseFrom.RemoveAll(upgrade => GameManagerTB.Instance.ownedElectronicsUpgrades.Contains(upgrade.Id));
            CheckTieredUpgrades();
            // OrderBy is stable, so the table order is kept within each group.
            upgradesToChooseFrom = upgradesToChooseFrom.OrderBy(upgrade => upgrade.Prioritized ? 0 : 1).ToList();

            foreach (ElectronicsUpgrade upgrade in upgradesToChooseFrom)
            {
                GameObject shopItem = Instantiate(GameManagerTB.Instance.ElectronicsStoreUpgradePrefab, content);
                // The info sits on the prefab's first child, whose first child is the buy button.
                shopItem.transform.GetChild(0).GetComponent<ElectronicsShopUpgradeInfo>().upgrade = upgrade;
            }
        }

        foreach (Transform child in content)
        {
            child.GetChild(0).GetComponent<ElectronicsShopUpgradeInfo>().CheckIfAffordable();
        }

        GameManagerTB.Instance.lastInteractedDayElectronicsStore = GameManagerTB.Instance.day;
    }

    /// <summary>
    /// Bin capacity (1204-1206), bag capacity (1207-1209) and shovel (1210-1212) are tiers: a tier
    /// is offered only once the one below it is owned, since each sets the value outright.
    /// </summary>
    public void CheckTieredUpgrades()
    {
        int[][] tiers =
        {
            new[] { 1204, 1205, 1206 },
            new[] { 1207, 1208, 1209 },
            new[] { 1210, 1211, 1212 },
        };
        foreach (int[] tier in tiers)
        {
            for (int i = 1; i < tier.Length; i++)
            {
                int lower = tier[i - 1];
                int id = tier[i];
                if (!GameManagerTB.Instance.ownedElectronicsUpgrades.Contains(lower))
                {
                    upgradesToChooseFrom.RemoveAll(upgrade => upgrade.Id == id);
                }
            }
        }
    }
}
