/*
 * StateMachineBehaviour that forwards Animator state events to public delegates assigned by other
 * code. Each delegate is invoked after the base call and skipped when unset. OnStateMove passes
 * only the state info to PlayingStateCallback.
 */
using System;
using Talmenix.Uno;
using UnityEngine;
using UnityEngine.SceneManagement;
using UtilityTools.Project.Base;

namespace UtilityTools.Project.Base
{
    public class AnimatorMachine : StateMachineBehaviour
    {
        public Action<Animator, AnimatorStateInfo, int> EnterStateCallback;
        public Action<Animator, AnimatorStateInfo, int> ExitStateCallback;
        public Action<Animator, AnimatorStateInfo, int> UpdateStateCallback;
        public Action<AnimatorStateInfo> PlayingStateCallback;
        
        override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            base.OnStateEnter(animator, stateInfo, layerIndex);
            EnterStateCallback?.Invoke(animator,stateInfo,layerIndex);
        }

        /// <summary>
        /// The override is empty and makes no base call, so entering a sub-state machine forwards
        /// nothing.
        /// </summary>
        public override void OnStateMachineEnter(Animator animator, int stateMachinePathHash)
        {
            //不然会莫名其妙中断上个机子的状态
        }

        public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            base.OnStateUpdate(animator, stateInfo, layerIndex);
            UpdateStateCallback?.Invoke(animator,stateInfo,layerIndex);
        }
        
        override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            base.OnStateExit(animator, stateInfo, layerIndex);
            ExitStateCallback?.Invoke(animator,stateInfo,layerIndex);
        }

        /// <summary>
        /// Unity calls this right after OnAnimatorMove, so it fires repeatedly while the state
        /// plays.
        /// </summary>
        override public void OnStateMove(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            base.OnStateMove(animator, stateInfo, layerIndex);
            PlayingStateCallback?.Invoke(stateInfo);
        }
    }
}
