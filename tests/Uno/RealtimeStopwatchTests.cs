/*
 * Checks RealtimeStopwatch by parsing the elapsed time it logs when stopped, with paused spans
 * left out.
 */
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Talmenix.Uno;
using Xunit;

// Job 16: the real-time stopwatch.
public class RealtimeStopwatchTests : UnoTest
{
    /// <summary>
    /// Finds the one logged line for desc and parses its seconds, written with four decimals.
    /// Single throws if the line is missing or was logged twice.
    /// </summary>
    double Took(string desc)
    {
        var m = Logged.Select(l => Regex.Match(l, "^Log: " + desc + "\ntook: (\\d+\\.\\d{4}) seconds\\.$")).Single(x => x.Success);
        return double.Parse(m.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
    }

    [Fact]
    public void ElapsedTimeIsLoggedWithoutThePausedSpans()
    {
        using (new RealtimeStopwatch("load")) Thread.Sleep(30);
        // The lower bound sits under 30 ms to allow for sleep and clock granularity.
        Assert.InRange(Took("load"), 0.025, 1);

        var watch = new RealtimeStopwatch("paused");
        Thread.Sleep(30);
        watch.Pause();
        Thread.Sleep(300);
        watch.Resume();
        Thread.Sleep(30);
        watch.Stop();
        // About 60 ms ran. If the 300 ms pause were counted, the total would pass the 0.3 upper
        // bound.
        Assert.InRange(Took("paused"), 0.05, 0.3);
        Assert.Throws<System.InvalidOperationException>(() => watch.Pause()); // stopped
    }

    [Fact]
    public void AStartAfterAPausedStopTimesAgain()
    {
        var watch = new RealtimeStopwatch("again");
        watch.Pause();
        // Took below uses Single, so this Stop(false) must log no line of its own.
        watch.Stop(false);
        watch.Start();
        Thread.Sleep(30);
        watch.Stop();
        Assert.InRange(Took("again"), 0.025, 1);
    }
}
