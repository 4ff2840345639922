using System;
using System.Reflection;
using Talmenix;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using UtilityTools.Project.Base;
using Xunit;

// Job 51: the overlay (CommonUI) and its tips, opened from their prefabs and closed by taps at their screen points.
public class OverlayUITests : ScreenTest
{
    [Fact]
    public void BackButtonToastAndPermissionTipOpenAndClose()
    {
        var ui = CommonUI.Instance;
        int backs = 0;
        ui.CreateBackButton(_ => backs++);
        UIInput.Tap(new Vector2(90, 990));
        UIInput.Tap(new Vector2(90, 990));
        Assert.Equal(1, backs); // one press a CreateBackButton

        ui.ShowToastTip("你好");
        var toast = ui.GetComponentInChildren<ToastTip>();
        Player.Run(1f);
        Assert.Equal("你好", toast.Text.text);
        Assert.Equal(1f, toast.CanvasGroup.alpha);
        Player.Run(2.5f);
        Assert.True(toast == null);

        var tip = ui.ShowMicrophonePermission("需要麦克风");
        Assert.Equal("需要麦克风", tip.Text2.text);
        UIInput.Tap(At(tip.CloseButton));
        Player.Run(0.5f);
        Assert.True(tip == null);
    }

    // 009a §F: closing the progress tip did not reach the caller's failure callback.
    [Fact]
    public void ProgressTipShowsThePercentAndItsCloseReportsFailure()
    {
        var ui = CommonUI.Instance;
        var progress = new UnityEvent<float>();
        int failed = 0;
        ui.CreateDownloadProgressTip(progress, "古诗", () => failed++);
        progress.Invoke(0.456f);
        var tip = ui.GetComponentInChildren<DownloadProgressTip>();
        Assert.Equal("46%", tip.ProgressText.text);
        Assert.Equal("正在下载古诗资源。", tip.ContentText1.text);
        UIInput.Tap(At(tip.CloseButton));
        Player.Run(0.5f);
        Assert.Equal(1, failed);
        Assert.False(ui.IsDownloadProgressTipActive);
    }

    // 009b §F16: the tip's network check never started, so it stayed up after the network came back.
    [Fact]
    public void NoNetworkTipStaysWhileOfflineAndClosesWhenTheNetworkReturns()
    {
        var ui = CommonUI.Instance;
        Player.Reachability = NetworkReachability.NotReachable;
        ui.ShowNoNetWorkTip();
        Player.Run(1f);
        Assert.True(ui.HasNoNetWorkTip);
        Player.Reachability = NetworkReachability.ReachableViaCarrierDataNetwork;
        Player.Run(0.2f);
        Assert.False(ui.HasNoNetWorkTip);
    }

    // 009a §F: clearing the popups on a Loading scene skipped the child after each one it removed.
    [Fact]
    public void ALoadingSceneClearsEveryPassingPopupAndKeepsTheLastingOnes()
    {
        // One overlay listens, as in the app: overlays of earlier tests (gone now) left their handler on the static event.
        var handler = (UnityAction<Scene, LoadSceneMode>)Delegate.CreateDelegate(typeof(UnityAction<Scene, LoadSceneMode>),
            typeof(CommonUI).GetMethod("OnSceneLoaded", BindingFlags.NonPublic | BindingFlags.Static));
        for (int i = 0; i < 100; i++) SceneManager.sceneLoaded -= handler;
        var ui = CommonUI.Instance;

        var loading = ui.ShowNetWorkLoading();
        var lasting = ui.Show<ToastTip>("Tip/Normal/ToastTip", true);
        ui.ShowClickFinger(new Vector2(500, 500));
        var finger = ui.transform.GetChild(ui.transform.childCount - 1).gameObject;
        SceneManager.LoadScene(nameof(SceneName.Loading));
        Player.Step(2);
        Assert.True(loading == null);
        Assert.True(finger == null);
        Assert.True(lasting != null);
    }

    [Fact]
    public void GuideMaskTakesTheHoleTapOnlyOnceOpenAndTheFingerTakesItsTap()
    {
        var ui = CommonUI.Instance;
        int guided = 0, fingered = 0;
        var hole = new Vector2(1400, 800); // seen through the overlay's camera, which must lie in front of the mask
        ui.ScreenPositionShowGuideMask(hole, () => guided++, 2f);
        UIInput.Tap(hole);
        Assert.Equal(0, guided); // still closing in
        Player.Run(0.4f);
        UIInput.Tap(hole);
        UIInput.Tap(hole);
        Assert.Equal(1, guided);

        ui.ShowClickFinger(new Vector2(500, 500), () => fingered++);
        Player.Step();
        UIInput.Tap(new Vector2(500, 500));
        Assert.Equal(1, fingered);

        // Fault mended: each call multiplied the finger's scale by the size, so a second one at 2 showed it at 4.
        ui.ShowClickFinger(new Vector2(500, 500), null, 2f);
        ui.ShowClickFinger(new Vector2(500, 500), null, 2f);
        Assert.Equal(Vector3.one * 2, ui.Reflection().GetFieldValue<GameObject>("_fingerObj").transform.localScale);
    }

    // Scene changes pause the game under the mask (timeScale 0) and resume it once the screen is covered.
    [Fact]
    public void TransitionMaskCoversAndUncoversWhileTheGameIsPaused()
    {
        bool covered = false, ended = false;
        Time.timeScale = 0f;
        CommonUI.Instance.ShowTransitionMask(() => { covered = true; Time.timeScale = 1f; }, () => ended = true);
        Player.Run(0.55f);
        Assert.True(covered);
        Assert.False(ended);
        Player.Run(0.5f);
        Assert.True(ended);
    }
}
