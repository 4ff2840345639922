/*
 * Creates the AssetBundleManager GameObject on first use and runs its Android or non-Android
 * launch coroutine as a task, so Done can be polled until startup finishes.
 */
using UnityEngine;

using CielaSpike;

namespace Talmenix.Uno.AssetBundleManager
{
    public class AssetBundleManagerInitializer : IAppAsyncInitializer
    {
        private Task task = null;

        public bool Done
        {
            // True when no task was started, because the manager already existed, or once the task
            // state has reached Done or any later state.
            get { return task == null || task.State >= TaskState.Done; }
        }

        public void Initialize()
        {
            if (MonoSingleton<AssetBundleManager>.Ins == null)
            {
                var manager = new GameObject("[AssetBundleManager]").AddComponent<AssetBundleManager>();
                if (LazyEasyAccess<BasicEntry>.Ins.IsAndroidPlatform())
                {
                    task = new Task(manager.LaunchAnd());
                }
                else
                {
                    task = new Task(manager.LaunchNotAnd());
                }

                LazyMonoSingleton<EasyCoroutine>.Ins.StartCoroutine(this, task);
            }
        }
    }
}
