// Stand-in for UnityEngine.Application, Screen and Debug: data folders (a temp folder per run unless the
// UNITY_STANDIN_DATA variable names one), Android as the platform, log messages to the console and to listeners.
using System;
using System.IO;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
namespace UnityEngine
{
    public enum RuntimePlatform { Android = 11 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Application
    {
        static string dataDir;
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public delegate void LowMemoryCallback();
        public static event LogCallback logMessageReceived;
        public static event LowMemoryCallback lowMemory;
        public static string persistentDataPath
        {
            get
            {
                if (dataDir == null)
                {
                    dataDir = Environment.GetEnvironmentVariable("UNITY_STANDIN_DATA");
                    if (string.IsNullOrEmpty(dataDir))
                    {
                        // Unity keeps persistentDataPath the same across runs, but this stub makes
                        // a new temp folder for each run and deletes it at process exit, unless
                        // UNITY_STANDIN_DATA is set.
                        var d = dataDir = Path.Combine(Path.GetTempPath(), "unity-standin", Guid.NewGuid().ToString("N"));
                        AppDomain.CurrentDomain.ProcessExit += (_, _) => { try { Directory.Delete(d, true); } catch (IOException) { } };
                    }
                    Directory.CreateDirectory(dataDir);
                }
                return dataDir;
            }
        }
        public static string streamingAssetsPath => Path.Combine(AssetFiles.AssetsDir, "StreamingAssets");
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static int targetFrameRate { get; set; } = -1;
        public static NetworkReachability internetReachability => Player.Reachability;
        [Obsolete] public static string loadedLevelName => SceneManager.GetActiveScene().name;
        public static bool CanStreamedLevelBeLoaded(string levelName) => SceneManager.BuildIndexOf(levelName) >= 0;
        /// <summary>
        /// Only prints the URL, whereas Unity opens it in the system's browser or handling app.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("[Application.OpenURL] " + url);
        internal static void RaiseLowMemory() => lowMemory?.Invoke();
        internal static void Log(string condition, string stackTrace, LogType type) => logMessageReceived?.Invoke(condition, stackTrace, type);
        internal static void Clear() { dataDir = null; targetFrameRate = -1; }
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed sizes, whereas Unity reports the real screen.
        /// </summary>
        internal static int w = 1920, h = 1080;
        internal static float screenDpi = 320f;
        public static int width => w;
        public static int height => h;
        public static float dpi => screenDpi;
        public static Rect safeArea => new Rect(0, 0, w, h);
    }

    public static class Debug
    {
        internal static bool debugBuild;
        public static bool isDebugBuild => debugBuild;
        static void Write(LogType type, string msg, string stack = "")
        {
            Console.WriteLine((type == LogType.Log ? msg : type + ": " + msg) + (stack != "" ? "\n" + stack : ""));
            Application.Log(msg, stack, type);
        }
        public static void Log(object message) => Write(LogType.Log, message?.ToString() ?? "Null");
        /// <summary>
        /// The context is ignored; Unity uses it only to highlight that object from the Editor
        /// console.
        /// </summary>
        public static void Log(object message, Object context) => Log(message);
        public static void LogWarning(object message) => Write(LogType.Warning, message?.ToString() ?? "Null");
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogError(object message) => Write(LogType.Error, message?.ToString() ?? "Null");
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogException(Exception exception) => Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "");
        public static void LogException(Exception exception, Object context) => LogException(exception);
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }
}
