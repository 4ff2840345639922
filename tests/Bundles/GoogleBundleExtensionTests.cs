/*
 * Tests GoogleBundleExtension. ConvertPath turns "audio_master/<project>/$voice/<lang>" into a
 * bundle path under StreamingAssets/gbundle#lang_<folder>. LoadAssetBundleFromPath falls back
 * through the static Helper when a language has no folder.
 */
using Talmenix.Uno;
using Talmenix.Uno.AssetBundleManager;
using UnityEngine;
using Xunit;

// Job 26: language-split bundles (GoogleBundleExtension) in StreamingAssets/gbundle#lang_<lang>/.
public class GoogleBundleExtensionTests : GameTest
{
    const string Voice = "audio_master/demo/$voice/";

    sealed class FirstLanguage : IGoogleBundleExtensionHelper
    {
        /// <summary>
        /// Whatever path it is asked for, this helper gives the zh voice bundle.
        /// </summary>
        public string GetFirstLangPath(string path) => GoogleBundleExtension.ConvertPath(Voice + "zh");
    }

    // The shipped settings turn the split on, so the manifest's voice plays from the shipped language folder.
    [Fact]
    public void TheManifestsVoicePlaysThroughAudioMasterFromTheLanguageBundle()
    {
        BundleSetup.StartManager();
        var audio = LazyEasyAccess<AudioManifestManagerV2>.Ins;
        audio.LoadAudioManifest();
        var voice = AudioMaster.Create("GoogleBundleExtensionTests", null, AudioPlayMode.Default).Play(audio.GetFilePath("demo", "voice", "hello", "zh"));
        Assert.True(voice.IsPlaying);
        Assert.DoesNotContain(Logs, l => l.type == LogType.Error);
    }

    [Fact]
    public void PathsConvertPerLanguageAndAMissingLanguageFallsBack()
    {
        // Backslashes are replaced so the expected paths use the forward slashes that ConvertPath
        // returns.
        string sa = Application.streamingAssetsPath.Replace('\\', '/');
        Assert.Equal(sa + "/gbundle#lang_zh/audio_master/demo/$voice/am_bundle_zh", GoogleBundleExtension.ConvertPath(Voice + "zh"));
        // zh and zht share the gbundle#lang_zh folder, and each bundle name ends in its own
        // language, while id goes to gbundle#lang_in with a plain am_bundle.
        Assert.Equal(sa + "/gbundle#lang_zh/audio_master/demo/$voice/am_bundle_zht", GoogleBundleExtension.ConvertPath(Voice + "zht"));
        Assert.Equal(sa + "/gbundle#lang_in/audio_master/demo/$voice/am_bundle", GoogleBundleExtension.ConvertPath(Voice + "id"));
        // Only an audio_master path whose second segment, and not another, starts with $ is
        // converted; without the $, with another first segment, or with the $ on the project, the
        // result is null.
        Assert.Null(GoogleBundleExtension.ConvertPath("audio_master/demo/voice/zh"));
        Assert.Null(GoogleBundleExtension.ConvertPath("ui/$voice/zh"));
        Assert.Null(GoogleBundleExtension.ConvertPath("audio_master/$demo/voice/zh"));

        Assert.Null(GoogleBundleExtension.LoadAssetBundleFromPath(Voice + "en"));
        GoogleBundleExtension.Helper = new FirstLanguage();
        try
        {
            // en has no folder, so the bundle is loaded from the path the helper gives; Helper is
            // static and is reset in finally.
            Assert.NotNull(GoogleBundleExtension.LoadAssetBundleFromPath(Voice + "en"));
        }
        finally
        {
            GoogleBundleExtension.Helper = null;
        }
    }
}
