// Stand-in for Steamworks.NET's SteamAPI: Init fails unless a test switched the stand-in on (SteamStandIn.Enable);
// RunCallbacks answers the CallResults whose calls have finished.
namespace Steamworks
{
    public static class SteamAPI
    {
        /// <summary>False, as with no Steam client running and no licence, unless SteamStandIn.Enable() was called.</summary>
        public static bool Init() { return SteamStandIn.Init(); }

        /// <summary>Hands finished calls' results to their CallResults. Does nothing while Steam is not initialised.</summary>
        public static void RunCallbacks() { SteamStandIn.RunCallbacks(); }
    }
}
