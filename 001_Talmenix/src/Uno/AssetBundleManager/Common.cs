using System;
using System.Linq;
using UnityEngine;

namespace Talmenix.Uno.AssetBundleManager
{
    /// <summary>
    /// Where bundles live: shipped ones and the manifest and package files in streaming assets
    /// (INITIAL_PATH), downloaded ones in the app's data folder (PATH), on the CDN under
    /// CommonUrl of the chosen domain (CommonBaseUrlName).
    /// </summary>
    public static class Common
    {
        public static string INITIAL_PATH
        {
            get { return Application.streamingAssetsPath; }
        }

        public static string PATH
        {
            get { return Application.persistentDataPath; }
        }

        public static string CommonUrl = "";
        public static string CommonBaseUrlName;

        public static void CalCommonURL(string rootDownloadName)
        {
            CommonUrl = "Public/U3Dfile/" + rootDownloadName + "/AssetBundle/Android/";
        }

        /// <summary>
        /// Escapes each part of a path for a URL and keeps the slashes.
        /// </summary>
        public static string EscapeURL(string path)
        {
            return string.Join("/", path.Split('/').Select(Uri.EscapeDataString));
        }
    }
}
