/*
 * Wraps asset bundle queries, loads and unloads on one target type. The load calls are generic in
 * the asset type and send it in a third type-argument array next to the parameter types. Queries
 * return bool or string[] and are cast directly, so a null bool result throws while a null array
 * comes back as null. Sync loads return the asset cast to T; async loads return the
 * AssetBundleRequest and leave the asset inside it. The unload flags are passed through as
 * booleans, with no check here.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static UniApi;

public static partial class UNI
{
    /// <summary>
    /// Holds no fields. Every member is a static pass-through, so all callers share whatever state
    /// the target type keeps.
    /// </summary>
    public static class AssetBundle
    {
        public static bool IsReady()
        {
            // (bool) unboxing throws NullReferenceException on a null result, so this check cannot
            // report false for a target that returns null.
            return (bool)ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.AssetBundleManager.AssetBundleManagerUniApi",
                    "IsReady",
                    null,
                    null
                    );
        }
        public static T LoadAsset<T>(string asset) where T : UnityEngine.Object
        {
            // With T constrained to UnityEngine.Object, the (T) cast is a reference cast: null
            // passes through as null, and an object of another type throws InvalidCastException.
            // LoadAsset<Texture2D>("x") sends types {string} and type arguments {Texture2D}.
            return (T)ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.AssetBundleManager.AssetBundleManagerUniApi",
                    "LoadAsset",
                    new object[] { asset },
                    new System.Type[] { typeof(string) },
                    new System.Type[] { typeof(T) }
                    );
        }
        public static T LoadAsset<T>(string asset, bool unloadAssetBundle) where T : UnityEngine.Object
        {
            // Adds the unload flag as a boxed bool, so the type array becomes {string, bool}. T
            // still travels only in the third array.
            return (T)ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.AssetBundleManager.AssetBundleManagerUniApi",
                    "LoadAsset",
                    new object[] { asset, unloadAssetBundle },
                    new System.Type[] { typeof(string), typeof(bool) },
                    new System.Type[] { typeof(T) }
                    );
        }
        public static T LoadAsset<T>(string asset, bool unloadAssetBundle, bool unloadAllLoadedObjects) where T : UnityEngine.Object
        {
            // The three values line up by position as asset, unloadAssetBundle and
            // unloadAllLoadedObjects, typed {string, bool, bool}. Swapping the two bools would
            // still match the type array.
            return (T)ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.AssetBundleManager.AssetBundleManagerUniApi",
                    "LoadAsset",
                    new object[] { asset, unloadAssetBundle, unloadAllLoadedObjects },
                    new System.Type[] { typeof(string), typeof(bool), typeof(bool) },
                    new System.Type[] { typeof(T) }
                    );
        }
        public static AssetBundleRequest LoadAssetAsync<T>(string asset) where T : UnityEngine.Object
        {
            // T reaches the target only as a type argument. The return type is AssetBundleRequest
            // whatever T is, so the caller reads the loaded asset from the request once it
            // completes.
            return (AssetBundleRequest)ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.AssetBundleManager.AssetBundleManagerUniApi",
                    "LoadAssetAsync",
                    new object[] { asset },
                    new System.Type[] { typeof(string) },
                    new System.Type[] { typeof(T) }
                    );
        }
        public static AssetBundleRequest LoadAssetAsync<T>(string asset, bool unloadAssetBundle) where T : UnityEngine.Object
        {
            return (AssetBundleRequest)ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.AssetBundleManager.AssetBundleManagerUniApi",
                    "LoadAssetAsync",
                    new object[] { asset, unloadAssetBundle },
                    new System.Type[] { typeof(string), typeof(bool) },
                    new System.Type[] { typeof(T) }
                    );
        }
        public static AssetBundleRequest LoadAssetAsync<T>(string asset, bool unloadAssetBundle, bool unloadAllLoadedObjects) where T : UnityEngine.Object
        {
            return (AssetBundleRequest)ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.AssetBundleManager.AssetBundleManagerUniApi",
                    "LoadAssetAsync",
                    new object[] { asset, unloadAssetBundle, unloadAllLoadedObjects },
                    new System.Type[] { typeof(string), typeof(bool), typeof(bool) },
                    new System.Type[] { typeof(T) }
                    );
        }
        public static bool CheckBundleExists(string assetBundleName)
        {
            // Takes one bundle name and returns one bool, unboxed the same way as IsReady.
            return (bool)ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.AssetBundleManager.AssetBundleManagerUniApi",
                    "CheckBundleExists",
                    new object[] { assetBundleName },
                    new System.Type[] { typeof(string) }
                    );
        }
        public static bool CheckPackageExists(IEnumerable<string> packageNames)
        {
            // A string[] or List<string> binds here. A single string binds to the string overload
            // below, because string implements IEnumerable<char>, not IEnumerable<string>. A bare
            // null literal matches both overloads and does not compile.
            return (bool)ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.AssetBundleManager.AssetBundleManagerUniApi",
                    "CheckPackageExists",
                    new object[] { packageNames },
                    new System.Type[] { typeof(IEnumerable<string>) }
                    );
        }
        public static bool CheckPackageExists(string packageName)
        {
            return (bool)ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.AssetBundleManager.AssetBundleManagerUniApi",
                    "CheckPackageExists",
                    new object[] { packageName },
                    new System.Type[] { typeof(string) }
                    );
        }
        public static bool IsAssetExists(string asset)
        {
            // Unlike the bundle check above, this takes an asset name and not a bundle name.
            return (bool)ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.AssetBundleManager.AssetBundleManagerUniApi",
                    "IsAssetExists",
                    new object[] { asset },
                    new System.Type[] { typeof(string) }
                    );
        }
        public static string[] FindAllAssetNames(string assetBundleName)
        {
            // The (string[]) cast passes a null result through as null. A caller that loops over
            // the result has to allow for that.
            return (string[])ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.AssetBundleManager.AssetBundleManagerUniApi",
                    "FindAllAssetNames",
                    new object[] { assetBundleName },
                    new System.Type[] { typeof(string) }
                    );
        }
        public static string[] FindAllAssetBundleNameByAsset(string asset)
        {
            // Works the other way from FindAllAssetNames: an asset name goes in and bundle names
            // come out, cast the same way.
            return (string[])ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.AssetBundleManager.AssetBundleManagerUniApi",
                    "FindAllAssetBundleNameByAsset",
                    new object[] { asset },
                    new System.Type[] { typeof(string) }
                    );
        }
        public static void UnloadAllAssetBundle(bool unloadAllLoadedObjects)
        {
            // Takes only the flag. UnloadAssetBundle below names a single bundle instead.
            ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.AssetBundleManager.AssetBundleManagerUniApi",
                    "UnloadAllAssetBundle",
                    new object[] { unloadAllLoadedObjects },
                    new System.Type[] { typeof(bool) }
                    );
        }
        public static void UnloadAssetBundleCache(bool unloadAllLoadedObjects)
        {
            ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.AssetBundleManager.AssetBundleManagerUniApi",
                    "UnloadAssetBundleCache",
                    new object[] { unloadAllLoadedObjects },
                    new System.Type[] { typeof(bool) }
                    );
        }
        public static void UnloadAssetBundle(string assetBundleName, bool unloadAllLoadedObjects)
        {
            // The bundle name comes first and the flag second, matching the type array {string,
            // bool}.
            ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.AssetBundleManager.AssetBundleManagerUniApi",
                    "UnloadAssetBundle",
                    new object[] { assetBundleName, unloadAllLoadedObjects },
                    new System.Type[] { typeof(string), typeof(bool) }
                    );
        }
    }
}
