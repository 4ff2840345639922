using System.Collections;
using Talmenix.Uno.AssetBundleManager;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace UtilityTools.Project.Base
{
    /// <summary>
    /// Goes to a scene through a loading scene: the loading scene comes first, and the next scene is
    /// loaded once the loading scene's LoadingBase lets it load (IsCanLoadNextScene, false while the
    /// rest screen is up) and show (IsCanShowNextScene).
    /// </summary>
    public static class LoadSceneManager
    {
        public static bool IsCanShowNextScene = true;
        public static bool IsCanLoadNextScene = true;
        public static string NextSceneName { get; private set; }

        private static Coroutine _loading;

        public static void LoadScene(string sceneName, string loadingSceneName, bool isAssetBundle, LoadSceneMode loadSceneMode)
        {
            NextSceneName = sceneName;
            IsCanLoadNextScene = true;
            IsCanShowNextScene = false;
            if (_loading != null)
            {
                MyCoroutine.Ins.StopCoroutine(_loading);
            }

            SceneManager.LoadScene(loadingSceneName);
            _loading = MyCoroutine.Ins.StartCoroutine(Loading(sceneName, isAssetBundle, loadSceneMode));
        }

        private static IEnumerator Loading(string sceneName, bool isAssetBundle, LoadSceneMode loadSceneMode)
        {
            // The loading scene is made at the end of this frame; its LoadingBase starts after that.
            yield return null;
            while (!IsCanLoadNextScene || !IsCanShowNextScene)
            {
                yield return null;
            }

            _loading = null;
            if (isAssetBundle)
            {
                Talmenix.Uno.MonoSingleton<AssetBundleManager>.Ins.LoadSceneAsync(sceneName, loadSceneMode);
            }
            else
            {
                SceneManager.LoadSceneAsync(sceneName, loadSceneMode);
            }
        }
    }
}
