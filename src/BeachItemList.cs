/*
 * Keeps the beach item table in an editor-created asset. The Sync context-menu action asks
 * ReadGoogleSheets for the rows of the sheet named by sheetId and gId, then stores the list it
 * hands back in items. The two lookups search that stored list one entry at a time, so they only
 * work once items holds data, either from Sync or from the asset's saved state.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System;

[CreateAssetMenu(fileName = "BeachItemList", menuName = "BeachItemList")]
public class BeachItemList : ScriptableObject
{
    public string sheetId;
    public string gId;
    public List<BeachItem> items;

    [ContextMenu("Sync")]
    public void Sync()
    {
        // The callback replaces the whole list instead of merging into it, so any entry edited by
        // hand in items is lost on the next sync.
        ReadGoogleSheets.FillData<BeachItem>(this.sheetId, this.gId,
        delegate (List<BeachItem> list)
        {
            items = list;
        });
    }

    public BeachItem GetItemById(int id)
    {
        // Returns the first match in list order, so a duplicate ItemId hides later rows; gives
        // null when nothing matches, and Where throws if items is null.
        return items.Where(item => item.ItemId == id).FirstOrDefault();
    }

    public BeachItem GetItemByName(string name)
    {
        // The == test is ordinal and case-sensitive and reads only Name, so a value held in a
        // suffixed Name_ field never matches.
        return items.Where(item => item.Name == name).FirstOrDefault();
    }
}



[Serializable]
public class BeachItem
{
    public int DryingTime; // 0, 30, 60, 120
    public string Category; // 보석, 일상, 이색, 의류, 장난감, 전자기기
    public string[] RecycleType; // 각종 공장에서 필요한 재활용 타입
    public string Name;
    public bool Metal;
    public bool Polishable; // 연마기
    public bool Sewable; // 재봉기
    public bool Jewelable; // 보석 세공기
    public bool Inflatable; // 페트병 가공기
    public bool GlassRepair; // 유리 가공기
    public bool Battery; // 베터리 가공기
    public bool Pearl; // 조개 가공기 (진주)
    public bool Ring; // 보석 가공기 (반지)
    public bool Necklace; // 보석 가공기 (목걸이)
    public bool Bracelet; // 보석 가공기 (팔찌)
    public bool Beach1Main;
    public bool Beach2Jungle;
    public bool Beach3Whistle;
    public bool Beach4Lava;
    public string PearlMatch; // "1, 2, 3, 4, 5"
    public int Price;
    public string Collection;
    public int CollectionId;
    public float DigTime;
    public Sprite Image;
    public bool ImageVariation;
    public Sprite[] ImageVariants;
    public int ItemId;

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
