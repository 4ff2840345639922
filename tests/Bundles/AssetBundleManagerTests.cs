/*
 * Tests asset bundle loading after StartManager. An asset and a scene load from the "sample"
 * bundle, and the facade's unload flags decide when a loaded asset is destroyed. The static
 * LoadPattern decides whether loads go to bundles or to built-in Resources.
 */
using Talmenix.Uno.AssetBundleManager;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;

// Job 21: asset bundles (initializer, manager, UniApi facade, ResourcesManager, SceneResourcesManager, load patterns).
public class AssetBundleManagerTests : GameTest
{
    /// <summary>
    /// This asset is held by the "sample" bundle.
    /// </summary>
    const string Hello = "Assets/BundleRes/Hello.txt";

    [Fact]
    public void InitializerReadsTheManifestAndAssetsAndScenesComeFromBundles()
    {
        var manager = BundleSetup.StartManager();
        Assert.True(manager.IsReady);
        Assert.Equal("hello from a bundle", ResourcesManager.Load<TextAsset>(Hello).text.Trim());

        string loaded = null;
        // True means the load started, and the callback receives the scene name once the scene is
        // loaded; RunUntil steps frames for at most 1 s.
        Assert.True(SceneResourcesManager.LoadSceneAsync("BundleScene", n => loaded = n));
        Assert.True(Player.RunUntil(() => loaded != null, 1f));
        Assert.Equal("BundleScene", loaded);
        Assert.Equal("BundleScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void FacadeDefaultsKeepTheAssetUntilTheCacheIsUnloaded()
    {
        BundleSetup.StartManager();
        var cached = AssetBundleManagerUniApi.LoadAsset<TextAsset>(Hello);   // unload bundle and its objects: deferred
        Player.Step();
        // Unity's == null is true for a destroyed object, so this shows the cached asset survives
        // a frame and is destroyed only by UnloadAssetBundleCache(true).
        Assert.True(cached != null);
        AssetBundleManagerUniApi.UnloadAssetBundleCache(true);
        Assert.True(cached == null);
        // Passing false leaves the asset out of the cache, so UnloadAssetBundleCache leaves it
        // alone and only UnloadAllAssetBundle destroys it.
        var resident = AssetBundleManagerUniApi.LoadAsset<TextAsset>(Hello, false);
        AssetBundleManagerUniApi.UnloadAssetBundleCache(true);
        Assert.True(resident != null);
        AssetBundleManagerUniApi.UnloadAllAssetBundle(true);
        Assert.True(resident == null);

        Assert.Null(AssetBundleManagerUniApi.LoadAsset<TextAsset>("assets/none.txt"));
        Assert.Equal(new[] { "sample" }, AssetBundleManagerUniApi.FindAllAssetBundleNameByAsset(Hello));
        Assert.True(AssetBundleManagerUniApi.CheckPackageExists("sample"));
        // The check is false when any of the names given has not been downloaded.
        Assert.False(AssetBundleManagerUniApi.CheckPackageExists(new[] { "sample", "extra" }));   // extra is not downloaded
        Assert.False(AssetBundleManagerUniApi.IsAssetExists("assets/bundleres/extra.txt"));
    }

    [Fact]
    public void LoadPatternsRouteBetweenBundlesAndBuiltInResources()
    {
        BundleSetup.StartManager();
        try
        {
            Assert.Null(ResourcesManager.Load<TextAsset>("Assets/Resources/UnoCfg.txt"));   // default: bundles only
            // Both LoadPattern fields are static, so the finally block puts DefaultLoadPattern
            // back for later tests.
            ResourcesManager.LoadPattern = SceneResourcesManager.LoadPattern = new OriginalResourcesLoadPattern();
            Assert.NotNull(ResourcesManager.Load<TextAsset>("Assets/Resources/UnoCfg.txt"));
            Assert.Null(ResourcesManager.Load<TextAsset>(Hello));
            // Under OriginalResourcesLoadPattern the bundle asset and the bundle scene can't be
            // reached, while the built-in scene "Loading" still loads.
            Assert.False(SceneResourcesManager.LoadSceneAsync("BundleScene", null));
            Assert.NotNull(SceneResourcesManager.LoadSceneAsync("Loading"));
        }
        finally
        {
            ResourcesManager.LoadPattern = SceneResourcesManager.LoadPattern = new DefaultLoadPattern();
        }
    }
}
