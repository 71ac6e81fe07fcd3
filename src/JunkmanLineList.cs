/*
 * Keeps the junkman's numbered messages in an asset that the Sync menu action refills from the
 * sheet at sheetId and gId. The lookup finds a message by Id.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System;

[CreateAssetMenu(fileName = "JunkmanLineList", menuName = "JunkmanLineList")]
public class JunkmanLineList : ScriptableObject
{
    public string sheetId;
    public string gId;
    public List<JunkmanLine> junkmanLines;

    [ContextMenu("Sync")]
    public void Sync()
    {
        ReadGoogleSheets.FillData<JunkmanLine>(this.sheetId, this.gId,
        delegate (List<JunkmanLine> list)
        {
            // Discards the old list and keeps only the delivered one.
            junkmanLines = list;
        });
    }

    public JunkmanLine GetJunkmanLineById(int id)
    {
        // First line with a matching Id, or null when no line has it; a null junkmanLines list
        // throws.
        return junkmanLines.Where(junkmanLine => junkmanLine.Id == id).FirstOrDefault();
    }
}


[Serializable]
public class JunkmanLine
{
    public int Id;
    public string Message;

    /// <summary>
    /// Message has one variant per suffix from here on.
    /// </summary>
    public string Message_SC;

    public string Message_TC;

    public string Message_J;

    public string Message_K;

    public string Message_TR;

    public string Message_G;

    public string Message_S;

    public string Message_F;

    public string Message_P;

    public string Message_R;

    public string Message_PL;

    public string Message_IT;
}
