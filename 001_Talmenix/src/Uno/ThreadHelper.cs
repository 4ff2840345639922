/**
* @brief 多线程协助工具
* @details 由于Unity内部API很多都不支持非主线程调用, 因此在其他线程中可以在需要在靠主线程中执行的代码上包裹QueueOnMainThread来对代码进行线程矫正.
* 该方法中的代码会进入线程执行队列, 等待主线程主动执行该Action.
*/

using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

namespace Talmenix.Uno
{
    /// <summary>
    /// Creates the ThreadHelper object during app initialization; its Awake records the creating
    /// thread as the main thread.
    /// </summary>
    [UnoExecutionOrder(-990)]
    public class ThreadHelperInitializer : IAppInitializer {
        public void Initialize() {
            new GameObject("{ThreadHelper}").AddComponent<ThreadHelper>();
        }
    }

    public class ThreadHelper : MonoBehaviour 
	{
		private static Thread mainThread;
		private static List<Action> actions = new List<Action>();

		/// <summary>
		/// Until a ThreadHelper has woken, mainThread is null and every thread counts as main, so
		/// queued actions run at once on the calling thread.
		/// </summary>
		public static bool IsMainThread() {
			return mainThread == null || Thread.CurrentThread == mainThread;
		}

		private void Awake() {
			if (mainThread != null) {
				// A later instance removes only its own component, while the first keeps running
				// across scene loads.
				Destroy(this);
				return;
			}
			mainThread = Thread.CurrentThread;
			DontDestroyOnLoad(gameObject);
		}

		private void Update() {
			// Actions are copied out under the lock and run outside it, so an action can queue
			// more work without deadlocking; that work runs next frame.
			List<Action> toInvoke = new List<Action>();
			lock (actions) {
				toInvoke.AddRange(actions);
				foreach (var action in toInvoke) {
					actions.Remove(action);
				}
			}

			foreach (var action in toInvoke) {
				if (action != null) action();
			}
		}

		public static void QueueOnMainThread(Action action) {
			if (action == null) return;
			if (IsMainThread()) {
				action();
				return;
			}

			lock (actions) {
				actions.Add(action);
			}
		}

		public static void QueueOnThreadPool(WaitCallback callBack, object state = null) {
			if (callBack == null) return;
			ThreadPool.QueueUserWorkItem(callBack, state);
		}
	}
}
