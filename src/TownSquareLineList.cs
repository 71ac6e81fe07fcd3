using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The town square's line table, held by GameManagerTB.townSquareLineList: each NPC's chat lines in
/// order, with the good and the bad answer the player can give.
/// </summary>
[CreateAssetMenu(fileName = "TownSquareLineList", menuName = "TownSquareLineList")]
public class TownSquareLineList : ScriptableObject
{
    public List<TownSquareLine> townSquareLines;
}

[Serializable]
public class TownSquareLine
{
    public int NPCId;

    /// <summary>
    /// The line and its two answers, one copy per language suffix.
    /// </summary>
    public string Line;
    public string GoodResponse;
    public string BadResponse;
    public string Line_SC;
    public string GoodResponse_SC;
    public string BadResponse_SC;
    public string Line_TC;
    public string GoodResponse_TC;
    public string BadResponse_TC;
    public string Line_J;
    public string GoodResponse_J;
    public string BadResponse_J;
    public string Line_K;
    public string GoodResponse_K;
    public string BadResponse_K;
    public string Line_TR;
    public string GoodResponse_TR;
    public string BadResponse_TR;
    public string Line_G;
    public string GoodResponse_G;
    public string BadResponse_G;
    public string Line_S;
    public string GoodResponse_S;
    public string BadResponse_S;
    public string Line_F;
    public string GoodResponse_F;
    public string BadResponse_F;
    public string Line_P;
    public string GoodResponse_P;
    public string BadResponse_P;
    public string Line_R;
    public string GoodResponse_R;
    public string BadResponse_R;
    public string Line_PL;
    public string GoodResponse_PL;
    public string BadResponse_PL;
    public string Line_IT;
    public string GoodResponse_IT;
    public string BadResponse_IT;
}
