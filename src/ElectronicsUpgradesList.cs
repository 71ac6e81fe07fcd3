/*
 * Keeps the electronics upgrade table as an editor asset refilled by the Sync menu action from the
 * sheet at sheetId and gId. A lookup by Id searches the stored list. The asset menu and default
 * file name use the singular Upgrade rather than the class's Upgrades.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System;

[CreateAssetMenu(fileName = "ElectronicsUpgradeList", menuName = "ElectronicsUpgradeList")]
public class ElectronicsUpgradesList : ScriptableObject
{
    public string sheetId;
    public string gId;
    public List<ElectronicsUpgrade> upgrades;

    [ContextMenu("Sync")]
    public void Sync()
    {
        ReadGoogleSheets.FillData<ElectronicsUpgrade>(this.sheetId, this.gId,
        delegate (List<ElectronicsUpgrade> list)
        {
            // Overwrites the list with the delivered one instead of merging.
            upgrades = list;
        });
    }

    public ElectronicsUpgrade GetUpgradeById(int id)
    {
        // Returns the first upgrade whose Id matches, or null if none does; with duplicate ids,
        // only the earliest in the list is ever found. A null upgrades list makes Where throw.
        return upgrades.Where(upgrade => upgrade.Id == id).FirstOrDefault();
    }
}

[Serializable]
public class ElectronicsUpgrade
{
    public int Id;
    public int Cost;
    public string Name;
    public Sprite Image;
    public string Description;
    public bool AvailableInDemo;
    public bool Prioritized;

    /// <summary>
    /// Name and Description each have one variant per suffix below, carried on the record returned
    /// by the lookup.
    /// </summary>
    public string Name_SC;
    public string Description_SC;

    public string Name_TC;

    public string Description_TC;

    public string Name_J;

    public string Description_J;

    public string Name_K;

    public string Description_K;

    public string Name_TR;

    public string Description_TR;

    public string Name_G;

    public string Description_G;

    public string Name_S;

    public string Description_S;

    public string Name_F;

    public string Description_F;

    public string Name_P;

    public string Description_P;

    public string Name_R;

    public string Description_R;

    public string Name_PL;

    public string Description_PL;

    public string Name_IT;

    public string Description_IT;
}
