using System.Collections.Generic;
using UnityEngine;


#if UNITY_EDITOR
using UnityEditor;
#endif

namespace Talmenix.Uno.AssetBundleManager
{
    public class DownloadCacheData
    {
        public class AssetBundle
        {
            public string AssetBundleName;
            public string Hash;
        }

        public Dictionary<string, AssetBundle> AssetBundles = new Dictionary<string, AssetBundle>();
    }

    public class DownloadCache
    {
        public DownloadCacheData Data;

        public DownloadCache()
        {
            Data = new DownloadCacheData();
        }


        public bool Load(string file_name)
        {
            return AssetBundleJsonReader.ReadFromFile<DownloadCacheData>(ref Data, file_name);
        }

        public bool Save(string file_name)
        {
            return AssetBundleJsonWriter.WriteToFile(Data, file_name);
        }

        public bool HasData()
        {
            return Data.AssetBundles.Count > 0;
        }

        public bool IsExist(string assetbundle)
        {
            return Data.AssetBundles.ContainsKey(assetbundle);
        }

        public string GetHash(string assetbundle)
        {
            DownloadCacheData.AssetBundle item;
            if (Data.AssetBundles.TryGetValue(assetbundle, out item))
            {
                return item.Hash;
            }

            return null;
        }
    }
}
