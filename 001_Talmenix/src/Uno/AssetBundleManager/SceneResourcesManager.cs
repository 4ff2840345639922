/*
 * Starts an asynchronous scene load through asset bundles, through SceneManager, or bundles first
 * with SceneManager as a fallback, as the static LoadPattern chooses. On success, a
 * CoroutineExecutor waits on the returned AsyncOperation and then calls the callback with the
 * scene name. The two convenience overloads wrap the out-parameter form: one reports success as a
 * bool, and the other returns the operation, or null on failure.
 */
using System;
using CielaSpike;

using UnityEngine.SceneManagement;
using AsyncOperation = UnityEngine.AsyncOperation;

namespace Talmenix.Uno.AssetBundleManager
{
    //场景加载管理器
    public class SceneResourcesManager
    {
        /// <summary>
        /// Independent of ResourcesManager.LoadPattern, so scenes and assets can use different
        /// sources.
        /// </summary>
        public static ILoadPattern LoadPattern = new DefaultLoadPattern();

        public static bool LoadSceneAsync(string scene_name, Action<string> callback, LoadSceneMode mode = LoadSceneMode.Single)
        {
            AsyncOperation tmp;
            return LoadSceneAsync(out tmp, scene_name, callback, mode);
        }

        public static AsyncOperation LoadSceneAsync(string scene_name, LoadSceneMode mode = LoadSceneMode.Single)
        {
            AsyncOperation tmp;
            LoadSceneAsync(out tmp, scene_name, null, mode);
            return tmp;
        }

        public static bool LoadSceneAsync(out AsyncOperation ao, string scene_name, Action<string> callback = null, LoadSceneMode mode = LoadSceneMode.Single)
        {
            ao = null;

            if ((LoadPattern.SceneLoadPattern == emLoadPattern.AssetBundle) || 
                (LoadPattern.SceneLoadPattern == emLoadPattern.All))
            {
                ao = MonoSingleton<AssetBundleManager>.Ins.LoadSceneAsync(scene_name, mode, false, false);
                if (ao != null)
                {
                    // The callback runs only after the operation reports done, not when the load
                    // starts.
                    CoroutineExecutor.Create(ao, () =>
                    {
                        if (callback != null)
                        {
                            callback(scene_name);
                        }
                    });
                    return true;
                }
            }
            
            if ((LoadPattern.SceneLoadPattern == emLoadPattern.Original) ||
                (LoadPattern.SceneLoadPattern == emLoadPattern.All))
            {
                // Returns false early for scenes Unity reports it cannot load, instead of calling
                // SceneManager.
                if (!UnityEngine.Application.CanStreamedLevelBeLoaded(scene_name))
                    return false;

                ao = SceneManager.LoadSceneAsync(scene_name, mode);
                if (ao != null)
                {
                    CoroutineExecutor.Create(ao, () =>
                    {
                        if (callback != null)
                        {
                            callback(scene_name);
                        }
                    });
                    return true;
                }
            }

            // Reached when every enabled source failed to produce an operation; ao is then null
            // and no callback will run.
            return false;
        }
    }
}
