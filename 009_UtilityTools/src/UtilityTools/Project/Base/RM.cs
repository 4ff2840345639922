/*
 * Central resource loader with path constants and two IResources back ends. AssetBundleResources
 * is created in the static constructor and can be replaced at runtime. NormalResources is created
 * the first time Resources is read. LoadResourcesAssetBundle adds the suffix when the path does
 * not contain it, then sends the request to the back end that rmType selects. The number-model and
 * poem-cover helpers build paths under the package-resources root and always use the asset-bundle
 * back end.
 */
using System;
using UnityEngine;

namespace UtilityTools.Project.Base
{
    public static class RM
    {
        public const string JpgEx = ".jpg";
        public const string PngEx = ".png";
        public const string Mp3Ex = ".mp3";
        public const string OggEx = ".ogg";
        public const string PrefabEx = ".prefab";
        public const string ResourcesHeadPath = "Assets/Resources/";
        public const string AssetsBundleHeadPath = "Assets/PackageResources/";
        public const string AssetBundleResourcesHeadPath = "Assets/PackageResources/ReplaceResources/";
        public static IResources AssetBundleResources;
        static RM()
        {
            AssetBundleResources = new AssetBundleResources();
        }

        private static IResources _resources;
        public static IResources Resources
        {
            get
            {
                if (_resources == null)
                {
                    _resources = new NormalResources();
                }
                return _resources;
            }
        }

        public static T LoadResourcesAssetBundle<T>(string path, string suffix = "", RMType rmType = RMType.MixAssetBundle)
            where T : UnityEngine.Object
        {
            // Contains checks the whole path, not only its end, and an empty suffix always counts
            // as contained. For example, "a/b" with ".png" becomes "a/b.png", while a path that
            // already contains ".png" anywhere is left unchanged.
            if (!path.Contains(suffix))
            {
                path += suffix;
            }
            switch (rmType)
            {
                // Mix mode puts the replace-resources root in front of the path, Resources mode
                // passes the path unchanged, and any other value throws.
                case RMType.MixAssetBundle:
                    return AssetBundleResources.Load<T>(AssetBundleResourcesHeadPath + path, suffix);
                case RMType.Resources:
                    return Resources.Load<T>(path, suffix);
                default:
                    throw new ArgumentOutOfRangeException(nameof(rmType), rmType, null);
            }
        }

        public static GameObject LoadNumber(int num, bool isHighModel = false)
        {
            var path = "";
            if (isHighModel)
            {
                // For example, num 3 with the high model gives 数字宝宝/高模预制体/Number3.prefab, and then
                // the package root is added in front.
                path = "数字宝宝/高模预制体/Number" + num + PrefabEx;
            }
            else
            {
                path = "数字宝宝/简模预制体/Number" + num + PrefabEx;
            }

            return AssetBundleResources.Load<GameObject>(AssetsBundleHeadPath + path);
        }

        public static Texture LoadAncientPoetryPicture(string ancientPoetryName)
        {
            return AssetBundleResources.LoadTexture(AssetsBundleHeadPath + "古诗/封面/" + ancientPoetryName + JpgEx);
        }
    }
}
