using System.Collections.Generic;
using UnityEngine;

namespace UtilityTools
{
    /// <summary>
    /// One shared WaitForSeconds per duration, so coroutines do not allocate a new one each wait.
    /// </summary>
    public static class Yielders
    {
        private static readonly Dictionary<float, WaitForSeconds> _waitForSeconds = new Dictionary<float, WaitForSeconds>();

        public static WaitForSeconds GetWaitForSeconds(float seconds)
        {
            if (!_waitForSeconds.TryGetValue(seconds, out var wait))
            {
                wait = new WaitForSeconds(seconds);
                _waitForSeconds.Add(seconds, wait);
            }
            return wait;
        }

        public static void ClearWaitForSeconds()
        {
            _waitForSeconds.Clear();
        }
    }
}
