/*
 * Adds named audio, startup and loading-scene settings on top of UnoCfg.App. Each one is a GetBool
 * or GetString of a single fixed key. The UniApi attribute registers each under the shared
 * UnoCfgAppModuleClass type, so they appear alongside the Cfg.App module's own methods.
 */
using Talmenix.Uno.UniApi;

namespace Talmenix.Uno
{
    /// <summary>
    /// Audio settings in UnoCfg. The private DisplayAudioSubtitles() is for UNI.Cfg.App, which finds
    /// it by name.
    /// </summary>
    public static class UnoCfgAudioMasterExt
    {
        public static bool DisplayAudioSubtitles(this UnoCfg.AppClass app)
        {
            return app.GetBool("am_display_audio_subtitles");
        }

        /// <summary>
        /// A parameterless twin of the extension method above that forwards with UnoCfg.App. The
        /// two differ in their parameters, so the overloads do not clash.
        /// </summary>
        [UniApi(typeof(UnoCfgAppModuleClass), UniApiPlatform.All, "是否显示音频字幕")]
        private static bool DisplayAudioSubtitles()
        {
            return UnoCfg.App.DisplayAudioSubtitles();
        }

        [UniApi(typeof(UnoCfgAppModuleClass), UniApiPlatform.All, "AudioMaster是否从Resources加载")]
        public static bool AudioMasterResourcesModeEnabled()
        {
            return UnoCfg.App.GetBool("am_resources_mode_enabled");
        }

        [UniApi(typeof(UnoCfgAppModuleClass), UniApiPlatform.All, "是否停用AudioMasterV2")]
        public static bool DisableAudioMasterV2()
        {
            return UnoCfg.App.GetBool("am_disable_audio_master_v2");
        }
    }

    public static class UnoCfgAppIntiailzierExt
    {
        [UniApi(typeof(UnoCfgAppModuleClass), UniApiPlatform.All, "是否手动初始化")]
        public static bool ManualInitialize()
        {
            // A missing or unparsable key reads as false, so manual initialization is off unless
            // the value is "true".
            return UnoCfg.App.GetBool("app_manual_initialize");
        }
    }

    public static class UnoCfgExtUnoSceneLoaderEntry
    {
        [UniApi(typeof(UnoCfgAppModuleClass), UniApiPlatform.All, "加载场景的名称")]
        public static string LoadingSceneName()
        {
            // This is null when the key is absent, and UnoLoadingUniApi treats null or empty as
            // meaning no loading scene.
            return UnoCfg.App.GetString("loading_scene_name");
        }
    }
}
