/*
 * Answers configuration queries by forwarding to several target types in two assemblies. bb-uno
 * serves the raw content, reload and most App lookups; bb-uno-internal serves the code name and
 * app kind checks. RawContent and Reload act on the whole configuration, while App holds narrow
 * queries, each cast to its return type. Nothing is cached here, so each query reaches its target
 * again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static UniApi;

public static partial class UNI
{
    /// <summary>
    /// Configuration queries spread over several Talmenix.Uno types. Parameterless calls pass null
    /// for both the argument array and the type array, not empty arrays.
    /// </summary>
    public static class Cfg
    {
        public static Dictionary<string,string> RawContent()
        {
            // The (Dictionary<string,string>) cast passes null through as null. It throws
            // InvalidCastException for a dictionary with other key or value types.
            return (Dictionary<string,string>)ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.UnoCfgModuleClass",
                    "RawContent",
                    null,
                    null
                    );
        }
        public static void Reload()
        {
            // Reload returns nothing, and the wrappers here keep no copy of the content. Later
            // calls read whatever the target then holds.
            ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.UnoCfgModuleClass",
                    "Reload",
                    null,
                    null
                    );
        }

        /// <summary>
        /// Groups queries that reach six different target types, chosen per method. The assembly
        /// and type strings vary inside this one class, so they must be checked per method when a
        /// target moves.
        /// </summary>
        public static class App
        {
            public static bool GoogleBundleEnabled()
            {
                // Each flag getter here is a parameterless call unboxed with (bool), so a null
                // result throws NullReferenceException.
                return (bool)ReflectInvoke(
                        "bb-uno",
                        "Talmenix.Uno.AssetBundleManager.GoogleBundleExtension",
                        "GoogleBundleEnabled",
                        null,
                        null
                        );
            }
            public static bool AudioMasterResourcesModeEnabled()
            {
                // The three audio flags share one target type and differ only in the method name
                // string.
                return (bool)ReflectInvoke(
                        "bb-uno",
                        "Talmenix.Uno.UnoCfgAudioMasterExt",
                        "AudioMasterResourcesModeEnabled",
                        null,
                        null
                        );
            }
            public static bool DisableAudioMasterV2()
            {
                return (bool)ReflectInvoke(
                        "bb-uno",
                        "Talmenix.Uno.UnoCfgAudioMasterExt",
                        "DisableAudioMasterV2",
                        null,
                        null
                        );
            }
            public static bool DisplayAudioSubtitles()
            {
                return (bool)ReflectInvoke(
                        "bb-uno",
                        "Talmenix.Uno.UnoCfgAudioMasterExt",
                        "DisplayAudioSubtitles",
                        null,
                        null
                        );
            }
            public static bool ManualInitialize()
            {
                return (bool)ReflectInvoke(
                        "bb-uno",
                        "Talmenix.Uno.UnoCfgAppIntiailzierExt",
                        "ManualInitialize",
                        null,
                        null
                        );
            }
            public static string LoadingSceneName()
            {
                // Reads the loading scene name from a configuration type. Loading.LoadingSceneName
                // asks a different target type for a value of the same name.
                return (string)ReflectInvoke(
                        "bb-uno",
                        "Talmenix.Uno.UnoCfgExtUnoSceneLoaderEntry",
                        "LoadingSceneName",
                        null,
                        null
                        );
            }
            public static bool Has(string key)
            {
                // Has takes the same key that GetBool, GetFloat, GetInt and GetString take, all on
                // one target type.
                return (bool)ReflectInvoke(
                        "bb-uno",
                        "Talmenix.Uno.UnoCfgAppModuleClass",
                        "Has",
                        new object[] { key },
                        new System.Type[] { typeof(string) }
                        );
            }
            public static bool GetBool(string key)
            {
                return (bool)ReflectInvoke(
                        "bb-uno",
                        "Talmenix.Uno.UnoCfgAppModuleClass",
                        "GetBool",
                        new object[] { key },
                        new System.Type[] { typeof(string) }
                        );
            }
            public static float GetFloat(string key)
            {
                // (float) unboxes exactly. A boxed double or int result throws
                // InvalidCastException; it is not converted.
                return (float)ReflectInvoke(
                        "bb-uno",
                        "Talmenix.Uno.UnoCfgAppModuleClass",
                        "GetFloat",
                        new object[] { key },
                        new System.Type[] { typeof(string) }
                        );
            }
            public static int GetInt(string key)
            {
                // (int) unboxing likewise needs a boxed int, not a long or a float.
                return (int)ReflectInvoke(
                        "bb-uno",
                        "Talmenix.Uno.UnoCfgAppModuleClass",
                        "GetInt",
                        new object[] { key },
                        new System.Type[] { typeof(string) }
                        );
            }
            public static string GetString(string key)
            {
                return (string)ReflectInvoke(
                        "bb-uno",
                        "Talmenix.Uno.UnoCfgAppModuleClass",
                        "GetString",
                        new object[] { key },
                        new System.Type[] { typeof(string) }
                        );
            }
            public static string CodeName()
            {
                // Calls into this assembly pass seven arguments. After the three name strings come
                // null arguments and null parameter types. Next is a null in the place the generic
                // calls use for their type arguments, and last a trailing string value matching
                // the return type.
                return (string)ReflectInvoke(
                        "bb-uno-internal",
                        "Talmenix.Uno.UnoConfExtTalmenixEntry",
                        "CodeName",
                        null,
                        null,
                        null,
                        ""
                        );
            }
            public static bool IsCodeNameValid()
            {
                // The trailing value here is the bool true, again of the type the result is cast
                // to.
                return (bool)ReflectInvoke(
                        "bb-uno-internal",
                        "Talmenix.Uno.UnoConfExtTalmenixEntry",
                        "IsCodeNameValid",
                        null,
                        null,
                        null,
                        true
                        );
            }
            public static bool NoTalmenixAtAll()
            {
                // NoTalmenixAtAll and IsSuperApp pass no trailing value, so their bool cast rests
                // on the call's own result, and null throws.
                return (bool)ReflectInvoke(
                        "bb-uno-internal",
                        "Talmenix.Uno.UnoConfExtTalmenixEntry",
                        "NoTalmenixAtAll",
                        null,
                        null
                        );
            }
            public static bool IsSuperApp()
            {
                return (bool)ReflectInvoke(
                        "bb-uno-internal",
                        "Talmenix.Uno.UnoConfExtTalmenixEntry",
                        "IsSuperApp",
                        null,
                        null
                        );
            }
        }
    }
}
