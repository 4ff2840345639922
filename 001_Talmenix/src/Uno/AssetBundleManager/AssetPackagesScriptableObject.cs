/*
 * Unity ScriptableObject holding package records and an MD5 string.
 */
using System;
using UnityEngine;

namespace Talmenix.Uno.AssetBundleManager
{
    public class AssetPackagesScriptableObject : ScriptableObject
    {
        public PackageData[] Contents;
        public string MD5;

        /// <summary>
        /// Unity serializes these nested records into Contents only because of this attribute.
        /// </summary>
        [Serializable]
        public class PackageData
        {
            public bool IsExternalPackage;
            public string PackageName;
            public ResourcesPackagesData.AssetData[] AssetDataContents;
        }
    }
}
