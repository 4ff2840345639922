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

    // A domain list with no domains, or not JSON at all, gives the standby domain and is not kept as the day's list
    // (it threw, so the caller got no domain, and every later call that day read the bad file).
    [Fact]
    public void AListWithoutDomainsGivesTheStandbyDomainAndIsNotKept()
    {
        var www = Directory.CreateTempSubdirectory().FullName;
        var list = Path.Combine(www, "apijson/3d/resourse_2_0.json");
        Directory.CreateDirectory(Path.GetDirectoryName(list));
        using var server = new ServerScope(www);
        foreach (var body in new[] { "{\"status\":\"0\",\"data\":[]}", "{\"status\":\"0\"}", "<html>busy</html>" })
        {
            File.WriteAllText(list, body);
            Assert.Equal(Talmenix.Uno.AssetBundleManager.TalmenixSigner.NowStandbyDomainUrl, Get());
            Assert.False(File.Exists(Domain.DomainPath));
        }
        File.Copy(Path.Combine(BundleSetup.Root, "stubs/GameServer/www/apijson/3d/resourse_2_0.json"), list, true);
        Assert.Equal("https://cdn.example/", Get());
        Directory.Delete(www, true);
    }
}
