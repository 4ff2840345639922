using System;
using System.Collections.Generic;

namespace Talmenix.Uno
{
    /// <summary>
    /// 音频资源一览 (built by AudioManifestManagerV2 from the "audio_master/..." bundles). Names
    /// are compared without regard to case.
    /// </summary>
    public class AudioManifestV2
    {
        public List<AudioManifestData> ManifestDataList = new List<AudioManifestData>();

        /// <summary>
        /// A null codeName finds the bundles that have no code name.
        /// </summary>
        public AudioManifestData GetManifestByCodeName(string codeName)
        {
            return ManifestDataList.Find(m => string.Equals(m.CodeName, codeName, StringComparison.OrdinalIgnoreCase));
        }
    }

    public class AudioManifestData
    {
        public string CodeName;
        public List<AudioAssetBundleData> AssetBundles = new List<AudioAssetBundleData>();

        public AudioAssetBundleData GetAssetBundleByName(string name)
        {
            return AssetBundles.Find(a => string.Equals(a.Name, name, StringComparison.OrdinalIgnoreCase));
        }
    }

    /// <summary>
    /// Files: file name without extension → asset path; LocalizedFiles: language → such a map.
    /// </summary>
    public class AudioAssetBundleData
    {
        public string Name;
        public bool IsLocalized;
        public Dictionary<string, string> Files;
        public Dictionary<string, Dictionary<string, string>> LocalizedFiles;
    }
}
