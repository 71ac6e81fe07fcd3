using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The Trouble game's manager: the items lying on the table (each Item lists itself).
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager Instance;

    public List<Item> ItemsOnTable = new List<Item>();

    private void Awake()
    {
        Instance = this;
    }
}
