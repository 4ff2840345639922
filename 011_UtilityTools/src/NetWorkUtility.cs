/*
 * Reports reachability from Application.internetReachability unless Cheat has pinned a value; both
 * properties read through Reachability, so a faked state holds for both until UnCheat.
 */
using UnityEngine;

namespace UtilityTools
{
    /// <summary>
    /// Network state, which Cheat can fake until UnCheat.
    /// </summary>
    public static class NetWorkUtility
    {
        private static NetworkReachability? _cheat;

        private static NetworkReachability Reachability => _cheat ?? Application.internetReachability;

        public static bool IsNetworkReachability => Reachability != NetworkReachability.NotReachable;

        /// <summary>
        /// Only local-area reachability counts; a carrier-data connection gives false.
        /// </summary>
        public static bool IsWifi => Reachability == NetworkReachability.ReachableViaLocalAreaNetwork;

        public static void Cheat(NetworkReachability networkReachability)
        {
            _cheat = networkReachability;
        }

        public static void UnCheat()
        {
            _cheat = null;
        }
    }
}
