// Stand-in for Steamworks.NET's SteamFriends: users' names and avatars, and the overlay's web page.
namespace Steamworks
{
    public static class SteamFriends
    {
        /// <summary>A user's Steam name; "[unknown]" for a user Steam knows nothing of, "" while Steam is not running.</summary>
        public static string GetFriendPersonaName(CSteamID steamIDFriend)
        {
            if (!SteamStandIn.Initialized) return "";
            return SteamStandIn.Players.TryGetValue(steamIDFriend.m_SteamID, out SteamStandIn.Player p) ? p.Name : "[unknown]";
        }

        /// <summary>The image handle of the user's 64x64 avatar (read with SteamUtils); 0 when there is none.</summary>
        public static int GetMediumFriendAvatar(CSteamID steamIDFriend)
        {
            if (!SteamStandIn.Initialized) return 0;
            return SteamStandIn.Players.TryGetValue(steamIDFriend.m_SteamID, out SteamStandIn.Player p) ? p.Avatar : 0;
        }

        /// <summary>Opens the page in the Steam overlay (kept in SteamStandIn.OverlayPages). With Steam not running
        /// there is no overlay and nothing opens.</summary>
        public static void ActivateGameOverlayToWebPage(string pchURL)
        {
            if (!SteamStandIn.Initialized) return;
            SteamStandIn.OpenOverlayPage(pchURL);
        }
    }
}
