/*
 * Checks GetFilePath after an sfx bundle is added to the manifest by hand. The project, kind, name
 * and language are matched without regard to case, and a language is needed only where the entry
 * has one.
 */
using Talmenix.Uno;
using Talmenix.Uno.AssetBundleManager;
using Xunit;

// Job 7: the audio manifest built from the "audio_master/..." bundles (AudioManifestManagerV2.GetFilePath).
public class AudioManifestTests : GameTest
{
    [Fact]
    public void FileNamesLeadToTheirAssetPathsPerBundleAndLanguage()
    {
        var manager = BundleSetup.StartManager();
        // The entry is added before LoadAudioManifest so that the manifest built from the bundles
        // includes it.
        manager.ResourcesManifest.Data.AssetBundles["audio_master/demo/sfx"] = new ResourcesManifestData.AssetBundle
        {
            AssetBundleName = "audio_master/demo/sfx", Version = 1, Assets = new[] { "Assets/Audio/Demo/Click.wav" }
        };
        var audio = LazyEasyAccess<AudioManifestManagerV2>.Ins;
        audio.LoadAudioManifest();

        Assert.Equal("assets/audio/demo/voice/zh/hello.wav", audio.GetFilePath("demo", "voice", "hello", "zh"));
        Assert.Equal("assets/audio/demo/voice/zh/hello.wav", audio.GetFilePath("Demo", "Voice", "HELLO", "ZH"));
        // The path comes back in the case stored in the bundle's asset list, and the sfx entry
        // needs no language.
        Assert.Equal("Assets/Audio/Demo/Click.wav", audio.GetFilePath("demo", "sfx", "Click", null));
        Assert.Null(audio.GetFilePath("demo", "voice", "hello", "en"));
        // The voice entry has only zh, so another language or a null one gives null.
        Assert.Null(audio.GetFilePath("demo", "voice", "hello", null));
        Assert.Null(audio.GetFilePath("demo", "music", "hello", "zh"));
        Assert.Null(audio.GetFilePath("other", "voice", "hello", "zh"));
    }
}
