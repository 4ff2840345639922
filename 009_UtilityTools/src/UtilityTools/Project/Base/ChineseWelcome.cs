/*
 * Singleton behaviour that hands the app from the native launch animation to the splash flow. Init
 * starts a coroutine that polls PlatformInteractive.LaunchDidAnimated once per frame until it
 * becomes true, and then calls PlatformInteractive.StartSplash. Destroying the object calls
 * Welcome.Leave.
 */
using UnityEngine;
using Talmenix.Uno;
using System.Collections;
using static UNI;

namespace UtilityTools.Project.Base
{
    public class ChineseWelcome : MonoSingleton<ChineseWelcome>
    {
        public void Init()
        {
            // Assigning null to this static callback removes every delegate that was registered on
            // it before the splash starts.
            Camera.onPostRender = null;

            DebugBuild.Log("ChineseWelcome====================start");
            StartCoroutine(WaitInitVideo());
        }

        void OnDestroy()
        {
            Welcome.Leave();
        }

        IEnumerator WaitInitVideo()
        {
            DebugBuild.Log("PlatformInteractive.LaunchDidAnimated====================" + PlatformInteractive.LaunchDidAnimated);
            // Both branches end in StartSplash. The only difference is whether frames are spent
            // waiting for the native END_SPLASH message first.
            if (PlatformInteractive.LaunchDidAnimated == false)
            {
                DebugBuild.Log("PlatformInteractive.LaunchDidAnimated====================startWait" + PlatformInteractive.LaunchDidAnimated);
                while (PlatformInteractive.LaunchDidAnimated == false)
                {
                    yield return null;
                }

                DebugBuild.Log("PlatformInteractive.LaunchDidAnimated====================endWait" + PlatformInteractive.LaunchDidAnimated);
                PlatformInteractive.StartSplash();
            }
            else
            {
                DebugBuild.Log("PlatformInteractive.LaunchDidAnimated====================dontNeedWait" + PlatformInteractive.LaunchDidAnimated);
                PlatformInteractive.StartSplash();
            }
        }
    }
}
