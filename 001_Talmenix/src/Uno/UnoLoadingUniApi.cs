using System.Collections;
using Talmenix.Uno.UniApi;
using UnityEngine.SceneManagement;

namespace Talmenix.Uno
{
    /// <summary>
    /// Loads a scene by way of a loading scene: the loading scene (if one is named) loads first,
    /// then the next scene. A call made while a load runs is dropped.
    /// </summary>
    [UniApiModule("Loading", "场景加载")]
    public static class UnoLoadingUniApi
    {
        private static string _nextScene;

        [UniApi(typeof(UnoLoadingUniApi), UniApiPlatform.All, "是否正在加载场景")]
        public static bool IsLoading()
        {
            return _nextScene != null;
        }

        /// <summary>
        /// Spelled as UNI.Loading asks for it. Null when no load runs.
        /// </summary>
        [UniApi(typeof(UnoLoadingUniApi), UniApiPlatform.All, "正在加载的下一个场景")]
        public static string NexeSceneName()
        {
            return _nextScene;
        }

        [UniApi(typeof(UnoLoadingUniApi), UniApiPlatform.All, "加载场景的名称")]
        public static string LoadingSceneName()
        {
            return UnoCfgExtUnoSceneLoaderEntry.LoadingSceneName();
        }

        [UniApi(typeof(UnoLoadingUniApi), UniApiPlatform.All, "经由加载场景加载下一个场景")]
        public static void LoadScene(string nextScene)
        {
            LoadScene(nextScene, LoadingSceneName());
        }

        [UniApi(typeof(UnoLoadingUniApi), UniApiPlatform.All, "经由指定的加载场景加载下一个场景")]
        public static void LoadScene(string nextScene, string otherLoadingSceneName)
        {
            if (IsLoading()) return;
            _nextScene = nextScene;
            var host = LazyMonoSingleton<EasyCoroutine>.Ins;
            host.StartCoroutine(Load(otherLoadingSceneName), host);
        }

        private static IEnumerator Load(string loadingScene)
        {
            if (!string.IsNullOrEmpty(loadingScene)) yield return SceneManager.LoadSceneAsync(loadingScene);
            yield return SceneManager.LoadSceneAsync(_nextScene);
            _nextScene = null;
        }
    }
}
