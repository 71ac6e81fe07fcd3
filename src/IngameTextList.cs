/*
 * Keeps the in-game text table in an asset that Sync refills from sheetId and gId. Entries are
 * looked up by their unsuffixed Text, so a caller passes the base string and reads back the record
 * holding its suffixed variants.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System;

[CreateAssetMenu(fileName = "IngameTextList", menuName = "IngameTextList")]
public class IngameTextList : ScriptableObject
{
    public string sheetId;
    public string gId;
    public List<IngameText> ingameTexts;

    [ContextMenu("Sync")]
    public void Sync()
    {
        ReadGoogleSheets.FillData<IngameText>(this.sheetId, this.gId,
        delegate (List<IngameText> list)
        {
            // Replaces the whole list on every sync.
            ingameTexts = list;
        });
    }

    public IngameText GetIngameTextByText(string text)
    {
        // The ordinal, case-sensitive match returns null for any text not in the table; duplicate
        // texts resolve to the earliest entry.
        return ingameTexts.Where(ingameText => ingameText.Text == text).FirstOrDefault();
    }
}

[Serializable]
public class IngameText
{
    public int Id;
    public string Text;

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
