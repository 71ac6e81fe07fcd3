// Stand-in for the Steam client and Steam's servers (not a Steamworks.NET API). Steam is off, as on a machine with no
// Steam client and no licence: SteamAPI.Init() fails. Only a test's own call, SteamStandIn.Enable(), switches it on;
// then the Steamworks calls are answered from what is kept here in memory: achievements, leaderboards, players and
// their avatars, the pages the overlay opened.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Steamworks
{
    public static class SteamStandIn
    {
        internal class Row
        {
            public ulong User;
            public int Score;
            public long Stamp;
        }

        internal class Board
        {
            public string Name;
            public ELeaderboardSortMethod Sort;
            public ELeaderboardDisplayType Display;
            public readonly List<Row> Rows = new List<Row>();
        }

        internal class Player
        {
            public string Name;
            public int Avatar;
        }

        internal class Image
        {
            public uint Width;
            public uint Height;
            public byte[] Rgba;
        }

        const ulong FirstUserId = 76561197960265729UL;

        static bool s_On;
        static bool s_Armed;
        static long s_Stamp;
        static ulong s_NextUser;
        static ulong s_NextCall;
        static ulong s_NextEntries;
        static int s_NextImage;

        internal static bool Initialized;
        internal static readonly Dictionary<string, bool> Achievements = new Dictionary<string, bool>();
        static readonly HashSet<string> s_StoredAchievements = new HashSet<string>();
        internal static readonly List<Board> Boards = new List<Board>();
        internal static readonly Dictionary<ulong, Player> Players = new Dictionary<ulong, Player>();
        internal static readonly Dictionary<int, Image> Images = new Dictionary<int, Image>();
        internal static readonly Dictionary<ulong, List<LeaderboardEntry_t>> Downloads = new Dictionary<ulong, List<LeaderboardEntry_t>>();
        static readonly Dictionary<ulong, object> s_Results = new Dictionary<ulong, object>();
        static readonly Dictionary<ulong, ICallResult> s_Waiting = new Dictionary<ulong, ICallResult>();
        static readonly List<string> s_OverlayPages = new List<string>();

        static SteamStandIn()
        {
            Engine.OnReset += OnEngineReset;
            Engine.OnFrameStart += () => s_Armed = false;
            Clear();
        }

        // ---- the test's side ----------------------------------------------------------------------

        /// <summary>Switches Steam on with fresh, empty data, for one run of the game: call it before the game starts
        /// (GameHost.Start), so SteamManager's SteamAPI.Init() succeeds. The engine reset that starts the game keeps it
        /// on; the next reset after a frame has run switches it off again.</summary>
        public static void Enable()
        {
            if (!s_Armed) Clear();
            s_On = true;
            s_Armed = true;
        }

        public static bool Enabled { get { return s_On; } }

        /// <summary>The signed-in user's name (SteamFriends answers it for the local user).</summary>
        public static string PersonaName
        {
            get { return Players[FirstUserId].Name; }
            set { Players[FirstUserId].Name = value; }
        }

        /// <summary>What SteamApps.GetCurrentGameLanguage answers ("english", "german", "schinese"...).</summary>
        public static string GameLanguage { get; set; }

        /// <summary>What SteamUtils.IsSteamRunningOnSteamDeck answers.</summary>
        public static bool RunningOnSteamDeck { get; set; }

        public static CSteamID LocalUser { get { return new CSteamID(FirstUserId); } }

        /// <summary>Another Steam user (for leaderboard rows), with a 64x64 avatar.</summary>
        public static CSteamID AddPlayer(string personaName)
        {
            ulong id = s_NextUser++;
            Players[id] = new Player { Name = personaName, Avatar = NewAvatar(id) };
            return new CSteamID(id);
        }

        /// <summary>Puts a user's score on a board as Steam's servers hold it (the board is made, sorted descending,
        /// if it does not exist yet).</summary>
        public static void SetScore(string leaderboard, CSteamID user, int score)
        {
            Board board = FindBoard(leaderboard) ?? AddBoard(leaderboard, ELeaderboardSortMethod.k_ELeaderboardSortMethodDescending, ELeaderboardDisplayType.k_ELeaderboardDisplayTypeNumeric);
            SetRow(board, user.m_SteamID, score);
        }

        /// <summary>The user's score on the board as the servers hold it, or null.</summary>
        public static int? GetScore(string leaderboard, CSteamID user)
        {
            Board board = FindBoard(leaderboard);
            if (board == null) return null;
            Row row = board.Rows.Find(r => r.User == user.m_SteamID);
            return row == null ? (int?)null : row.Score;
        }

        /// <summary>The achievements sent to the servers by StoreStats.</summary>
        public static IReadOnlyCollection<string> StoredAchievements { get { return s_StoredAchievements; } }

        /// <summary>The web pages the Steam overlay opened, in order.</summary>
        public static IReadOnlyList<string> OverlayPages { get { return s_OverlayPages; } }

        // ---- the client's side (for the Steamworks classes) ----------------------------------------

        internal static bool Init()
        {
            Initialized = s_On;
            return Initialized;
        }

        /// <summary>Steamworks.NET throws this for a call made while Steam is not initialised.</summary>
        internal static void RequireInit()
        {
            if (!Initialized) throw new InvalidOperationException("Steamworks is not initialized.");
        }

        internal static void StoreAchievements()
        {
            s_StoredAchievements.Clear();
            foreach (KeyValuePair<string, bool> a in Achievements)
                if (a.Value) s_StoredAchievements.Add(a.Key);
        }

        internal static void OpenOverlayPage(string url)
        {
            s_OverlayPages.Add(url);
            Debug.Log("[Steam overlay] " + url);
        }

        internal static Board FindBoard(string name) { return Boards.Find(b => b.Name == name); }

        internal static Board BoardOf(SteamLeaderboard_t handle)
        {
            ulong i = handle.m_SteamLeaderboard;
            return i >= 1 && i <= (ulong)Boards.Count ? Boards[(int)i - 1] : null;
        }

        internal static Board AddBoard(string name, ELeaderboardSortMethod sort, ELeaderboardDisplayType display)
        {
            Board board = new Board { Name = name, Sort = sort, Display = display };
            Boards.Add(board);
            return board;
        }

        internal static SteamLeaderboard_t HandleOf(Board board) { return new SteamLeaderboard_t((ulong)(Boards.IndexOf(board) + 1)); }

        internal static void SetRow(Board board, ulong user, int score)
        {
            Row row = board.Rows.Find(r => r.User == user);
            if (row == null) board.Rows.Add(new Row { User = user, Score = score, Stamp = s_Stamp++ });
            else { row.Score = score; row.Stamp = s_Stamp++; }
        }

        /// <summary>The board's rows best first (ties: the earlier score first).</summary>
        internal static List<Row> Ranked(Board board)
        {
            List<Row> rows = new List<Row>(board.Rows);
            bool ascending = board.Sort == ELeaderboardSortMethod.k_ELeaderboardSortMethodAscending;
            rows.Sort((a, b) => a.Score != b.Score ? (ascending ? a.Score.CompareTo(b.Score) : b.Score.CompareTo(a.Score)) : a.Stamp.CompareTo(b.Stamp));
            return rows;
        }

        internal static ulong AddDownload(List<LeaderboardEntry_t> entries)
        {
            ulong handle = s_NextEntries++;
            Downloads[handle] = entries;
            return handle;
        }

        /// <summary>A finished asynchronous call: its result waits for a CallResult and the next RunCallbacks.</summary>
        internal static SteamAPICall_t CompletedCall(object result)
        {
            ulong handle = s_NextCall++;
            s_Results[handle] = result;
            return new SteamAPICall_t(handle);
        }

        internal static void Wait(ulong handle, ICallResult target) { s_Waiting[handle] = target; }
        internal static void StopWaiting(ulong handle, ICallResult target)
        {
            if (s_Waiting.TryGetValue(handle, out ICallResult t) && t == target) s_Waiting.Remove(handle);
        }

        /// <summary>Answers every CallResult whose call had finished when this began.</summary>
        internal static void RunCallbacks()
        {
            if (!Initialized) return;
            List<KeyValuePair<ulong, ICallResult>> ready = new List<KeyValuePair<ulong, ICallResult>>();
            foreach (KeyValuePair<ulong, ICallResult> w in s_Waiting)
                if (s_Results.ContainsKey(w.Key)) ready.Add(w);
            foreach (KeyValuePair<ulong, ICallResult> w in ready)
            {
                if (!s_Waiting.TryGetValue(w.Key, out ICallResult target) || target != w.Value) continue;
                s_Waiting.Remove(w.Key);
                object result = s_Results[w.Key];
                s_Results.Remove(w.Key);
                try { target.Deliver(w.Key, result); }
                catch (Exception e) { Engine.Report(e); }
            }
        }

        // ---- state ---------------------------------------------------------------------------------

        /// <summary>Rows top first, as Steam gives them: a white top row over the user's own colour.</summary>
        static int NewAvatar(ulong user)
        {
            const uint size = 64;
            byte[] rgba = new byte[size * size * 4];
            int h = user.GetHashCode();
            for (int i = 0; i < rgba.Length; i += 4)
            {
                int c = i < size * 4 ? 0xFFFFFF : h;
                rgba[i] = (byte)(c & 0xFF);
                rgba[i + 1] = (byte)((c >> 8) & 0xFF);
                rgba[i + 2] = (byte)((c >> 16) & 0xFF);
                rgba[i + 3] = 255;
            }
            int image = s_NextImage++;
            Images[image] = new Image { Width = size, Height = size, Rgba = rgba };
            return image;
        }

        static void OnEngineReset()
        {
            Initialized = false;
            if (s_Armed) return;
            s_On = false;
            Clear();
        }

        static void Clear()
        {
            Initialized = false;
            s_Stamp = 0;
            s_NextUser = FirstUserId;
            s_NextCall = 1;
            s_NextEntries = 1;
            s_NextImage = 1;
            Achievements.Clear();
            s_StoredAchievements.Clear();
            Boards.Clear();
            Players.Clear();
            Images.Clear();
            Downloads.Clear();
            s_Results.Clear();
            s_Waiting.Clear();
            s_OverlayPages.Clear();
            GameLanguage = "english";
            RunningOnSteamDeck = false;
            AddPlayer("Player");
        }
    }
}
