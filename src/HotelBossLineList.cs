/*
 * Keeps the hotel boss's numbered text lines in an asset. Sync refills the list from the sheet at
 * sheetId and gId, and the lookup finds a line by Id.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System;

[CreateAssetMenu(fileName = "HotelBossLineList", menuName = "HotelBossLineList")]
public class HotelBossLineList : ScriptableObject
{
    public string sheetId;
    public string gId;
    public List<HotelBossLine> hotelBossLines;

    [ContextMenu("Sync")]
    public void Sync()
    {
        ReadGoogleSheets.FillData<HotelBossLine>(this.sheetId, this.gId,
        delegate (List<HotelBossLine> list)
        {
            // Each sync replaces the entire list.
            hotelBossLines = list;
        });
    }

    public HotelBossLine GetHotelBossLineById(int id)
    {
        // Gives the first line with this Id, or null if none has it; a null hotelBossLines list
        // throws.
        return hotelBossLines.Where(hotelBossLine => hotelBossLine.Id == id).FirstOrDefault();
    }
}

[Serializable]
public class HotelBossLine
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
