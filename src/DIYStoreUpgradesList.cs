/*
 * Keeps the DIY store upgrade table as an asset that the Sync menu action refills from the sheet
 * at sheetId and gId. GetUpgradeById searches the stored list. The menu entry and default file
 * name leave out the s that appears in the class name.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System;

[CreateAssetMenu(fileName = "DIYStoreUpgradeList", menuName = "DIYStoreUpgradeList")]
public class DIYStoreUpgradesList : ScriptableObject
{
    public string sheetId;
    public string gId;
    public List<DIYStoreUpgrade> upgrades;

    [ContextMenu("Sync")]
    public void Sync()
    {
        ReadGoogleSheets.FillData<DIYStoreUpgrade>(this.sheetId, this.gId,
        delegate (List<DIYStoreUpgrade> list)
        {
            // The list is swapped in whole, discarding the previous contents.
            upgrades = list;
        });
    }

    public DIYStoreUpgrade GetUpgradeById(int id)
    {
        // First upgrade with a matching Id wins, so duplicates hide later rows; a missing id gives
        // null, and a null upgrades list throws.
        return upgrades.Where(upgrade => upgrade.Id == id).FirstOrDefault();
    }
}


[Serializable]
public class DIYStoreUpgrade
{
    public int Id;
    public int Cost;
    public string Name;
    public Sprite Icon;
    public Sprite StoreImage;
    public string Description;

    /// <summary>
    /// Name and Description each have one variant per suffix from here down; the lookup returns the
    /// full record without choosing between them.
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
