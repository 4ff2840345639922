using System.Threading;
using Talmenix.Uno;
using UnityEngine.StandIn;
using Xunit;

// Job 14: work queued from a worker runs on the main thread.
public class MainThreadDispatchTests : UnoTest
{
    [Fact]
    public void WorkFromAWorkerRunsOnTheNextFrameOnTheMainThread()
    {
        FreshBoot(); // the initializer places the helper
        int main = Thread.CurrentThread.ManagedThreadId, ranOn = 0;
        bool workerIsMain = true;
        var queued = new ManualResetEventSlim();
        UtilUniApi.RunInNewThread(state =>
        {
            workerIsMain = GlobalModule.IsInMainThread();
            UtilUniApi.RunInMainThread(() => ranOn = Thread.CurrentThread.ManagedThreadId);
            queued.Set();
        }, null);
        Assert.True(queued.Wait(5000));
        Assert.False(workerIsMain);
        Assert.Equal(0, ranOn);
        Player.Step();
        Assert.Equal(main, ranOn);

        Assert.True(GlobalModule.IsInMainThread());
        UtilUniApi.RunInMainThread(() => ranOn = -1); // on the main thread it runs at once
        Assert.Equal(-1, ranOn);
    }
}
