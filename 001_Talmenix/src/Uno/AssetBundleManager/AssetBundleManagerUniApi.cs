/*
 * A static facade that forwards asset loading, existence checks, name lookups and unloading to the
 * AssetBundleManager singleton, exposed through the UniApi module attribute. The shorter LoadAsset
 * and LoadAssetAsync overloads fill in defaults and end in the three-argument form, which is the
 * only one that reaches the manager. Every member reads MonoSingleton<AssetBundleManager>.Ins at
 * call time, so the manager must already exist, for example after AssetBundleManagerInitializer
 * has run.
 */
using System;
using Talmenix.Uno.UniApi;
using UnityEngine;

namespace Talmenix.Uno.AssetBundleManager
{
    [UniApiModule("AssetBundle", "uno框架的AssetBundle解决方案")]
    public static class AssetBundleManagerUniApi
    {
        [UniApi.UniApi(typeof(AssetBundleManagerUniApi), UniApiPlatform.All, "是否准备完毕，这个值为true之前加载任何资源都会报错")]
        public static bool IsReady()
        {
            // Reports the manager's own IsReady flag without caching, so the result can change
            // between calls while the launch coroutine runs.
            return MonoSingleton<AssetBundleManager>.Ins.IsReady;
        }

        [UniApi.UniApi(typeof(AssetBundleManagerUniApi), UniApiPlatform.All, "加载一个资源")]
        public static T LoadAsset<T>(string asset) where T : UnityEngine.Object
        {
            // Both unload flags default to true, so LoadAsset<Texture2D>(name) behaves exactly
            // like LoadAsset<Texture2D>(name, true, true).
            return LoadAsset<T>(asset, true, true);
        }

        [UniApi.UniApi(typeof(AssetBundleManagerUniApi), UniApiPlatform.All, "加载一个资源")]
        public static T LoadAsset<T>(string asset, bool unloadAssetBundle) where T : UnityEngine.Object
        {
            // Only unloadAllLoadedObjects is defaulted here, to true; the caller's
            // unloadAssetBundle choice is passed through.
            return LoadAsset<T>(asset, unloadAssetBundle, true);
        }

        [UniApi.UniApi(typeof(AssetBundleManagerUniApi), UniApiPlatform.All, "加载一个资源")]
        public static T LoadAsset<T>(string asset, bool unloadAssetBundle, bool unloadAllLoadedObjects) where T : UnityEngine.Object
        {
            // The synchronous overloads all end here, and the object is returned directly from the
            // manager.
            return MonoSingleton<AssetBundleManager>.Ins.LoadAsset<T>(asset, unloadAssetBundle, unloadAllLoadedObjects);
        }

        [UniApi.UniApi(typeof(AssetBundleManagerUniApi), UniApiPlatform.All, "异步加载一个资源")]
        public static AssetBundleRequest LoadAssetAsync<T>(string asset) where T : UnityEngine.Object
        {
            // Same defaults as the synchronous form: both unload flags are true.
            return LoadAssetAsync<T>(asset, true, true);
        }

        [UniApi.UniApi(typeof(AssetBundleManagerUniApi), UniApiPlatform.All, "异步加载一个资源")]
        public static AssetBundleRequest LoadAssetAsync<T>(string asset, bool unloadAssetBundle) where T : UnityEngine.Object
        {
            // Keeps the caller's unloadAssetBundle and defaults unloadAllLoadedObjects to true.
            return LoadAssetAsync<T>(asset, unloadAssetBundle, true);
        }

        [UniApi.UniApi(typeof(AssetBundleManagerUniApi), UniApiPlatform.All, "异步加载一个资源")]
        public static AssetBundleRequest LoadAssetAsync<T>(string asset, bool unloadAssetBundle, bool unloadAllLoadedObjects) where T : UnityEngine.Object
        {
            // Returns Unity's AssetBundleRequest, so the caller must wait for it to finish before
            // reading its asset.
            return MonoSingleton<AssetBundleManager>.Ins.LoadAssetAsync<T>(asset, unloadAssetBundle, unloadAllLoadedObjects);
        }

        [UniApi.UniApi(typeof(AssetBundleManagerUniApi), UniApiPlatform.All, "判断一个AssetBundle是否存在缓存")]
        public static bool CheckBundleExists(string assetBundleName)
        {
            // Takes a bundle name, not an asset path, and reports only what the manager's IsExist
            // returns.
            return MonoSingleton<AssetBundleManager>.Ins.IsExist(assetBundleName);
        }

        [UniApi.UniApi(typeof(AssetBundleManagerUniApi), UniApiPlatform.All, "判断package中包含的所有资源是否全部存在")]
        public static bool CheckPackageExists(System.Collections.Generic.IEnumerable<string> packageNames)
        {
            // The sequence is copied into a List with LINQ first, so it is enumerated once here; a
            // null sequence makes ToList throw before the manager is reached.
            return MonoSingleton<AssetBundleManager>.Ins.IsExistPackage(System.Linq.Enumerable.ToList(packageNames));
        }

        [UniApi.UniApi(typeof(AssetBundleManagerUniApi), UniApiPlatform.All, "判断package中包含的所有资源是否存在")]
        public static bool CheckPackageExists(string packageName)
        {
            // Single-name overload that passes the string straight to the manager's
            // IsExistPackage.
            return MonoSingleton<AssetBundleManager>.Ins.IsExistPackage(packageName);
        }

        [UniApi.UniApi(typeof(AssetBundleManagerUniApi), UniApiPlatform.All, "判断一个资源是否存在于AssetBundle中")]
        public static bool IsAssetExists(string asset)
        {
            // Takes an asset path, unlike CheckBundleExists, which takes a bundle name.
            return MonoSingleton<AssetBundleManager>.Ins.IsAssetExist(asset);
        }

        [UniApi.UniApi(typeof(AssetBundleManagerUniApi), UniApiPlatform.All, "获得AssetBundle中的所有资源")]
        public static string[] FindAllAssetNames(string assetBundleName)
        {
            // Lists the asset names inside one named bundle, as the manager reports them.
            return MonoSingleton<AssetBundleManager>.Ins.FindAllAssetNames(assetBundleName);
        }

        [UniApi.UniApi(typeof(AssetBundleManagerUniApi), UniApiPlatform.All, "获得包含某个资源的所有AssetBundle")]
        public static string[] FindAllAssetBundleNameByAsset(string asset)
        {
            // The reverse lookup of FindAllAssetNames: it maps an asset to the bundles that
            // contain it.
            return MonoSingleton<AssetBundleManager>.Ins.FindAllAssetBundleNameByAsset(asset);
        }

        [UniApi.UniApi(typeof(AssetBundleManagerUniApi), UniApiPlatform.All, "释放所有常驻的AssetBundle")]
        public static void UnloadAllAssetBundle(bool unloadAllLoadedObjects)
        {
            // Passes unloadAllLoadedObjects through, so with true, objects already loaded from
            // those bundles are unloaded as well.
            MonoSingleton<AssetBundleManager>.Ins.UnloadAllAssetBundle(unloadAllLoadedObjects);
        }

        [UniApi.UniApi(typeof(AssetBundleManagerUniApi), UniApiPlatform.All, "释放所有缓存的AssetBundle")]
        public static void UnloadAssetBundleCache(bool unloadAllLoadedObjects)
        {
            // Unlike UnloadAllAssetBundle, this calls the manager's separate cache-unload routine.
            MonoSingleton<AssetBundleManager>.Ins.UnloadAssetBundleCache(unloadAllLoadedObjects);
        }

        [UniApi.UniApi(typeof(AssetBundleManagerUniApi), UniApiPlatform.All, "释放一个缓存的AssetBundle")]
        public static void UnloadAssetBundle(string assetBundleName, bool unloadAllLoadedObjects)
        {
            // Targets a single bundle by name; the flag has the same meaning as in the bulk unload
            // calls.
            MonoSingleton<AssetBundleManager>.Ins.UnloadAssetBundle(assetBundleName, unloadAllLoadedObjects);
        }

    }
}
