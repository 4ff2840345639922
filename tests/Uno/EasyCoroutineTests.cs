/*
 * Checks coroutines run through ToolsUniApi with a plain GameObject as their owner: each advances
 * once per Player.Step, stops by the id it was given, and also stops with its owner, whether the
 * owner is destroyed or passed to CoroutineStop.
 */
using System.Collections;
using Talmenix.Uno;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

// Job 9: coroutines without a MonoBehaviour.
public class EasyCoroutineTests : UnoTest
{
    /// <summary>
    /// All the Count coroutines in a test add to this one field, so it totals their ticks.
    /// </summary>
    int ticks;
    IEnumerator Count() { while (true) { ticks++; yield return null; } }

    [Fact]
    public void CoroutineRunsEachFrameUntilStoppedById()
    {
        var owner = new GameObject("owner");
        uint id = ToolsUniApi.CoroutineStart(Count(), owner);
        uint other = ToolsUniApi.CoroutineStart(Count(), owner);
        Assert.NotEqual(id, other);
        ToolsUniApi.CoroutineStop(other);
        int start = ticks;
        // Only one coroutine is left, so three frames add exactly three.
        Player.Step(3);
        Assert.Equal(start + 3, ticks);
        ToolsUniApi.CoroutineStop(id);
        Player.Step(2);
        Assert.Equal(start + 3, ticks);
    }

    [Fact]
    public void CoroutineEndsWithItsOwner()
    {
        var owner = new GameObject("owner");
        ToolsUniApi.CoroutineStart(Count(), owner);
        Player.Step(2);
        Object.Destroy(owner);
        // Destroy takes effect at the end of the frame, so a step runs before the count is read.
        Player.Step();
        int at = ticks;
        Player.Step(3);
        Assert.Equal(at, ticks);

        var keeper = new GameObject("keeper");
        ToolsUniApi.CoroutineStart(Count(), keeper);
        ToolsUniApi.CoroutineStart(Count(), keeper);
        ToolsUniApi.CoroutineStop(keeper); // every coroutine of that owner
        at = ticks;
        Player.Step(2);
        Assert.Equal(at, ticks);
    }
}
