using Steamworks;

/// <summary>
/// Unlocks Steam achievements by their API names (ach1 to ach61). Does nothing while Steam is not
/// initialised.
/// </summary>
public class SteamAchievementManager
{
    public static SteamAchievementManager Instance { get; } = new SteamAchievementManager();

    public void Achieve(string achievementId)
    {
        if (!SteamManager.Initialized)
        {
            return;
        }
        bool achieved;
        if (SteamUserStats.GetAchievement(achievementId, out achieved) && achieved)
        {
            return;
        }
        SteamUserStats.SetAchievement(achievementId);
        SteamUserStats.StoreStats();
    }
}
