/*
 * Owns the app's persistent key/value store, a MyBinaryDataStorage provider bound to one file name
 * and exposed as PlayerPrefs, which models read and write through. The static constructor creates
 * AutoSaveData, opens the default file named after the app and raises UpdateDataEvent so listening
 * models load. Save first raises SaveDataEvent so each model writes its state, then persists the
 * provider. Delete and UpdateData replace the store's contents and raise UpdateDataEvent. Upload
 * sends the whole store as Base64 in a ServerData JSON field, and UpdateData(string) decodes that
 * form back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Talmenix.Uno;
using LitJson;
using UnityEngine;
using UnityEngine.Events;

namespace UtilityTools.Project.Base
{
    public static class DataDesc
    {
        public const string SaveAsDataFileName = "gamedata";

        /// <summary>
        /// A dot followed by GlobalConfigManager.AppName; DataBackupFileName appends .bak and the
        /// GuideData key appends GuideData, so all three follow the app name.
        /// </summary>
        public static readonly string DataFileName = "." + GlobalConfigManager.AppName;
        public static readonly string DataBackupFileName = DataFileName + ".bak";
        public static readonly string GuideData = DataFileName + "GuideData";

        /// <summary>
        /// 业务服务器的数据 字段 Key
        /// </summary>
        public const string ServerData = "ServerData";

        /// <summary>
        /// 资源文件更新版本的数据
        /// 字段 Key
        /// </summary>
        public const string DataVersions = "DataVersions";

        /// <summary>
        /// 时间戳 校验时间数据
        /// 字段 Key
        /// </summary>
        public const string DomainTime = "DomainTime";

        /// <summary>
        /// 家长中心数据
        /// </summary>
        public const string ParentCenterData = "ParentCenterData";

        public const string CinemaData = "CinemaData";
    }

    public class DataSaveManager
    {
        public static IAppSettingsProvider _appSettingsProvider { get; private set; }
        private static AssignAppSettingsPersistantProvider _assignAppSettingsPersistantProvider;
        private static string _fileName;

        /// <summary>
        /// Raised when the store's contents are loaded or replaced (startup, Delete, UpdateData),
        /// so GuideModel, ParentCenterModel and each ModleBase re-read their keys.
        /// </summary>
        public static readonly UnityEvent UpdateDataEvent = new UnityEvent();

        /// <summary>
        /// Each ModleBase constructor adds its Load(IModleBase) and then invokes this with itself,
        /// so every model registered so far receives the new instance.
        /// </summary>
        public static Action<IModleBase> UpdateModel;
        /// <summary>
        /// Raised at the start of Save so models push their in-memory values into the store before
        /// it is written.
        /// </summary>
        public static readonly UnityEvent SaveDataEvent = new UnityEvent();

        static DataSaveManager()
        {
            // Touching the singleton here creates AutoSaveData, so automatic saving starts as soon
            // as any data is accessed.
            MonoSingleton<AutoSaveData>.Ins.gameObject.DontDestroyOnLoad();
            // _fileName is still null while the static constructor runs, so this branch always
            // opens the default file, runs CommonData.PreLoad and notifies listeners.
            if (string.IsNullOrEmpty(_fileName))
            {
                FileName = DataDesc.DataFileName;
                CommonData.PreLoad();
                UpdateDataEvent?.Invoke();
            }
        }

        public static string FileName
        {
            set
            {
                // Only a different name builds a new provider and loads that file. Setting the
                // current name again keeps the in-memory store, including changes not yet saved.
                if (_fileName != value)
                {
                    _appSettingsProvider = new MyBinaryDataStorage();
                    _assignAppSettingsPersistantProvider = new AssignAppSettingsPersistantProvider(value);
                    _appSettingsProvider.Load(_assignAppSettingsPersistantProvider);
                }

                _fileName = value;
            }
        }

        public static IAppSettingsProvider PlayerPrefs => _appSettingsProvider;

        public static void Save()
        {
            SaveDataEvent.Invoke();
            DebugBuild.LogError("存储数据");
            _appSettingsProvider.Save(_assignAppSettingsPersistantProvider);
            // Debug builds also write the store's bytes to chinese/ plus the backup file name
            // under persistentDataPath.
            if (Utility.IsDebugBuild)
                FileUtility.WriteAllBytes(Application.persistentDataPath + "/chinese/" +
                                          DataDesc.DataBackupFileName,
                    ((MyBinaryDataStorage)_appSettingsProvider).GetBytes());
        }/// <summary>
        /// 保存旧数据.
        /// </summary>
        public static void SaveOldData(AppSettingsPersistantProvider provider)
        {
            // Debug builds only: each path in the provider that exists in the app folder is copied
            // under persistentDataPath/chinese with a tempold suffix, replacing an earlier copy.
            foreach (var path in provider.FilePaths)
            {
                if (Utility.IsDebugBuild && UNI.Native.IsFileExistsInAppDir(path))
                {
                    FileUtility.Copy(path, Application.persistentDataPath + "/chinese/" + path + "tempold", true);
                }
            }
        }

        /// <summary>
        /// Switches to the named file and empties and saves it, then switches back to the default
        /// file, which is reloaded from disk because the name changed, and notifies listeners.
        /// </summary>
        public static void Delete(string fileName)
        {
            FileName = fileName;
            Delete();
            FileName = DataDesc.DataFileName;
            UpdateDataEvent?.Invoke();
        }

        /// <summary>
        /// The order matters: listeners reload from the emptied store before Save raises
        /// SaveDataEvent, so models write back what they hold after that reload.
        /// </summary>
        public static void Delete()
        {
            ((MyBinaryDataStorage)_appSettingsProvider).Clear();
            UpdateDataEvent?.Invoke();
            Save();
        }

        #region 编辑器下存储数据

        /// <summary>
        /// Debug builds only. The current dictionary is passed into a separate storage, saved
        /// through a provider for fileName, and its bytes are also written to
        /// persistentDataPath/chinese/fileName. The active file name and provider are left as they
        /// were.
        /// </summary>
        public static void SaveAs(string fileName)
        {
            if (!Utility.IsDebugBuild)
                return;
            if (_appSettingsProvider != null)
            {
                var myBinaryDataStorage = new MyBinaryDataStorage();
                var assignAppSettingsPersistantProvider = new AssignAppSettingsPersistantProvider(fileName);

                myBinaryDataStorage.SetDict(((MyBinaryDataStorage)_appSettingsProvider).GetDict());
                myBinaryDataStorage.Save(assignAppSettingsPersistantProvider);

                FileUtility.WriteAllBytes(Application.persistentDataPath + "/chinese/" + fileName,
                    myBinaryDataStorage.GetBytes());
            }
        }

        #endregion

        #region 从存档文件使用旧数据

        /// <summary>
        /// 从保存的冲突文件中加载数据
        /// 冲突文件不存在则不返回数据
        /// </summary>
        public static void UseTempData()
        {
            // The conflict copy is the backup name plus temp under persistentDataPath/chinese; if
            // that file is missing, nothing changes.
            var fileName = Application.persistentDataPath + "/chinese/" + DataDesc.DataBackupFileName + "temp";
            if (!File.Exists(fileName))
                return;
            Use(fileName, _fileName);
        }

        /// <summary>
        /// Makes oldName the active file, loads fileName into a scratch storage, moves its
        /// dictionary into the active store and saves it, so oldName's file then holds fileName's
        /// data. No UpdateDataEvent is raised here.
        /// </summary>
        public static void Use(string fileName, string oldName)
        {
            FileName = oldName;
            var myBinaryDataStorage = new MyBinaryDataStorage();
            var assignAppSettingsPersistantProvider = new AssignAppSettingsPersistantProvider(fileName);

            myBinaryDataStorage.Load(assignAppSettingsPersistantProvider);
            ((MyBinaryDataStorage)_appSettingsProvider).SetDict(myBinaryDataStorage.GetDict());
            _appSettingsProvider.Save(_assignAppSettingsPersistantProvider);
        }

        #endregion


        #region 上报数据

        public static void UploadData(Action success = null, Action failure = null)
        {
            // The payload is built now, before the request is deferred; the callbacks only log and
            // forward the result.
            MonoSingleton<UploadGameData>.Ins.Upload(GetUploadData()).OnSuccess(() =>
                {
                    DebugBuild.LogError("上传数据成功");
                    success?.Invoke();
                })
                .OnFailure((error, errorString) =>
                {
                    DebugBuild.LogError("上传数据失败:" + error);
                    failure?.Invoke();
                });
        }

        #endregion

        #region 下载数据

        /// <summary>
        /// success receives the ServerData string from the response. UpdateData(string) expects the
        /// Base64 form that GetUploadData sends.
        /// </summary>
        public static void DownloadData(Action<string> success = null, Action failure = null)
        {
            MonoSingleton<DownloadGameData>.Ins.Download().OnSuccess(data =>
                {
                    DebugBuild.LogError("下载数据成功");
                    DebugBuild.LogError("下载数据长度:" + data.Length);
                    success?.Invoke(data);
                })
                .OnFailure((error, errorString) =>
                {
                    DebugBuild.LogError("下载数据失败:" + error);
                    failure?.Invoke();
                });
        }

        #endregion

        #region  服务器数据转换

        private static string GetUploadData()
        {
            // Switches back to the default file, reloading it from disk only if another file was
            // active, so the upload carries the default save.
            FileName = DataDesc.DataFileName;
            var data = Convert.ToBase64String(((MyBinaryDataStorage)_appSettingsProvider).GetBytes());
            // Base64 uses only letters, digits, +, / and =, so it can be placed inside the JSON
            // string without escaping.
            var json = "{\"ServerData\":\"" + data + "\"}";
            DebugBuild.LogError("上传数据长度:" + data.Length);
            if (Platform.IsEditor)
            {
                // Editor runs also write the raw Base64 to data.txt for inspection.
                File.WriteAllText(Path.Combine(Application.persistentDataPath, "data.txt"), data);
            }

            return json;
        }

        public static void SaveJson()
        {
            FileName = DataDesc.DataFileName;

            // Writes the dictionary as readable JSON to JsonData.json under persistentDataPath;
            // the log line reuses the upload label.
            var json =
                JsonMapper.ToJson(((MyBinaryDataStorage)_appSettingsProvider).GetDict());
            DebugBuild.LogError("上传数据长度:" + json.Length);

            File.WriteAllText(Path.Combine(Application.persistentDataPath, "JsonData.json"), json);
        }

        public static void UpdateData(string data)
        {
            UpdateData(ToDictionary(data));
        }

        /// <summary>
        /// Replaces the active store's dictionary and writes it to the current file, then raises
        /// UpdateDataEvent so models reload from the new data.
        /// </summary>
        public static void UpdateData(Dictionary<string, object> dictionary)
        {
            ((MyBinaryDataStorage)_appSettingsProvider).SetDict(dictionary);
            ((MyBinaryDataStorage)_appSettingsProvider).Save(_assignAppSettingsPersistantProvider);
            UpdateDataEvent.Invoke();
            DebugBuild.LogError("更新数据成功！！！");
        }

        public static Dictionary<string, object> ToDictionary(string data)
        {
            // The reverse of GetUploadData's encoding: Base64 to bytes, then binary
            // deserialization into the key/value dictionary. Text that is not valid Base64 makes
            // Convert.FromBase64String throw FormatException.
            return BinaryUtility.DeserializeBinary<Dictionary<string, object>>(Convert.FromBase64String(data));
        }

        #endregion
    }
}
