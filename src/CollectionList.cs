/*
 * Keeps the collection table as an editor asset. Sync replaces collections with the rows
 * ReadGoogleSheets returns for sheetId and gId, and GetCollectionById searches that list.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System;

[CreateAssetMenu(fileName = "CollectionList", menuName = "CollectionList")]
public class CollectionList : ScriptableObject
{
    public string sheetId;
    public string gId;
    public List<Collection> collections;

    [ContextMenu("Sync")]
    public void Sync()
    {
        ReadGoogleSheets.FillData<Collection>(this.sheetId, this.gId,
        delegate (List<Collection> list)
        {
            // Replaces the list outright, so rows removed from the sheet disappear from the asset
            // after a sync.
            collections = list;
        });
    }

    public Collection GetCollectionById(int id)
    {
        // Returns the first collection with this Id in list order, or null if none has it; a null
        // collections list makes Where throw.
        return collections.Where(item => item.Id == id).FirstOrDefault();
    }
}

[Serializable]
public class Collection
{
    public int Id;
    public int Tier;
    public string Name;
    public Sprite Image;
    public string Description;
    public int ItemCount;

    /// <summary>
    /// Each of Name and Description has one variant per suffix below; none of them is used by the
    /// lookup.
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
