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
        public string GetFirstLangPath(string path) => GoogleBundleExtension.ConvertPath(Voice + "zh");
    }

    [Fact]
    public void ManagerLoadsTheLanguageBundleWhenTheSplitIsOn()
    {
        UnoCfg.Content["am_google_bundle_enabled"] = "true";
        try
        {
            var clip = BundleSetup.StartManager().LoadAsset<AudioClip>("assets/audio/demo/voice/zh/hello.wav", false, false);
            Assert.True(clip.length > 0);
        }
        finally
        {
            UnoCfg.Content.Remove("am_google_bundle_enabled");
        }
    }

    [Fact]
    public void PathsConvertPerLanguageAndAMissingLanguageFallsBack()
    {
        string sa = Application.streamingAssetsPath.Replace('\\', '/');
        Assert.Equal(sa + "/gbundle#lang_zh/audio_master/demo/$voice/am_bundle_zh", GoogleBundleExtension.ConvertPath(Voice + "zh"));
        Assert.Equal(sa + "/gbundle#lang_zh/audio_master/demo/$voice/am_bundle_zht", GoogleBundleExtension.ConvertPath(Voice + "zht"));
        Assert.Equal(sa + "/gbundle#lang_in/audio_master/demo/$voice/am_bundle", GoogleBundleExtension.ConvertPath(Voice + "id"));
        Assert.Null(GoogleBundleExtension.ConvertPath("audio_master/demo/voice/zh"));
        Assert.Null(GoogleBundleExtension.ConvertPath("ui/$voice/zh"));
        Assert.Null(GoogleBundleExtension.ConvertPath("audio_master/$demo/voice/zh"));

        Assert.Null(GoogleBundleExtension.LoadAssetBundleFromPath(Voice + "en"));
        GoogleBundleExtension.Helper = new FirstLanguage();
        try
        {
            Assert.NotNull(GoogleBundleExtension.LoadAssetBundleFromPath(Voice + "en"));
        }
        finally
        {
            GoogleBundleExtension.Helper = null;
        }
    }
}
