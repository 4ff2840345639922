// Stand-in for UnityEngine.AssetBundle and AssetBundleRequest. A bundle here is a plain zip
// archive of asset files in the same forms as Resources (see AssetFiles: x.prefab.json, x.asset.json, .png, .wav ..);
// an asset's name is its lower-cased entry path without a trailing ".json" (e.g. "assets/ui/x.prefab"), and it can also
// be asked for by its file name with or without extension. Entries ending ".unity" are the bundle's (empty) scenes.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public sealed class AssetBundle : Object
    {
        static readonly List<AssetBundle> loaded = new List<AssetBundle>();
        static AssetBundle()
        {
            Player.Resetting += () => UnloadAllAssetBundles(false);
            AppDomain.CurrentDomain.ProcessExit += (_, _) => UnloadAllAssetBundles(false);   // removes the extracted files
        }

        readonly string source, folder;
        readonly Dictionary<string, string> files = new Dictionary<string, string>();   // asset name -> extracted file
        readonly List<Object> made = new List<Object>();

        AssetBundle(string source, ZipArchive zip)
        {
            this.source = source;
            folder = Path.Combine(Path.GetTempPath(), "unity-standin-bundles", Guid.NewGuid().ToString("N"));
            zip.ExtractToDirectory(folder);
            foreach (var e in zip.Entries)
            {
                if (e.FullName.EndsWith("/")) continue;
                var n = e.FullName.ToLowerInvariant();
                if (n.EndsWith(".json") && Path.GetExtension(n.Substring(0, n.Length - 5)) != "") n = n.Substring(0, n.Length - 5);
                files[n] = Path.Combine(folder, e.FullName);
            }
            name = source == null ? "" : Path.GetFileName(source);
            loaded.Add(this);
        }

        static bool IsScene(string n) => n.EndsWith(".unity");

        public static AssetBundle LoadFromFile(string path)
        {
            var full = Path.GetFullPath(path);
            if (!File.Exists(full)) { Debug.LogError("Unable to open archive file: " + path); return null; }
            // Duplicates are found only by full file path, so a copy of the same archive at
            // another path loads again and LoadFromMemory is never checked; Unity rejects the same
            // bundle whatever its source.
            if (loaded.Any(b => b.source == full))
            {
                Debug.LogError("The AssetBundle '" + path + "' can't be loaded because another AssetBundle with the same files is already loaded.");
                return null;
            }
            try { using var zip = ZipFile.OpenRead(full); return new AssetBundle(full, zip); }
            catch (InvalidDataException) { Debug.LogError("Failed to read data for the AssetBundle '" + path + "'."); return null; }
        }

        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            try { using var zip = new ZipArchive(new MemoryStream(binary), ZipArchiveMode.Read); return new AssetBundle(null, zip); }
            catch (InvalidDataException) { Debug.LogError("Failed to read data for the AssetBundle."); return null; }
        }


        public static IEnumerable<AssetBundle> GetAllLoadedAssetBundles() => loaded.ToArray();
        public static void UnloadAllAssetBundles(bool unloadAllObjects) { foreach (var b in loaded.ToArray()) b.Unload(unloadAllObjects); }

        public string[] GetAllScenePaths() => files.Keys.Where(IsScene).ToArray();
        public bool Contains(string name) => Find(name) != null;

        string Find(string name)
        {
            var n = name.ToLowerInvariant();
            if (files.ContainsKey(n)) return n;
            return files.Keys.FirstOrDefault(k => !IsScene(k) && (Path.GetFileName(k) == n || Path.GetFileNameWithoutExtension(k) == n));
        }

        public Object LoadAsset(string name, Type type)
        {
            var n = Find(name);
            if (n == null) return null;
            var o = AssetFiles.Load(files[n], type);
            if (o != null && !made.Contains(o)) made.Add(o);
            return o;
        }
        public Object LoadAsset(string name) => LoadAsset(name, typeof(Object));
        public T LoadAsset<T>(string name) where T : Object => (T)LoadAsset(name, typeof(T));
        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object => new AssetBundleRequest(() => new[] { LoadAsset(name, typeof(T)) });
        public AssetBundleRequest LoadAssetAsync(string name, Type type) => new AssetBundleRequest(() => new[] { LoadAsset(name, type) });

        public void Unload(bool unloadAllLoadedObjects)
        {
            if (!loaded.Remove(this)) return;
            if (unloadAllLoadedObjects) foreach (var o in made) DestroyImmediate(o, true);
            made.Clear();
            try { Directory.Delete(folder, true); } catch (IOException) { }
        }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        Func<Object[]> work;
        Object[] result;
        internal AssetBundleRequest(Func<Object[]> work) { this.work = work; }
        /// <summary>
        /// The whole load runs at once, on the first Poll or the first read of asset; Unity loads
        /// the asset in the background across frames.
        /// </summary>
        internal override void Poll() => Complete();
        void Complete()
        {
            if (work == null) return;
            result = work().Where(o => o != null).ToArray();
            work = null;
            Finish();
        }
        public Object asset { get { Complete(); return result.FirstOrDefault(); } }
    }
}
