using UnityEngine;

/// <summary>
/// Log lines that only show in a debug build. The flag is the one UtilityTools.Utility.IsDebugBuild
/// reads and writes; it starts as the engine's own debug-build flag.
/// </summary>
public static class DebugBuild
{
    public static bool isDebugBuild { get; set; } = Debug.isDebugBuild;

    public static void Log(object message)
    {
        if (isDebugBuild) Debug.Log(message);
    }

    public static void LogWarning(object message)
    {
        if (isDebugBuild) Debug.LogWarning(message);
    }

    public static void LogError(object message)
    {
        if (isDebugBuild) Debug.LogError(message);
    }
}
