/*
 * Keeps the store lady's numbered text lines in an asset that the Sync menu action refills from
 * sheetId and gId. Each line carries a flag, IsItemPurchaseLine, and the lookup finds lines by Id.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System;

[CreateAssetMenu(fileName = "StoreLadyLineList", menuName = "StoreLadyLineList")]
public class StoreLadyLineList : ScriptableObject
{
    public string sheetId;
    public string gId;
    public List<StoreLadyLine> storeLadyLines;

    [ContextMenu("Sync")]
    public void Sync()
    {
        ReadGoogleSheets.FillData<StoreLadyLine>(this.sheetId, this.gId,
        delegate (List<StoreLadyLine> list)
        {
            // Every sync replaces the full list.
            storeLadyLines = list;
        });
    }

    public StoreLadyLine GetStoreLadyLineById(int id)
    {
        // Returns the first line with this Id, or null if none matches; a null storeLadyLines list
        // throws.
        return storeLadyLines.Where(storeLadyLine => storeLadyLine.Id == id).FirstOrDefault();
    }
}

[Serializable]
public class StoreLadyLine
{
    public int Id;
    public string Text;
    public bool IsItemPurchaseLine;

    /// <summary>
    /// Text has one variant per suffix from here on.
    /// </summary>
    public string Text_SC;

    public string Text_TC;

    public string Text_J;

    public string Text_K;

    public string Text_TR;

    public string Text_G;

    public string Text_S;

    public string Text_F;

    public string Text_P;

    public string Text_R;

    public string Text_PL;

    public string Text_IT;
}
