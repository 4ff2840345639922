// Stand-in for the native welcome/splash screen (Talmenix.Product.WelcomeSceneUniApi): keeps whether the game is in
// the welcome scene (Enter/Leave) and whether the native splash is shown (Start, then Close or Skip).
namespace Talmenix.Product
{
    public static class WelcomeSceneUniApi
    {
        public static bool InWelcome { get; private set; }
        public static bool SplashShown { get; private set; }

        public static void Enter() { ProductCalls.Record("Welcome.Enter"); InWelcome = true; }
        public static void Leave() { ProductCalls.Record("Welcome.Leave"); InWelcome = false; }
        public static void StartSplashScreen() { ProductCalls.Record("Welcome.StartSplashScreen"); SplashShown = true; }
        public static void CloseSplashScreen() { ProductCalls.Record("Welcome.CloseSplashScreen"); SplashShown = false; }
        public static void Skip() { ProductCalls.Record("Welcome.Skip"); SplashShown = false; }
    }
}
