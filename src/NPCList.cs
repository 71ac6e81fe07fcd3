/*
 * Keeps the NPC table as an editor asset. The Sync context-menu action replaces npcs with the rows
 * ReadGoogleSheets returns for sheetId and gId, and GetNPCById searches the stored list one entry
 * at a time. Each NPC carries two images and four texts, and every text has a variant per suffix.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System;

[CreateAssetMenu(fileName = "NPCList", menuName = "NPCList")]
public class NPCList : ScriptableObject
{
    public string sheetId;
    public string gId;
    public List<NPC> npcs;

    [ContextMenu("Sync")]
    public void Sync()
    {
        ReadGoogleSheets.FillData<NPC>(this.sheetId, this.gId,
        delegate (List<NPC> list)
        {
            // The new list overwrites the old one outright; rows are never merged or kept across
            // syncs.
            npcs = list;
        });
    }

    public NPC GetNPCById(int id)
    {
        // Returns the first NPC whose Id matches in list order, so duplicate ids hide later rows;
        // null when none matches, and an exception when npcs is null.
        return npcs.Where(item => item.Id == id).FirstOrDefault();
    }
}

[Serializable]
public class NPC
{
    public int Id;
    public string Name;
    public Sprite TownSquareImage;
    public Sprite PortraitImage;
    public string Description;
    public string Reward;
    public string RewardPopupText;

    /// <summary>
    /// From here down, Name, Description, Reward and RewardPopupText repeat once per suffix, so a
    /// new suffix needs four fields.
    /// </summary>
    public string Name_SC;
    public string Description_SC;
    public string Reward_SC;
    public string RewardPopupText_SC;

    public string Name_TC;

    public string Description_TC;

    public string Reward_TC;

    public string RewardPopupText_TC;

    public string Name_J;

    public string Description_J;

    public string Reward_J;

    public string RewardPopupText_J;

    public string Name_K;

    public string Description_K;

    public string Reward_K;

    public string RewardPopupText_K;

    public string Name_TR;

    public string Description_TR;

    public string Reward_TR;

    public string RewardPopupText_TR;

    public string Name_G;

    public string Description_G;

    public string Reward_G;

    public string RewardPopupText_G;

    public string Name_S;

    public string Description_S;

    public string Reward_S;

    public string RewardPopupText_S;

    public string Name_F;

    public string Description_F;

    public string Reward_F;

    public string RewardPopupText_F;

    public string Name_P;

    public string Description_P;

    public string Reward_P;

    public string RewardPopupText_P;

    public string Name_R;

    public string Description_R;

    public string Reward_R;

    public string RewardPopupText_R;

    public string Name_PL;

    public string Description_PL;

    public string Reward_PL;

    public string RewardPopupText_PL;

    public string Name_IT;

    public string Description_IT;

    public string Reward_IT;

    public string RewardPopupText_IT;
}
