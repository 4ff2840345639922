/*
 * Unloads a module's Chinese audio asset bundles through the AssetBundleManager singleton. Bundle
 * names are built from a fixed prefix: the module math gives audio_master/chinese/math/sound and
 * audio_master/chinese/math/$voice/ followed by the language.
 */
using Talmenix.Uno;
using Talmenix.Uno.AssetBundleManager;
using UnityEngine;

namespace UtilityTools.Project.Base
{
    public static class ChineseAssetBundleManager
    {
        public const string AudioAssetBundleHeadPath = "audio_master/chinese/";

        /// <summary>
        /// Read once when the class first initializes, so a later change of language is not picked
        /// up.
        /// </summary>
        public static readonly string Language = LazyEasyAccess<BasicEntry>.Ins.GetLanguage();

        /// <summary>
        /// UnloadAudio keeps the default of false for unloading loaded objects.
        /// </summary>
        public static void UnloadAudio(string module)
        {
            UnloadSound(module);
            UnloadVoice(module);  
        }
        
        /// <summary>
        /// 去掉资源
        /// </summary>
        /// <param name="module"></param>
        public static void UnloadSound(string module,bool unload_all_loaded_objects = false)
        {
            Unload(AudioAssetBundleHeadPath + module + "/sound", unload_all_loaded_objects);
        }

        public static void UnloadVoice(string module,bool unload_all_loaded_objects = false)
        {
            Unload(AudioAssetBundleHeadPath + module + "/$voice/" + Language, unload_all_loaded_objects);
        }

        public static void Unload(string assetBundleName, bool unload_all_loaded_objects = false)
        {
            // Skips the call when no manager singleton exists.
            if (MonoSingleton<AssetBundleManager>.Ins)
            {
                MonoSingleton<AssetBundleManager>.Ins.UnloadAssetBundle(assetBundleName, unload_all_loaded_objects);
            }
        }
    }
}
