using System.Collections.Generic;
using Steamworks;
using UnityEngine;

/// <summary>
/// The packing desk's challenges. singleAchievementControl completes one challenge by id, once; with
/// Steam running it also unlocks the Steam achievement "ach" + id.
/// </summary>
public class ChallengeManager : MonoBehaviour
{
    public static ChallengeManager instance;

    public List<int> completedChallenges = new List<int>();

    private void Awake()
    {
        instance = this;
    }

    public void singleAchievementControl(int challengeId)
    {
        if (completedChallenges.Contains(challengeId))
        {
            return;
        }
        completedChallenges.Add(challengeId);

        if (SteamManager.Initialized)
        {
            SteamUserStats.SetAchievement("ach" + challengeId);
            SteamUserStats.StoreStats();
        }
    }
}
