// Stand-in for UnityEngine.SceneManagement: the build-scene list comes from Assets/BuildScenes.txt (one scene name a
// line, first = index 0), and a scene that a loaded AssetBundle holds joins it when loaded. Scenes are empty: loading one (at the end of the frame) destroys the objects of the scenes
// it replaces (not DontDestroyOnLoad ones) and raises the events; the host may place objects (Player.SceneBuilding).
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.Events;
using UnityEngine.StandIn;
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal readonly int handle;
        internal Scene(int handle) { this.handle = handle; }
        SceneManager.Info I => SceneManager.scenes.TryGetValue(handle, out var i) ? i : null;
        /// <summary>
        /// Only name is exposed; Unity's Scene also has buildIndex, path, isLoaded and IsValid.
        /// </summary>
        public string name => I?.name;
        public static bool operator ==(Scene a, Scene b) => a.handle == b.handle;
        public static bool operator !=(Scene a, Scene b) => a.handle != b.handle;
        public override bool Equals(object o) => o is Scene s && s.handle == handle;
        public override int GetHashCode() => handle;
    }

    public static class SceneManager
    {
        internal class Info { public string name; public int buildIndex; public bool loaded; }
        internal static readonly Dictionary<int, Info> scenes = new Dictionary<int, Info>();
        internal const int DontDestroyHandle = -1, StartHandle = 1;
        internal static int ActiveHandle = StartHandle;
        static int nextHandle = StartHandle + 1;
        static List<string> build;
        static readonly List<(int index, LoadSceneMode mode, AsyncOperation op)> queue = new List<(int, LoadSceneMode, AsyncOperation)>();

        static SceneManager() => Clear();
        internal static void Clear()
        {
            scenes.Clear(); queue.Clear(); build = null;
            scenes[StartHandle] = new Info { name = "", buildIndex = -1, loaded = true };
            scenes[DontDestroyHandle] = new Info { name = "DontDestroyOnLoad", buildIndex = -1, loaded = true };
            ActiveHandle = StartHandle;
            sceneLoaded = Alive(sceneLoaded); sceneUnloaded = Alive(sceneUnloaded); activeSceneChanged = Alive(activeSceneChanged);
        }
        // At a reset, handlers of objects that were destroyed go (a new app process would not have them).
        static T Alive<T>(T d) where T : Delegate
        {
            if (d == null) return null;
            foreach (var h in d.GetInvocationList()) if (h.Target is Object o && o.destroyed) d = (T)Delegate.Remove(d, h);
            return d;
        }

        static List<string> Build
        {
            get
            {
                if (build != null) return build;
                build = new List<string>();
                var f = Path.Combine(AssetFiles.AssetsDir, "BuildScenes.txt");
                if (File.Exists(f)) foreach (var l in File.ReadAllLines(f)) if (l.Trim().Length > 0) build.Add(Path.GetFileNameWithoutExtension(l.Trim()));
                return build;
            }
        }
        internal static int BuildIndexOf(string name) => Build.IndexOf(Path.GetFileNameWithoutExtension(name));

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        public static Scene GetActiveScene() => new Scene(ActiveHandle);
        public static void MoveGameObjectToScene(GameObject go, Scene scene)
        {
            if (go.transform.parent != null) throw new ArgumentException("Gameobject is not a root in a scene");
            // Unlike Unity, the target scene is not checked for being valid or loaded.
            go.sceneHandle = scene.handle;
        }

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => Queue(Index(sceneName), mode);
        public static void LoadScene(int sceneBuildIndex) => Queue(sceneBuildIndex, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) => Queue(Index(sceneName), mode, new AsyncOperation());
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => Queue(sceneBuildIndex, LoadSceneMode.Single, new AsyncOperation());

        static int Index(string name)
        {
            int i = BuildIndexOf(name);
            if (i < 0 && InLoadedBundle(name)) { Build.Add(Path.GetFileNameWithoutExtension(name)); i = Build.Count - 1; }
            if (i < 0) Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
            return i;
        }
        static bool InLoadedBundle(string name)
        {
            foreach (var b in AssetBundle.GetAllLoadedAssetBundles())
                foreach (var p in b.GetAllScenePaths())
                    if (string.Equals(Path.GetFileNameWithoutExtension(p), Path.GetFileNameWithoutExtension(name), StringComparison.OrdinalIgnoreCase)) return true;
            return false;
        }
        static AsyncOperation Queue(int index, LoadSceneMode mode, AsyncOperation op = null)
        {
            // An out-of-range build index is dropped here without a log, so LoadScene(int) fails
            // silently; Unity logs that the scene is not in the build settings.
            if (index < 0 || index >= Build.Count) return null;
            // An async load reports 0.9 at once and finishes at the end of this frame, unlike
            // Unity, where progress rises over several frames.
            if (op != null) op.progressValue = 0.9f;
            queue.Add((index, mode, op));
            return op;
        }
        internal static void EndOfFrame()
        {
            foreach (var q in queue.ToArray())
            {
                queue.Remove(q);
                LoadNow(q.index, q.mode);
                q.op?.Finish();
            }
        }

        // A handler that throws is logged, and the others still run.
        static void Raise(Delegate d, params object[] args)
        {
            if (d == null) return;
            foreach (var h in d.GetInvocationList())
                try { h.DynamicInvoke(args); } catch (System.Reflection.TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }
        internal static void LoadNow(int index, LoadSceneMode mode)
        {
            if (index < 0 || index >= Build.Count) { Debug.LogError("Scene with build index: " + index + " couldn't be loaded because it has not been added to the build settings"); return; }
            int h = nextHandle++;
            scenes[h] = new Info { name = Build[index], buildIndex = index, loaded = true };
            var scene = new Scene(h);
            if (mode == LoadSceneMode.Additive) { Player.BuildScene(scene); Raise(sceneLoaded, scene, mode); return; }
            var old = new List<Scene>();
            foreach (var kv in scenes) if (kv.Key != h && kv.Key != DontDestroyHandle && kv.Value.loaded) old.Add(new Scene(kv.Key));
            var previous = ActiveHandle == StartHandle ? default : GetActiveScene();
            foreach (var t in Life.roots.ToArray())
            {
                var go = t.gameObject;
                if (go.sceneHandle == StartHandle) go.sceneHandle = h;     // made before the first scene: it joins it
                else if (go.sceneHandle != DontDestroyHandle && !go.destroyed      // DontSave objects stay too, as in Unity
                         && (go.hideFlags & HideFlags.DontSave) != HideFlags.DontSave) Life.DestroyNow(go);
            }
            ActiveHandle = h;
            foreach (var s in old)
            {
                scenes[s.handle].loaded = false;
                if (s.handle != StartHandle) Raise(sceneUnloaded, s);
            }
            Player.BuildScene(scene);
            Raise(activeSceneChanged, previous, scene);
            Raise(sceneLoaded, scene, mode);
        }
    }
}
