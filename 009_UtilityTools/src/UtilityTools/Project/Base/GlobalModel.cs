/*
 * Static helpers over the asset-bundle manager's manifest and package data, plus word-recording
 * files, voice picking and product identifiers chosen by build type. The AssetBundle properties
 * read through to AssetBundleManager.Ins on each access, so they reflect the manifest loaded at
 * that moment. A bundle counts as present if it is native, or if its saved file under the
 * persistent path exists and matches the manifest MD5 when one is given. Word recordings are files
 * named after the word with .mp3 in the same folder.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Talmenix.Uno;
using Talmenix.Uno.AssetBundleManager;
using UnityEngine;
using WavUtility = Talmenix.Uno.WavUtility;

namespace UtilityTools.Project.Base
{
    /// <summary>
    /// 全局配置
    /// </summary>
    public class GlobalModel
    {
        #region 添加AssetBundle常用的属性

        public static Dictionary<string, ResourcesManifestData.AssetBundle> AssetBundles =>
            AssetBundleManager.Ins.ResourcesManifest.Data.AssetBundles;

        public static Dictionary<string, ResourcesManifestData.Scene> Scenes =>
            AssetBundleManager.Ins.ResourcesManifest.Data.Scenes;

        public static Dictionary<string, ResourcesPackagesData.Package> Packages =>
            AssetBundleManager.Ins.ResourcesPackages.Data.Packages;

        public static string PersistentDataPath => Talmenix.Uno.AssetBundleManager.Common.PATH;

        public static string GetAssetBunldeSavePath(ResourcesManifestData.AssetBundle assetBundle) =>
            PathUtil.Build(PersistentDataPath, assetBundle.AssetBundleNameWithVersion());

        /// <summary>
        /// Throws KeyNotFoundException for a name not in the manifest; isExistAssetBundle checks
        /// the key first.
        /// </summary>
        public static string GetAssetBunldeSavePath(string assetBundleName) =>
            PathUtil.Build(PersistentDataPath, AssetBundles[assetBundleName].AssetBundleNameWithVersion());

        /// <summary>
        /// Also indexes the manifest directly, so an unknown name throws.
        /// </summary>
        public static bool IsLocalResources(string assetBundleName) => AssetBundles[assetBundleName].IsNative;

        public static bool isExistAssetBundle(string assetBundleName)
        {
            if (AssetBundles.ContainsKey(assetBundleName))
            {
                var assetBundle = AssetBundles[assetBundleName];
                var savePath = GetAssetBunldeSavePath(assetBundle);
                // A native bundle needs no file. Otherwise the file must exist, and either the
                // manifest has no MD5 or the file's MD5 equals it; !(a != b) is plain equality.
                return assetBundle.IsNative || (File.Exists(savePath) && (string.IsNullOrEmpty(assetBundle.Md5) || !(FileHelper.GetMd5(savePath) != assetBundle.Md5)));
            }
            else
                return false;
        }

        public static bool isExistAssetBundlePackage(string packageName)
        {
            // Every bundle in the package must be present. An empty package returns true, and an
            // unknown package name throws.
            foreach (var item in Packages[packageName].AssetsAndBundles)
            {
                if (!isExistAssetBundle(item.Value.Name))
                    return false;
            }

            return true;
        }

        public static string GetWordRecordPath(string word) => PathUtil.Build(PersistentDataPath, word + ".mp3");

        public static AudioClip GetWordRecord(string word) => WavUtility.ToAudioClip(GetWordRecordPath(word));

        public static bool IsExistWordRecord(string word) => File.Exists(GetWordRecordPath(word));

        public static void SaveWordRecord(string word, AudioClip audioClip)
        {
            // A null clip is ignored and no file is written.
            if (audioClip != null)
                File.WriteAllBytes(GetWordRecordPath(word), WavUtility.FromAudioClip(audioClip));
        }

        public static Talmenix.Uno.AudioData PlayWordRecord(string word) =>
            MonoSingleton<AudioManager>.Ins.PlayVoice(GetWordRecord(word));
        #endregion

        #region 全局字段

        /// <summary>
        /// Pools of voice names keyed by the first argument passed to GetVoice, kept for the life
        /// of the app.
        /// </summary>
        private static readonly Dictionary<string, List<string>> Voices =
            new Dictionary<string, List<string>>();

        public const string MiddleUrl = "Public/U3Dfile/Characters/";
        public const string Root = "AssetBundle/";
        public const string Platform = "Android/";

            /// <summary>
            /// 全局商品号
            /// </summary>
            public static string GoodID { get; }
            /// <summary>
            /// 全局商品ident
            /// </summary>
        public static string GoodIdent { get; }

        #endregion

        #region 获取语音

        /// <summary>
        /// list[0] names the pool and is also one of its choices. The first call, e.g. with a, b,
        /// c, creates the pool [a, b, c]. Later calls with a as the first argument keep using that
        /// pool, even if the other arguments differ, and refill it from the arguments only once it
        /// has no entries left. An empty argument list throws.
        /// </summary>
        public static string GetVoice(params string[] list)
        {
            if (!Voices.ContainsKey(list[0]))
                Voices.Add(list[0], list.ToList());
            else if (Voices[list[0]].Count == 0)
                Voices[list[0]] = list.ToList();

            return Voices[list[0]].GetRandomRemove();
        }

        #endregion

        static GlobalModel()
        {
            // GoodIdent is compared with sku entries in ParentCenterModel.CheckLoginVip, so debug
            // and release builds recognise different product idents.
            if (Utility.IsDebugBuild == true)
            {
                GoodID = "1" ;
                GoodIdent = "9004";
            }
            else
            {
                GoodID = "7" ;
                GoodIdent = "8888";
            }
        }
    }
}
