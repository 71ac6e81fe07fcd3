/*
 * Keeps the law office upgrade table as an editor asset. The Sync menu action replaces the
 * upgrades list with the rows read for sheetId and gId, and GetUpgradeById searches the stored
 * list. Each upgrade holds two descriptions, Description and DescriptionHome, each with its own
 * suffixed variants.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System;

[CreateAssetMenu(fileName = "LawOfficeUpgradeList", menuName = "LawOfficeUpgradeList")]
public class LawOfficeUpgradeList : ScriptableObject
{
    public string sheetId;
    public string gId;
    public List<LawOfficeUpgrade> upgrades;

    [ContextMenu("Sync")]
    public void Sync()
    {
        ReadGoogleSheets.FillData<LawOfficeUpgrade>(this.sheetId, this.gId,
        delegate (List<LawOfficeUpgrade> list)
        {
            // The incoming list fully replaces the stored one, so no row survives unless it comes
            // back from the sheet.
            upgrades = list;
        });
    }

    public LawOfficeUpgrade GetUpgradeById(int id)
    {
        // Returns the earliest upgrade with this Id, so duplicate ids hide later rows; null when
        // none matches, and Where throws if upgrades is null.
        return upgrades.Where(upgrade => upgrade.Id == id).FirstOrDefault();
    }
}

[Serializable]
public class LawOfficeUpgrade
{
    public int Id;
    public int Cost;
    public string Name;
    public string Description;
    public string DescriptionHome;
    public Sprite Image;
    public Sprite StoreImage;

    /// <summary>
    /// Name, Description and DescriptionHome each have one variant per suffix below, always in that
    /// order per suffix; the lookup returns the whole record and leaves the choice to the caller.
    /// </summary>
    public string Name_SC;
    public string Description_SC;
    public string DescriptionHome_SC;

    public string Name_TC;

    public string Description_TC;

    public string DescriptionHome_TC;

    public string Name_J;

    public string Description_J;

    public string DescriptionHome_J;

    public string Name_K;

    public string Description_K;

    public string DescriptionHome_K;

    public string Name_TR;

    public string Description_TR;

    public string DescriptionHome_TR;

    public string Name_G;

    public string Description_G;

    public string DescriptionHome_G;

    public string Name_S;

    public string Description_S;

    public string DescriptionHome_S;

    public string Name_F;

    public string Description_F;

    public string DescriptionHome_F;

    public string Name_P;

    public string Description_P;

    public string DescriptionHome_P;

    public string Name_R;

    public string Description_R;

    public string DescriptionHome_R;

    public string Name_PL;

    public string Description_PL;

    public string DescriptionHome_PL;

    public string Name_IT;

    public string Description_IT;

    public string DescriptionHome_IT;
}
