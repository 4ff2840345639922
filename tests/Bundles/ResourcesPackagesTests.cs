/*
 * Tests that the package list maps a package to its bundles and to the items still to be
 * downloaded, and that it survives a save and reload through both a file and a ScriptableObject. A
 * further test checks that a bundle on disk counts as present only when its MD5 matches the
 * manifest, and that the accepted hash is then kept in DownloadCache.cfg. Both tests start a
 * manager through BundleSetup and read its manifest and package list.
 */
using System.IO;
using System.Linq;
using Talmenix.Uno;
using Talmenix.Uno.AssetBundleManager;
using UnityEngine;
using Xunit;

// Job 22: manifest and package data (ResourcesPackages, DownloadCache, the package ScriptableObject).
public class ResourcesPackagesTests : GameTest
{
    [Fact]
    public void PackagesNameTheirBundlesAndWhatMustBeDownloaded()
    {
        var manager = BundleSetup.StartManager();
        ResourcesPackages packages = manager.ResourcesPackages;
        ResourcesManifest manifest = manager.ResourcesManifest;

        // An asset and a scene lead to the bundles holding them; a shipped bundle is not downloaded.
        Assert.Equal(new[] { "sample", "scenes" }, packages.FindAssetBundles("sample", manifest).OrderBy(n => n));
        Assert.Empty(packages.FindDownloadFullNames("sample", manifest));
        // An unknown package gives null, not an empty list.
        Assert.Null(packages.FindAssetBundles("none", manifest));

        // A plain file of a package is downloaded beside its bundles (versioned name, size).
        packages.Find("extra").AssetsAndBundles["words.bin"] = new ResourcesPackagesData.AssetData { Name = "words.bin", AssetType = emPackAssetType.File, Size = 9 };
        var items = packages.FindDownloadFullNames("extra", manifest);
        // Order matters here: the bundle comes first under its versioned name, then the plain
        // file.
        Assert.Equal(new[] { "extra_1:175", "words.bin:9" }, items.Select(i => i.Name + ":" + i.Size));

        // Saved and read back as the file, and as the asset copy of the list.
        string file = Path.Combine(Application.persistentDataPath, "packages.cfg");
        Assert.True(packages.Save(file));
        var copy = new ResourcesPackages();
        Assert.True(copy.Load(file));
        // The loaded copy's Md5String is the MD5 of the file's bytes as read.
        Assert.Equal(FileHelper.GetMd5(file), copy.Md5String);
        Assert.Equal(emPackAssetType.File, copy.Find("extra").AssetsAndBundles["words.bin"].AssetType);
        var so = ScriptableObject.CreateInstance<AssetPackagesScriptableObject>();
        // An asset flagged IsAssetBundle is what FindAssetBundles reports for package p.
        so.Contents = new[] { new AssetPackagesScriptableObject.PackageData { PackageName = "p", AssetDataContents = new[] { new ResourcesPackagesData.AssetData { Name = "extra", IsAssetBundle = true } } } };
        Assert.True(copy.LoadFromScriptableObject(so));
        Assert.Equal(new[] { "extra" }, copy.FindAssetBundles("p", manifest));
    }

    [Fact]
    public void DownloadedBundleCountsOnceItsMd5MatchesAndIsRemembered()
    {
        var manager = BundleSetup.StartManager();
        string file = Path.Combine(Common.PATH, "extra_1");
        File.WriteAllText(file, "broken");
        // A file with the wrong content at the bundle's path does not count, and no cache file is
        // written for it.
        Assert.False(manager.IsExistPackage("extra"));
        Assert.False(File.Exists(Path.Combine(Common.PATH, "DownloadCache.cfg")));

        File.Copy(Path.Combine(BundleSetup.Root, "stubs/GameServer/www/Public/U3Dfile/Characters/AssetBundle/Android/extra_1"), file, true);
        // The real bundle from the server stub now matches the manifest, so the package counts as
        // present and its hash is recorded.
        Assert.True(manager.IsExistPackage("extra"));
        Assert.Equal("downloaded from the CDN", manager.LoadAsset<TextAsset>("assets/bundleres/extra.txt", false, false).text.Trim());
        var cache = new DownloadCache();
        Assert.True(cache.Load(Path.Combine(Common.PATH, "DownloadCache.cfg")));
        Assert.Equal(manager.ResourcesManifest.Data.AssetBundles["extra"].Md5, cache.GetHash("extra"));
    }
}
