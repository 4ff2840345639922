using System;
using System.IO;
using UnityEngine;
using UnityEngine.StandIn;
using UtilityTools;
using Xunit;

// Job 62: the HTTP downloader DownloadTool against the game server stand-in (a folder of files on 127.0.0.1).
public class DownloadToolTests : UtilityTest
{
    readonly string folder = Path.Combine(Path.GetTempPath(), "dltool-" + Guid.NewGuid().ToString("N"));
    readonly byte[] big = new byte[300 * 1024];
    readonly string host;

    public DownloadToolTests()
    {
        Directory.CreateDirectory(folder);
        File.WriteAllText(Path.Combine(folder, "note.txt"), "hello 下载");
        new System.Random(7).NextBytes(big);
        File.WriteAllBytes(Path.Combine(folder, "big.bin"), big);
        host = "http://127.0.0.1:" + GameServer.Server.Start(folder) + "/";
    }

    public override void Dispose()
    {
        GameServer.Server.Stop();
        Directory.Delete(folder, true);
        base.Dispose();
    }

    [Fact]
    public void TextArrivesWithProgressAndTheToolEnds()
    {
        string text = null;
        float progress = 0;
        var tool = DownloadTool.Get(host + "note.txt").OnDownloadedProgress(p => progress = p).DownloadText(t => text = t);
        Assert.True(Player.RunUntil(() => text != null, 5));
        Assert.Equal("hello 下载", text);
        Assert.Equal(1f, progress);
        Player.Step();
        Assert.True(tool == null);
    }

    // Slip mended: DownloadTool's errors are the names 009's DownloadBase tests (no network: Nointernet; else UnkownError).
    [Fact]
    public void FailuresAreReportedUnderTheNamesDownloadBaseTests()
    {
        var got = (DownloadError.Abort, "");
        DownloadTool.Get(host + "missing.txt").OnFailure((e, m) => got = (e, m)).DownloadText(_ => { });
        Assert.True(Player.RunUntil(() => got.Item1 != DownloadError.Abort, 5));
        Assert.Equal((DownloadError.UnkownError, "404"), got);

        Player.Reachability = NetworkReachability.NotReachable;
        got = (DownloadError.Abort, "");
        DownloadTool.Get(host + "missing.txt").OnFailure((e, m) => got = (e, m)).DownloadText(_ => { });
        Assert.True(Player.RunUntil(() => got.Item1 != DownloadError.Abort, 5));
        Assert.Equal(DownloadError.Nointernet, got.Item1);
    }

    // A file kept at the save path ("old") and the first 1000 bytes of big.bin kept for resuming.
    string SavedFileWithPart(string name)
    {
        var save = Path.Combine(folder, "out", name);
        Directory.CreateDirectory(Path.GetDirectoryName(save));
        File.WriteAllBytes(save + ".temp", big.AsSpan(0, 1000).ToArray());
        File.WriteAllText(save, "old");
        return save;
    }

    // The resumable download asks only for the bytes after its temp file; a second DownloadFile on the running tool
    // (slip mended: it sent the request again) only replaces the callback.
    [Fact]
    public void ResumableFileContinuesFromItsTempFileAndASecondCallOnlyReplacesTheCallback()
    {
        var save = SavedFileWithPart("big.bin");
        int first = 0, second = 0;
        DownloadTool.Get(host + "big.bin").DownloadFile(save, _ => first++, big.Length);
        DownloadTool.Get(host + "big.bin").DownloadFile(save, _ => second++, big.Length);
        Assert.True(Player.RunUntil(() => second > 0, 5));
        Player.Step(3);
        Assert.Equal((0, 1), (first, second));
        Assert.Equal(big, File.ReadAllBytes(save));
        Assert.False(File.Exists(save + ".temp"));
        NoExceptionLogged();
    }

    // Fault mended: an HTTP error's answer (here an empty 404) was moved to the save path as the finished file, in
    // place of the file kept there and of the part kept for resuming.
    [Fact]
    public void AResumableDownloadThatFailsKeepsTheSavedFileAndItsPart()
    {
        var save = SavedFileWithPart("gone.bin");
        string failure = null;
        DownloadTool.Get(host + "gone.bin").OnFailure((e, m) => failure = m).DownloadFile(save, _ => { }, big.Length);
        Assert.True(Player.RunUntil(() => failure != null, 5));
        Assert.Equal("404", failure);
        Assert.Equal("old", File.ReadAllText(save));
        Assert.Equal(1000, new FileInfo(save + ".temp").Length);
    }

    // Fault mended: a text download on the tool that Get gave back for a running URL sent the request again, which
    // threw; both now get the one answer.
    [Fact]
    public void TwoTextDownloadsOfOneUrlShareTheRunningRequest()
    {
        string first = null, second = null;
        DownloadTool.Get(host + "note.txt").DownloadText(t => first = t);
        DownloadTool.Get(host + "note.txt").DownloadText(t => second = t);
        Assert.True(Player.RunUntil(() => second != null, 5));
        Assert.Equal(("hello 下载", "hello 下载"), (first, second));
    }
}
