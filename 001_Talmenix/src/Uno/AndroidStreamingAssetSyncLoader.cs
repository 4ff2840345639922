/*
 * Reads a file's bytes synchronously on Android by calling static Java methods through
 * AndroidJavaClass. It tries readFromAssets first and falls back to readForApkExpansion. The Java
 * class handle is created on the first call and cached, so later calls reuse it. An exception is
 * logged and turns into null, as does a file that both sources return as null or empty.
 */
using System;
using UnityEngine;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

namespace Talmenix.Uno
{
    public class AndroidStreamingAssetSyncLoader
    {
        /// <summary>
        /// Set on the first LoadFile call and shared by every later call; nothing shown resets it.
        /// </summary>
        static AndroidJavaClass platformSystemClass;
        public static byte[] LoadFile(string path)
        {
            // Strips everything up to and including the marker, so "x.apk!assets/cfg/a.bin"
            // becomes "cfg/a.bin"; a path without the marker passes through unchanged.
            string assetKey = "!assets/";
            int assetsIndex = path.IndexOf(assetKey);
            if (assetsIndex >= 0)
            {
                path = path.Substring(assetsIndex + assetKey.Length);
            }

            Debug.Log("AndroidStreamingAssetSyncLoader At: " + path);
            if (platformSystemClass == null)
                platformSystemClass = new AndroidJavaClass("com.talmenix.bbmodule.system.jni.PlatformSystem");
            try
            {
                byte[] assetsByte = null;
                if (platformSystemClass != null)
                {
                    assetsByte = platformSystemClass.CallStatic<byte[]>("readFromAssets", path);
                }
                Debug.Log("platformSystemClass" + platformSystemClass);
                Debug.Log("assetsreadFromAssets" + (assetsByte == null ? 0 : assetsByte.Length));

                // An empty array counts as a miss. The fallback receives the path with "assets/"
                // put back in front, e.g. "assets/cfg/a.bin".
                if (assetsByte == null || assetsByte.Length == 0)
                {
                    assetsByte = platformSystemClass.CallStatic<byte[]>("readForApkExpansion", "assets/" + path);
                    Debug.Log("readForApkExpansion" + (assetsByte == null ? 0 : assetsByte.Length));
                }

                // Callers get null both for a missing file and for a zero-length one.
                if (assetsByte == null || assetsByte.Length == 0)
                {
                    return null;
                }
                return assetsByte;
            }
            catch
            {
                Debug.LogError("加载assets资源的时候 LoadFile Error");
            }
            Debug.Log("LoadFile is null");
            return null;
        }
    }
}
