/*
 * Calls several framework modules through the UNI entry point after a fresh boot and checks that
 * each answers the same way as its direct API.
 */
using System;
using System.Collections.Generic;
using Talmenix.Uno;
using UnityEngine.StandIn;
using Xunit;

// Job 28: the framework's UniApi modules reached through UNI (calls not already in Uni/UniModulesTests).
public class UniApiModulesTests : UnoTest
{
    [Fact]
    public void ModulesAnswerThroughUni()
    {
        FreshBoot();
        // The value is written through AppSettingsUniApi and read back through UNI, so both must
        // reach the same store.
        AppSettingsUniApi.Set("uno.uni", 5L);
        Assert.Equal(5L, UNI.AppSettings.Get<long>("uno.uni"));
        UNI.AppSettings.DeleteKey("uno.uni");
        Assert.False(UNI.AppSettings.HasKey("uno.uni"));

        // The JSON is compact, with no spaces.
        Assert.Equal("{\"a\":[1,2]}", UNI.Global.ToJson(new Dictionary<string, int[]> { { "a", new[] { 1, 2 } } }));
        Assert.True(UNI.Global.IsInMainThread());

        Assert.Equal(ChineseHoliday.国庆节, UNI.Tools.GetHoliday(new DateTime(2024, 10, 1)));
        bool fired = false;
        // A 0.1 s timeout must fire within 0.5 s of play.
        UNI.Tools.TimerTimeout(0.1f, () => fired = true);
        Assert.True(Player.RunUntil(() => fired, 0.5f));

        // The uint overload reads the value as Unix seconds.
        Assert.Equal(new DateTime(2024, 1, 1, 0, 0, 0, DateTimeKind.Utc), UNI.Util.DateTimeFromTimestamp(1704067200u).ToUniversalTime());
        Assert.True(Player.RunUntil(() => UNI.AssetBundle.IsReady(), 1f)); // launched by its start-up initializer
    }
}
