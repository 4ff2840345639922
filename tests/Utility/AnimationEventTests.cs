using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;
using UtilityTools;
using Xunit;

// Job 65: animation events (AnimationEventListener, ClipAnimationEvent) and animator state callbacks (AnimatorStateMachine).
public class AnimationEventTests : UtilityTest
{
    AnimationClip run;

    // An Animator whose Idle (0.5 s) goes on to a looping 1 s Run that carries an AnimatorStateMachine.
    GameObject Hero()
    {
        run = new AnimationClip { name = "Run", length = 1, loop = true };
        var ctrl = new RuntimeAnimatorController();
        ctrl.clips.Add(new AnimationClip { name = "Idle", length = 0.5f });
        ctrl.clips.Add(run);
        ctrl.states.Add(new RuntimeAnimatorController.State { name = "Idle", clip = "Idle", next = "Run" });
        ctrl.states.Add(new RuntimeAnimatorController.State { name = "Run", clip = "Run", behaviours = { typeof(AnimatorStateMachine).FullName } });
        var go = new GameObject("hero");
        go.AddComponent<Animator>().runtimeAnimatorController = ctrl;
        return go;
    }

    [Fact]
    public void EventsFireTheirTimesThenLeaveTheClipAndStateEntryIsReported()
    {
        var go = Hero();
        var entered = new List<int>();
        go.GetComponent<Animator>().GetBehaviours<AnimatorStateMachine>()[0].EnterStateCallback = h => entered.Add(h);
        int hits = 0;
        AnimationEventListener.AddEvent(go, "Run", 0.5f, () => hits++, 2);
        Player.Run(3.6f);
        Assert.Equal(2, hits);
        Assert.Empty(run.events);
        Assert.Equal(new[] { Animator.StringToHash("Base Layer.Run") }, entered);
    }

    // Slip mended: Once missed a key whose suffix holds the clip name, so the event went on firing.
    [Fact]
    public void OnceFindsAKeyWhoseSuffixHoldsTheClipName()
    {
        var go = Hero();
        var got = new List<string>();
        var listener = AnimationEventListener.AddEvent(go, "Run", 0.5f, s => got.Add(s), "EndRun");
        listener.Once("Run", "EndRun", 1);
        Player.Run(3.6f);
        Assert.Equal(new[] { "EndRun" }, got);
    }
}
