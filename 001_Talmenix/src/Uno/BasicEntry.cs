using System;
using Talmenix.Uno.Internal;
using UnityEngine;

namespace Talmenix.Uno
{
    /// <summary>
    /// Facts about this build: platform and debug flag from the engine, channel and language
    /// from UnoCfg ("channel" names a BabyChannel, "language" defaults to "zh").
    /// </summary>
    public class BasicEntry : LazyEasyAccess<BasicEntry>
    {
        public bool IsAndroidPlatform()
        {
            return Application.platform == RuntimePlatform.Android;
        }

        public bool IsDebugBuild()
        {
            return Debug.isDebugBuild;
        }

        public BabyChannel Channel()
        {
            BabyChannel channel;
            return Enum.TryParse(UnoCfg.App.GetString("channel"), out channel) ? channel : BabyChannel.Unknown;
        }

        public string GetLanguage()
        {
            return UnoCfg.App.GetString("language") ?? "zh";
        }
    }
}
