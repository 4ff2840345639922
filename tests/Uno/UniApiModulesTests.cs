using System;
using System.Collections.Generic;
using Talmenix.Uno;
using UnityEngine.StandIn;
using Xunit;

// Job 28: the framework's UniApi modules reached through UNI.
public class UniApiModulesTests : UnoTest
{
    [Fact]
    public void ModulesAnswerThroughUni()
    {
        FreshBoot();
        UNI.AppSettings.Set("uno.uni", 5);
        Assert.Equal(5, UNI.AppSettings.GetInt("uno.uni"));
        Assert.Equal(5, AppSettingsUniApi.GetInt("uno.uni")); // the same store

        Assert.Equal("{\"a\":[1,2]}", UNI.Global.ToJson(new Dictionary<string, int[]> { { "a", new[] { 1, 2 } } }));
        Assert.Equal(new[] { 1, 2 }, UNI.Global.FromJson<int[]>("[1,2]"));
        Assert.True(UNI.Global.IsInMainThread());

        Assert.Equal(ChineseHoliday.国庆节, UNI.Tools.GetHoliday(new DateTime(2024, 10, 1)));
        bool fired = false;
        UNI.Tools.TimerTimeout(0.1f, () => fired = true);
        Assert.True(Player.RunUntil(() => fired, 0.5f));

        Assert.Equal("a/b/c", UNI.Util.BuildPath("a", new[] { "b", "c" }));
        Assert.True(Player.RunUntil(() => UNI.AssetBundle.IsReady(), 1f)); // launched by its initializer
    }
}
