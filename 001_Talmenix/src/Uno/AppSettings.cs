using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Talmenix.Uno
{
    /// <summary>
    /// The app's saved settings. Current is made on first use from DefaultAppSettingsProviderType,
    /// loaded from PersistProvider, and saved to it after every change.
    /// </summary>
    public static class AppSettings
    {
        private static IAppSettingsProvider _current;

        public static Type DefaultAppSettingsProviderType { get; set; } = typeof(BinaryDataStorage);

        public static AppSettingsPersistantProvider PersistProvider { get; set; } = new AppSettingsPersistantProvider();

        public static IAppSettingsProvider Current
        {
            get
            {
                if (_current == null)
                {
                    var provider = (IAppSettingsProvider)Activator.CreateInstance(DefaultAppSettingsProviderType);
                    provider.Load(PersistProvider);
                    provider.OnSave += (sender, e) => provider.Save(PersistProvider);
                    _current = provider;
                }
                return _current;
            }
        }
    }

    public interface IAppSettingsProvider
    {
        event EventHandler OnSave;
        void DeleteKey(string key);
        void SetValue<T>(string key, T val);
        T GetObject<T>(string key, T defaultValue = default(T));
        bool GetBool(string key, bool defaultValue = false);
        float GetFloat(string key, float defaultValue = 0f);
        int GetInt(string key, int defaultValue = 0);
        string GetString(string key, string defaultValue = null);
        bool HasKey(string key);
        bool Load(AppSettingsPersistantProvider provider);
        bool Save(AppSettingsPersistantProvider provider);
    }

    /// <summary>
    /// Where settings bytes are kept: by default the file AppSettings.dat under persistentDataPath,
    /// whose last copy moves to "&lt;file&gt;.bak" before each save, so a broken main file can
    /// fall back to the copy before it.
    /// </summary>
    public class AppSettingsPersistantProvider
    {
        public virtual IEnumerable<string> FilePaths
        {
            get { return new[] { Path.Combine(Application.persistentDataPath, "AppSettings.dat") }; }
        }

        /// <summary>
        /// Null when the file is not there.
        /// </summary>
        public virtual byte[] Load(string path, bool backup)
        {
            if (backup) path += ".bak";
            return File.Exists(path) ? File.ReadAllBytes(path) : null;
        }

        public virtual bool Save(string path, byte[] data)
        {
            if (data == null) return false;
            try
            {
                if (File.Exists(path)) File.Copy(path, path + ".bak", true);
                BBFileUtil.WriteAllBytes(path, data);
                return true;
            }
            catch (Exception e)
            {
                ULog.Exception(e);
                return false;
            }
        }
    }
}
