/*
 * Drives the native bridge through its recorded call log. It covers protocol calls from
 * PlatformInteractive, messages dispatched by name to [HandleNativeMessage] handlers and forwarded
 * to NotificationManager listeners, the welcome splash hand-off, and the banner's show, close and
 * open rules. The constructor clears ProductCalls.Log so each test reads only its own calls.
 */
using System;
using System.Collections.Generic;
using Talmenix.Product;
using UnityEngine.StandIn;
using UtilityTools;
using UtilityTools.Project.Base;
using Xunit;

// Job 55: the native bridge (PlatformInteractive protocol calls and [HandleNativeMessage] handlers), the welcome
// splash hand-off (ChineseWelcome) and the banner (ProjectAD), against the stubs/Product stand-ins.
public class NativeBridgeTests : FrameworkTest
{
    readonly List<string> got = new List<string>();

    public NativeBridgeTests() { ProductCalls.Log.Clear(); }

    void Got(CallBackType type, string data) => got.Add(type + " " + data);

    // Slip mended on the way: the login reply was sent as 登陆 while Login listens on 登录.
    [Fact]
    public void CallsReachTheShellAndItsRepliesReachTheirListeners()
    {
        var events = NotificationManager<CallBackType, string>.Instance;
        // The listeners are removed in finally because the NotificationManager instance is shared,
        // and a failed assertion would otherwise leave Got registered for later tests.
        foreach (var type in new[] { CallBackType.登录, CallBackType.检测用户信息, CallBackType.验证码 }) events.AddEventListener(type, Got);
        try
        {
            // With no reply from the shell, SendCode and CodeLogin report failure at once, which
            // gives the first two recorded entries with code 0.
            PlatformInteractive.SendCode("13800000000");
            PlatformInteractive.CodeLogin("13800000000", "1234");
            Assert.Equal(Environment.MachineName, PlatformInteractive.GetDeviceModel());
            Assert.Contains("Native.OpenProtocolForSuccess(talmenix://account/postLogin, { phone = 13800000000, code = 1234 })", ProductCalls.Log);

            Assert.True(HandleNativeMessageAttribute.Dispatch("PARENT_CENTER_SEND_CODE_CALLBACK", "sent"));
            // Dispatch returns true when a handler exists for the name and false for an unknown
            // one. The code 1 change is forwarded as a 登录 reply, but after CheckUser the same
            // message arrives as 检测用户信息, so its target follows the last call made.
            Assert.True(HandleNativeMessageAttribute.Dispatch("PARENT_CENTER_USER_INFO_CHANGE_CALLBACK", "{\"code\":1}"));
            PlatformInteractive.CheckUser();
            HandleNativeMessageAttribute.Dispatch("PARENT_CENTER_USER_INFO_CHANGE_CALLBACK", "{\"code\":0}");
            Assert.False(HandleNativeMessageAttribute.Dispatch("NO_SUCH_MESSAGE", ""));
            Assert.Equal(new[] { "验证码 {\"code\":0,\"msg\":\"验证码发送失败\"}", "登录 {\"code\":0,\"msg\":\"登录失败\"}", "验证码 sent", "登录 {\"code\":1}", "检测用户信息 {\"code\":0}" }, got);
        }
        finally
        {
            foreach (var type in new[] { CallBackType.登录, CallBackType.检测用户信息, CallBackType.验证码 }) events.RemoveEventListener(type, Got);
        }
    }

    // The game waits for the shell's END_SPLASH, then closes the splash (0.5 s) and enters (0.8 s); it leaves on destroy.
    [Fact]
    public void WelcomeWaitsForTheLaunchAnimationThenHandsOver()
    {
        PlatformInteractive.LaunchDidAnimated = PlatformInteractive.HadStartSplash = false;
        bool splashed = false;
        UnityEngine.Events.UnityAction<string, bool> onSplashed = (_, b) => splashed = b;
        NotificationManager<string, bool>.Instance.AddEventListener(PlatformInteractive.StartSplashed, onSplashed);
        var welcome = ChineseWelcome.Ins;
        welcome.Init();
        Player.Run(0.5f);
        Assert.False(splashed);

        // END_SPLASH from the shell starts the hand-off, and two frames pass before the
        // StartSplashed notification carries true.
        HandleNativeMessageAttribute.Dispatch("END_SPLASH", "false");
        Player.Step(2);
        Assert.True(splashed);
        NotificationManager<string, bool>.Instance.RemoveEventListener(PlatformInteractive.StartSplashed, onSplashed);
        Player.Run(1f);
        Assert.Equal(new[] { "Welcome.CloseSplashScreen()", "Welcome.Enter()" }, ProductCalls.Log.FindAll(l => l.StartsWith("Welcome.")));
        Assert.True(WelcomeSceneUniApi.InWelcome);
        // InWelcome stays true until the welcome object is destroyed, which takes effect on the
        // next frame.
        UnityEngine.Object.Destroy(welcome.gameObject);
        Player.Step();
        Assert.False(WelcomeSceneUniApi.InWelcome);
    }

    [Fact]
    public void BannerShowsOnlyWhileOpen()
    {
        try
        {
            ProjectAD.Show();
            Assert.True(AdsUniApi.BannerADIsShown());
            ProjectAD.Close();
            Assert.False(AdsUniApi.BannerADIsShown());
            // After Close, Show no longer shows the banner until Open is called; the finally block
            // calls Open so later tests start with the banner allowed.
            ProjectAD.Show();
            Assert.False(AdsUniApi.BannerADIsShown());
        }
        finally { ProjectAD.Open(); }
        Assert.True(AdsUniApi.BannerADIsShown());
    }
}
