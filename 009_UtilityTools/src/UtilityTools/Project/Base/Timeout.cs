/*
 * Keeps a single pending 8-second timeout callback, run on the MyCoroutine singleton. OpenListener
 * cancels any earlier one first, so only the latest callback can fire. CloseListener clears the
 * callback and stops the coroutine, and Login calls it when a reply arrives.
 */
using System;
using UnityEngine;

namespace UtilityTools.Project.Base
{
    public static class Timeout
    {
        private static Action _callBack;
        private static Coroutine _timeoutCoroutine;

        public static void OpenListener(Action callBack)
        {
            CloseListener();

            _callBack = callBack;
            // The lambda reads _callBack when the timer fires, so clearing it in CloseListener
            // also stops the call.
            _timeoutCoroutine = MonoSingleton<MyCoroutine>.Ins.InvokeWaitForSeconds(() => { _callBack?.Invoke(); }, 8);
        }

        public static void CloseListener()
        {
            _callBack = null;

            if (_timeoutCoroutine != null)
            {
                MonoSingleton<MyCoroutine>.Ins.StopCoroutine(_timeoutCoroutine);
            }

            _timeoutCoroutine = null;
        }
    }
}
