using System.IO;
using Talmenix;
using UnityEngine;
using UnityEngine.StandIn;
using UtilityTools;
using UtilityTools.Project.Base;
using Xunit;

// Job 47: Domain.GetDomainUrl and its daily domain file.
public class DomainTests : FrameworkTest
{
    public DomainTests() { FreshSave(); FreshDomain(); }

    static string Get()
    {
        string got = null;
        Domain.GetDomainUrl(d => got = d);
        Assert.True(BundleSetup.Await(() => got != null));
        return got;
    }

    [Fact]
    public void DomainListIsFetchedOnceADayAndKeptInItsFile()
    {
        using (new ServerScope())
            Assert.Equal("https://cdn.example/", Get());
        Assert.Equal(new[] { "https://cdn2.example/" }, Domain.StandbyDomain);
        Assert.Contains("cdn2.example", File.ReadAllText(Domain.DomainPath));
        Assert.InRange(TimeUtility.GetCurrentTimeStamp() - DataSaveManager.PlayerPrefs.GetObject("DomainTime", 0L), 0, 60);

        // The same day a new run reads the file (the server is gone).
        typeof(Domain).Reflection().SetFieldValue("_domain", null);
        Assert.Equal("https://cdn.example/", Get());
    }

    // A new day fetches again; without network, or when the fetch fails, the locally kept standby domain is used.
    [Fact]
    public void NewDayWithoutNetworkOrServerFallsBackToTheKeptDomain()
    {
        File.WriteAllText(Domain.DomainPath, "{\"status\":\"1\",\"data\":[{\"domian\":[\"https://old.example/\"]}]}");
        DataSaveManager.PlayerPrefs.SetValue("DomainTime", TimeUtility.GetCurrentTimeStamp() - 2 * 86400);
        Player.Reachability = NetworkReachability.NotReachable;
        Assert.Equal(Talmenix.Uno.AssetBundleManager.TalmenixSigner.NowStandbyDomainUrl, Get());
        Player.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Assert.Equal(Talmenix.Uno.AssetBundleManager.TalmenixSigner.NowStandbyDomainUrl, Get());
        Assert.Contains("old.example", File.ReadAllText(Domain.DomainPath));
    }
}
