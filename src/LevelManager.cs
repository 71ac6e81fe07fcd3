using UnityEngine;

/// <summary>
/// The player's level: experience gathers until it reaches expPerLevel, which raises the level by
/// one and carries the rest over.
/// </summary>
public class LevelManager : MonoBehaviour
{
    public static LevelManager instance;

    public int level = 1;
    public int currentExp;
    public int expPerLevel = 1000;

    private void Awake()
    {
        instance = this;
    }

    public void AddExp(int amount)
    {
        currentExp += amount;
        while (expPerLevel > 0 && currentExp >= expPerLevel)
        {
            currentExp -= expPerLevel;
            level++;
        }
    }
}
