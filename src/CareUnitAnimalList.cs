/*
 * Keeps the care-unit animal table as an asset that the Sync menu action refills from the sheet
 * given by sheetId and gId. A lookup by Id then searches the stored list.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System;

[CreateAssetMenu(fileName = "CareUnitAnimalList", menuName = "CareUnitAnimalList")]
public class CareUnitAnimalList : ScriptableObject
{
    public string sheetId;
    public string gId;
    public List<CareUnitAnimal> careUnitAnimals;

    [ContextMenu("Sync")]
    public void Sync()
    {
        ReadGoogleSheets.FillData<CareUnitAnimal>(this.sheetId, this.gId,
        delegate (List<CareUnitAnimal> list)
        {
            // Each sync throws away the previous list rather than merging rows into it.
            careUnitAnimals = list;
        });
    }

    public CareUnitAnimal GetCareUnitAnimalById(int id)
    {
        // Linear scan that returns the first animal whose Id matches, so duplicate ids hide later
        // rows; null when none matches, and an exception if careUnitAnimals is null.
        return careUnitAnimals.Where(careUnitAnimal => careUnitAnimal.Id == id).FirstOrDefault();
    }
}



[Serializable]
public class CareUnitAnimal
{
    public int Id;
    public string Name;
    public string Description;
    public Sprite Image;
    public int Donation;

    /// <summary>
    /// From here on, Name and Description each have one variant per suffix; the lookup returns the
    /// whole record, and the caller picks which variant to read.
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
