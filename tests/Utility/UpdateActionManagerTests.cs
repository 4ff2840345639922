/*
 * Tests per-frame actions registered with UpdateActionManager. Each action receives the frame
 * delta, the newest action runs first, and a removal made inside a running action takes effect in
 * the same frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;
using UtilityTools;
using Xunit;

// Job 66: per-frame actions (UpdateActionManager).
public class UpdateActionManagerTests : UtilityTest
{
    [Fact]
    public void ActionsRunEachFrameNewestFirstUntilRemoved()
    {
        var calls = new List<string>();
        Action<float> a = dt => calls.Add("a" + dt), b = dt => calls.Add("b" + dt);
        UpdateActionManager.Instance.AddAction(a);
        UpdateActionManager.Instance.AddAction(b);
        Player.Step();
        // b, added last, runs first, and both receive Player.FrameTime as their delta.
        Assert.Equal(new[] { "b" + Player.FrameTime, "a" + Player.FrameTime }, calls);
        UpdateActionManager.Instance.RemoveAction(a);
        calls.Clear();
        Player.Step();
        Assert.Equal(new[] { "b" + Player.FrameTime }, calls);
    }

    // Slip mended: removing an earlier action during the loop shifted the list, so an action ran twice.
    [Fact]
    public void RemovingAnEarlierActionMidLoopRunsEachOtherOnce()
    {
        var m = UpdateActionManager.Instance;
        int a = 0, b = 0, c = 0;
        Action<float> first = _ => a++;
        m.AddAction(first);
        m.AddAction(_ => b++);
        m.AddAction(_ => { c++; m.RemoveAction(first); });
        Player.Step();
        // Newest first means c runs, then b. c removes first before the loop reaches it, so a
        // never runs, and b and c each run exactly once.
        Assert.Equal((0, 1, 1), (a, b, c));
    }
}
