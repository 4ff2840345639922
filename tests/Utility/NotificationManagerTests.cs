/*
 * Tests the generic NotificationManager singletons, one for each combination of event enum and
 * argument types, across scene loads. A scene unload clears a manager's listeners unless its
 * CanCrossScene is set. A manager kept in a variable must still accept listeners and dispatch
 * after that clear.
 */
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using UtilityTools;
using Xunit;

// Job 64: the event bus NotificationManager (1 to 4 arguments).
public class NotificationManagerTests : UtilityTest
{
    /// <summary>
    /// Each enum, paired with its argument types, closes a different generic type and so gets its
    /// own singleton manager.
    /// </summary>
    enum Ev { Hit, Miss }
    enum Ev1 { Ping }
    enum Ev4 { Go }

    /// <summary>
    /// Loads scene 0 and steps one frame so the unload is handled; each test begins with it to
    /// start from a fresh scene.
    /// </summary>
    static void NextScene()
    {
        SceneManager.LoadScene(0);
        Player.Step();
    }

    [Fact]
    public void ListenersGetTheArgumentsUntilASceneUnloadUnlessCrossScene()
    {
        NextScene();
        var got = new List<string>();
        NotificationManager<Ev, int, string>.Instance.AddEventListener(Ev.Hit, (e, n, s) => got.Add(e + ":" + n + s));
        NotificationManager<Ev1>.Instance.CanCrossScene = true;
        NotificationManager<Ev1>.Instance.AddEventListener(Ev1.Ping, e => got.Add("ping"));
        NotificationManager<Ev, int, string>.Instance.DispatchEvent(Ev.Hit, 3, "x");
        // Ev.Miss has no listener, so this dispatch adds nothing.
        NotificationManager<Ev, int, string>.Instance.DispatchEvent(Ev.Miss, 4, "y");
        Assert.Equal(new[] { "Hit:3x" }, got);

        NextScene();
        got.Clear();
        // The Hit listener was dropped by the unload, while Ping survives because its manager is
        // cross-scene.
        NotificationManager<Ev, int, string>.Instance.DispatchEvent(Ev.Hit, 5, "z");
        NotificationManager<Ev1>.Instance.DispatchEvent(Ev1.Ping);
        Assert.Equal(new[] { "ping" }, got);
    }

    // Slip mended: the unload handler of a cleared manager wiped the newer, cross-scene one on the next unload.
    [Fact]
    public void ANewerCrossSceneManagerSurvivesTheOldUnloadHandler()
    {
        NextScene();
        NotificationManager<Ev4, int, int, int>.Instance.AddEventListener(Ev4.Go, (e, a, b, c) => { });
        // This load clears the first listener. The manager is then marked cross-scene and given a
        // new listener, which must survive the next load and sum 1+2+3 to 6.
        NextScene();
        int sum = 0;
        NotificationManager<Ev4, int, int, int>.Instance.CanCrossScene = true;
        NotificationManager<Ev4, int, int, int>.Instance.AddEventListener(Ev4.Go, (e, a, b, c) => sum += a + b + c);
        NextScene();
        NotificationManager<Ev4, int, int, int>.Instance.DispatchEvent(Ev4.Go, 1, 2, 3);
        Assert.Equal(6, sum);
    }

    // Fault mended: a manager kept in a variable had no dictionary after a scene unload, so adding or dispatching
    // through it threw.
    [Fact]
    public void AManagerKeptAcrossASceneUnloadCanStillBeUsed()
    {
        NextScene();
        var three = NotificationManager<Ev, int, string>.Instance;
        var four = NotificationManager<Ev4, int, int, int>.Instance;
        three.AddEventListener(Ev.Hit, (e, n, s) => { });
        four.AddEventListener(Ev4.Go, (e, a, b, c) => { });
        // After the unload the kept references still work. The four-argument manager has no
        // listeners left, so only the new three-argument listener adds 1.
        NextScene();
        int got = 0;
        three.AddEventListener(Ev.Hit, (e, n, s) => got += n);
        three.DispatchEvent(Ev.Hit, 1, "");
        four.DispatchEvent(Ev4.Go, 1, 2, 3);
        Assert.Equal(1, got);
    }
}
