using System;
using System.IO;
using Talmenix.Uno;
using Talmenix.Uno.AssetBundleManager;
using UnityEngine;
using Xunit;

// Job 23: CDN domain list and download start (DomainManager, PackageDownloader) against the server stand-in.
public class DomainManagerTests : GameTest
{
    const string Bundle = "extra_1";

    // The domain list and the stored domain are static: left as a fresh start finds them.
    public override void Dispose()
    {
        base.Dispose();
        TalmenixSigner.jsonData = null;
        AppSettings.Current.DeleteKey("h03本地存储的域名");
    }

    static DomainManager Place(string storedDomain)
    {
        TalmenixSigner.jsonData = null;
        DomainManager.ClearAllDownLoadData(Bundle);
        TalmenixSigner.NowStandbyDomainUrl = storedDomain;
        return new GameObject("DomainManager").AddComponent<DomainManager>();
    }

    // The downloader saves on its own thread; the joined file is locked while it is written.
    static bool Downloaded() => BundleSetup.Await(() =>
    {
        try { return FileHelper.GetMd5(Path.Combine(Common.PATH, Bundle)) == "d4d1353377f05f73b652aa1008a147f4"; }
        catch (IOException) { return false; }
    });

    [Fact]
    public void DomainListIsCachedAndTheBundleDownloadsFromTheStoredDomain()
    {
        using (new ServerScope())
        {
            Place("https://cdn.example/").DownloadFromUrlCombine(new PackageDownloader(), Bundle);
            Assert.True(Downloaded());
            Assert.Equal("https://cdn.example/", Common.CommonBaseUrlName);
            Assert.Contains("cdn2.example", File.ReadAllText(Path.Combine(Application.persistentDataPath, "domain.json")));
            Assert.Empty(Directory.GetFiles(Common.PATH, Bundle + "+*"));
        }
    }

    [Fact]
    public void StoredOrgDomainGivesWayToTheListsFirst()
    {
        using (new ServerScope())
        {
            Common.CommonBaseUrlName = null;
            Place("https://cdn.example.org/").DownloadFromUrlCombine(new PackageDownloader(), Bundle);
            Assert.True(Downloaded());
            Assert.Equal("https://cdn.example/", Common.CommonBaseUrlName);
            Assert.Equal("https://cdn.example/", TalmenixSigner.NowStandbyDomainUrl);
        }
    }

    [Fact]
    public void EmptyDomainListStillStartsTheDownload()
    {
        string www = Path.Combine(Application.persistentDataPath, "www");
        Directory.CreateDirectory(Path.Combine(www, "apijson/3d"));
        File.WriteAllText(Path.Combine(www, "apijson/3d/resourse_2_0.json"), "{\"status\":0,\"data\":[]}");
        using (new ServerScope(www))
        {
            var manager = Place("");
            Common.CommonBaseUrlName = "unset";
            manager.DownloadFromUrlCombine(new PackageDownloader(), Bundle);   // the list is fetched and is empty
            Assert.True(BundleSetup.Await(() => Common.CommonBaseUrlName != "unset", 2000));
            Assert.Empty(TalmenixSigner.jsonData.datas.domains);

            Common.CommonBaseUrlName = "unset";
            manager.DownloadFromUrlCombine(new PackageDownloader(), Bundle);   // the empty list is already known
            Assert.Equal("", Common.CommonBaseUrlName);
        }
    }
}
