/*
 * Checks how assets are found by path form through RM's Resources and AssetBundleResources loaders
 * and ConfigManager, once the constructor has started the bundle manager. It also checks how
 * GlobalModel reports bundle presence and keeps word recordings as audio saved to disk and read
 * back.
 */
using System.IO;
using UnityEngine;
using UnityEngine.StandIn;
using UtilityTools.Project.Base;
using Xunit;

// Job 48: the resources facade (RM with NormalResources/AssetBundleResources, ConfigManager) and GlobalModel (bundle
// status, word recordings).
public class ResourcesFacadeTests : FrameworkTest
{
    public ResourcesFacadeTests() { BundleSetup.StartManager(); }

    [Fact]
    public void AssetsComeFromBundlesOrResourcesByTheCallersPathForms()
    {
        // CommonUI's one-argument form: the replaceable bundle root, which no bundle holds, falls back to Resources.
        Assert.NotNull(RM.LoadResourcesAssetBundle<GameObject>("CommonUI/Normal/CheatButton.prefab"));
        // The extension may be passed apart from the path, and RMType.Resources chooses the
        // Resources loader.
        Assert.NotNull(RM.LoadResourcesAssetBundle<GameObject>("CommonUI/Normal/Reporter", ".prefab", RMType.Resources));
        Assert.NotNull(ConfigManager.GetBuildInSceneConfig().BuildInScene);
        Assert.Equal("hello from a bundle", RM.AssetBundleResources.Load<TextAsset>("Assets/BundleRes/Hello", ".txt").text.Trim());

        var parent = new GameObject("parent").transform;
        var item = RM.Resources.LoadGameObject("CommonUI/Normal/ButtonItem", parent);
        Assert.Same(parent, item.transform.parent);
        Assert.Null(RM.Resources.LoadAudioClip("CommonUI/none"));
        // Missing assets give null rather than throwing, both from Resources and from a bundle.
        Assert.Null(RM.AssetBundleResources.Load<TextAsset>("Assets/BundleRes/None.txt"));
    }

    // A shipped bundle is there; a downloaded one only while its file has the manifest's MD5.
    [Fact]
    public void BundleStatusFollowsShippedAndDownloadedFiles()
    {
        Assert.True(GlobalModel.isExistAssetBundle("sample"));
        // Neither extra nor unknown has a file here, so both read as absent until extra's file is
        // written below.
        Assert.False(GlobalModel.isExistAssetBundle("extra"));
        Assert.False(GlobalModel.isExistAssetBundle("unknown"));
        var saved = GlobalModel.GetAssetBunldeSavePath("extra");
        var bytes = File.ReadAllBytes(Path.Combine(BundleSetup.Root, "stubs/GameServer/www/Public/U3Dfile/Characters/AssetBundle/Android/extra_1"));
        File.WriteAllBytes(saved, bytes);
        Assert.True(GlobalModel.isExistAssetBundle("extra"));
        // Flipping one bit of the first byte changes the file's MD5, so the same bundle counts as
        // missing again.
        bytes[0] ^= 1;
        File.WriteAllBytes(saved, bytes);
        Assert.False(GlobalModel.isExistAssetBundle("extra"));
    }

    [Fact]
    public void WordRecordingIsSavedReadBackAndPlayed()
    {
        var clip = AudioClip.Create("rec", 4410, 1, 44100, false);
        var samples = new float[4410];
        // A half-amplitude sine over 4410 samples, 0.1 s at 44100 Hz, gives nonzero values to
        // compare after the round trip.
        for (int i = 0; i < samples.Length; i++) samples[i] = Mathf.Sin(i * 0.05f) * 0.5f;
        clip.SetData(samples, 0);
        Assert.False(GlobalModel.IsExistWordRecord("苹果"));
        GlobalModel.SaveWordRecord("苹果", clip);
        Assert.True(GlobalModel.IsExistWordRecord("苹果"));

        var back = GlobalModel.GetWordRecord("苹果");
        var read = new float[4410];
        back.GetData(read, 0);
        Assert.Equal((4410, 44100), (back.samples, back.frequency));
        Assert.InRange(read[100] - samples[100], -1e-3f, 1e-3f);

        var playing = GlobalModel.PlayWordRecord("苹果");
        Player.Step();
        Assert.True(playing.IsPlaying);
        // The clip lasts 0.1 s, so it has stopped after a further 0.2 s.
        Player.Run(0.2f);
        Assert.False(playing.IsPlaying);
    }
}
