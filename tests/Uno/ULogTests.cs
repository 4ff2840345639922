/*
 * Checks that ULog writes lines from the main thread at once and lines from worker threads on the
 * next frame, with no line lost when workers log at the same time.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Talmenix;
using UnityEngine.StandIn;
using Xunit;

// Job 15: logging through ULog to the console.
public class ULogTests : UnoTest
{
    [Fact]
    public void LinesReachTheConsoleAndOffThreadLinesTheNextFrame()
    {
        // FreshBoot sets up the log back end on this test's engine, which the queued lines need in
        // order to be flushed.
        FreshBoot();
        Assert.True(Task.Run(() => ULog.Warning("first", "from a worker")).Wait(5000));
        Player.Step();
        Assert.Contains("Warning: first from a worker", Logged);

        // Arguments are joined with spaces, and a null argument is written as "null".
        ULog.Info("a", null, 3);
        ULog.Error("bad");
        // The line is formed from the exception's type and message, and the extra text is not in
        // it.
        ULog.Exception(new InvalidOperationException("boom"), "not an exception");
        Assert.Equal(new[] { "Log: a null 3", "Error: bad", "Exception: InvalidOperationException: boom" }, Logged[^3..]);

        Assert.True(Task.Run(() => ULog.Warning("from", "worker")).Wait(5000));
        Assert.DoesNotContain("Warning: from worker", Logged);
        Player.Step();
        Assert.Contains("Warning: from worker", Logged);
    }

    [Fact]
    public void LinesFromWorkersLoggingAtOnceAreAllKept()
    {
        FreshBoot();
        var start = new System.Threading.Barrier(4);
        // The barrier starts all four workers together, and 25000 lines each makes 100000.
        var workers = Enumerable.Range(0, 4).Select(w => Task.Run(() => { start.SignalAndWait(); for (int i = 0; i < 25000; i++) ULog.Warning(w, i); }));
        Assert.True(Task.WhenAll(workers).Wait(10000));
        // One frame flushes every queued line.
        Player.Step();
        Assert.Equal(100000, Logged.Count(l => l.StartsWith("Warning: ")));
    }
}
