// Stand-in for Steamworks.NET's SteamApps: the game language Steam is set to.
namespace Steamworks
{
    public static class SteamApps
    {
        /// <summary>Steam's API language name ("english", "german", "schinese"...). Throws while Steam is not initialised.</summary>
        public static string GetCurrentGameLanguage()
        {
            SteamStandIn.RequireInit();
            return SteamStandIn.GameLanguage;
        }
    }
}
