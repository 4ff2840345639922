/*
 * After the first scene loads, builds a persistent "[TestManager]" object with three test
 * components. When GlobalConfigManager.LocalAssetBundleLoad is set, it switches resource loading
 * to device asset bundles, and it always clears any network override.
 */
using UnityEngine;
using UtilityTools;
using UtilityTools.Project.Base;

namespace Project.Ztest
{
    public static class TestManager
    {
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
        public static void AfterSceneLoad()
        {
            //测试管理
            GameObject testGameObject = new GameObject();
            testGameObject.name = "[TestManager]";
            // This keeps the object and its components alive across scene changes.
            testGameObject.DontDestroyOnLoad();
            testGameObject.AddComponent<TestApplication>();
            testGameObject.AddComponent<TestGame>();
            testGameObject.AddComponent<TestData>();
            if(GlobalConfigManager.LocalAssetBundleLoad)
            {
                RM.AssetBundleResources = new DeviceResources();
                SM.IsOpenAssetBundleLoad = true;
            }
            // Each run starts with no simulated reachability.
            NetWorkUtility.UnCheat();
        }
    }
}
