using System.IO;
using System.IO.Compression;
using System.Linq;
using MathStartNum;
using Talmenix.Uno;
using Talmenix.Uno.AssetBundleManager;
using UnityEngine;
using UnityEngine.StandIn;
using UtilityTools.Project.Base;
using Xunit;

// Job 41 (number voice): AudioUtility.PlayNumberVoice speaks vSZBB9<number> from a downloaded voice bundle.
public class AudioUtilityTests : GameTest
{
    // A downloaded bundle of number voices, listed in the manifest as the CDN build would list it.
    static void VoiceBundle(params string[] names)
    {
        var manager = BundleSetup.StartManager();
        string file = Path.Combine(Common.PATH, "numbers_1");
        byte[] wave = File.ReadAllBytes(Path.Combine(Application.streamingAssetsPath, "../Resources/DownloadTipSound/zh/downing.wav"));   // 0.1 s
        var assets = names.Select(n => AudioKeys.VHP + n + ".mp3").ToArray();
        using (var zip = ZipFile.Open(file, ZipArchiveMode.Create))
            foreach (var a in assets)
                using (var s = zip.CreateEntry(a).Open()) s.Write(wave, 0, wave.Length);
        manager.ResourcesManifest.Data.AssetBundles["numbers"] = new ResourcesManifestData.AssetBundle
        {
            AssetBundleName = "numbers", Version = 1, Md5 = FileHelper.GetMd5(file), Assets = assets.Select(a => a.ToLowerInvariant()).ToArray()
        };
        AudioManager.Voice.Purge();
    }

    [Fact]
    public void NumberIsSpokenAndTheCallbackWaitsForItsEnd()
    {
        VoiceBundle("vSZBB9007", "vSZBB9100");
        int done = 0;
        AudioUtility.Ins.PlayNumberVoice(7, completeAction: () => done++);
        Assert.True(AudioManager.Voice.GetAudio("vSZBB9007").IsPlaying);
        Assert.Equal(0, done);
        Player.Run(0.2f);
        Assert.Equal(1, done);

        AudioUtility.Ins.PlayNumberVoice(100);
        Assert.NotNull(AudioManager.Voice.GetAudio("vSZBB9100"));
    }

    [Fact]
    public void MissingNumberClipCallsBackAtOnce()
    {
        VoiceBundle("vSZBB9007");
        int done = 0;
        AudioUtility.Ins.PlayNumberVoice(55, completeAction: () => done++);
        Assert.Equal(1, done);
    }
}
