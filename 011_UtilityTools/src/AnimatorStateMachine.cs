/*
 * Forwards Animator state-machine callbacks to three public delegates, passing an int hash that
 * identifies the state or sub-state machine involved. Entering a state and entering a sub-state
 * machine both go to EnterStateCallback, and both kinds of exit go to ExitStateCallback, so a
 * handler can tell them apart only by the hash value. PlayingStateCallback runs from OnStateMove.
 * Each delegate is checked for null first, so unassigned callbacks are skipped.
 */
using System;
using UnityEngine;

namespace UtilityTools
{
    public class AnimatorStateMachine : StateMachineBehaviour
    {
        /// <summary>  
        /// 进入状态回调  
        /// </summary>  
        public Action<int> EnterStateCallback;
    
        /// <summary>  
        /// 退出状态回调  
        /// </summary>  
        public Action<int> ExitStateCallback;
    
        /// <summary>  
        /// 状态播放中回调  
        /// </summary>  
        public Action<int> PlayingStateCallback;
    
        /// <summary>  
        /// 过渡到状态回调  
        /// </summary>  
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            base.OnStateEnter(animator, stateInfo, layerIndex);
            // 判断是否使用了事件回调  
            if (EnterStateCallback != null) {
                // fullPathHash is the hash of the state's full path including its layer, so
                // handlers should compare it with the hash of that full path rather than the short
                // state name.
                EnterStateCallback(stateInfo.fullPathHash);
            }
        }
    
        /// <summary>  
        /// 过渡到状态机（子状态机中的任意状态）回调  
        /// </summary>  
        public override void OnStateMachineEnter(Animator animator, int stateMachinePathHash)
        {
            base.OnStateMachineEnter(animator, stateMachinePathHash);
            // 判断是否使用了事件回调  
            if (EnterStateCallback != null)
            {
                // Here the argument is the sub-state machine's path hash, not a state hash,
                // although it reaches the same delegate as state entry.
                EnterStateCallback(stateMachinePathHash);
            }
        }
    
        /// <summary>  
        /// 退出状态机（子状态机中的任意状态）回调  
        /// </summary>  
        public override void OnStateMachineExit(Animator animator, int stateMachinePathHash)
        {
            base.OnStateMachineExit(animator, stateMachinePathHash);
            // 判断是否使用了事件回调  
            if (ExitStateCallback != null)
            {
                // As with entry, a sub-state machine's path hash arrives through the same delegate
                // used for state exit.
                ExitStateCallback(stateMachinePathHash);
            }
        }
    
        /// <summary>  
        /// 退出状态回调  
        /// </summary>  
        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            base.OnStateExit(animator, stateInfo, layerIndex);
            // 判断是否使用了退出状态回调  
            if (ExitStateCallback != null)
            {
                ExitStateCallback(stateInfo.fullPathHash);
            }
        }
    
        /// <summary>  
        /// 状态播放中回调  
        /// </summary>  
        public override void OnStateMove(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            base.OnStateMove(animator, stateInfo, layerIndex);
            // 判断是否使用了状态播放中回调  
            if (PlayingStateCallback != null)
            {
                // Runs each time Unity calls OnStateMove for this state, not once per entry, so
                // the handler must tolerate repeated calls.
                PlayingStateCallback(stateInfo.fullPathHash);
            }
        }
    }
}
