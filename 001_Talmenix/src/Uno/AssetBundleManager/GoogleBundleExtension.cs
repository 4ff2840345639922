/*
 * Maps language-split audio asset paths to files in language-specific bundle folders under
 * StreamingAssets and loads them. A path qualifies only if it starts with audio_master and
 * contains a "$"-prefixed segment, which must be second to last, while the last segment is the
 * language code. StitchPath rewrites the "$" marker with LocalizedPrefix, replaces the language
 * segment with an am_bundle file name and roots the path at gbundle or gbundle#lang_<code>.
 * LoadAssetBundleFromPath tries the chosen language, then the Helper's first language, then the
 * language-less folder. Settings come from UnoCfg.App keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Talmenix.Uno.UniApi;
using UObject = UnityEngine.Object;
using UGameObject = UnityEngine.GameObject;
using Transform = UnityEngine.Transform;
using AssetBundle = UnityEngine.AssetBundle;
using Application = UnityEngine.Application;
using File = System.IO.File;
using Directory = System.IO.Directory;

namespace Talmenix.Uno.AssetBundleManager
{
    public static class GoogleBundleExtension
    {
        public const string BUNDLE_NAME = "gbundle";
        /// <summary>
        /// Optional; when null, LoadAssetBundleFromPath skips the first-language fallback.
        /// </summary>
        public static IGoogleBundleExtensionHelper Helper = null;

        ///////////////////////////////////////////////////////////////////////////////////////////
        #region UnoCfg配置
        /// <summary>
        /// 是否开启谷歌bundle
        /// </summary>
        public static bool GBundleEnabled(this UnoCfg.AppClass appClass)
        {
            // Reads the am_google_bundle_enabled flag from the app config.
            return appClass.GetBool("am_google_bundle_enabled");
        }


        /// <summary>
        /// Private, and reachable through its UniApi registration under UnoCfgAppModuleClass.
        /// </summary>
        [UniApi.UniApi(typeof(UnoCfgAppModuleClass), UniApiPlatform.All, "是否开启谷歌bundle分包模式（国际化音频通常使用这个模式）")]
        private static bool GoogleBundleEnabled()
        {
            return UnoCfg.App.GBundleEnabled();
        }

        /// <summary>
        /// 本地化文件的文件夹前缀
        /// </summary>
        public static string LocalizedPrefix
        {
            get
            {
                if (UnoCfg.App.Has("am_google_bundle_lang_prefix"))
                {
                    return UnoCfg.App.GetString("am_google_bundle_lang_prefix");
                }
                // The default "$" makes StitchPath's replacement keep the marker unchanged.
                return "$";
            }
        }
        #endregion

        ///////////////////////////////////////////////////////////////////////////////////////////
        #region 路径转换
        /// <summary>
        /// 判断一个路径是否存在语言分包的情况
        /// </summary>
        public static bool IsPathValid(string path)
        {
            string[] pathSections;
            return IsPathValid(path, out pathSections);
        }
        /// <summary>
        /// 判断一个路径是否存在语言分包的情况
        /// </summary>
        public static bool IsPathValid(string path, out string[] sections)
        {
            sections = null;

            // A null path throws here, which is why LoadAssetBundleFromPath checks for null or
            // empty first.
            if (!path.StartsWith("audio_master"))
            {
                ULog.Error("GoogleBundle目前只支持AudioMaster资源加载");
                return false;
            }

            // Catches paths with no "$" segment early; such paths are rejected without logging an
            // error.
            if (!path.Contains("/$"))
            {
                return false;
            }

            var parts = path.Split('/');
            // Walks the segments from the end. Any "$" segment in a position other than second to
            // last rejects the path, e.g. audio_master/$a/b/en fails while audio_master/b/$a/en
            // passes.
            for (var i = parts.Length; i-- > 0;)
            {
                if (parts[i].StartsWith("$"))
                {
                    if (i != parts.Length - 2)
                    {
                        ULog.Error("GoogleBundle加载错误--非法路径：", path);
                        return false;
                    }
                }
            }
            // Sections are returned only for valid paths; on every false return they stay null.
            sections = parts;
            return true;
        }

        /// <summary>
        /// 将语言分包的路径转换为无语言分包的路径
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static string ConvertPath(string path)
        {
            string[] pathSections;
            if (!IsPathValid(path, out pathSections))
            {
                // Null signals an invalid path, so callers must check before using the result.
                return null;
            }
            return StitchPath(pathSections, false);
        }
        #endregion

        ///////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// 从指定路径加载一个绝对路径的AssetBundle
        /// </summary>
        public static AssetBundle LoadAssetBundleFromPath(string path)
        {
            // Guarding here keeps a null path away from IsPathValid, which would throw on
            // StartsWith.
            if (string.IsNullOrEmpty(path)) return null;

            string[] sections;
            if (!IsPathValid(path, out sections)) { return null; }
            var bundlePath = StitchPath(sections, false);

            var assetBundle = AssetBundle.LoadFromFile(bundlePath);
            if (assetBundle != null)
            {
                return assetBundle;
            }

            ULog.Error("GoogleBundleExtension无法加载目标资源：", bundlePath);

            //用户选择的语言不存在的情况下从bundle打包界面选择的第一个语言读取
            if (Helper != null)
            {
                // The Helper's path is loaded as returned, without going through StitchPath.
                bundlePath = Helper.GetFirstLangPath(path);
                assetBundle = AssetBundle.LoadFromFile(bundlePath);
                if (assetBundle != null)
                {
                    return assetBundle;
                }
                ULog.Error("GoogleBundleExtension无法加载首语言目标资源：", bundlePath);
            }


            // useDefault passes a null language, so the folder is plain gbundle with no #lang_
            // suffix.
            bundlePath = StitchPath(sections, true);
            assetBundle = AssetBundle.LoadFromFile(bundlePath);
            if (assetBundle != null)
            {
                return assetBundle;
            }
            ULog.Error("GoogleBundleExtension无法加载默认资源：", bundlePath);

            return null;
        }


        #region 拼路径
        public static string StitchPath(string[] sections, bool useDefault)
        {
            return StitchPath(sections, useDefault, false);
        }

        public static string GetEditorPath(string[] sections)
        {
            return StitchPath(sections, false, true);
        }

        private static string StitchPath(string[] sections, bool useDefault, bool editor)
        {
            // The last segment is the language code, and the one before it is the "$" folder
            // checked by IsPathValid.
            var lang = sections[sections.Length-1];
            var suffix = sections[sections.Length - 2];

            // This writes into the caller's array before the copy, so the array passed in keeps
            // the rewritten segment.
            sections[sections.Length - 2] = suffix.Replace("$", LocalizedPrefix);

            var sections_ = new string[sections.Length];
            sections.CopyTo(sections_, 0);

            var name = "am_bundle";
            // Only zh and zht get their own file names; for example, lang zht gives am_bundle_zht
            // inside folder gbundle#lang_zh, and lang en gives am_bundle inside gbundle#lang_en.
            if (lang == "zht" || lang == "zh") name += "_" + lang;

            sections_[sections_.Length - 1] = name;

            return GetActualPath(sections_, useDefault ? null : ConvertLang(lang), editor);
        }

        private static string GetActualPath(string[] sections, string lang, bool editor = false)
        {
            var actualDirName = BUNDLE_NAME;
            if (!string.IsNullOrEmpty(lang))
            {
                actualDirName += "#lang_" + lang;
            }

            // Editor paths stay relative to the gbundle folder; runtime paths are rooted at
            // Application.streamingAssetsPath.
            if (!editor)
            {
                actualDirName = PathUtil.Build(Application.streamingAssetsPath, actualDirName);
            }

            return PathUtil.Build(actualDirName, sections);
        }

        /// <summary>
        /// Maps zht to zh and id to in for folder names; any other code passes through unchanged.
        /// </summary>
        private static string ConvertLang(string lang)
        {
            if (lang == "zht")
            {
                return "zh";
            }
            if (lang == "id")
            {
                return "in";
            }
            return lang;
        }

        private static string ReverseConvertLang(string lang)
        {
            // Returns its argument unchanged.
            return lang;
        }

        public static string ConvertLangByPath(string path)
        {
            // Returns the path unchanged.
            return path;
        }
        #endregion
    }
}
