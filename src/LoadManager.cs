/*
 * Declares plain data classes for a Unity game, along with a LoadManager component. GameData
 * gathers counters, scores and per-object arrays into one snapshot of play state. DialogueConfig,
 * ItemConfig and TutorialConfig each hold one record of text, with a separate string field for
 * every language suffix. The data classes are marked serializable so that Unity's serialization
 * can read and write their public fields.
 */
using UnityEngine;

public class LoadManager : MonoBehaviour
{
    private void Awake()
    {

    }
    private void Start()
    {
        
    }
}

/// <summary>
/// Unity serializes public fields, including the arrays, but not properties, so any new value that
/// must persist has to be added here as a public field.
/// </summary>
[System.Serializable]
public class GameData
{
    /// <summary>
    /// In a newly constructed GameData every numeric field starts at zero and every array starts as
    /// null, so code reading an array before one is assigned gets null rather than an empty array.
    /// </summary>
    public int Day;

    public float TableMode;
    public float Money;
    public float NextDayMoney;

    public float Satisfaction;

    public float SecurityScore;
    public float BlackMarketScore;

    public int[] ItemIds;
    public int[] ItemVariations;

    public int[] MinigameSituations;

    /// <summary>
    /// Transforms are split into separate X-position, Y-position and Z-rotation float arrays
    /// instead of vector fields, so restoring one placement means combining values from three
    /// arrays.
    /// </summary>
    public float[] ItemPositionsX;
    public float[] ItemPositionsY;
    public float[] ItemRotationsZ;

    public float[] ObjectPositionsX;
    public float[] ObjectPositionsY;
    public float[] ObjectRotationsZ;

    public string[] NoteTexts;
    public int[] NoteNames;
    public float[] NotePositionsX;
    public float[] NotePositionsY;
    public float[] NoteRotationsZ;

    public string[] PhoneNumbers;

    public int ItemTurn;
    public int HumanTurn;
    public int[] HumanOrders;
    public int[] HumanMessageIndex;
    public int[] HumanItemIndex;
    public int[] HumanSpriteIndex;
    public int[] HumanSoundIndex;
    public bool[] HumanItemInTableChoices;

    public int[] PurchasedTools;
    public int[] PurchasedToolDays;
    public float[] ToolPositionsX; 
    public float[] ToolPositionsY;
    public float[] ToolRotationsZ;

    public int[] CollectedItemIds;
    public float[] CollectedItemPositionsX;
    public float[] CollectedItemPositionsY;
    public float[] CollectedItemRotationsZ;

    public int[] AuctionItemIds;
    public float[] AuctionAmounts;
    public float[] AuctionSalePrices;

    public int NoMoneyLeftDay;
    public int Score;
    public int CustomerCount;
    public int TotalGivedItem;
    public int TrueItem;
    public int FasleItem;
    public int TrashItem;
    public int CollectedStickers;
    public int MinigamesComplated;
    public int PurchasedItemCount;
    public int GivedBoardingPass;
    public int GivedAccesories;
    public int GivedClothing;
    public int GivedElectronic;
    public int GivedPharmacy;
    public int GivedPersonal;
    public int GivedOtherItem;
}

/// <summary>
/// Each record keys one line of dialogue by Id. Adding a language means adding a matching field
/// here, in ItemConfig and in TutorialConfig.
/// </summary>
[System.Serializable]
public class DialogueConfig
{ 
    public int Id;
    public string DialogueEn;
    public string DialogueTr;
    public string DialogueSc;
    public string DialogueTc;
    public string DialogueJ;
    public string DialogueK;
    public string DialogueG;
    public string DialogueS;
    public string DialogueF;
    public string DialogueP;
    public string DialogueR;
    public string DialoguePl;
}

[System.Serializable]
public class ItemConfig
{
    public int Id;
    public int Value;
    public int Rarity;
    public string Category;
    public string NameEn;
    public string NameTr;
    public string NameSc;
    public string NameTc;
    public string NameJ;
    public string NameK;
    public string NameG;
    public string NameS;
    public string NameF;
    public string NameP;
    public string NameR;
    public string NamePl;
}

/// <summary>
/// Unlike the other two configs, this class has no Id field, and each language suffix gets a title
/// and description pair.
/// </summary>
[System.Serializable]
public class TutorialConfig
{
    public string TitleEn;
    public string DescriptionEn;
    public string TitleTr;
    public string DescriptionTr;
    public string TitleSc;
    public string DescriptionSc;
    public string TitleTc;
    public string DescriptionTc;
    public string TitleJ;
    public string DescriptionJ;
    public string TitleK;
    public string DescriptionK;
    public string TitleG;
    public string DescriptionG;
    public string TitleS;
    public string DescriptionS;
    public string TitleF;
    public string DescriptionF;
    public string TitleP;
    public string DescriptionP;
    public string TitleR;
    public string DescriptionR;
    public string TitlePl;
    public string DescriptionPl;

}
