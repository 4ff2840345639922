using UnityEngine;

namespace Talmenix.Uno.Internal
{
    /// <summary>
    /// Android activities of the app.
    /// </summary>
    public static class Activity
    {
        /// <summary>
        /// Opens the screen for an Android intent action (e.g. "android.settings.SETTINGS") from
        /// the current Unity activity.
        /// </summary>
        public static void StartActivity(string action)
        {
            var activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
            activity.Call("startActivity", new AndroidJavaObject("android.content.Intent", action));
        }
    }
}
