using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Talmenix;
using UnityEngine;
using UnityEngine.StandIn;
using UtilityTools;
using UtilityTools.Project.Base;
using Xunit;

// Job 46: bundle downloads (DownloadPackageManager, DownloadPackageBase, DownloadBase, DownloadItem,
// DownloadResourcesCheck) from the game server stand-in, serving a copy of stubs/GameServer/www.
public class BundleDownloadTests : FrameworkTest
{
    readonly string www = Path.Combine(Path.GetTempPath(), "www-" + Guid.NewGuid().ToString("N"));
    string Cdn => Path.Combine(www, "Public/U3Dfile/Characters/AssetBundle/Android/extra_1");

    public BundleDownloadTests()
    {
        var from = Path.Combine(BundleSetup.Root, "stubs/GameServer/www");
        foreach (var f in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
        {
            var to = Path.Combine(www, Path.GetRelativePath(from, f));
            Directory.CreateDirectory(Path.GetDirectoryName(to));
            File.Copy(f, to);
        }
        FreshSave();
        FreshDomain();
        BundleSetup.StartManager();
    }

    public override void Dispose()
    {
        Directory.Delete(www, true);
        base.Dispose();
    }

    static DownloadPackageBase Start(string name, Action<DownloadSuccessType> success, Action<DownloadError, string> failure = null) =>
        DownloadPackageManager.Ins.StartUserDefinePackage(new DownloadPackage { Name = name, PanelShowName = "" },
            new List<string> { "extra" }, DownloadType.静默下载, s => success(s), failure);

    [Fact]
    public void PackageIsDownloadedCheckedAndReportedWithProgress()
    {
        using var server = new ServerScope(www);
        DownloadSuccessType? got = null;
        float progress = 0;
        Start("extra", s => got = s).OnUpdateProgress(p => progress = p);
        Assert.True(BundleSetup.Await(() => got != null));
        Assert.Equal(DownloadSuccessType.本次下载成功, got);
        Assert.Equal(1f, progress);
        Assert.True(GlobalModel.isExistAssetBundle("extra"));

        got = null;
        Start("extra", s => got = s);
        Assert.Equal(DownloadSuccessType.之前已下载成功, got);
    }

    // Slip mended: the size was counted (and the error count cleared) before the MD5 check, so a bad file was fetched
    // again and again while the progress went past 100 %.
    [Fact]
    public void BadFileIsRetriedThenFailsWithoutProgressBeyondTheWhole()
    {
        var bytes = File.ReadAllBytes(Cdn);
        bytes[^1] ^= 1;
        File.WriteAllBytes(Cdn, bytes);
        using var server = new ServerScope(www);
        DownloadError? error = null;
        float max = 0;
        Start("extra", _ => Assert.Fail("bad file taken"), (e, _) => error = e).OnUpdateProgress(p => max = Math.Max(max, p));
        Assert.True(BundleSetup.Await(() => error != null));
        Assert.Equal(DownloadError.Md5Error, error);
        Assert.InRange(max, 0.5f, 1f);
        Assert.False(GlobalModel.isExistAssetBundle("extra"));
    }

    // Slip mended: after two failures on the domain the second standby domain was taken, the first never.
    [Fact]
    public void AfterTwoFailuresTheFirstStandbyDomainIsTried()
    {
        File.WriteAllText(Path.Combine(www, "apijson/3d/resourse_2_0.json"), "{\"status\":\"1\",\"data\":[{\"domian\":" +
            "[\"https://cdn.example/gone/\",\"https://cdn2.example/\",\"https://cdn3.example/gone/\",\"https://cdn4.example/gone/\"]}]}");
        using var server = new ServerScope(www);
        DownloadSuccessType? got = null;
        DownloadError? error = null;
        Start("extra", s => got = s, (e, _) => error = e);
        Assert.True(BundleSetup.Await(() => got != null || error != null));
        Assert.Equal(DownloadSuccessType.本次下载成功, got);
    }

    // Slips mended: a failed download kept its place, so the queue behind it stalled; and a new request took over the
    // slot of a waiting one.
    [Fact]
    public void AFailedDownloadFreesItsPlaceAndEveryQueuedRequestRuns()
    {
        using var server = new ServerScope(www);
        Player.Reachability = NetworkReachability.NotReachable;
        var got = new List<string>();
        Start("A", s => got.Add("A " + s), (e, _) => { got.Add("A " + e); Player.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork; });
        Start("B", s => got.Add("B " + s));
        Start("C", s => got.Add("C " + s));
        Assert.True(BundleSetup.Await(() => got.Count == 3));
        Assert.Equal(new[] { "A " + DownloadError.Nointernet, "B 本次下载成功", "C 之前已下载成功" }, got);
    }

    // On mobile data, with flow protection on (the default), a player's download waits for the parent gate; closing the
    // gate fails it.
    [Fact]
    public void OnMobileDataAPlayersDownloadWaitsForTheParentGate()
    {
        using var server = new ServerScope(www);
        Player.Reachability = NetworkReachability.ReachableViaCarrierDataNetwork;
        DownloadError? error = null;
        DownloadPackageManager.Ins.StartUserDefinePackage(new DownloadPackage { Name = "extra", PanelShowName = "" }, new List<string> { "extra" },
            DownloadType.玩家主动下载非全局进度条, _ => Assert.Fail("no gate"), (e, _) => error = e);
        Player.Step(2);
        var gate = UnityEngine.Object.FindObjectOfType<ParentVerification>();
        Assert.NotNull(gate);
        gate.CloseButton.GetComponent<DownEvent>().OnPointerDown(null);
        Assert.True(Player.RunUntil(() => error != null, 2f));
        Assert.Equal(DownloadError.FlowVerification, error);
        Assert.False(GlobalModel.isExistAssetBundle("extra"));
    }

    // Slip mended: OpenDownload asked for a silent download already set, but the type starts (and ends) as Null.
    [Fact]
    public void ResourceCheckOnWifiFetchesEveryMissingBundle()
    {
        using var server = new ServerScope(www);
        DownloadResourcesCheck.Ins.OpenDownload();
        Assert.True(BundleSetup.Await(() => GlobalModel.isExistAssetBundle("extra")));
        NoExceptionLogged();
    }

    // Slip mended: a package that the package list doesn't hold was reported as downloaded before; it fails as it did.
    [Fact]
    public void APackageNotInTheListIsNotTakenAsDownloaded()
    {
        DownloadSuccessType? got = null;
        Assert.ThrowsAny<Exception>(() => DownloadPackageManager.Ins.StartPackage(PackageName.种植, DownloadType.静默下载, s => got = s));
        Assert.Null(got);
    }

    // Slip mended: a bundle listed with no MD5 (which the download list takes as unchecked) failed its check every time.
    [Fact]
    public void ABundleListedWithoutAnMd5IsTakenAsItComes()
    {
        using var server = new ServerScope(www);
        GlobalModel.AssetBundles["extra"].Md5 = "";
        DownloadSuccessType? got = null;
        DownloadError? error = null;
        Start("extra", s => got = s, (e, _) => error = e);
        Assert.True(BundleSetup.Await(() => got != null || error != null));
        Assert.Equal(DownloadSuccessType.本次下载成功, got);
        Assert.True(GlobalModel.isExistAssetBundle("extra"));
    }

    // Slips mended: a second request for a downloading package was never told of its end, and a player's request set
    // the running count back to zero, so another ran beside the first and the count went below zero.
    [Fact]
    public void WhileOneDownloadRunsTheSamePackageIsToldOfItsEndAndAnotherWaits()
    {
        using var server = new ServerScope(www);
        var got = new List<string>();
        DownloadPackageBase Ask(string name, string who) => DownloadPackageManager.Ins.StartUserDefinePackage(new DownloadPackage { Name = name, PanelShowName = "" },
            new List<string> { "extra" }, DownloadType.玩家主动下载非全局进度条, s => got.Add(who + " " + s), (e, _) => got.Add(who + " " + e));
        var first = Ask("A", "A1");
        Assert.Same(first, Ask("A", "A2"));
        Assert.Equal(DownloadState.等待, Ask("B", "B").DownloadState);
        Assert.True(BundleSetup.Await(() => got.Count == 3));
        Assert.Equal(new[] { "A1 本次下载成功", "A2 本次下载成功", "B 之前已下载成功" }, got.OrderBy(g => g));
        Assert.Equal(0, DownloadPackageManager.Ins.CurDownloadNum);
    }

    // Issue 34, find 60: a silent request ended the download it replaced only once that one was transferring; still
    // waiting for its start or its URL, it went on, and its callbacks were called for the new package.
    [Fact]
    public void ASilentRequestEndsTheDownloadItReplacesBeforeItsTransfer()
    {
        using var server = new ServerScope(www);
        var slot = DownloadPackageManager.Ins.gameObject.AddComponent<DownloadPackageBase>();
        for (int i = 0; i < 2; i++) // the first time the replaced one waits for its start, the second time for its URL
        {
            var got = new List<string>();
            void Ask(string name) => slot.StartUserDefinePackage(new DownloadPackage { Name = name, PanelShowName = "" }, new List<string> { "extra" },
                DownloadType.静默下载, s => got.Add(name + " " + s), (e, _) => got.Add(name + " " + e));
            Ask("A");
            Player.Step(i);
            Ask("B");
            Assert.True(BundleSetup.Await(() => got.Count == 2));
            Player.Step(5);
            Assert.Equal(new[] { "A " + DownloadError.Abort, "B 本次下载成功" }, got);
            File.Delete(GlobalModel.GetAssetBunldeSavePath(GlobalModel.AssetBundles["extra"]));
        }
        NoExceptionLogged();
    }

    // Slip mended: closing the progress panel reported the cancel but left the download going (and its end threw on
    // the closed package), also when closed before the domain came.
    [Fact]
    public void ClosingTheProgressPanelStopsTheDownload()
    {
        using var server = new ServerScope(www);
        for (int i = 0; i < 2; i++) // the first time the domain is still being fetched, the second time the file is
        {
            DownloadError? error = null;
            DownloadPackageManager.Ins.StartUserDefinePackage(new DownloadPackage { Name = "extra", PanelShowName = "" }, new List<string> { "extra" },
                DownloadType.玩家主动下载全局进度条, _ => Assert.Fail("not stopped"), (e, _) => error = e);
            Assert.True(BundleSetup.Await(() => CommonUI.Instance.IsDownloadProgressTipActive));
            // What the panel's close button does once its press effect has played.
            CommonUI.Instance.GetComponentInChildren<DownloadProgressTip>().Reflection().GetFieldValue<Action>("_failureAction")();
            Assert.Equal(DownloadError.CancelExit, error);
            Assert.True(BundleSetup.Await(() => Domain.StandbyDomain.Count > 0 && UnityEngine.Object.FindObjectOfType<DownloadTool>() == null));
            Player.Step(5);
        }
        Assert.False(GlobalModel.isExistAssetBundle("extra"));
        NoExceptionLogged();
    }
}
