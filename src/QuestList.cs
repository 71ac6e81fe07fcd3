/*
 * Keeps the quest table as an editor asset. The Sync menu action replaces quests with the rows
 * read for sheetId and gId, and GetQuestById searches that list. Type and RewardType are plain
 * strings, so any meaning they carry is decided wherever they are read.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System;

[CreateAssetMenu(fileName = "QuestList", menuName = "QuestList")]
public class QuestList : ScriptableObject
{
    public string sheetId;
    public string gId;
    public List<Quest> quests;

    [ContextMenu("Sync")]
    public void Sync()
    {
        ReadGoogleSheets.FillData<Quest>(this.sheetId, this.gId,
        delegate (List<Quest> list)
        {
            // The old list is discarded, not merged.
            quests = list;
        });
    }

    public Quest GetQuestById(int id)
    {
        // Returns the earliest quest with this Id, or null when no quest has it; a null quests
        // list makes Where throw.
        return quests.Where(quest => quest.Id == id).FirstOrDefault();
    }
}



[Serializable]
public class Quest
{
    public int Id; 
    public string Type;
    public string Name;
    public Sprite Image;
    public Sprite GrayImage;
    public string Description;
    public string RewardType;
    public int RewardAmount;

    /// <summary>
    /// Name and Description each have one variant per suffix below; the lookup returns the whole
    /// record.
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
