/*
 * Exposes runtime test switches: a frame-rate cap, the time scale, simulated network reachability
 * through NetWorkUtility, and a simulated debug-build flag.
 */
using UnityEngine;
using UtilityTools;

namespace Project.Ztest
{
    /// <summary>
    /// 应用功能测试
    /// </summary>
    public class TestApplication : MonoBehaviour
    {
        public void 设置应用帧率(int frameRate)
        {
            // vSync is turned off first because Unity ignores targetFrameRate while vSyncCount is
            // nonzero.
            QualitySettings.vSyncCount = 0;
            Application.targetFrameRate = frameRate;
        }

        public void 设置TimeScale(float timScale)
        {
            Time.timeScale = timScale;
        }

        public void 本地网络测试(bool 是否测试, NetworkReachability networkReachability)
        {
            if(是否测试)
            {
                UtilityTools.NetWorkUtility.Cheat(networkReachability);
            }
            else
            {
                UtilityTools.NetWorkUtility.UnCheat();
            }
        }

        public void 本地模拟Debug模式(bool 是否模拟)
        {
            // Both globals get the same value so they stay in agreement.
            DebugBuild.isDebugBuild = 是否模拟;
            Utility.IsDebugBuild = 是否模拟; 
        }
    }
}
