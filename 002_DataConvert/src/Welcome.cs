/*
 * Drives the welcome scene and splash screen through one target type, with no state kept here.
 * Every call is parameterless and void, so a skipped platform gets no return value or signal.
 */
using UnityEngine;
using UnityEngine.UI;
using static UniApi;
 
public static partial class UNI
{
    /// <summary>
    /// Forwards to Talmenix.Product.WelcomeSceneUniApi in Assembly-CSharp. Enter and Leave are not
    /// gated, the splash calls run on Android and iOS, and Skip runs only on iOS.
    /// </summary>
    public static class Welcome
    {
        public static void Enter()
        { 
            // Nothing here stops Leave from being called without an earlier Enter.
            ReflectInvoke(
                    "Assembly-CSharp",
                    "Talmenix.Product.WelcomeSceneUniApi",
                    "Enter",
                    null,
                    null
                    );
        }

        public static void Leave()
        {
            // Same parameterless shape as Enter, so only the method name string separates them.
            ReflectInvoke(
                    "Assembly-CSharp",
                    "Talmenix.Product.WelcomeSceneUniApi",
                    "Leave", 
                    null,
                    null
                    );
        }

        public static void CloseSplashScreen()
        {
            // Both branches build identical calls, so the check only decides whether the call is
            // made.
            if (IsPlatform(Platform.Android))
            {
                ReflectInvoke(
                        "Assembly-CSharp",
                        "Talmenix.Product.WelcomeSceneUniApi",
                        "CloseSplashScreen",
                        null,
                        null
                        );
            }
            else if (IsPlatform(Platform.iOS))
            {
                ReflectInvoke( 
                        "Assembly-CSharp", 
                        "Talmenix.Product.WelcomeSceneUniApi", 
                        "CloseSplashScreen",
                        null,
                        null
                        );
            }
        }
        public static void StartSplashScreen()
        {
            // No order is enforced here between StartSplashScreen and CloseSplashScreen.
            if (IsPlatform(Platform.Android))
            {
                ReflectInvoke(
                        "Assembly-CSharp",
                        "Talmenix.Product.WelcomeSceneUniApi",
                        "StartSplashScreen",
                        null,
                        null
                        );
            }
            else if (IsPlatform(Platform.iOS))
            {
                ReflectInvoke( 
                        "Assembly-CSharp",
                        "Talmenix.Product.WelcomeSceneUniApi", 
                        "StartSplashScreen",
                        null,
                        null
                        );
            }
        }

        public static void Skip()
        {
            // On Android this returns without calling, unlike the splash calls.
            if (IsPlatform(Platform.iOS))
            {
                ReflectInvoke( 
                        "Assembly-CSharp",
                        "Talmenix.Product.WelcomeSceneUniApi", 
                        "Skip", 
                        null,
                        null
                        );
            }
        }
    }
}
