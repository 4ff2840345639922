using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using UtilityTools;
using UtilityTools.Project.Base;
using Xunit;

// Job 42: start-up through MyRuntimeInitialize (before and after the first scene).
public class StartUpTests : FrameworkTest
{
    [Fact]
    public void DebugBootSetsTheFlagsAndBringsOverlayReporterProfilerAndTheHiddenCheatPanel()
    {
        ParentCenterModel.StartTime = 0;
        GlobalConfigManager.VirtualDebug = true;
        DebugBuild.isDebugBuild = false;
        Boot();
        Player.Step();

        Assert.True(DebugBuild.isDebugBuild && Utility.IsDebugBuild);
        Assert.Equal(1000, Application.targetFrameRate);
        Assert.False(Input.multiTouchEnabled);
        Assert.NotNull(Object.FindObjectOfType<CommonUI>());
        Assert.NotNull(Object.FindObjectOfType<Reporter>());
        Assert.NotNull(Object.FindObjectOfType<ProfilerManager>());
        Assert.Contains(CheatButton.Instance.ButtonDatas, b => b.Name == "关闭广告");
        Assert.False(CheatButton.Instance.Canvas.activeSelf);
        // Slip mended: the play-time clock starts with the app (it was 0, so the first loading showed the rest screen).
        Assert.InRange(TimeUtility.GetCurrentTimeStamp() - ParentCenterModel.StartTime, 0, 60);
        NoExceptionLogged();
    }

    [Fact]
    public void ReleaseBootHasNoDebugTools()
    {
        GlobalConfigManager.VirtualDebug = false;
        DebugBuild.isDebugBuild = true;
        Boot();
        Player.Step();

        Assert.False(DebugBuild.isDebugBuild || Utility.IsDebugBuild);
        Assert.NotNull(Object.FindObjectOfType<CommonUI>());
        Assert.Null(Object.FindObjectOfType<Reporter>());
        Assert.Null(Object.FindObjectOfType<ProfilerManager>());
        Assert.False(CheatButton.Instance.ButtonDatas?.Exists(b => b.Name == "关闭广告") ?? false);
        Assert.False(CheatButton.Instance.Canvas.activeSelf);
        NoExceptionLogged();
    }

    // Fault mended: a destroyed cheat panel (Instance builds a new one) still heard scene unloads and threw on each.
    [Fact]
    public void ADestroyedCheatPanelNoLongerHearsSceneUnloads()
    {
        GlobalConfigManager.VirtualDebug = true;
        Boot();
        Object.Destroy(CheatButton.Instance.gameObject);
        Player.Step();
        SceneManager.LoadScene(SceneName.Menu.ToString());
        Player.Step();
        NoExceptionLogged();
    }
}
