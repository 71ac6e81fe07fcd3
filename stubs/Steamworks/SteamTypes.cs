// Stand-in for Steamworks.NET's handle types: SteamAPICall_t, SteamLeaderboard_t, SteamLeaderboardEntries_t, CSteamID.
namespace Steamworks
{
    /// <summary>Handle of an asynchronous Steam call; its result is answered through a CallResult.</summary>
    public struct SteamAPICall_t
    {
        /// <summary>
        /// Unlike this stub, Steamworks.NET also gives its handle types ==, !=, Equals and ulong
        /// conversions; here a handle has only its field, constructor and ToString.
        /// </summary>
        public static readonly SteamAPICall_t Invalid = new SteamAPICall_t(0);
        public ulong m_SteamAPICall;
        public SteamAPICall_t(ulong value) { m_SteamAPICall = value; }
        public override string ToString() { return m_SteamAPICall.ToString(); }
    }

    public struct SteamLeaderboard_t
    {
        public ulong m_SteamLeaderboard;
        public SteamLeaderboard_t(ulong value) { m_SteamLeaderboard = value; }
        public override string ToString() { return m_SteamLeaderboard.ToString(); }
    }

    public struct SteamLeaderboardEntries_t
    {
        public ulong m_SteamLeaderboardEntries;
        public SteamLeaderboardEntries_t(ulong value) { m_SteamLeaderboardEntries = value; }
        public override string ToString() { return m_SteamLeaderboardEntries.ToString(); }
    }

    /// <summary>A Steam user's id.</summary>
    public struct CSteamID : System.IEquatable<CSteamID>
    {
        public ulong m_SteamID;
        public CSteamID(ulong id) { m_SteamID = id; }
        public bool Equals(CSteamID other) { return m_SteamID == other.m_SteamID; }
        public override bool Equals(object obj) { return obj is CSteamID o && Equals(o); }
        public override int GetHashCode() { return m_SteamID.GetHashCode(); }
        public static bool operator ==(CSteamID a, CSteamID b) { return a.m_SteamID == b.m_SteamID; }
        public static bool operator !=(CSteamID a, CSteamID b) { return a.m_SteamID != b.m_SteamID; }
        public override string ToString() { return m_SteamID.ToString(); }
    }
}
