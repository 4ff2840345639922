using Talmenix.Uno.AssetBundleManager;
using UnityEngine;

namespace UtilityTools.Project.Base
{
    /// <summary>
    /// Loads an asset from the asset bundles (path as the bundle names it, with extension; without
    /// one each suffix is tried). An asset under "Assets/PackageResources/ReplaceResources/" or
    /// "Assets/Resources/" that no bundle holds comes from Resources instead.
    /// </summary>
    public class AssetBundleResources : IResources
    {
        public T Load<T>(string path, params string[] suffixes) where T : Object
        {
            var manager = Talmenix.Uno.MonoSingleton<AssetBundleManager>.Ins;
            if (manager != null && manager.IsReady)
            {
                var asset = manager.LoadAsset<T>(path, false, false);
                for (int i = 0; asset == null && i < suffixes.Length; i++)
                {
                    if (suffixes[i].Length > 0 && !path.EndsWith(suffixes[i]))
                    {
                        asset = manager.LoadAsset<T>(path + suffixes[i], false, false);
                    }
                }

                if (asset != null)
                {
                    return asset;
                }
            }

            if (path.StartsWith(RM.AssetBundleResourcesHeadPath))
            {
                return RM.Resources.Load<T>(path.Substring(RM.AssetBundleResourcesHeadPath.Length), suffixes);
            }

            return path.StartsWith(RM.ResourcesHeadPath) ? RM.Resources.Load<T>(path, suffixes) : null;
        }
    }
}
