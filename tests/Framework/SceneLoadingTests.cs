using System.Collections;
using System.Collections.Generic;
using Talmenix.Uno;
using Talmenix.Product;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using UtilityTools;
using UtilityTools.Project.Base;
using Xunit;

// Job 49: scene changes through the loading scene (SM, LoadSceneManager, LoadingBase, QiMiaoLoading, BuildInSceneConfig).
public class SceneLoadingTests : FrameworkTest
{
    readonly List<string> shown = new List<string>();

    public SceneLoadingTests()
    {
        Player.SceneBuilding += Place;
        SceneManager.activeSceneChanged += Shown;
        GlobalConfigManager.VirtualDebug = false;
        ParentCenterModel.StartTime = 0;
        Boot();
        DebugBuild.isDebugBuild = true;    // the rest screen tells of itself in the log
        shown.Clear();
    }

    public override void Dispose()
    {
        Player.SceneBuilding -= Place;
        SceneManager.activeSceneChanged -= Shown;
        base.Dispose();
    }

    // What the loading scenes hold (as the Player places it).
    static void Place(Scene scene)
    {
        if (scene.name == nameof(SceneName.Loading)) new GameObject("QiMiaoLoading").AddComponent<QiMiaoLoading>();
    }

    void Shown(Scene from, Scene to) => shown.Add(to.name);

    static bool Reached(SceneName scene) => Player.RunUntil(() => SceneManager.GetActiveScene().name == scene.ToString(), 2f);

    // Slip mended on the way: the play-time clock was 0 until the first loading, so that loading showed the rest screen.
    [Fact]
    public void SceneIsReachedThroughTheLoadingSceneWithTheBannerShown()
    {
        ProductCalls.Log.Clear();
        SM.LoadScene(SceneName.StartScene);
        Assert.True(Reached(SceneName.StartScene));
        Assert.Equal(new[] { "Loading", "StartScene" }, shown);
        Assert.Contains("Ads.BannerADShow()", ProductCalls.Log);
        Assert.DoesNotContain(Logs, l => l.text.Contains("休息"));
        NoExceptionLogged();
    }

    // Slip mended: the unload was left to the loading screen, which is gone with its scene before the 0.3 s.
    [Fact]
    public void HeadingToTheMainSceneUnloadsTheBundlesAfterwards()
    {
        var manager = BundleSetup.StartManager();
        Assert.True(Player.RunUntil(() => manager.IsReady, 1f));
        Assert.NotNull(manager.LoadAsset<TextAsset>("Assets/BundleRes/Hello.txt", false, false));
        SM.LoadScene(SceneName.主场景);
        Assert.True(Reached(SceneName.主场景));
        Assert.NotEmpty(AssetBundle.GetAllLoadedAssetBundles());
        Player.Run(0.4f);
        Assert.Empty(AssetBundle.GetAllLoadedAssetBundles());
    }

    // Jobs 9 and 10: ownerless coroutines and timers live on a DontSave object, which a scene change keeps.
    [Fact]
    public void OwnerlessCoroutinesAndTimersGoOnAcrossASceneChange()
    {
        int coroutine = 0, timer = 0;
        IEnumerator Count() { while (true) { coroutine++; yield return null; } }
        ToolsUniApi.CoroutineStart(Count(), null);
        TimerSystem.FrameLoop(() => timer++);
        SM.LoadScene(SceneName.StartScene);
        Assert.True(Reached(SceneName.StartScene));
        (int c, int t) = (coroutine, timer);
        Player.Step(3);
        Assert.Equal((c + 3, t + 3), (coroutine, timer));
    }
}
