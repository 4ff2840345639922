/*
 * Keeps settings in an in-memory string-to-object dictionary and leaves only the byte encoding to
 * subclasses, through Deserialize and Serialize. Reads and writes touch only the dictionary, and
 * each SetValue and DeleteKey raises OnSave. Bytes reach storage only through Load and Save, which
 * walk the persistence object's FilePaths.
 */
using System;
using System.Collections.Generic;

namespace Talmenix.Uno
{
    public abstract class DictionaryBasedDataStorageProvider : IAppSettingsProvider
    {
        protected Dictionary<string, object> _dataDict = new Dictionary<string, object>();

        protected AppSettingsPersistantProvider _provider;

        public event EventHandler OnSave;

        public DictionaryBasedDataStorageProvider(AppSettingsPersistantProvider provider)
        {
            _provider = provider;
            // Load runs inside the base constructor, so an override of Deserialize runs before any
            // constructor body of the subclass.
            Load();
        }

        public DictionaryBasedDataStorageProvider()
        {
        }

        public void DeleteKey(string key)
        {
            // Removing a missing key is not an error, and OnSave is raised either way.
            _dataDict.Remove(key);
            if (OnSave != null)
            {
                OnSave(this, EventArgs.Empty);
            }
        }

        public virtual void SetValue<T>(string key, T val)
        {
            if (_dataDict.ContainsKey(key))
            {
                _dataDict[key] = val;
            }
            else
            {
                _dataDict.Add(key, val);
            }
            if (OnSave != null)
            {
                OnSave(this, EventArgs.Empty);
            }
        }

        public virtual T GetObject<T>(string key, T defaultValue = default(T))
        {
            T result;
            if (_dataDict.ContainsKey(key))
            {
                // Unboxing needs the exact stored type: an int stored as 5 and read through
                // GetFloat throws InvalidCastException rather than giving 5f.
                result = (T) _dataDict[key];
            }
            else
            {
                result = defaultValue;
            }
            return result;
        }

        public bool GetBool(string key, bool defaultValue = false)
        {
            return GetObject<bool>(key, defaultValue);
        }

        public float GetFloat(string key, float defaultValue = 0f)
        {
            return GetObject<float>(key, defaultValue);
        }

        public int GetInt(string key, int defaultValue = 0)
        {
            return GetObject<int>(key, defaultValue);
        }

        public string GetString(string key, string defaultValue = null)
        {
            return GetObject<string>(key, defaultValue);
        }

        public bool HasKey(string key)
        {
            return _dataDict.ContainsKey(key);
        }

        protected abstract bool Deserialize(byte[] bytes);

        public bool Load(AppSettingsPersistantProvider provider)
        {
            // For paths A and B the order of tries is A with false, A with true, B with false, B
            // with true; the first non-empty array that decodes ends the search.
            foreach (string path in provider.FilePaths)
            {
                byte[] serialized = provider.Load(path, false);
                if (serialized != null && serialized.Length != 0 && Deserialize(serialized))
                {
                    return true;
                }

                serialized = provider.Load(path, true);
                if (serialized != null && serialized.Length != 0 && Deserialize(serialized))
                {
                    return true;
                }
            }

            return false;
        }

        public bool Load()
        {
            // This uses the provider passed to the first constructor; after the parameterless
            // constructor _provider is null, so callers pass a provider to the overload instead.
            return Load(_provider);
        }

        protected abstract byte[] Serialize();

        public bool Save(AppSettingsPersistantProvider provider)
        {
            foreach (string path in provider.FilePaths)
            {
                // Serialize runs again for each path tried, and only the first path whose Save
                // returns true is written.
                byte[] serialized = Serialize();
                if (provider.Save(path, serialized))
                {
                    return true;
                }
            }
            return false;
        }

        public bool Save()
        {
            // Like Load(), this relies on _provider from the first constructor.
            return Save(_provider);
        }
    }
}
