/*
 * Exercises small framework helpers under the simulated player clock: an AnimatorMachine behaviour
 * on one state of a two-state controller, the AngleMove and ShakeZ rotation tweens, a material
 * fade, the Timeout listener and the download example's first cover. Time is driven by Player.Run,
 * Step or RunUntil, so durations are in simulated seconds.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using UtilityTools.Project.Base;
using Xunit;

// Job 58: AnimatorMachine, AngleMove/ShakeZ, MaterialExtension.DOFade, Timeout, DownloadToolExample.
public class FrameworkMiscTests : FrameworkTest
{
    [Fact]
    public void AnimatorMachineForwardsTheStateCallbacks()
    {
        var ctrl = new RuntimeAnimatorController();
        ctrl.clips.Add(new AnimationClip { name = "Idle", length = 0.5f });
        ctrl.clips.Add(new AnimationClip { name = "Jump", length = 0.5f });
        ctrl.states.Add(new RuntimeAnimatorController.State { name = "Idle", clip = "Idle", next = "Jump" });
        // Only Jump carries the behaviour, so one enter and one exit are expected: Idle plays from
        // 0 to 0.5 s, Jump from 0.5 to 1.0 s, and at 1.2 s Idle plays again.
        ctrl.states.Add(new RuntimeAnimatorController.State { name = "Jump", clip = "Jump", next = "Idle", behaviours = { typeof(AnimatorMachine).FullName } });
        var animator = new GameObject("hero").AddComponent<Animator>();
        animator.runtimeAnimatorController = ctrl;
        var machine = animator.GetBehaviours<AnimatorMachine>()[0];
        var got = new List<string>();
        int updates = 0, moves = 0;
        machine.EnterStateCallback = (a, s, l) => got.Add("enter " + s.IsName("Jump"));
        machine.ExitStateCallback = (a, s, l) => got.Add("exit " + s.IsName("Jump"));
        machine.UpdateStateCallback = (a, s, l) => updates++;
        machine.PlayingStateCallback = s => moves++;
        Player.Run(1.2f);
        Assert.Equal(new[] { "enter True", "exit True" }, got);
        // Updates come once per frame while Jump plays, and the range allows for the frame rate
        // and the frames at the state's edges.
        Assert.InRange(updates, 20, 31);
        Assert.Equal(updates, moves);
    }

    /// <summary>
    /// Maps the 0..360 Euler z to -180..180, so 350 reads as -10 and cannot win Mathf.Max.
    /// </summary>
    static float Z(Transform tf) => tf.localEulerAngles.z > 180 ? tf.localEulerAngles.z - 360 : tf.localEulerAngles.z;

    // The turn follows the named curve ("抖动Z": up to the target at 0.2, back to the start at the end).
    [Fact]
    public void AngleMoveAndShakeFollowTheConfiguredCurve()
    {
        var tf = new GameObject("tip").transform;
        tf.localEulerAngles = new Vector3(0, 0, 10);
        bool ended = false;
        float max = 0;
        tf.AngleMove(new Vector3(0, 0, 40), 1f, "抖动Z", () => ended = true);
        Assert.True(Player.RunUntil(() => { max = Mathf.Max(max, Z(tf)); return ended; }, 2f));
        Assert.InRange(max, 39f, 40.5f);
        Assert.InRange(Z(tf) - 10, -0.5f, 0.5f);

        ended = false;
        max = 0;
        tf.ShakeZ(30, () => ended = true);
        Assert.True(Player.RunUntil(() => { max = Mathf.Max(max, Z(tf)); return ended; }, 2f));
        Assert.InRange(max, 29f, 30.5f);
        Assert.Equal(Vector3.zero, tf.localEulerAngles);
    }

    [Fact]
    public void MaterialFadeJumpsToItsStartAndStopsWhenKilledByTheMaterial()
    {
        var material = new Material((Shader)null);
        material.SetColor("_Color", Color.red);
        // As the assertions read it, the alpha jumps at once to 0 and then rises to 1 over 1 s.
        material.DOFade("_Color", 0f, 1f, 1f);
        Assert.Equal(0f, material.GetColor("_Color").a);
        // With quad ease-out at half the duration, the value is 1 - (1 - 0.5)^2 = 0.75 of the way
        // from 0 to 1.
        Player.Run(0.5f);
        var half = material.GetColor("_Color");
        Assert.InRange(half.a, 0.74f, 0.76f);   // eased out (quad), as DOTween by default
        Assert.Equal(1f, half.r);
        // Killing with the material as target stops the tween, so a further second leaves alpha at
        // its half-way value.
        DOTween.Kill(material);
        Player.Run(1f);
        Assert.Equal(half.a, material.GetColor("_Color").a);
    }

    // Fires after 8 s; closing cancels, and opening again replaces the waiting callback.
    [Fact]
    public void TimeoutFiresAfterEightSecondsUnlessClosedOrReplaced()
    {
        var got = new List<string>();
        Timeout.OpenListener(() => got.Add("first"));
        Player.Run(7.9f);
        Assert.Empty(got);
        // Opening again 7.9 s into the first wait replaces it. The first never fires at 8 s, and
        // the second fires only once its own 8 s pass, between 7.9 and 8.1 s.
        Timeout.OpenListener(() => got.Add("second"));
        Player.Run(7.9f);
        Assert.Empty(got);
        Player.Run(0.2f);
        Assert.Equal(new[] { "second" }, got);

        Timeout.OpenListener(() => got.Add("third"));
        Player.Run(1f);
        // Closing 1 s into the third wait means a further 8 s, past its due time, still adds
        // nothing.
        Timeout.CloseListener();
        Player.Run(8f);
        Assert.Equal(new[] { "second" }, got);
    }

    // The example's start: the video lists from the video API, then the first video's cover from the CDN domain.
    [Fact]
    public void DownloadExampleShowsTheFirstVideosCover()
    {
        FreshSave();
        FreshDomain();
        using var server = new ServerScope();
        var image = new GameObject("RawImage").AddComponent<RawImage>();
        new GameObject("example").AddComponent<DownloadToolExample>();
        Assert.True(BundleSetup.Await(() => image.texture != null));
        Assert.Equal((1, 1), (image.texture.width, image.texture.height));   // www/Public/img/1.png
        NoExceptionLogged();
    }
}
