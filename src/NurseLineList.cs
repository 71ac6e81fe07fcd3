/*
 * Keeps the nurse's numbered text lines in an asset that Sync refills from the sheet at sheetId
 * and gId. The lookup finds a line by Id.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System;

[CreateAssetMenu(fileName = "NurseLineList", menuName = "NurseLineList")]
public class NurseLineList : ScriptableObject
{
    public string sheetId;
    public string gId;
    public List<NurseLine> nurseLines;

    [ContextMenu("Sync")]
    public void Sync()
    {
        ReadGoogleSheets.FillData<NurseLine>(this.sheetId, this.gId,
        delegate (List<NurseLine> list)
        {
            // Each sync drops the old list entirely.
            nurseLines = list;
        });
    }

    public NurseLine GetNurseLineById(int id)
    {
        // Returns the first line with a matching Id, or null if there is none; a null nurseLines
        // list throws.
        return nurseLines.Where(nurseLine => nurseLine.Id == id).FirstOrDefault();
    }
}

[Serializable]
public class NurseLine
{
    public int Id;
    public string Text;

    /// <summary>
    /// Text has one variant per suffix below.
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
