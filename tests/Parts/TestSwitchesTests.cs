/*
 * Drives TestApplication's switches on the object that Boot leaves named "[TestManager]", checks
 * the engine or utility setting each one changes, then checks that the same component is still
 * found after a scene load. A second test gives an animator a two-state controller whose second
 * state carries a behaviour, and checks that entering that state flies the object to
 * CurveMoverShow's target and then destroys it.
 */
using System.Collections.Generic;
using Project.Ztest;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using UtilityTools;
using Xunit;
using State = UnityEngine.RuntimeAnimatorController.State;

// Job 74: TestManager's object after the first scene with TestApplication's switches; TestSafe's curve move on an animator state.
public class TestSwitchesTests : GameTest
{
    [Fact]
    public void TestObjectOutlivesScenesAndItsSwitchesTakeEffect()
    {
        Boot();
        var app = GameObject.Find("[TestManager]").GetComponent<TestApplication>();
        // The starting debug flag is kept so that the simulated-debug switch can be set back to it
        // before the scene load.
        bool debug = DebugBuild.isDebugBuild;
        app.设置应用帧率(30);
        Assert.Equal(30, Application.targetFrameRate);
        Assert.Equal(0, QualitySettings.vSyncCount);
        app.设置TimeScale(0.5f);
        Assert.Equal(0.5f, Time.timeScale);
        // Simulating an unreachable network makes NetWorkUtility report no reachability, and
        // turning the simulation off restores it.
        app.本地网络测试(true, NetworkReachability.NotReachable);
        Assert.False(NetWorkUtility.IsNetworkReachability);
        app.本地网络测试(false, NetworkReachability.NotReachable);
        Assert.True(NetWorkUtility.IsNetworkReachability);
        app.本地模拟Debug模式(!debug);
        Assert.Equal(!debug, Utility.IsDebugBuild);
        app.本地模拟Debug模式(debug);
        SceneManager.LoadScene("Menu");
        Player.Step();
        Assert.Same(app, GameObject.Find("[TestManager]").GetComponent<TestApplication>());
    }

    // Entering "治疗成功" runs CurveMoverShow.Move; its AutoDestory (passed on as overwrite before the mend) removes the object.
    [Fact]
    public void HealedStateFliesTheObjectToItsTargetAndRemovesIt()
    {
        var go = new GameObject("patient");
        go.SetActive(false);
        var animator = go.AddComponent<Animator>();
        animator.runtimeAnimatorController = new RuntimeAnimatorController
        {
            states = { new State { name = "Idle", next = "治疗成功" }, new State { name = "治疗成功", behaviours = { typeof(AnimatorStateMachine).FullName } } }
        };
        go.AddComponent<StringInfo>().Infos = new List<StringInfo.Information> { new StringInfo.Information { Desc = "治疗成功", Info = "Base Layer.治疗成功" } };
        var show = go.AddComponent<CurveMoverShow>();
        show.Target = new Vector3(0, 3, 0);
        show.Duration = 0.2f;
        show.AutoDestory = true;
        Vector3? arrived = null;
        show.OnComplete = () => arrived = go.transform.localPosition;
        go.AddComponent<TestSafe>().Animator = animator;
        go.SetActive(true);
        // 0.4 s leaves time for Idle to pass to its next state and for the 0.2 s flight;
        // OnComplete records the arrival position before AutoDestory removes the object.
        Player.Run(0.4f);
        Assert.Equal(new Vector3(0, 3, 0), arrived);
        Assert.True(go == null);
    }
}
