/*
 * Boots the app with the virtual debug switch on or off and checks the cheat panel that start-up
 * creates. It covers the cells of a loop scroll list, a button that swaps its own label and calls
 * the ad banner, scene buttons dropped on a scene change, and an empty, hidden panel in release.
 * The switches it changes are static, so they are saved when the test is built and restored on
 * disposal.
 */
using System.Linq;
using Talmenix.Product;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using UnityEngine.UI;
using UtilityTools;
using UtilityTools.Project.Base;
using Xunit;

// Job 56: the debug cheat panel as start-up makes it (MyRuntimeInitialize), by the build's debug switch.
public class CheatPanelTests : ScreenTest
{
    /// <summary>
    /// Read when the test object is constructed, before any test sets them.
    /// </summary>
    readonly bool wasVirtual = GlobalConfigManager.VirtualDebug, wasDebug = DebugBuild.isDebugBuild;

    public override void Dispose()
    {
        base.Dispose();
        // The panel goes with this test's app; its scene handler must not outlive it on the static event.
        var panel = Object.FindObjectOfType<CheatButton>();
        // The delegate is rebuilt from the panel and the method name; delegates with the same
        // target and method are equal, so this removes that panel's subscription of that method.
        if (panel != null) SceneManager.sceneUnloaded -= (UnityAction<Scene>)System.Delegate.CreateDelegate(typeof(UnityAction<Scene>), panel, "SceneUnloaded");
        GlobalConfigManager.VirtualDebug = wasVirtual;
        // Both debug flags go back to the saved DebugBuild value.
        DebugBuild.isDebugBuild = Utility.IsDebugBuild = wasDebug;
    }

    CheatButton BootAs(bool debug)
    {
        GlobalConfigManager.VirtualDebug = debug;
        Boot();
        Player.Step();
        return CheatButton.Instance;
    }

    // The shown cells' names, top to bottom.
    static string[] Cells(CheatButton panel) => panel.LoopScrollRect.GetComponentsInChildren<ButtonItem>()
        .OrderByDescending(c => c.transform.position.y).Select(c => c.GetComponentInChildren<Text>().text).ToArray();

    /// <summary>
    /// Taps the first cell with that label, then steps a frame so the list is rebuilt before the
    /// next read.
    /// </summary>
    static void TapCell(CheatButton panel, string name)
    {
        UIInput.Tap(At(panel.LoopScrollRect.GetComponentsInChildren<ButtonItem>().First(c => c.GetComponentInChildren<Text>().text == name).gameObject));
        Player.Step();
    }

    [Fact]
    public void DebugBuildsGetTheAdButtonWhichSwapsItselfWhenTapped()
    {
        var panel = BootAs(true);
        Assert.False(panel.Canvas.activeSelf); // hidden until shown
        panel.Show();
        Assert.Equal(new[] { "展开" }, Cells(panel));
        TapCell(panel, "展开");
        Assert.Equal(new[] { "收起", "关闭广告" }, Cells(panel));

        // Only the ad calls logged from here on are compared: a hide, then a show.
        int from = ProductCalls.Log.Count;
        TapCell(panel, "关闭广告");
        Assert.Equal(new[] { "收起", "开启广告" }, Cells(panel));
        TapCell(panel, "开启广告");
        Assert.Equal(new[] { "收起", "关闭广告" }, Cells(panel));
        Assert.Equal(new[] { "Ads.BannerADHide()", "Ads.BannerADShow()" }, ProductCalls.Log.Skip(from).Where(l => l.StartsWith("Ads.")));
    }

    [Fact]
    public void ASceneChangeDropsTheSceneButtonsAndKeepsTheLastingOnes()
    {
        var panel = BootAs(true);
        panel.AddButton("本场景", () => { });
        // A frame passes between the two adds, so the second add sees the first one's button
        // already there.
        Player.Step();
        panel.AddButton("本场景", () => { }); // a name already there is ignored
        Player.Step();
        Assert.Equal(new[] { "展开", "关闭广告", "本场景" }, panel.ButtonDatas.Select(b => b.Name));
        // The two start-up buttons outlast the load of the menu scene; the button added in this
        // scene is dropped.
        SceneManager.LoadScene(nameof(SceneName.Menu));
        Player.Step();
        // Unity's overloaded != tells whether the panel object survived the load, not just whether
        // the reference is set.
        Assert.True(panel != null);
        Assert.Equal(new[] { "展开", "关闭广告" }, panel.ButtonDatas.Select(b => b.Name));
        panel.RemoveButton("关闭广告");
        Assert.Equal(new[] { "展开" }, panel.ButtonDatas.Select(b => b.Name));
    }

    [Fact]
    public void ReleaseBuildsGetNoButtons()
    {
        var panel = BootAs(false);
        panel.AddButton("作弊", () => { });
        Player.Step();
        // In release the list stays null, so the add is ignored and no cell is shown.
        Assert.Null(panel.ButtonDatas);
        Assert.Empty(Cells(panel));
        Assert.False(panel.Canvas.activeSelf);
    }
}
