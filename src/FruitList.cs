/*
 * Keeps the fruit table as an asset of TropicalIslandFruit records. The Sync menu action replaces
 * it with the rows read for sheetId and gId. Lookups match on FruitId rather than a field named
 * Id.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System;

[CreateAssetMenu(fileName = "FruitList", menuName = "FruitList")]
public class FruitList : ScriptableObject
{
    public string sheetId;
    public string gId;
    public List<TropicalIslandFruit> fruits;

    [ContextMenu("Sync")]
    public void Sync()
    {
        ReadGoogleSheets.FillData<TropicalIslandFruit>(this.sheetId, this.gId,
        delegate (List<TropicalIslandFruit> list)
        {
            // The previous list is dropped rather than merged with the new one.
            fruits = list;
        });
    }

    public TropicalIslandFruit GetFruitById(int id)
    {
        // Returns the first fruit whose FruitId equals id, or null if none does; duplicate
        // FruitIds hide later rows, and a null fruits list throws.
        return fruits.Where(fruit => fruit.FruitId == id).FirstOrDefault();
    }
}



[Serializable]
public class TropicalIslandFruit
{
    public int FruitId;
    public string Name;
    public Sprite Image;
    public Sprite PanelImage;
    public string Effect;

    /// <summary>
    /// Name and Effect each have one variant per suffix from here on; the lookup ignores them all.
    /// </summary>
    public string Name_SC;
    public string Effect_SC;

    public string Name_TC;

    public string Effect_TC;

    public string Name_J;

    public string Effect_J;

    public string Name_K;

    public string Effect_K;

    public string Name_TR;

    public string Effect_TR;

    public string Name_G;

    public string Effect_G;

    public string Name_S;

    public string Effect_S;

    public string Name_F;

    public string Effect_F;

    public string Name_P;

    public string Effect_P;

    public string Name_R;

    public string Effect_R;

    public string Name_PL;

    public string Effect_PL;

    public string Name_IT;

    public string Effect_IT;
}
