using Talmenix.Uno.Lib;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

// Job 36: CurveMover.Move flies an object on a quadratic Bezier to its target.
public class CurveMoverTests : GameTest
{
    [Fact]
    public void ArcsUpToTheTargetThenRemovesItself()
    {
        var go = new GameObject("flyer");
        var target = new Vector3(10, 0, 0);
        int done = 0;
        CurveMover.Move(go, target, 0.5f, () => done++);
        Player.Run(0.25f);
        Assert.InRange(go.transform.position.y, 2f, 2.6f);
        Assert.True(Player.RunUntil(() => done == 1, 1));
        Assert.Equal(target, go.transform.position);
        Player.Step();
        Assert.Null(go.GetComponent<CurveMover>());
        Assert.True(go != null);
        Assert.Equal(1, done);
    }

    // 002 §F9: autoDestory went on as overwrite, so a second Move restarted the running one and nothing destroyed the object.
    [Fact]
    public void AutoDestroyRemovesTheObjectAndDoesNotRestartARunningMove()
    {
        var go = new GameObject("star");
        int calls = 0;
        CurveMover.Move(go, new Vector3(4, 0, 0), 0.5f, () => calls++, autoDestory: true);
        Player.Run(0.25f);
        CurveMover.Move(go, new Vector3(-4, 0, 0), 0.5f, () => calls += 10, autoDestory: true);
        Player.Run(0.3f);
        Assert.Equal(1, calls);
        Assert.True(go == null);
    }
}
