/*
 * Checks TimerSystem timers driven by the player's frames and game time. It covers timeouts,
 * intervals and frame loops, ending them through an owner or RemoveTimer, and SimpleTimer ticked
 * by hand.
 */
using System.Collections.Generic;
using Talmenix;
using Talmenix.Uno;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

// Job 10: timers on game time.
public class TimerTests : UnoTest
{
    /// <summary>
    /// Counts FixedUpdate calls so the fixed-frame loop can be compared with them.
    /// </summary>
    class FixedSteps : MonoBehaviour { public int n; void FixedUpdate() => n++; }

    [Fact]
    public void TimersFireOnGameTime()
    {
        int timeouts = 0, intervals = 0, frames = 0, fixedFrames = 0, lastTimes = 0;
        var steps = new GameObject("steps").AddComponent<FixedSteps>();
        TimerSystem.Timeout(0.5f, () => timeouts++);
        TimerSystem.Interval(0.25f, t => { intervals++; lastTimes = t; });
        TimerSystem.FrameLoop(() => frames++);
        TimerSystem.FixedFrameLoop(() => fixedFrames++);
        // 0.45 s is short of the 0.5 s timeout.
        Player.Run(0.45f);
        Assert.Equal(0, timeouts);
        Player.Run(0.6f);
        Assert.Equal(1, timeouts);
        // After 1.05 s in all, the 0.25 s interval has passed 0.25, 0.5, 0.75 and 1.0, which makes
        // four triggers, and the timeout fired once.
        Assert.Equal(4, intervals);
        Assert.Equal(4, lastTimes); // the trigger count is handed to the callback
        // The frame loop ran on every frame since the reset, and the fixed loop on every fixed
        // step.
        Assert.Equal(Time.frameCount, frames);
        Assert.Equal(steps.n, fixedFrames);
    }

    [Fact]
    public void TimersEndWithTheirOwnerOrWhenRemoved()
    {
        int a = 0, b = 0, c = 0;
        var owner = new GameObject("owner");
        TimerSystem.FrameLoop(() => a++, owner);
        var timer = TimerSystem.FrameLoop(() => b++);
        // A zero interval triggers once per frame.
        TimerSystem.Interval(0f, t => c++, owner);
        Player.Step(2);
        Assert.Equal((2, 2, 2), (a, b, c));
        Object.Destroy(owner);
        TimerSystem.RemoveTimer(timer);
        Player.Step(3);
        // b stays at 2 because RemoveTimer acts at once, while a and c gain only 1 over the three
        // frames.
        Assert.Equal((3, 2, 3), (a, b, c)); // Destroy takes effect at the end of the next frame
    }

    [Fact]
    public void AZeroTimeoutFiresOnceAndIsDropped()
    {
        int fired = 0;
        var timer = TimerSystem.Timeout(0f, () => fired++);
        Player.Step(2);
        Assert.Equal(1, fired);
        Assert.True(timer.Completed);
        // The system's private items list is read by reflection to check that the completed timer
        // was removed, not just marked.
        Assert.DoesNotContain(TimerSystem.Ins.Reflection().GetFieldValue<List<TimerSystem.Item>>("items"), i => i.timer == timer);
    }

    [Fact]
    public void ACallbackMayRemoveOtherTimers()
    {
        int a = 0, b = 0;
        var owner = new GameObject("owner");
        TimerSystem.FrameLoop(() => a++, owner);
        TimerSystem.FrameLoop(() => b++);
        // This loop removes every timer of owner, itself included, while the timers are being run.
        TimerSystem.FrameLoop(() => TimerSystem.RemoveTimer(owner), owner); // the owner's timers end, this one too
        Player.Step(2);
        NoExceptionLogged();
        // The owner's first loop never counts, while b, which has no owner, counts on both frames.
        Assert.Equal((0, 2), (a, b));
    }

    [Fact]
    public void HandTickedTimersCatchUpAndComplete()
    {
        var interval = new SimpleTimer(SimpleTimerMode.Interval);
        int times = 0;
        interval.OnTrigger += t => times = t;
        interval.Start(1f);
        // 2.5 s passes the 1 s and 2 s marks, and the count handed to the callback is the total so
        // far.
        interval.Update(2.5f);
        Assert.Equal(2, times); // each missed period fires
        interval.Update(0.5f);
        // The total reaches 3.0 s, which is the third trigger.
        Assert.Equal(3, times);

        var timeout = new SimpleTimer();
        timeout.OnTrigger += t => throw new System.Exception("logged, not thrown");
        timeout.Start(-2f); // taken as 2
        timeout.Update(1f);
        // 1 s of the 2 s duration gives a progress of 0.5.
        Assert.Equal(0.5f, timeout.Progress);
        timeout.Update(5f);
        Assert.True(timeout.Completed);
        Assert.Equal(1f, timeout.Progress);
        // An exception thrown in OnTrigger is logged with its type name and does not escape
        // Update.
        Assert.Contains("Exception: Exception: logged, not thrown", Logged);
    }
}
