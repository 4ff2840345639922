/*
 * Backs settings directly with Unity's PlayerPrefs instead of an in-memory dictionary, so every
 * read and write goes straight to PlayerPrefs. Only string, int, float and bool are supported,
 * with bool kept as text and parsed back on read. Load and Save ignore the persistence object
 * passed in: Load does nothing and Save only calls PlayerPrefs.Save.
 */
using System;
using UnityEngine;

namespace Talmenix.Uno
{
    public class PlayerPrefsDataStorage : IAppSettingsProvider
    {
        public event EventHandler OnSave;

        public void DeleteKey(string key)
        {
            PlayerPrefs.DeleteKey(key);
            if (OnSave != null)
            {
                OnSave(this, EventArgs.Empty);
            }
        }

        public bool GetBool(string key, bool defaultValue = false)
        {
            // Bools are stored as strings; a missing key gives the default.
            string s = PlayerPrefs.GetString(key);
            // Convert.ToBoolean accepts "True" or "False" in any letter case, which matches what
            // val.ToString() writes; any other text throws FormatException.
            return s == "" ? defaultValue : Convert.ToBoolean(s);
        }

        public float GetFloat(string key, float defaultValue = 0f)
        {
            return PlayerPrefs.GetFloat(key, defaultValue);
        }

        public int GetInt(string key, int defaultValue = 0)
        {
            return PlayerPrefs.GetInt(key, defaultValue);
        }

        public string GetString(string key, string defaultValue = null)
        {
            return PlayerPrefs.GetString(key, defaultValue);
        }

        /// <summary>
        /// A missing key gives the default; otherwise only string, int, float and bool are handled,
        /// and any other T throws NotSupportedException.
        /// </summary>
        public T GetObject<T>(string key, T defaultValue = default(T))
        {
            // The key check is needed because the per-type getters below are called without the
            // caller's default.
            if (!HasKey(key)) return defaultValue;
            Type type = typeof(T);
            object result;
            if (type == typeof(string))
            {
                result = GetString(key);
            }
            else if (type == typeof(int))
            {
                result = GetInt(key);
            }
            else if (type == typeof(float))
            {
                result = GetFloat(key);
            }
            else
            {
                if (type != typeof(bool))
                {
                    throw new NotSupportedException("PlayerPrefs不支持获取其它类型的数据");
                }
                result = GetBool(key);
            }

            // The unbox succeeds because each branch produces exactly the type that T names.
            return (T) result;
        }

        public bool HasKey(string key)
        {
            return PlayerPrefs.HasKey(key);
        }

        public void SetValue<T>(string key, T val)
        {
            Type type = typeof(T);
            if (type == typeof(string))
            {
                // Going through object is required, since C# does not allow a direct cast from an
                // unconstrained T to string.
                PlayerPrefs.SetString(key, (string)(object)val);
            }
            else if (type == typeof(int))
            {
                PlayerPrefs.SetInt(key, (int)(object)val);
            }
            else if (type == typeof(float))
            {
                PlayerPrefs.SetFloat(key, (float)(object)val);
            }
            else
            {
                if (type != typeof(bool))
                {
                    // An unsupported type throws before anything is stored or OnSave is raised.
                    throw new NotSupportedException("PlayerPrefs不支持获取其它类型的数据");
                }
                PlayerPrefs.SetString(key, val.ToString());
            }
            if (OnSave != null)
            {
                OnSave(this, EventArgs.Empty);
            }
        }

        public bool Load(AppSettingsPersistantProvider provider)
        {
            // This returns true without reading from the provider.
            return true;
        }

        public bool Save(AppSettingsPersistantProvider provider)
        {
            // PlayerPrefs.Save writes pending changes to disk; the provider argument is not used.
            PlayerPrefs.Save();
            return true;
        }
    }
}
