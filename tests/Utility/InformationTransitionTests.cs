/*
 * Exercises extension methods that look up a saved entry by desc and animate toward it: a
 * transform tween, a curved move for LocalPosition and a camera tween. Each test records
 * snapshots, sets the starting state and starts a transition. It then advances the clock with
 * Player.Run and checks a midway value, the end callback count and the final state.
 */
using UnityEngine;
using UnityEngine.StandIn;
using UtilityTools;
using Xunit;

// Job 60: lookups by desc and animated transitions (the *Extension classes).
public class InformationTransitionTests : UtilityTest
{
    [Fact]
    public void TweenByDescReachesTheSavedPoseThenCallsBack()
    {
        var t = new GameObject("lid").transform;
        var info = t.gameObject.AddComponent<LocalTransformInfo>();
        info.Add();
        info._list[0].desc = "shut";
        t.localPosition = new Vector3(4, 0, 0);
        t.localEulerAngles = new Vector3(0, 0, 90);
        t.localScale = new Vector3(2, 2, 2);
        info.Add();
        info._list[1].desc = "up";
        // Snaps to "shut", which holds the defaults (zero position and rotation, unit scale), so
        // the tween starts there and heads for the values saved as "up".
        info.SetLocalTransformInfoByDesc("shut");

        bool done = false;
        info.TweenTargetPosByDesc("up", 0.5f, () => done = true);
        Player.Run(0.25f);
        Assert.False(done);
        // At 0.25 s of a 0.5 s tween, x lies between the start 0 and the target 4; the bounds are
        // loose so any easing passes.
        Assert.InRange(t.localPosition.x, 0.5f, 3.9f);
        Player.Run(0.4f);
        Assert.True(done);
        Near(new Vector3(4, 0, 0), t.localPosition);
        Near(new Vector3(0, 0, 90), t.localEulerAngles);
        Near(new Vector3(2, 2, 2), t.localScale);
    }

    // Slip mended (010 CurveMover): the last frame never wrote the target.
    [Fact]
    public void CurveMoveArcsAndLandsOnTheSavedPosition()
    {
        var go = new GameObject("ball");
        var lp = go.AddComponent<LocalPosition>();
        go.transform.localPosition = new Vector3(10, 0, 0);
        lp.Add();
        lp._list[0].desc = "goal";
        go.transform.localPosition = Vector3.zero;

        int ends = 0;
        lp.CurveMoverTargetPosByDesc("goal", 0.5f, endAction: () => ends++);
        Player.Run(0.25f);
        // Both ends sit at y 0, so a y above 1 midway shows the path arcs rather than running
        // straight.
        Assert.True(go.transform.localPosition.y > 1f);
        Player.Run(0.5f);
        Assert.Equal(1, ends);
        // Unity's overloaded null check: the object was not destroyed when the move finished.
        Assert.True(go != null);
        Near(new Vector3(10, 0, 0), go.transform.localPosition, 1e-4f);
    }

    // Slip mended: a second camera tween left the first running, which then pulled the camera back.
    [Fact]
    public void ANewCameraTweenReplacesTheRunningOne()
    {
        var go = new GameObject("cam");
        var cam = go.AddComponent<Camera>();
        var info = go.AddComponent<CameraInfo>();
        go.transform.localPosition = new Vector3(0, 0, -20);
        cam.orthographicSize = 10;
        info.Add();
        info._list[0].desc = "far";
        go.transform.localPosition = new Vector3(0, 0, -5);
        cam.orthographicSize = 2;
        info.Add();
        info._list[1].desc = "near";
        // Starts from "far": z -20 and orthographic size 10.
        info.SetCameraInfo("far");

        int ends = 0;
        info.TweenTargetDesc("near", 1f, () => ends++);
        Player.Run(0.1f);
        // After 0.1 s of the 1 s tween toward "near", a new tween back to "far" starts. Only one
        // callback may fire, and the camera must end at far's values.
        info.TweenTargetDesc("far", 0.3f, () => ends++);
        Player.Run(1.5f);
        Assert.Equal(1, ends);
        Near(new Vector3(0, 0, -20), go.transform.localPosition);
        Assert.Equal(10f, cam.orthographicSize, 3);
    }
}
