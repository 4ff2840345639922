using System;
using UnityEngine;

namespace UtilityTools
{
    public static class CoroutineManager
    {
        /// <summary>
        /// Calls action after delay seconds on the shared coroutine host.
        /// </summary>
        public static Coroutine CreateTask(Action action, float delay)
        {
            return MyCoroutine.Ins.InvokeWaitForSeconds(action, delay);
        }
    }
}
