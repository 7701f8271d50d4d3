// Stand-in for Steamworks.NET (the Steam client API): no Steam client here, so Init fails; achievements are kept in memory.
using System.Collections.Generic;

namespace Steamworks
{
    public static class SteamAPI
    {
        /// <summary>Stand-in knob: whether a Steam client is running for Init to reach. None by default.</summary>
        public static bool clientRunning;
        internal static bool initialized;

        public static bool Init() { return initialized = clientRunning; }
        public static void Shutdown() { initialized = false; }
        public static void RunCallbacks() { }
    }

    public static class SteamUserStats
    {
        /// <summary>Stand-in: the achievements set and not cleared, for a run to read back.</summary>
        public static readonly HashSet<string> achieved = new HashSet<string>();

        public static bool SetAchievement(string pchName)
        {
            if (!SteamAPI.initialized || string.IsNullOrEmpty(pchName)) return false;
            achieved.Add(pchName);
            return true;
        }

        public static bool ResetAllStats(bool bAchievementsToo)
        {
            if (!SteamAPI.initialized) return false;
            if (bAchievementsToo) achieved.Clear();
            return true;
        }
    }
}
