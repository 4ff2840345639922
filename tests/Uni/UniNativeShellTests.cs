/*
 * Checks the UNI facades over the native shell and SDK classes: ads, analytics, the parent gate
 * and sign-in, native protocols, splash and sub-package state, self ads, speech evaluation,
 * sharing, keychain and mute. Each test acts through UNI and then reads the static state of the
 * matching UniApi class, such as OpenEvents, InWelcome, Playing or Modules, so the facade and that
 * class must share this state. No service answers here: no reward is granted, nobody is signed in,
 * and sharing and speech evaluation end with the code -1.
 */
using System.Collections.Generic;
using Talmenix.Product;
using Talmenix.Product.SuperApp;
using Talmenix.Uno.UniApi.DataConvert;
using Xunit;

// Job 30: UNI reaches the native shell and SDK stand-ins in Assembly-CSharp (stubs/Product), one test a class group.
public class UniNativeShellTests : GameTest
{
    public UniNativeShellTests() { Boot(); }

    [Fact]
    public void AdsKeepTheBannerStateAndGrantNoReward()
    {
        // The banner's shown state is held between calls, so Show and Hide flip what
        // BannerADIsShown reports.
        UNI.Ads.BannerADShow();
        Assert.True(UNI.Ads.BannerADIsShown());
        UNI.Ads.BannerADHide();
        Assert.False(UNI.Ads.BannerADIsShown());
        bool? rewarded = null;
        bool closed = false;
        // Both callbacks are checked right after the call, so RewardVideoShow runs them before
        // returning: first false for the reward, then the close action.
        UNI.Ads.RewardVideoShow("scene", r => rewarded = r, () => closed = true);
        Assert.False(rewarded);
        Assert.True(closed);
    }

    [Fact]
    public void AnalyticsEventsStayOpenUntilEnded()
    {
        // The open event is kept under its three strings joined with "|", and EventEnd with the
        // same arguments removes that key.
        UNI.Umeng.EventBegin("level", "1", "start", false);
        Assert.Contains("level|1|start", UmengUniApi.OpenEvents);
        UNI.Umeng.EventEnd("level", "1", "start", false);
        Assert.DoesNotContain("level|1|start", UmengUniApi.OpenEvents);
        UNI.Aiolos.EventBegin("play");
        Assert.Contains("play", AiolosUniApi.OpenEvents);
        UNI.Aiolos.EventEnd("play");
        Assert.DoesNotContain("play", AiolosUniApi.OpenEvents);
    }

    [Fact]
    public void ParentGateCallsBackAndNobodyIsSignedIn()
    {
        bool passed = false, cancelled = false;
        // The gate stays open until VerifyAnswer is given; a false answer closes it and runs only
        // the cancel callback.
        UNI.GameCenter.VerifyShow(() => passed = true, () => cancelled = true);
        Assert.True(UNI.GameCenter.VerifyIsShown());
        GameCenterUniApi.VerifyAnswer(false);
        Assert.False(UNI.GameCenter.VerifyIsShown());
        Assert.True(cancelled && !passed);
        Assert.False(UNI.GameCenter.IsLogin());
        Assert.Equal(0, UNI.ParentCenterData.BabyAge());
        Assert.Null(UNI.ParentCenterData.Name());
    }

    [Fact]
    public void NativeProtocolsOpenShellScreensOnlyAndAnswerUnpaid()
    {
        // A feedback protocol counts as a success, while a pay protocol does not, and the
        // membership query answers false.
        Assert.True(UNI.Native.OpenProtocolForSuccess("talmenix://business/openFeedback"));
        Assert.False(UNI.Native.OpenProtocolForSuccess("talmenix://account/thirdPay"));
        Assert.False(UNI.Native.OpenProtocolForData("talmenix://account/isMembers").AsBool());
        Assert.True(UNI.Native.GetFreeDiskSpaceInMB() > 0);
    }

    [Fact]
    public void SplashSubPackageAndSelfAdKeepTheirState()
    {
        UNI.Welcome.Enter();
        UNI.Welcome.StartSplashScreen();
        Assert.True(WelcomeSceneUniApi.InWelcome && WelcomeSceneUniApi.SplashShown);
        UNI.Welcome.CloseSplashScreen();
        UNI.Welcome.Leave();
        Assert.False(WelcomeSceneUniApi.InWelcome || WelcomeSceneUniApi.SplashShown);
        // SetPlayTime records the sub-package name as the one playing, and EndPlay sets it back to
        // null.
        UNI.SubPkgManager.SetPlayTime("sub", "{}");
        Assert.Equal("sub", SubPackageHandlerUniApi.Playing);
        UNI.SubPkgManager.EndPlay();
        Assert.Null(SubPackageHandlerUniApi.Playing);
        Assert.False(UNI.SelfAD.IsAvaliable());
        // With no self ad available, ShowSelfAD gives back a default value.
        Assert.True(UNI.SelfAD.ShowSelfAD().IsDefault);
        UNI.SelfAD.AddModule("m");
        Assert.Contains("m", SelfADUniApi.Modules);
    }

    [Fact]
    public void SpeechEvaluationRaisesItsEventsAndEndsWithoutAService()
    {
        var seen = new List<string>();
        UNI.SpeechEval.GetBeginEvent().AddListener(() => seen.Add("begin"));
        // The end event carries a code and a message; with no service, Stop raises it with code
        // -1, after the begin event that Start raised.
        UNI.SpeechEval.GetEndEvent().AddListener((code, msg) => seen.Add("end " + code));
        UNI.SpeechEval.Initialize();
        UNI.SpeechEval.Start(1, "apple");
        Assert.True(UNI.SpeechEval.IsEvaluating());
        UNI.SpeechEval.Stop();
        Assert.False(UNI.SpeechEval.IsEvaluating());
        Assert.Equal(new[] { "begin", "end -1" }, seen);
    }

    [Fact]
    public void ShareFailsAndKeychainAndMuteAreKept()
    {
        int code = 0;
        // The callback runs before DirectShare returns and receives -1 as its code.
        UNI.Social.DirectShare(default(UniApiSocialPlatform), "t", "c", "i.png", "u", (p, c, m) => code = c);
        Assert.Equal(-1, code);
        UNI.Global.KeyChainSet("k", "v");
        Assert.Equal("v", UNI.Global.KeyChainGet("k"));
        UNI.Global.KeyChainDel("k");
        Assert.Null(UNI.Global.KeyChainGet("k"));
        // Passing true twice sets both flags, and the one-argument call with false clears both.
        UNI.Global.SetMuteAll(true, true);
        Assert.True(BBAudio.MuteAll && BBAudio.ExceptBBAudio);
        UNI.Global.SetMuteAll(false);
        Assert.False(BBAudio.MuteAll || BBAudio.ExceptBBAudio);
    }
}
