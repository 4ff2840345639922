// Host API of the stand-in engine (not a Unity type): the Player program and the tests boot the game's assemblies,
// step frames and feed input through it. Each Step is one frame of a fixed length (deterministic game and real time).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine.SceneManagement;
namespace UnityEngine.StandIn
{
    public static class Player
    {
        public static float FrameTime = 1f / 60f;
        public static readonly InputState Input = new InputState();
        public static bool DebugBuild { get => Debug.debugBuild; set => Debug.debugBuild = value; }
        public static NetworkReachability Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static void SetScreen(int width, int height, float dpi) { UnityEngine.Screen.w = width; UnityEngine.Screen.h = height; UnityEngine.Screen.screenDpi = dpi; }
        public static void LowMemory() => Application.RaiseLowMemory();
        public static event Action<Scene> SceneBuilding;        // the host places the scene's objects here
        public static event Action Resetting;                   // other stand-ins clear their static state
        static Assembly[] game = new Assembly[0];

        // Runs [RuntimeInitializeOnLoadMethod]s before the scene, loads build scene 0, then the after-scene ones.
        public static void Boot(params Assembly[] gameAssemblies)
        {
            game = gameAssemblies;
            RunInitializers(false);
            SceneManager.LoadNow(0, LoadSceneMode.Single);
            RunInitializers(true);
        }
        static void RunInitializers(bool after)
        {
            foreach (var a in game)
                foreach (var t in a.GetTypes())
                    foreach (var m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        foreach (RuntimeInitializeOnLoadMethodAttribute at in m.GetCustomAttributes(typeof(RuntimeInitializeOnLoadMethodAttribute), false))
                            if ((at.loadType == RuntimeInitializeLoadType.AfterSceneLoad) == after)
                                try { m.Invoke(null, null); } catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }
        internal static void BuildScene(Scene s) => SceneBuilding?.Invoke(s);

        // One frame: input, time, FixedUpdate, Start, Update, Invoke, coroutines, LateUpdate, OnGUI, end of frame, Destroy.
        public static void Step()
        {
            Input.BeginFrame();
            Time.frames++;
            Time.frameDelta = FrameTime;
            Time.scaledTime += FrameTime * Time.timeScale;
            Time.realtime += FrameTime;
            while (Time.fixedDeltaTime > 0 && Time.fixedTimeValue + Time.fixedDeltaTime <= Time.scaledTime)
            {
                Time.fixedTimeValue += Time.fixedDeltaTime;
                Time.inFixedUpdate = true;
                try { Life.Broadcast("FixedUpdate"); Physics.Simulate(Time.fixedDeltaTime); }
                finally { Time.inFixedUpdate = false; }
            }
            foreach (var op in AsyncOperation.pending.ToArray()) op.Poll();
            Life.RunStarts();
            Life.Broadcast("Update");
            RenderLoop.Frame(Time.deltaTime);
            Life.RunInvokes();
            Life.Resume(0);
            Life.Broadcast("LateUpdate");
            Life.Broadcast("OnGUI");
            Life.Resume(2);
            Life.DestroyDue();
            SceneManager.EndOfFrame();
        }
        public static void Step(int frames) { for (int i = 0; i < frames; i++) Step(); }
        public static void Run(float seconds) => Step((int)Math.Ceiling(seconds / FrameTime - 1e-4));
        // Steps until the condition holds (true) or the time is up (false).
        public static bool RunUntil(Func<bool> condition, float maxSeconds)
        {
            for (float t = 0; t < maxSeconds; t += FrameTime) { if (condition()) return true; Step(); }
            return condition();
        }

        // OnApplicationPause(paused) and OnApplicationFocus(!paused) to every active script.
        public static void Pause(bool paused) { Life.BroadcastAll("OnApplicationPause", paused); Life.BroadcastAll("OnApplicationFocus", !paused); }
        // The app ends: OnApplicationQuit to every active script, prefs written.
        public static void Quit() { Life.Broadcast("OnApplicationQuit", false); PlayerPrefs.Save(); }

        // Destroys every object and clears time, input, scenes, loaded assets and prefs (a fresh data folder unless
        // UNITY_STANDIN_DATA fixes one), so that a test starts clean.
        public static void Reset()
        {
            foreach (var go in Life.Objects()) if (go.transform.parent == null) Life.DestroyNow(go);
            Life.Clear();
            AsyncOperation.pending.Clear();
            Time.frames = 0; Time.frameDelta = Time.scaledTime = Time.realtime = Time.fixedTimeValue = 0;
            Time.timeScale = 1f; Time.fixedDeltaTime = 0.02f;
            Input.Clear();
            Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            SetScreen(1920, 1080, 320f);
            SceneManager.Clear();
            AssetFiles.Clear();
            Application.Clear();
            PlayerPrefs.Clear();
            Resetting?.Invoke();
        }
    }

    // Input as the host feeds it; the Down states are this frame's presses against the previous frame.
    public sealed class InputState
    {
        public Vector3 mousePosition;
        public readonly HashSet<int> mouseButtons = new HashSet<int>();
        public readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal readonly HashSet<int> mouseDown = new HashSet<int>();
        internal readonly HashSet<KeyCode> keyDown = new HashSet<KeyCode>();
        readonly HashSet<int> lastMouse = new HashSet<int>();
        readonly HashSet<KeyCode> lastKeys = new HashSet<KeyCode>();

        internal void BeginFrame()
        {
            mouseDown.Clear(); keyDown.Clear();
            foreach (var b in mouseButtons) if (!lastMouse.Contains(b)) mouseDown.Add(b);
            foreach (var k in keys) if (!lastKeys.Contains(k)) keyDown.Add(k);
            lastMouse.Clear(); lastMouse.UnionWith(mouseButtons);
            lastKeys.Clear(); lastKeys.UnionWith(keys);
        }
        internal void Clear()
        {
            mousePosition = Vector3.zero; mouseButtons.Clear(); keys.Clear();
            mouseDown.Clear(); keyDown.Clear(); lastMouse.Clear(); lastKeys.Clear();
        }
    }
}
