/*
 * Loads a single asset from asset bundles, from Unity Resources, or from bundles first with
 * Resources as a fallback, as the static LoadPattern chooses. Assign LoadPattern before loading to
 * switch sources.
 */
using System;
using CielaSpike;

using UObject = UnityEngine.Object;
namespace Talmenix.Uno.AssetBundleManager
{
    public static class ResourcesManager
    {
        public static readonly string RESOURCES_LOCAL_DIRECTORY = "Assets/Resources/";
        public static ILoadPattern LoadPattern = new DefaultLoadPattern();

        public static T Load<T>(string asset) where T : UObject
        {
            T obj = default(T);
            if ((LoadPattern.ResourcesLoadPattern == emLoadPattern.AssetBundle)
                || (LoadPattern.ResourcesLoadPattern == emLoadPattern.All))
            {
                // Bundle loads here pass unloadAssetBundle true and unloadAllLoadedObjects false,
                // unlike the UniApi defaults of true for both.
                obj = MonoSingleton<AssetBundleManager>.Ins.LoadAsset<T>(asset, true, false);
                if (obj != null)
                {
                    return obj;
                }
            }

            if ((LoadPattern.ResourcesLoadPattern == emLoadPattern.Original) || 
                (LoadPattern.ResourcesLoadPattern == emLoadPattern.All))
            {
                obj = LoadResources<T>(asset);
                if (obj != null)
                {
                    return obj;
                }
            }

            // Reached when no enabled source found the asset, so the result is null.
            return obj;
        }

        public static T LoadResources<T>(string asset) where T : UObject
        {
            asset = FileHelper.GetPathWithoutExtension(asset);
            // Resources.Load takes a path relative to a Resources folder without an extension, so
            // both the extension and the Assets/Resources/ prefix are removed first.
            asset = FileHelper.AbsoluteToRelativePath(RESOURCES_LOCAL_DIRECTORY, asset); //绝对路径转相对路径
            return UnityEngine.Resources.Load<T>(asset);
        }
    }
}
