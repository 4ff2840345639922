using System;
using System.Collections;
using UnityEngine;

namespace UtilityTools
{
    public static class MonoBehaviourExtension
    {
        /// <summary>
        /// Calls action after the given seconds, on a coroutine of mono (stopped with it).
        /// </summary>
        public static Coroutine InvokeWaitForSeconds(this MonoBehaviour mono, Action action, float seconds)
        {
            return mono.StartCoroutine(WaitForSeconds(action, seconds));
        }

        /// <summary>
        /// Calls action at the end of the current frame.
        /// </summary>
        public static Coroutine InvokeWaitForEndOfFrame(this MonoBehaviour mono, Action action)
        {
            return mono.StartCoroutine(WaitForEndOfFrame(action));
        }

        private static IEnumerator WaitForSeconds(Action action, float seconds)
        {
            yield return Yielders.GetWaitForSeconds(seconds);
            action?.Invoke();
        }

        private static IEnumerator WaitForEndOfFrame(Action action)
        {
            yield return new WaitForEndOfFrame();
            action?.Invoke();
        }
    }
}
