using System;
using System.Collections.Generic;

namespace Talmenix.Uno.AssetBundleManager
{
    /// <summary>
    /// The package list (ResourcesPackages.cfg, JSON): named groups of bundles, scenes, assets and
    /// plain files that are downloaded together.
    /// </summary>
    public class ResourcesPackagesData
    {
        public class Package
        {
            public bool IsExternalPackage;
            public string Name;
            public Dictionary<string, AssetData> AssetsAndBundles = new Dictionary<string, AssetData>();
        }

        /// <summary>
        /// One entry of a package: a bundle name, a scene name, an asset path, or a plain file
        /// (AssetType File) saved under Common.PATH.
        /// </summary>
        [Serializable]
        public class AssetData
        {
            public string Name;
            public bool IsAssetBundle;
            public bool IsScene;
            public emPackAssetType AssetType;
            public long Size;
        }

        public Dictionary<string, Package> Packages = new Dictionary<string, Package>();
    }

    public enum emPackAssetType
    {
        Asset,
        File
    }

    /// <summary>
    /// A file to download: name (bundles with their version), size on the wire, compressed or not.
    /// </summary>
    public class AssetDownloadItem
    {
        public readonly string Name;
        public readonly long Size;
        public readonly bool IsCompress;

        public AssetDownloadItem(string name, long size, bool isCompress)
        {
            Name = name;
            Size = size;
            IsCompress = isCompress;
        }
    }
}
