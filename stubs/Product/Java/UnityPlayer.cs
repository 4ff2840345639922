// Stand-in for the Java classes com.unity3d.player.UnityPlayer (its currentActivity) and android.content.Intent,
// reached through AndroidJavaClass/AndroidJavaObject: the activity records the intents it is asked to start.
namespace Talmenix.Product.Java
{
    [UnityEngine.StandIn.JavaClass("com.unity3d.player.UnityPlayer")]
    public static class UnityPlayer
    {
        public static readonly UnityPlayerActivity currentActivity = new UnityPlayerActivity();
    }

    public class UnityPlayerActivity
    {
        public void startActivity(Intent intent) { ProductCalls.Record("Activity.startActivity", intent.Action); }
    }

    [UnityEngine.StandIn.JavaClass("android.content.Intent")]
    public class Intent
    {
        public string Action { get; }
        public Intent(string action) { Action = action; }
    }
}
