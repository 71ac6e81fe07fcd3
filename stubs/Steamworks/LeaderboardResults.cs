// Stand-in for Steamworks.NET's leaderboard call results and entry: LeaderboardFindResult_t,
// LeaderboardScoreUploaded_t, LeaderboardScoresDownloaded_t, LeaderboardEntry_t.
namespace Steamworks
{
    /// <summary>Answer to FindOrCreateLeaderboard.</summary>
    public struct LeaderboardFindResult_t
    {
        public SteamLeaderboard_t m_hSteamLeaderboard;
        public byte m_bLeaderboardFound;
    }

    /// <summary>Answer to UploadLeaderboardScore.</summary>
    public struct LeaderboardScoreUploaded_t
    {
        public byte m_bSuccess;
        public SteamLeaderboard_t m_hSteamLeaderboard;
        public int m_nScore;
        public byte m_bScoreChanged;
        public int m_nGlobalRankNew;
        public int m_nGlobalRankPrevious;
    }

    /// <summary>Answer to DownloadLeaderboardEntries; the rows are read with GetDownloadedLeaderboardEntry.</summary>
    public struct LeaderboardScoresDownloaded_t
    {
        public SteamLeaderboard_t m_hSteamLeaderboard;
        public SteamLeaderboardEntries_t m_hSteamLeaderboardEntries;
        public int m_cEntryCount;
    }

    /// <summary>One downloaded leaderboard row.</summary>
    public struct LeaderboardEntry_t
    {
        public CSteamID m_steamIDUser;
        public int m_nGlobalRank;
        public int m_nScore;
        public int m_cDetails;
    }
}
