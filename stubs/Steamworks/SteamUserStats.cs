// Stand-in for Steamworks.NET's SteamUserStats: achievements and leaderboards, answered from SteamStandIn's memory.
// Leaderboard calls are asynchronous: each returns a call handle whose result a CallResult gets on RunCallbacks.
using System.Collections.Generic;

namespace Steamworks
{
    public static class SteamUserStats
    {
        // ---- achievements ----

        /// <summary>Whether the achievement is unlocked. Throws while Steam is not initialised.</summary>
        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            SteamStandIn.RequireInit();
            pbAchieved = false;
            if (string.IsNullOrEmpty(pchName)) return false;
            SteamStandIn.Achievements.TryGetValue(pchName, out pbAchieved);
            return true;
        }

        /// <summary>Unlocks the achievement here; StoreStats sends it to the servers. Throws while Steam is not initialised.</summary>
        public static bool SetAchievement(string pchName)
        {
            SteamStandIn.RequireInit();
            if (string.IsNullOrEmpty(pchName)) return false;
            SteamStandIn.Achievements[pchName] = true;
            return true;
        }

        /// <summary>Sends the unlocked achievements to the servers. Throws while Steam is not initialised.</summary>
        public static bool StoreStats()
        {
            SteamStandIn.RequireInit();
            SteamStandIn.StoreAchievements();
            return true;
        }

        // ---- leaderboards ----

        /// <summary>Finds the board, making it with this sort and display if it does not exist. Answers
        /// LeaderboardFindResult_t. With Steam not running the handle is invalid and never answered.</summary>
        public static SteamAPICall_t FindOrCreateLeaderboard(string pchLeaderboardName, ELeaderboardSortMethod eLeaderboardSortMethod, ELeaderboardDisplayType eLeaderboardDisplayType)
        {
            if (!SteamStandIn.Initialized) return SteamAPICall_t.Invalid;
            LeaderboardFindResult_t result = new LeaderboardFindResult_t();
            if (!string.IsNullOrEmpty(pchLeaderboardName))
            {
                SteamStandIn.Board board = SteamStandIn.FindBoard(pchLeaderboardName)
                    ?? SteamStandIn.AddBoard(pchLeaderboardName, eLeaderboardSortMethod, eLeaderboardDisplayType);
                result.m_hSteamLeaderboard = SteamStandIn.HandleOf(board);
                result.m_bLeaderboardFound = 1;
            }
            return SteamStandIn.CompletedCall(result);
        }

        /// <summary>Uploads the local user's score. KeepBest keeps the old score unless the new one is better by the
        /// board's sort; ForceUpdate replaces it. Answers LeaderboardScoreUploaded_t (m_bSuccess 0 for an unknown board).
        /// Score details are not kept.</summary>
        public static SteamAPICall_t UploadLeaderboardScore(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardUploadScoreMethod eLeaderboardUploadScoreMethod, int nScore, int[] pScoreDetails, int cScoreDetailsCount)
        {
            if (!SteamStandIn.Initialized) return SteamAPICall_t.Invalid;
            LeaderboardScoreUploaded_t result = new LeaderboardScoreUploaded_t { m_hSteamLeaderboard = hSteamLeaderboard, m_nScore = nScore };
            SteamStandIn.Board board = SteamStandIn.BoardOf(hSteamLeaderboard);
            if (board != null)
            {
                ulong user = SteamStandIn.LocalUser.m_SteamID;
                int previousRank = RankOf(board, user);
                int? old = SteamStandIn.GetScore(board.Name, SteamStandIn.LocalUser);
                bool ascending = board.Sort == ELeaderboardSortMethod.k_ELeaderboardSortMethodAscending;
                bool better = old == null || (ascending ? nScore < old.Value : nScore > old.Value);
                bool replace = eLeaderboardUploadScoreMethod == ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodForceUpdate
                    ? old == null || old.Value != nScore
                    : better;
                if (replace) SteamStandIn.SetRow(board, user, nScore);
                result.m_bSuccess = 1;
                result.m_bScoreChanged = (byte)(replace ? 1 : 0);
                result.m_nGlobalRankPrevious = previousRank;
                result.m_nGlobalRankNew = RankOf(board, user);
            }
            return SteamStandIn.CompletedCall(result);
        }

        /// <summary>Downloads rows of the board: for the global request the ranks from nRangeStart to nRangeEnd (ranks
        /// start at 1). Answers LeaderboardScoresDownloaded_t; the rows are read with GetDownloadedLeaderboardEntry.</summary>
        public static SteamAPICall_t DownloadLeaderboardEntries(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardDataRequest eLeaderboardDataRequest, int nRangeStart, int nRangeEnd)
        {
            if (!SteamStandIn.Initialized) return SteamAPICall_t.Invalid;
            if (eLeaderboardDataRequest != ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal)
                throw new System.NotSupportedException("The Steamworks stand-in downloads global leaderboard ranges only.");
            List<LeaderboardEntry_t> entries = new List<LeaderboardEntry_t>();
            SteamStandIn.Board board = SteamStandIn.BoardOf(hSteamLeaderboard);
            if (board != null)
            {
                List<SteamStandIn.Row> ranked = SteamStandIn.Ranked(board);
                for (int rank = System.Math.Max(1, nRangeStart); rank <= nRangeEnd && rank <= ranked.Count; rank++)
                {
                    SteamStandIn.Row row = ranked[rank - 1];
                    entries.Add(new LeaderboardEntry_t { m_steamIDUser = new CSteamID(row.User), m_nGlobalRank = rank, m_nScore = row.Score });
                }
            }
            LeaderboardScoresDownloaded_t result = new LeaderboardScoresDownloaded_t
            {
                m_hSteamLeaderboard = hSteamLeaderboard,
                m_hSteamLeaderboardEntries = new SteamLeaderboardEntries_t(SteamStandIn.AddDownload(entries)),
                m_cEntryCount = entries.Count,
            };
            return SteamStandIn.CompletedCall(result);
        }

        /// <summary>Reads one downloaded row; false for an unknown download or an index out of range.</summary>
        public static bool GetDownloadedLeaderboardEntry(SteamLeaderboardEntries_t hSteamLeaderboardEntries, int index, out LeaderboardEntry_t pLeaderboardEntry, int[] pDetails, int cDetailsMax)
        {
            pLeaderboardEntry = default(LeaderboardEntry_t);
            if (!SteamStandIn.Initialized || !SteamStandIn.Downloads.TryGetValue(hSteamLeaderboardEntries.m_SteamLeaderboardEntries, out List<LeaderboardEntry_t> entries)) return false;
            if (index < 0 || index >= entries.Count) return false;
            pLeaderboardEntry = entries[index];
            return true;
        }

        static int RankOf(SteamStandIn.Board board, ulong user)
        {
            List<SteamStandIn.Row> ranked = SteamStandIn.Ranked(board);
            int i = ranked.FindIndex(r => r.User == user);
            return i < 0 ? 0 : i + 1;
        }
    }
}
