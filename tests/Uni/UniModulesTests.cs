/*
 * Checks that the UNI facades give the same answers as the game's modules they reach by name:
 * settings, channel and language, config, util helpers, asset bundles, logging, scene loading,
 * JSON and coroutines. The constructor boots the game, and xUnit builds a new instance for each
 * test, so every test starts from a booted state that UNI and the modules share.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Talmenix.Uno;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;

// Jobs 29 and 28: UNI reaches the game's own modules in bb-uno and bb-uno-internal by name.
public class UniModulesTests : GameTest
{
    public UniModulesTests() { Boot(); }

    [Fact]
    public void UniAnswersAsTheModulesDo()
    {
        // A value written through UNI is read back both through AppSettingsUniApi and through UNI,
        // which shows the two read one store.
        UNI.AppSettings.Set("uni-key", 7);
        Assert.Equal(7, AppSettingsUniApi.GetInt("uni-key"));
        Assert.Equal(7, UNI.AppSettings.GetInt("uni-key"));
        Assert.Equal("A000", UNI.Global.ChannelString());
        Assert.Equal("zh", UNI.Global.GetLanguage());
        Assert.Equal(UnoCfg.App.GetString("language"), UNI.Cfg.App.GetString("language"));
        var t = new DateTime(2021, 3, 4, 5, 6, 7);
        Assert.Equal(UtilUniApi.DateTimeToTimeStamp(t), UNI.Util.DateTimeToTimeStamp(t));
        Assert.Equal(UtilUniApi.BuildPath("a", "b", "c"), UNI.Util.BuildPath("a", new[] { "b", "c" }));

        // The bundle manager is started before IsReady and LoadAsset are called, and the asset is
        // named by its full path under Assets/BundleRes.
        BundleSetup.StartManager();
        Assert.True(UNI.AssetBundle.IsReady());
        Assert.Equal("hello from a bundle", UNI.AssetBundle.LoadAsset<TextAsset>("Assets/BundleRes/Hello.txt", false).text.Trim());

        UNI.Log.Info(new object[] { "uni-log-line" });
        Assert.Contains(Logs, l => l.text.Contains("uni-log-line"));

        // NexeSceneName reports the target as soon as LoadScene returns, but the active scene only
        // changes after frames run, within the limit passed to RunUntil.
        UNI.Loading.LoadScene("Menu", null);
        Assert.Equal("Menu", UNI.Loading.NexeSceneName());
        Assert.True(Player.RunUntil(() => !UNI.Loading.IsLoading(), 1));
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
    }

    // 002 §F2: FromJson(s) and FromJson<T>(s) share one cache entry when the key leaves out the generic arguments.
    [Fact]
    public void PlainAndGenericCallsOfOneNameReachTheirOwnMethods()
    {
        // The plain overload is called both before and after the generic one, so each call must
        // reach its own method rather than an entry cached under the shared name.
        Assert.Equal(new[] { 1, 2 }, UNI.Global.FromJson("[1,2]").To<int[]>());
        Assert.Equal(new[] { 1, 2 }, UNI.Global.FromJson<int[]>("[1,2]"));
        Assert.Equal(new[] { 1, 2 }, UNI.Global.FromJson("[1,2]").To<int[]>());
    }

    // 002 §F4: CoroutineStop(uint) must bind ToolsUniApi.CoroutineStop(uint), not the earlier (object) overload.
    [Fact]
    public void CoroutineStopsByItsId()
    {
        int ticks = 0;
        IEnumerator Count() { while (true) { ticks++; yield return null; } }
        // Three steps let the coroutine tick; stoppedAt above zero shows it ran, and an unchanged
        // count after three more steps shows that stopping by id ended it.
        uint id = UNI.Tools.CoroutineStart(Count(), new GameObject("owner"));
        Player.Step(3);
        UNI.Tools.CoroutineStop(id);
        int stoppedAt = ticks;
        Player.Step(3);
        Assert.True(stoppedAt > 0);
        Assert.Equal(stoppedAt, ticks);
    }
}
