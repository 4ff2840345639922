/*
 * Exposes the current settings store as a flat set of static calls tagged with UniApi attributes.
 * Every data call forwards to AppSettings.Current, so how a read or write behaves depends on which
 * store class is current. The one-argument getters fix the fallback at null, false, 0 or 0f. The
 * typed and object overloads of Get and Set map onto GetObject and SetValue. The last two calls
 * swap backing types instead of touching data: ChangeProvider records a store type in AppSettings,
 * and ChangePersistantProvider builds and installs a persistence object.
 */
using System;

namespace Talmenix.Uno
{
    [Talmenix.Uno.UniApi.UniApiModule("AppSettings", "游戏设置（数据）持久化类")]
    public static class AppSettingsUniApi
    {
        [Talmenix.Uno.UniApi.UniApi(typeof(AppSettingsUniApi), Talmenix.Uno.UniApi.UniApiPlatform.All, "获取对应的Key是否存在")]
        public static bool HasKey(string key)
        {
            return AppSettings.Current.HasKey(key);
        }

        [Talmenix.Uno.UniApi.UniApi(typeof(AppSettingsUniApi), Talmenix.Uno.UniApi.UniApiPlatform.All, "获取key对应的string值")]
        public static string GetString(string key)
        {
            // A missing key yields null here: every store returns the default.
            return AppSettings.Current.GetString(key, null);
        }

        [Talmenix.Uno.UniApi.UniApi(typeof(AppSettingsUniApi), Talmenix.Uno.UniApi.UniApiPlatform.All, "获取key对应的string值")]
        public static string GetString(string key, string defulatValue)
        {
            return AppSettings.Current.GetString(key, defulatValue);
        }

        [Talmenix.Uno.UniApi.UniApi(typeof(AppSettingsUniApi), Talmenix.Uno.UniApi.UniApiPlatform.All, "获取key对应的bool值")]
        public static bool GetBool(string key)
        {
            return AppSettings.Current.GetBool(key, false);
        }

        [Talmenix.Uno.UniApi.UniApi(typeof(AppSettingsUniApi), Talmenix.Uno.UniApi.UniApiPlatform.All, "获取key对应的bool值")]
        public static bool GetBool(string key, bool defaultValue)
        {
            return AppSettings.Current.GetBool(key, defaultValue);
        }

        [Talmenix.Uno.UniApi.UniApi(typeof(AppSettingsUniApi), Talmenix.Uno.UniApi.UniApiPlatform.All, "获取key对应的int值")]
        public static int GetInt(string key)
        {
            // A stored value of another type is not converted: with
            // DictionaryBasedDataStorageProvider, an int saved under the key makes GetFloat fail
            // its cast instead of returning 0f.
            return AppSettings.Current.GetInt(key, 0);
        }

        [Talmenix.Uno.UniApi.UniApi(typeof(AppSettingsUniApi), Talmenix.Uno.UniApi.UniApiPlatform.All, "获取key对应的int值")]
        public static int GetInt(string key, int defaultValue)
        {
            return AppSettings.Current.GetInt(key, defaultValue);
        }

        [Talmenix.Uno.UniApi.UniApi(typeof(AppSettingsUniApi), Talmenix.Uno.UniApi.UniApiPlatform.All, "获取key对应的float值")]
        public static float GetFloat(string key)
        {
            return AppSettings.Current.GetFloat(key, 0f);
        }

        [Talmenix.Uno.UniApi.UniApi(typeof(AppSettingsUniApi), Talmenix.Uno.UniApi.UniApiPlatform.All, "获取key对应的float值")]
        public static float GetFloat(string key, float defaultValue)
        {
            return AppSettings.Current.GetFloat(key, defaultValue);
        }

        [Talmenix.Uno.UniApi.UniApi(typeof(AppSettingsUniApi), Talmenix.Uno.UniApi.UniApiPlatform.All, "获取key对应的值")]
        public static T Get<T>(string key)
        {
            return AppSettings.Current.GetObject<T>(key);
        }

        [Talmenix.Uno.UniApi.UniApi(typeof(AppSettingsUniApi), Talmenix.Uno.UniApi.UniApiPlatform.All, "获取key对应的值")]
        public static T Get<T>(string key, T defaultValue)
        {
            return AppSettings.Current.GetObject<T>(key, defaultValue);
        }

        [Talmenix.Uno.UniApi.UniApi(typeof(AppSettingsUniApi), Talmenix.Uno.UniApi.UniApiPlatform.All, "获取key对应的值")]
        public static object Get(string key)
        {
            // This resolves as GetObject<object>; on PlayerPrefsDataStorage an existing key then
            // throws NotSupportedException, since object is not one of the types it handles.
            return AppSettings.Current.GetObject<object>(key);
        }

        [Talmenix.Uno.UniApi.UniApi(typeof(AppSettingsUniApi), Talmenix.Uno.UniApi.UniApiPlatform.All, "获取key对应的值")]
        public static object Get(string key, object defaultValue)
        {
            return AppSettings.Current.GetObject<object>(key, defaultValue);
        }

        [Talmenix.Uno.UniApi.UniApi(typeof(AppSettingsUniApi), Talmenix.Uno.UniApi.UniApiPlatform.All, "设置key对应的值")]
        public static void Set<T>(string key, T val)
        {
            AppSettings.Current.SetValue<T>(key, val);
        }

        [Talmenix.Uno.UniApi.UniApi(typeof(AppSettingsUniApi), Talmenix.Uno.UniApi.UniApiPlatform.All, "设置key对应的值")]
        public static void Set(string key, object val)
        {
            // T becomes object here, which PlayerPrefsDataStorage rejects with
            // NotSupportedException whatever the runtime value is.
            AppSettings.Current.SetValue<object>(key, val);
        }

        [Talmenix.Uno.UniApi.UniApi(typeof(AppSettingsUniApi), Talmenix.Uno.UniApi.UniApiPlatform.All, "删除key及其对应的值")]
        public static void DeleteKey(string key)
        {
            AppSettings.Current.DeleteKey(key);
        }

        [Talmenix.Uno.UniApi.UniApi(typeof(AppSettingsUniApi), Talmenix.Uno.UniApi.UniApiPlatform.All, "更改序列化Provider，默认是二进制Provider")]
        public static void ChangeProvider(Type providerType)
        {
            // Only the type is recorded; nothing here checks it or creates an instance, unlike
            // ChangePersistantProvider.
            AppSettings.DefaultAppSettingsProviderType = providerType;
        }

        [Talmenix.Uno.UniApi.UniApi(typeof(AppSettingsUniApi), Talmenix.Uno.UniApi.UniApiPlatform.All, "更改持久化的Provider，默认保存在Application.persistentDataPath下")]
        public static void ChangePersistantProvider(Type providerType)
        {
            // IsAssignableFrom also returns false for a null type, so a null argument is logged
            // here rather than thrown.
            if (!typeof(AppSettingsPersistantProvider).IsAssignableFrom(providerType))
            {
                UnityEngine.Debug.LogError("providerType不是有效的AppSettingsPersistantProvider");
            }
            else
            {
                object provider = null;
                try
                {
                    // This needs a public parameterless constructor; an abstract type, or one
                    // without such a constructor, throws, which is logged and leaves provider
                    // null.
                    provider = Activator.CreateInstance(providerType);
                }
                catch (Exception e)
                {
                    UnityEngine.Debug.LogException(e);
                }
                // On any failure the previously installed PersistProvider stays in place.
                if (provider != null)
                {
                    AppSettings.PersistProvider = (provider as AppSettingsPersistantProvider);
                }
            }
        }
    }
}
