// Stand-in for the super app's sub-package host (Talmenix.Product.SubPackageHandlerUniApi): keeps which sub-package
// is playing, with its settings, from SetPlayTime until EndPlay, and logs the time played.
using System;

namespace Talmenix.Product
{
    public static class SubPackageHandlerUniApi
    {
        public static string Playing { get; private set; }
        public static string Settings { get; private set; }
        static DateTime started;

        public static void SetPlayTime(string name, string settings)
        {
            ProductCalls.Record("SubPackageHandler.SetPlayTime", name, settings);
            Playing = name;
            Settings = settings;
            started = DateTime.Now;
        }

        public static void EndPlay()
        {
            ProductCalls.Record("SubPackageHandler.EndPlay", Playing, Playing == null ? 0 : (int)(DateTime.Now - started).TotalSeconds);
            Playing = Settings = null;
        }
    }
}
