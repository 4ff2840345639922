namespace UtilityTools
{
    /// <summary>
    /// Build settings of the app: its name (save file and save keys) and the debug switches (debug as the build is).
    /// </summary>
    public static class GlobalConfigManager
    {
        public static string AppName = "MathStartNum";
        public static bool VirtualDebug = UnityEngine.Debug.isDebugBuild;
        public static bool LocalAssetBundleLoad = false;
    }
}
