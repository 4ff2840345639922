/*
 * Builds and queries an index of audio files inside asset bundles: LoadAudioManifest scans the
 * AssetBundleManager's resources manifest for bundle names beginning "audio_master", parses each
 * into an optional code name, a bundle name and, for names containing '$', a language, and files
 * every asset under its lower-cased file name without extension. GetFilePath builds that index on
 * first use, then walks code name, bundle, language if localized, and file name to return the
 * asset path, or null with a log message when a level is missing. Bundles whose names fit neither
 * parsing layout are skipped without a message.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Talmenix.Uno.AssetBundleManager;
using UnityEngine;

namespace Talmenix.Uno
{
public class AudioManifestManagerV2 : LazyEasyAccess<AudioManifestManagerV2> {
    public AudioManifestV2 Mainfest { get; private set; }

    /// <summary>
    /// 加载资源一览
    /// </summary>    
    public void LoadAudioManifest()
    {
        // Returns without setting Mainfest while the bundle manager is absent or not ready, so
        // GetFilePath retries the load on each call until it is ready.
        if (MonoSingleton<AssetBundleManager.AssetBundleManager>.Ins == null || !MonoSingleton<AssetBundleManager.AssetBundleManager>.Ins.IsReady)
            return;

        AudioManifestV2 outData = new AudioManifestV2();
        // "audio_master/__exclude__" is skipped; a '$' anywhere in the name selects the localized
        // reader.
        foreach (var bn in MonoSingleton<AssetBundleManager.AssetBundleManager>.Ins.ResourcesManifest.Data.AssetBundles.Keys.Where(a => a.StartsWith("audio_master")))
        {
            if (bn == "audio_master/__exclude__")
                continue;

            if (bn.Contains("$"))
            {
                ReadLocalizedBundle(bn, outData);
            }
            else
            {
                ReadNormalBundle(bn, outData);
            }
        }

        // The index is built into a fresh object and assigned only at the end, so a rerun replaces
        // the previous index as a whole.
        Mainfest = outData;
    }

    public string GetFilePath(string codeName, string bundleName, string fileName, string lang)
    {
        if (Mainfest == null)
            LoadAudioManifest();

        if (Mainfest == null)
        {
            Debug.LogError("读取AudioManifest失败. 可能是:\n1. 过早执行加载行为.\n2. AssetBundleManager有问题导致无法读取到有效数据.");
            return null;
        }

        // Names are looked up in lower case; the file names are stored lower-cased and the
        // manifest compares code and bundle names without regard to case.
        if (!string.IsNullOrEmpty(codeName))
            codeName = codeName.ToLower();
        if (!string.IsNullOrEmpty(bundleName))
            bundleName = bundleName.ToLower();
        if (!string.IsNullOrEmpty(lang))
            lang = lang.ToLower();

        // Unlike the three names above, fileName has no empty check, so it must not be null.
        fileName = fileName.ToLower();

        // Bundles parsed without a code segment are stored under a null code name, which this
        // lookup receives unchanged when codeName is null.
        var manifestData = Mainfest.GetManifestByCodeName(codeName);
        if (manifestData == null)
        {
            Debug.LogError("没有找到相关的ManifestData, CodeName: " + codeName);
            return null;
        }

        AudioAssetBundleData abData = manifestData.GetAssetBundleByName(bundleName);
        if (abData == null)
        {
            Debug.LogError("没有在名为" + codeName + "的manifest中找到相关bundle: " + bundleName);
            return null;
        }

        // Localized bundles need a language, and their plain Files table is not consulted;
        // GetFilePath("UI", "Voice", "Greet", "EN") reads LocalizedFiles["en"]["greet"].
        if (abData.IsLocalized)
        {
            if (lang == null || !abData.LocalizedFiles.ContainsKey(lang))
            {
                // A missing language or file is logged as a plain message, whereas a missing
                // manifest or bundle above is logged as an error.
                Debug.Log("在bundle\"" + bundleName + "\"没有找到相关语言\"" + lang + "\"配置.");
                return null;
            }

            if (!abData.LocalizedFiles[lang].ContainsKey(fileName))
            {
                Debug.Log("在bundle\"" + bundleName + "\"没有找到名为：\"" + fileName + "\"的文件.");
                return null;
            }

            return abData.LocalizedFiles[lang][fileName];
        }

        if (!abData.Files.ContainsKey(fileName))
        {
            Debug.Log("在bundle\"" + bundleName + "\"没有找到名为：\"" + fileName + "\"的文件.");
            return null;
        }

        return abData.Files[fileName];
    }

    private void ReadLocalizedBundle(string bn, AudioManifestV2 manifest)
    {
        string codeName, bundleName, lang;
        if (TryGetLocalizedAudioData(bn, out codeName, out bundleName, out lang))
        {
            // Code-name entries are created on first sight, so several bundles with the same code
            // name share one AudioManifestData.
            AudioManifestData manD = manifest.GetManifestByCodeName(codeName);
            if (manD == null)
            {
                manD = new AudioManifestData()
                {
                    CodeName = codeName
                };
                manifest.ManifestDataList.Add(manD);
            }

            AudioAssetBundleData assetBundleData = manD.GetAssetBundleByName(bundleName);
            // A bundle name already taken by a non-localized bundle blocks all its languages;
            // whichever bundle is read first keeps the name.
            if (assetBundleData != null && !assetBundleData.IsLocalized)
            {
                Debug.LogError("找到相同Assetbundle Name却不是多语言AssetBundle: " + assetBundleData.Name);
                return;
            }

            if (assetBundleData == null)
            {
                assetBundleData = new AudioAssetBundleData()
                {
                    Name = bundleName,
                    IsLocalized = true,
                };
                manD.AssetBundles.Add(assetBundleData);
            }

            if (assetBundleData.LocalizedFiles == null)
                assetBundleData.LocalizedFiles = new Dictionary<string, Dictionary<string, string>>();

            // Each language is filled once; a second bundle for the same bundle name and language
            // is logged and ignored.
            if (assetBundleData.LocalizedFiles.ContainsKey(lang))
            {
                Debug.LogError(bn + "已经存在，放弃重复的assetbundle");
                return;
            }

            // bn comes from the keys of this same manifest, so the indexer finds it; the check
            // only catches a null entry.
            ResourcesManifestData.AssetBundle assetBundle = MonoSingleton<AssetBundleManager.AssetBundleManager>.Ins.ResourcesManifest.Data.AssetBundles[bn];
            if (assetBundle == null)
            {
                Debug.LogError("名为：" + bn + "的AssetBundle信息不存在");
                return;
            }
            var currentLangFiles = new Dictionary<string, string>();
            // Files are stored per language under the lower-cased name without folder or
            // extension, so "Audio/Voice/Greet.wav" is found as "greet".
            assetBundleData.LocalizedFiles.Add(lang, currentLangFiles);

            // 添加资源
            foreach (var assetPath in assetBundle.Assets)
            {
                var fn = Path.GetFileNameWithoutExtension(assetPath);
                // Two assets whose file names differ only in extension or case make Add throw.
                currentLangFiles.Add(fn.ToLower(), assetPath);
            }
        }
    }

    private void ReadNormalBundle(string bn, AudioManifestV2 manifest)
    {
        string codeName, bundleName;
        if (TryGetAudioData(bn, out codeName, out bundleName))
        {
            var manD = manifest.GetManifestByCodeName(codeName);
            if (manD == null)
            {
                manD = new AudioManifestData()
                {
                    CodeName = codeName
                };
                manifest.ManifestDataList.Add(manD);
            }

            var assetBundleData = manD.GetAssetBundleByName(bundleName);
            // Any existing bundle of the same name, localized or not, makes this one a duplicate
            // that is skipped.
            if (assetBundleData != null)
            {
                Debug.LogError(bn + "已经存在，放弃重复的assetbundle");
                return;
            }

            var assetBundle = MonoSingleton<AssetBundleManager.AssetBundleManager>.Ins.ResourcesManifest.Data.AssetBundles[bn];
            if (assetBundle == null)
            {
                Debug.LogError("名为：" + bn + "的AssetBundle信息不存在");
                return;
            }

            assetBundleData = new AudioAssetBundleData()
            {
                Name = bundleName,
                IsLocalized = false,
                Files = new Dictionary<string, string>(),
            };

            manD.AssetBundles.Add(assetBundleData);

            // 添加资源
            foreach (var assetPath in assetBundle.Assets)
            {
                var fn = Path.GetFileNameWithoutExtension(assetPath);
                // Same key rule as the localized reader: the lower-cased file name without
                // extension maps to the full asset path.
                assetBundleData.Files.Add(fn.ToLower(), assetPath);
            }
        }
    }

    private bool TryGetLocalizedAudioData(string assetbundleName, out string codeName, out string bundleName, out string lang)
    {
        codeName = null;
        bundleName = null;
        lang = null;

        // The slash count picks the layout before matching; with exactly three slashes each greedy
        // group can hold only one segment, so "audio_master/ui/$voice/en" yields code name "ui",
        // bundle "voice" and language "en".
        if (assetbundleName.Count(c => c == '/') == 3)
        {
            // "audio_master/xxxx/$xxx/xx"
            var mtcs = Regex.Match(assetbundleName, @"audio_master\/(.+)\/(.+)\/(.+)");
            if (!mtcs.Success)
                return false;

            codeName = mtcs.Groups[1].Value;
            // Substring(1) drops the first character of the bundle segment, the '$' marker in this
            // layout.
            bundleName = mtcs.Groups[2].Value.Substring(1);
            lang = mtcs.Groups[3].Value;
        }
        else if (assetbundleName.Count(c => c == '/') == 2)
        {
            // "audio_master/$xxx/xx"
            var mtcs = Regex.Match(assetbundleName, @"audio_master\/(.+)\/(.+)");
            if (!mtcs.Success)
                return false;

            // "audio_master/$voice/en" yields bundle "voice" and language "en" with the code name
            // left null.
            codeName = null;
            bundleName = mtcs.Groups[1].Value.Substring(1);
            lang = mtcs.Groups[2].Value;
        }
        else
        {
            // Any other slash count is not a recognized layout, and the caller skips the bundle.
            return false;
        }

        return true;
    }

    private bool TryGetAudioData(string assetbundleName, out string codeName, out string bundleName)
    {
        codeName = null;
        bundleName = null;

        // "audio_master/ui/sfx" gives code name "ui" and bundle "sfx"; with one slash,
        // "audio_master/sfx" gives bundle "sfx" and a null code name.
        if (assetbundleName.Count(c => c == '/') == 2)
        {
            // "audio_master/codeName/bundleName"
            var mtcs = Regex.Match(assetbundleName, @"audio_master\/(.+)\/(.+)");
            if (!mtcs.Success)
                return false;

            codeName = mtcs.Groups[1].Value;
            bundleName = mtcs.Groups[2].Value;
        }
        else if (assetbundleName.Count(c => c == '/') == 1)
        {
            // "audio_master/bundleName"
            var mtcs = Regex.Match(assetbundleName, @"audio_master\/(.+)");
            if (!mtcs.Success)
                return false;

            codeName = null;
            bundleName = mtcs.Groups[1].Value;
        }
        else
        {
            return false;
        }

        return true;
    }
}
}
