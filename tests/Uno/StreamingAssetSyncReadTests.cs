using System.IO;
using Talmenix.Uno;
using UnityEngine;
using Xunit;

// Job 4: streaming assets read synchronously through the native class.
public class StreamingAssetSyncReadTests : UnoTest
{
    [Fact]
    public void LoadFileReadsTheAppsAssetsOrGivesNull()
    {
        var expected = File.ReadAllBytes(Path.Combine(Application.streamingAssetsPath, "ResourcesManifest.cfg"));
        Assert.Equal(expected, AndroidStreamingAssetSyncLoader.LoadFile("ResourcesManifest.cfg"));
        // A jar-style URL keeps only the path after "!assets/".
        Assert.Equal(expected, AndroidStreamingAssetSyncLoader.LoadFile("jar:file:///data/app/base.apk!assets/ResourcesManifest.cfg"));

        // Missing from the assets: the expansion file is asked under "assets/", then null.
        Assert.Null(AndroidStreamingAssetSyncLoader.LoadFile("none.cfg"));
        Assert.Contains("Log: [Product] PlatformSystem.readForApkExpansion(assets/none.cfg): no APK expansion file", Logged);
    }
}
