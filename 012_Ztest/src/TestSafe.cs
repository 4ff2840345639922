/*
 * On Start, registers a callback that calls CurveMoverShow.Move when the Animator enters the state
 * whose key StringInfo maps from "治疗成功".
 */
using UnityEngine;
using UtilityTools;

public class TestSafe : MonoBehaviour
{
    public Animator Animator;

    StringInfo _stringInfo;
    private AnimatorStateMachineController _stateMachineController;
    // Start is called before the first frame update
    void Start()
    {
        _stringInfo = GetComponent<StringInfo>();

        SetAction("治疗成功", AnimatorStateMachineType.OnStateEnter, () =>
        {
            GetComponent<Project.Ztest.CurveMoverShow>().Move();
        }, false);
    }

    public void Test()
    {
        
    }
    public void SetAction(string state, AnimatorStateMachineType animatorStateMachineType, System.Action action, bool isOnce)
    {
        // The controller is created and bound to Animator on the first call, so Animator must be
        // assigned before then.
        if(_stateMachineController == null)
        {
            _stateMachineController = new AnimatorStateMachineController();
            _stateMachineController.Init(Animator);
        }
        // _stringInfo must already be set by Start, or this lookup fails.
        _stateMachineController.AddAction(animatorStateMachineType, _stringInfo.GetInfoByDesc(state), action);
        if (isOnce)
            _stateMachineController.Once();
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
