/*
 * Stores manifest bundle and scene records, with a version number and MD5 string, as a Unity
 * ScriptableObject asset.
 */
using UnityEngine;

namespace Talmenix.Uno.AssetBundleManager
{
    public class AssetBundleScriptableObject : ScriptableObject
    {

        public ResourcesManifestData.AssetBundle[] AssetBundleContents;
        public ResourcesManifestData.Scene[] SceneContaents;
        public int Version;
        public string MD5;

        public AssetBundleScriptableObject()
        {
        }
    }
}
