/*
 * Static startup hooks that Unity calls on its own. Before the first scene loads, they copy
 * VirtualDebug into both debug switches, turn off multi-touch and raise the frame-rate cap. After
 * the first scene loads, they record the parent-center start time, start the splash hand-off in
 * ChineseWelcome and access CommonUI.Instance. Debug builds also get a reporter, a profiler and a
 * cheat button for banner ads. The private cheat methods add buttons in pairs: each one removes
 * its own label and adds the opposite action.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UtilityTools.Project.Base
{
    public static class MyRuntimeInitialize
    {
        /// <summary>
        /// 游戏启动后会自动生成该类，负责初始化打包设置
        /// </summary>
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
        public static void BeforeSceneLoad()
        {
            DebugBuild.isDebugBuild = GlobalConfigManager.VirtualDebug;
            Utility.IsDebugBuild = GlobalConfigManager.VirtualDebug;
            DebugBuild.Log("==========MyRuntimeInitialize=============BeforeSceneLoad");
            Input.multiTouchEnabled = false;
            // 1000 is above any display refresh rate, so frames run as fast as the platform
            // allows.
            Application.targetFrameRate = 1000;
        }

        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
        public static void AfterSceneLoad()
        {
            DebugBuild.Log("==========MyRuntimeInitialize=============AfterSceneLoad");
            ParentCenterModel.SetStartTime();
            ChineseWelcome.Ins.Init();
            CommonUI.Instance.DoNothing();
            if (Utility.IsDebugBuild == true)
            {
                CommonUI.Instance.ShowReporter();
                ProfilerManager.Show();
                Cheat();
            }

            // Hide is called in every build, including right after the debug-only buttons have
            // been added.
            CheatButton.Instance.Hide();
        }

        public static void Cheat()
        {
            // The first button is the close button because ProjectAD starts open. Pressing it
            // closes ads and puts the matching open button in its place.
            CheatButton.Instance.AddButton("关闭广告", CloseAD)
                .SetColor(CheatButton.ButtonColor.Blue)
                .SetDontDestroyOnLoad("关闭广告");
        }

        private static void ExchangeData()
        {
            CheatButton.Instance.AddButton("替换测试数据", DataSaveManager.UseTempData)
                .SetDontDestroyOnLoad("替换测试数据");
        }

        /// <summary>
        /// Switches the shared loader to DeviceResources and sets the flag that SM.IsAssetBundle
        /// reads, so editor runs also decide bundle scenes from the scene config.
        /// </summary>
        private static void OpenAssetBundleLoad()
        {
            RM.AssetBundleResources = new DeviceResources();
            SM.IsOpenAssetBundleLoad = true;
            CheatButton.Instance.RemoveButton("开启AB加载");
            CheatButton.Instance.AddButton("关闭AB加载", CloseAssetBundleLoad)
                .SetDontDestroyOnLoad("关闭AB加载");
        }
        private static void CloseAssetBundleLoad()
        {
            RM.AssetBundleResources = new AssetBundleResources();
            SM.IsOpenAssetBundleLoad = false;
            CheatButton.Instance.RemoveButton("关闭AB加载");
            CheatButton.Instance.AddButton("开启AB加载", OpenAssetBundleLoad)
                .SetDontDestroyOnLoad("开启AB加载");
        }

        private static void DownloadAllCheat()
        {
            // Unlike the ad and bundle buttons, this one does not call SetDontDestroyOnLoad.
            CheatButton.Instance.AddButton("下载全部资源",
                    () =>
                    {
                        DownloadResourcesCheck.Ins.OpenDownload();
                    })
                .SetColor(CheatButton.ButtonColor.Blue);
        }
        private static void OpenAD()
        {
            ProjectAD.Open();
            CheatButton.Instance.RemoveButton("开启广告");
            CheatButton.Instance.AddButton("关闭广告", CloseAD)
                .SetColor(CheatButton.ButtonColor.Blue);
        }
        /// <summary>
        /// OpenAD and CloseAD each remove their own label and add the other one, so the ad button
        /// always names the action it will perform.
        /// </summary>
        private static void CloseAD()
        {
            ProjectAD.Close();
            CheatButton.Instance.RemoveButton("关闭广告");
            CheatButton.Instance.AddButton("开启广告", OpenAD)
                .SetColor(CheatButton.ButtonColor.Blue);
        }
    }
}
