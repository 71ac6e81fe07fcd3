/*
 * Keeps the pollutant table as an asset. The Sync menu action refills it from sheetId and gId, and
 * pollutants are looked up by Id. Each entry carries an integer ThresholdToClean.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System;

[CreateAssetMenu(fileName = "PollutantList", menuName = "PollutantList")]
public class PollutantList : ScriptableObject
{
    public string sheetId;
    public string gId;
    public List<Pollutant> pollutants;

    [ContextMenu("Sync")]
    public void Sync()
    {
        ReadGoogleSheets.FillData<Pollutant>(this.sheetId, this.gId,
        delegate (List<Pollutant> list)
        {
            // Replaces the stored list wholesale.
            pollutants = list;
        });
    }

    public Pollutant GetPollutantById(int id)
    {
        // First pollutant with a matching Id, or null if none has it; a null pollutants list
        // throws.
        return pollutants.Where(pollutant => pollutant.Id == id).FirstOrDefault();
    }
}

[Serializable]
public class Pollutant
{
    public int Id;
    public string Name;
    public Sprite Image;
    public int ThresholdToClean;

    /// <summary>
    /// Name has one variant per suffix from here on.
    /// </summary>
    public string Name_SC;

    public string Name_TC;

    public string Name_J;

    public string Name_K;

    public string Name_TR;

    public string Name_G;

    public string Name_S;

    public string Name_F;

    public string Name_P;

    public string Name_R;

    public string Name_PL;

    public string Name_IT;
}
