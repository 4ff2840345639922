/*
 * Checks Notifier's watch, send and unwatch by key, including a method registered twice and a
 * watcher that removes itself while Send is running.
 */
using System.Collections.Generic;
using Talmenix.Uno;
using Xunit;

// Job 12: the event bus.
public class NotifierTests : GameTest
{
    [Fact]
    public void SendReachesWatchersWithArgsUntilUnwatched()
    {
        var bus = new Notifier();
        var got = new List<object>();
        // The handler is kept in a variable so that Unwatch gets the same delegate that Watch
        // stored.
        System.Action<Notifier.Args> h = a => got.Add(a.data);
        bus.Watch("k", h);
        bus.Send("k", this, 1);
        bus.Unwatch("k", h);
        bus.Send("k", this, 2);
        // Only the first payload arrives, because the second Send came after Unwatch.
        Assert.Equal(new object[] { 1 }, got);
    }

    [Fact]
    public void OneMethodWatchedTwiceIsCalledOnce()
    {
        var bus = new Notifier();
        bus.Watch("k", Count); // a new delegate each time
        bus.Watch("k", Count);
        bus.Send("k", this);
        // Two delegates for the same method on the same target compare equal, and Notifier keeps
        // only one of them.
        Assert.Equal(1, n);
    }
    int n;
    void Count() => n++;

    [Fact]
    public void AOneShotWatcherMayUnwatchItselfDuringSend()
    {
        var bus = new Notifier();
        var got = new List<string>();
        System.Action once = null;
        // once is declared first so the lambda can pass itself to Unwatch.
        once = () => { got.Add("once"); bus.Unwatch("k", once); };
        bus.Watch("k", once, true);
        bus.Watch("k", () => got.Add("other"));
        bus.Send("k", this);
        bus.Send("k", this);
        // The one-shot watcher runs after the other watcher on the first Send even though it was
        // watched first, and it is gone by the second Send.
        Assert.Equal(new[] { "other", "once", "other" }, got);
    }
}
