// Stand-in for the native shell's Java class com.talmenix.bbmodule.system.jni.PlatformSystem (reached through
// AndroidJavaClass): reads a file of the app's assets, which are Assets/StreamingAssets here. There is no APK
// expansion file on this machine, so nothing is read from one.
using System.IO;
using UnityEngine;

namespace Talmenix.Product.Java
{
    [UnityEngine.StandIn.JavaClass("com.talmenix.bbmodule.system.jni.PlatformSystem")]
    public static class PlatformSystem
    {
        public static byte[] readFromAssets(string path)
        {
            path = Path.Combine(Application.streamingAssetsPath, path);
            return File.Exists(path) ? File.ReadAllBytes(path) : null;
        }

        public static byte[] readForApkExpansion(string path)
        {
            Debug.Log("[Product] PlatformSystem.readForApkExpansion(" + path + "): no APK expansion file");
            return null;
        }
    }
}
