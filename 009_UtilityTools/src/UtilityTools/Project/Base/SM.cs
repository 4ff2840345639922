/*
 * Scene-loading entry points that decide for each scene whether to load it from an asset bundle or
 * as a built-in scene. LoadScene goes through LoadSceneManager with a loading scene, while
 * LoadSceneNoLoading loads directly. BackMainModule and LoadModule stop all audio, set timeScale
 * to 0 and let CommonUI's transition mask run the actual load. The mask callback restores
 * timeScale to 1.
 */
using Talmenix.Uno.AssetBundleManager;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace UtilityTools.Project.Base
{
    public static class SM
    {
        public static bool IsOpenAssetBundleLoad = false;
        public static void LoadScene(SceneName sceneName, SceneName loadingName=SceneName.Loading)
        {
            Yielders.ClearWaitForSeconds();
            // Shows the banner on every loading-screen transition, but only while ProjectAD's
            // switch is open.
            ProjectAD.Show();
            LoadSceneManager.LoadScene(sceneName.ToString(), loadingName.ToString(), IsAssetBundle(sceneName),
                LoadSceneMode.Single);
        }

        public static void LoadSceneNoLoading(SceneName sceneName)
        {
            if (IsAssetBundle(sceneName))
            {
                Talmenix.Uno.MonoSingleton<AssetBundleManager>.Ins.LoadSceneAsync(sceneName.ToString(), LoadSceneMode.Single);
            }
            else
            {
                SceneManager.LoadScene(sceneName.ToString());
            }
        }

        public static void BackMainModule(SceneName sceneName)
        {
            AudioManager.Ins.DestroyAllAudio();
            CommonUI.Instance.ShowTransitionMask(() =>
            {
                Time.timeScale = 1f;
                SceneManager.LoadScene(sceneName.ToString());
            }, () =>
            {
                // Moving CommonUI into the active scene means it is unloaded with that scene
                // instead of being kept across loads.
                SceneManager.MoveGameObjectToScene(CommonUI.Instance.gameObject, SceneManager.GetActiveScene());
            });
            Time.timeScale = 0f;
        }

        public static void LoadModule(SceneName sceneName)
        {
            AudioManager.Ins.DestroyAllAudio();
            // Keeps CommonUI alive across the scene change that the mask callback starts.
            Object.DontDestroyOnLoad(CommonUI.Instance.gameObject);
            CommonUI.Instance.ShowTransitionMask(() =>
            {
                Time.timeScale = 1f;
                if (IsAssetBundle(sceneName))
                {
                    Talmenix.Uno.MonoSingleton<AssetBundleManager>.Ins.LoadScene(sceneName.ToString(), LoadSceneMode.Single, true, false);
                }
                else
                {
                    SceneManager.LoadScene(sceneName.ToString());
                }
            });
            Time.timeScale = 0f;
        }

        public static bool IsAssetBundle(SceneName sceneName)
        {
            // Outside the editor, or when bundle loading is forced on, a scene is loaded from a
            // bundle unless its config entry is marked IsInApp. Scenes missing from the config,
            // and every editor run without the flag, load as built-in scenes.
            if (!Platform.IsEditor || IsOpenAssetBundleLoad)
            {
                var buildInSceneConfig = ConfigManager.GetBuildInSceneConfig();
                for (int i = 0; i < buildInSceneConfig.BuildInScene.Count; i++)
                {
                    if (buildInSceneConfig.BuildInScene[i].SceneName == sceneName)
                    {
                        return !buildInSceneConfig.BuildInScene[i].IsInApp;
                    }
                }
            }

            return false;
        }
    }
}
