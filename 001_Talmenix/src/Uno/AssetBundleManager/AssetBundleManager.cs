/*
 * Serves assets and scenes from the bundles listed in the manifest. A launch method (LaunchAnd on
 * Android, LaunchNotAnd elsewhere) reads the bundle and package lists, then the download cache,
 * and sets IsReady. Each request goes FindBundle or FindSceneBundle, then IsExist, then GetBundle,
 * which loads the bundle and keeps it in _loaded. Release either unloads it while keeping its
 * objects, or parks its name in _cached. A parked name stays in _loaded until it is unloaded, so
 * the two collections overlap.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Talmenix.Uno.AssetBundleManager
{
    /// <summary>
    /// Loads assets and scenes from the bundles of ResourcesManifest.cfg: shipped ones (IsNative)
    /// from Common.INITIAL_PATH, downloaded ones from Common.PATH once their MD5 matches the
    /// manifest (a match is remembered in DownloadCache.cfg). Language-split bundles ("/$") come
    /// through GoogleBundleExtension when UnoCfg enables it. A bundle loaded with unloadAssetBundle
    /// is unloaded right after the load; if unloadAllLoadedObjects is also set, that would destroy
    /// the asset just returned, so it waits in the cache until UnloadAssetBundleCache. Other
    /// bundles stay loaded (resident) until UnloadAllAssetBundle or UnloadAssetBundle.
    /// </summary>
    public class AssetBundleManager : MonoSingleton<AssetBundleManager>
    {
        private const string MANIFEST = "ResourcesManifest.cfg";
        private const string PACKAGES = "ResourcesPackages.cfg";
        private const string CACHE = "DownloadCache.cfg";

        /// <summary>
        /// Every bundle GetBundle has loaded, keyed by manifest name, including those also parked
        /// in _cached.
        /// </summary>
        private readonly Dictionary<string, AssetBundle> _loaded = new Dictionary<string, AssetBundle>();
        /// <summary>
        /// Names parked by Release; UnloadAllAssetBundle skips them, and only
        /// UnloadAssetBundleCache or UnloadAssetBundle frees them.
        /// </summary>
        private readonly HashSet<string> _cached = new HashSet<string>();
        /// <summary>
        /// Remembers downloaded bundles whose file already matched the manifest MD5, so IsExist
        /// hashes a file only once per version.
        /// </summary>
        private readonly DownloadCache _downloadCache = new DownloadCache();

        public bool IsReady { get; private set; }
        public ResourcesManifest ResourcesManifest { get; private set; }
        public ResourcesPackages ResourcesPackages { get; private set; }

        protected override void OnAwake()
        {
            DontDestroyOnLoad(gameObject);
            ResourcesManifest = new ResourcesManifest();
            ResourcesPackages = new ResourcesPackages();
            // Set only when nothing else has set it, so a helper assigned earlier is kept.
            if (DownloadSoundManager.LanguageHelper == null) DownloadSoundManager.LanguageHelper = new LanguageHelper();
        }

        /// <summary>
        /// On Android the shipped files are inside the package, so they are read through the
        /// platform's asset reader (path relative to the streaming assets).
        /// </summary>
        public IEnumerator LaunchAnd()
        {
            var manifest = AndroidStreamingAssetSyncLoader.LoadFile(MANIFEST);
            var packages = AndroidStreamingAssetSyncLoader.LoadFile(PACKAGES);
            // Each list is parsed only if the asset reader returned bytes; otherwise it keeps the
            // empty data made in OnAwake.
            Launched(manifest != null && ResourcesManifest.LoadFromBytes(manifest),
                packages != null && ResourcesPackages.LoadFromBytes(packages));
            yield break;
        }

        public IEnumerator LaunchNotAnd()
        {
            Launched(ResourcesManifest.Load(PathUtil.Build(Common.INITIAL_PATH, MANIFEST)),
                ResourcesPackages.Load(PathUtil.Build(Common.INITIAL_PATH, PACKAGES)));
            yield break;
        }

        private void Launched(bool manifest, bool packages)
        {
            if (!manifest) ULog.Error("AssetBundleManager: cannot read ", MANIFEST);
            if (!packages) ULog.Error("AssetBundleManager: cannot read ", PACKAGES);
            // IsReady becomes true even when a list could not be read; lookups then find nothing
            // instead of waiting.
            _downloadCache.Load(PathUtil.Build(Common.PATH, CACHE));
            IsReady = true;
        }

        public T LoadAsset<T>(string asset, bool unloadAssetBundle, bool unloadAllLoadedObjects) where T : Object
        {
            var name = FindBundle(asset);
            var bundle = name == null ? null : GetBundle(name);
            // Null when no existing bundle lists the asset or its bundle fails to load.
            if (bundle == null) return null;
            var obj = bundle.LoadAsset<T>(asset);
            // The asset is loaded synchronously above, so its bundle may be released at once.
            if (unloadAssetBundle) Release(name, unloadAllLoadedObjects);
            return obj;
        }

        public AssetBundleRequest LoadAssetAsync<T>(string asset, bool unloadAssetBundle, bool unloadAllLoadedObjects) where T : Object
        {
            var name = FindBundle(asset);
            var bundle = name == null ? null : GetBundle(name);
            if (bundle == null) return null;
            var request = bundle.LoadAssetAsync<T>(asset);
            // The bundle must stay loaded until the request completes, so the release waits on it.
            if (unloadAssetBundle) StartCoroutine(ReleaseWhenDone(request, name, unloadAllLoadedObjects));
            return request;
        }

        public AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode, bool unloadAssetBundle = false, bool unloadAllLoadedObjects = false)
        {
            var name = FindSceneBundle(sceneName);
            // FindSceneBundle has already loaded the scene's bundle; a scene with no bundle in the
            // manifest gives null and no load starts.
            var op = name == null ? null : SceneManager.LoadSceneAsync(sceneName, mode);
            if (op != null && unloadAssetBundle) StartCoroutine(ReleaseWhenDone(op, name, unloadAllLoadedObjects));
            return op;
        }

        public void LoadScene(string sceneName, LoadSceneMode mode, bool unloadAssetBundle = false, bool unloadAllLoadedObjects = false)
        {
            var name = FindSceneBundle(sceneName);
            if (name == null)
            {
                ULog.Error("AssetBundleManager: no bundle holds scene ", sceneName);
                return;
            }
            SceneManager.LoadScene(sceneName, mode);
            // The scene is made at the end of the frame, so its bundle may go only after that.
            if (unloadAssetBundle) StartCoroutine(ReleaseWhenDone(null, name, unloadAllLoadedObjects));
        }

        /// <summary>
        /// A shipped bundle, or a downloaded one whose file has the manifest's MD5.
        /// </summary>
        public bool IsExist(string assetBundleName)
        {
            ResourcesManifestData.AssetBundle ab;
            if (!ResourcesManifest.Data.AssetBundles.TryGetValue(assetBundleName, out ab)) return false;
            if (ab.IsNative) return true;
            var file = BundlePath(ab);
            if (!File.Exists(file)) return false;
            // A remembered hash equal to the manifest's skips rehashing; after a version change
            // the values differ, so the file is checked again.
            if (_downloadCache.GetHash(assetBundleName) == ab.Md5) return true;
            if (FileHelper.GetMd5(file) != ab.Md5) return false;
            // A matching file is recorded, and the cache is saved straight away so later runs skip
            // the hash.
            _downloadCache.Data.AssetBundles[assetBundleName] = new DownloadCacheData.AssetBundle { AssetBundleName = assetBundleName, Hash = ab.Md5 };
            _downloadCache.Save(PathUtil.Build(Common.PATH, CACHE));
            return true;
        }

        public bool IsExistPackage(List<string> packageNames)
        {
            // An empty list gives true.
            return packageNames.All(p => IsExistPackage(p));
        }

        /// <summary>
        /// True when the package's bundles all exist and its plain files are in Common.PATH.
        /// </summary>
        public bool IsExistPackage(string packageName)
        {
            var package = ResourcesPackages.Find(packageName);
            if (package == null) return false;
            var bundles = ResourcesPackages.FindAssetBundles(packageName, ResourcesManifest);
            // A null bundle list counts as needing none; entries of AssetType File must also exist
            // as plain files under Common.PATH.
            return (bundles == null || bundles.All(IsExist)) && package.AssetsAndBundles.Values.All(a =>
                a.AssetType != emPackAssetType.File || File.Exists(PathUtil.Build(Common.PATH, a.Name)));
        }

        public bool IsAssetExist(string asset)
        {
            return FindBundle(asset) != null;
        }

        public string[] FindAllAssetNames(string assetBundleName)
        {
            ResourcesManifestData.AssetBundle ab;
            return ResourcesManifest.Data.AssetBundles.TryGetValue(assetBundleName, out ab) ? ab.Assets : null;
        }

        public string[] FindAllAssetBundleNameByAsset(string asset)
        {
            return ResourcesManifest.GetAllAssetBundleName(asset);
        }

        /// <summary>
        /// Unloads the resident bundles (not those waiting in the cache).
        /// </summary>
        public void UnloadAllAssetBundle(bool unloadAllLoadedObjects = false)
        {
            // The keys are copied because UnloadAssetBundle removes entries from _loaded during
            // the loop.
            foreach (var name in _loaded.Keys.Where(n => !_cached.Contains(n)).ToArray())
            {
                UnloadAssetBundle(name, unloadAllLoadedObjects);
            }
        }

        public void UnloadAssetBundleCache(bool unloadAllLoadedObjects)
        {
            foreach (var name in _cached.ToArray())
            {
                UnloadAssetBundle(name, unloadAllLoadedObjects);
            }
        }

        public void UnloadAssetBundle(string assetBundleName, bool unloadAllLoadedObjects)
        {
            AssetBundle bundle;
            if (_loaded.TryGetValue(assetBundleName, out bundle))
            {
                bundle.Unload(unloadAllLoadedObjects);
                _loaded.Remove(assetBundleName);
            }
            // Dropped from _cached even when not loaded, so a parked name never outlives its
            // bundle.
            _cached.Remove(assetBundleName);
        }

        private string FindBundle(string asset)
        {
            var names = FindAllAssetBundleNameByAsset(asset);
            // The first listed bundle that IsExist accepts, so an asset held by several bundles
            // comes from one whose file is present.
            return names == null ? null : names.FirstOrDefault(IsExist);
        }

        private string FindSceneBundle(string sceneName)
        {
            var name = ResourcesManifest.GetAssetBundleNameByScene(sceneName);
            // Loading the bundle here is what makes the scene loadable by name through
            // SceneManager.
            return name != null && GetBundle(name) != null ? name : null;
        }

        private AssetBundle GetBundle(string name)
        {
            AssetBundle bundle;
            if (_loaded.TryGetValue(name, out bundle)) return bundle;
            if (!IsExist(name)) return null;
            // Names with "/$" are language-split bundles, loaded by name through
            // GoogleBundleExtension when enabled; others come from BundlePath, e.g. native
            // "ui/icons" version 3 is INITIAL_PATH/ui/icons_3.
            bundle = name.Contains("/$") && UnoCfg.App.GBundleEnabled()
                ? GoogleBundleExtension.LoadAssetBundleFromPath(name)
                : AssetBundle.LoadFromFile(BundlePath(ResourcesManifest.Data.AssetBundles[name]));
            // A failed load is not stored, so the next request tries again.
            if (bundle != null) _loaded[name] = bundle;
            return bundle;
        }

        private static string BundlePath(ResourcesManifestData.AssetBundle ab)
        {
            return PathUtil.Build(ab.IsNative ? Common.INITIAL_PATH : Common.PATH, ab.AssetBundleNameWithVersion());
        }

        private void Release(string name, bool unloadAllLoadedObjects)
        {
            // Unloading with true now would destroy the asset just handed out, so the name is
            // parked; with false the bundle goes now and loaded objects survive.
            if (unloadAllLoadedObjects) _cached.Add(name);
            else UnloadAssetBundle(name, false);
        }

        private IEnumerator ReleaseWhenDone(AsyncOperation op, string name, bool unloadAllLoadedObjects)
        {
            // A null op waits one frame, which is what LoadScene relies on.
            yield return op;
            Release(name, unloadAllLoadedObjects);
        }
    }
}
