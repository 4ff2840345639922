/*
 * Parses the Resources/UnoCfg text asset into a string dictionary on the first read of Content,
 * and serves typed lookups through the shared App instance. Reload replaces the whole dictionary,
 * so later reads see the asset as it is then. UnoCfgModuleClass and UnoCfgAppModuleClass expose
 * the same reads and the reload to scripting under the Cfg and Cfg.App module names, each
 * forwarding straight to UnoCfg.
 */
using System.Collections.Generic;
using System.Globalization;
using Talmenix.Uno.UniApi;
using UnityEngine;

namespace Talmenix.Uno
{
    /// <summary>
    /// The game's shipped settings: "key=value" lines of the text asset Resources/UnoCfg ('#'
    /// starts a comment line), read on first use. A missing key reads as null, false or 0.
    /// </summary>
    public static class UnoCfg
    {
        public const string ResourcePath = "UnoCfg";

        private static Dictionary<string, string> _content;

        public static readonly AppClass App = new AppClass();

        public static Dictionary<string, string> Content
        {
            // Read never returns null, so after the first access the asset is not parsed again
            // until Reload.
            get { return _content ?? (_content = Read()); }
        }

        public static void Reload()
        {
            _content = Read();
        }

        private static Dictionary<string, string> Read()
        {
            var content = new Dictionary<string, string>();
            var asset = Resources.Load<TextAsset>(ResourcePath);
            // A missing asset yields an empty dictionary, which is cached like a full one, so the
            // asset is not looked for again until Reload.
            if (asset == null) return content;
            foreach (var raw in asset.text.Split('\n'))
            {
                // Trimming first drops a trailing "\r" from Windows line ends and lets an indented
                // "# x" still count as a comment.
                var line = raw.Trim();
                int eq = line.IndexOf('=');
                // eq <= 0 skips lines without '=' and lines whose key would be empty; e.g. " a = b
                // " gives key "a" and value "b", and "a=b=c" gives value "b=c".
                if (line.StartsWith("#") || eq <= 0) continue;
                // A repeated key keeps its last value, because the indexer overwrites the earlier
                // entry.
                content[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
            }
            return content;
        }

        public class AppClass
        {
            public bool Has(string key)
            {
                return Content.ContainsKey(key);
            }

            public string GetString(string key)
            {
                string value;
                return Content.TryGetValue(key, out value) ? value : null;
            }

            public bool GetBool(string key)
            {
                bool value;
                // bool.TryParse accepts only "true" or "false", ignoring case, so "1", "yes" or a
                // missing key all read as false.
                return bool.TryParse(GetString(key), out value) && value;
            }

            public int GetInt(string key)
            {
                int value;
                // An invariant culture parses the same on every device locale; a value outside the
                // int range fails TryParse and reads as 0.
                return int.TryParse(GetString(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
            }

            public float GetFloat(string key)
            {
                float value;
                // With the invariant culture, "1.5" parses alike under any locale, while "1,5"
                // fails and gives 0.
                return float.TryParse(GetString(key), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0f;
            }
        }
    }

    [UniApiModule("Cfg", "应用配置")]
    public static class UnoCfgModuleClass
    {
        [UniApi(typeof(UnoCfgModuleClass), UniApiPlatform.All, "获取全部配置内容（副本）")]
        public static Dictionary<string, string> RawContent()
        {
            // Returns a copy, so scripts that change it leave the cached settings untouched.
            return new Dictionary<string, string>(UnoCfg.Content);
        }

        [UniApi(typeof(UnoCfgModuleClass), UniApiPlatform.All, "重新读取配置")]
        public static void Reload()
        {
            UnoCfg.Reload();
        }
    }

    [UniApiModule("Cfg.App", "应用配置项")]
    public static class UnoCfgAppModuleClass
    {
        [UniApi(typeof(UnoCfgAppModuleClass), UniApiPlatform.All, "配置中是否有key")]
        public static bool Has(string key) { return UnoCfg.App.Has(key); }

        [UniApi(typeof(UnoCfgAppModuleClass), UniApiPlatform.All, "获取key对应的bool值")]
        public static bool GetBool(string key) { return UnoCfg.App.GetBool(key); }

        [UniApi(typeof(UnoCfgAppModuleClass), UniApiPlatform.All, "获取key对应的float值")]
        public static float GetFloat(string key) { return UnoCfg.App.GetFloat(key); }

        [UniApi(typeof(UnoCfgAppModuleClass), UniApiPlatform.All, "获取key对应的int值")]
        public static int GetInt(string key) { return UnoCfg.App.GetInt(key); }

        [UniApi(typeof(UnoCfgAppModuleClass), UniApiPlatform.All, "获取key对应的string值")]
        public static string GetString(string key) { return UnoCfg.App.GetString(key); }
    }
}
