using System;
using System.Collections.Generic;
using System.Linq;

namespace Talmenix.Uno.AssetBundleManager
{
    /// <summary>
    /// The bundle list (ResourcesManifest.cfg, JSON): every bundle by name with its version, MD5,
    /// sizes, whether it ships with the app (IsNative) and its assets (lower-case paths, as the
    /// bundle names them), and every bundle scene by name.
    /// </summary>
    public class ResourcesManifestData
    {
        [Serializable]
        public class AssetBundle
        {
            public string AssetBundleName;
            public int Version;
            public string Md5;
            public long Size;
            public bool IsNative;
            public bool IsCompress;
            public long CompressSize;
            public string[] Assets;

            /// <summary>
            /// The bundle's file name, shipped or downloaded: "ui/icons" version 3 is "ui/icons_3".
            /// </summary>
            public string AssetBundleNameWithVersion()
            {
                return AssetBundleName + "_" + Version;
            }
        }

        [Serializable]
        public class Scene
        {
            public string SceneName;
            public string AssetBundleName;
        }

        public Dictionary<string, AssetBundle> AssetBundles = new Dictionary<string, AssetBundle>();
        public Dictionary<string, Scene> Scenes = new Dictionary<string, Scene>();
    }

    public class ResourcesManifest
    {
        public ResourcesManifestData Data = new ResourcesManifestData();

        public bool Load(string fileFullPath)
        {
            return AssetBundleJsonReader.ReadFromFile(ref Data, fileFullPath);
        }

        public bool LoadFromBytes(byte[] bytes)
        {
            return AssetBundleJsonReader.ReadFromBytes(ref Data, bytes);
        }

        public string GetAssetBundleNameByScene(string scene)
        {
            ResourcesManifestData.Scene data;
            return Data.Scenes.TryGetValue(scene, out data) ? data.AssetBundleName : null;
        }

        /// <summary>
        /// Every bundle holding the asset (case is ignored), or null when none does.
        /// </summary>
        public string[] GetAllAssetBundleName(string asset)
        {
            asset = asset.ToLowerInvariant();
            var names = Data.AssetBundles.Values.Where(ab => ab.Assets != null && ab.Assets.Contains(asset))
                .Select(ab => ab.AssetBundleName).ToArray();
            return names.Length > 0 ? names : null;
        }
    }
}
