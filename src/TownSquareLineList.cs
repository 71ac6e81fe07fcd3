using UnityEngine;

/// <summary>
/// The town square's line table, held by GameManagerTB.townSquareLineList. No code reads lines
/// from it yet, so it has no rows.
/// </summary>
[CreateAssetMenu(fileName = "TownSquareLineList", menuName = "TownSquareLineList")]
public class TownSquareLineList : ScriptableObject
{
}
