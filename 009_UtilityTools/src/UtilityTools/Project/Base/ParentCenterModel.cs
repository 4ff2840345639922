/*
 * Keeps the parent-center settings in one ParentCenterData object stored under
 * DataDesc.ParentCenterData: phone, eye care, use time, data-usage protection, the child's name,
 * birthday and sex, VIP state, and modules already played. The object is read at startup and again
 * whenever DataSaveManager replaces its data. If the key is absent, a default object is used. Each
 * setter changes a field and writes the whole object back to the store. The class also holds the
 * ButtonState lock shared with Login and a StartTime stamp.
 */
using System;
using LitJson;
using Talmenix.Uno;


namespace UtilityTools.Project.Base
{
    public static class ParentCenterModel
    {
        public static ParentCenterData ParentCenterData;

        public static bool ButtonState = true;
        public static long StartTime;
        /// <summary>
        /// Reads the current object, so it reflects BuySuccess and data reloads at once.
        /// </summary>
        public static bool IsVip => ParentCenterData.IsVip;

        static ParentCenterModel()
        {
            UpdateData();
            DataSaveManager.UpdateDataEvent.AddListener(UpdateData);
        }

        private static void UpdateData()
        {
            ParentCenterData = DataSaveManager.PlayerPrefs.GetObject<ParentCenterData>(DataDesc.ParentCenterData);
            if (ParentCenterData == null)
                ParentCenterData = new ParentCenterData();
            // Guards against a stored object that comes back with a null played list.
            if (ParentCenterData.PlayedScenes == null)
                ParentCenterData.PlayedScenes = new System.Collections.Generic.List<int>();
        }
        public static void SetStartTime()
        {
            ParentCenterModel.StartTime = TimeUtility.GetCurrentTimeStamp();
        }

        public static void SavePhone(string phone)
        {
            ParentCenterData.Phone = phone;
            SaveData();
        }

        public static void SetEyeCare(bool eyeCare, bool save = true)
        {
            if (eyeCare)
            {
                PlatformInteractive.ShowEyeCareModel();
            }
            else
            {
                PlatformInteractive.HideEyeCareModel();
            }

            ParentCenterData.EyeCare = eyeCare;

            if (save)
            {
                SaveData();
            }
        }

        public static void SetUseTime(int time)
        {
            ParentCenterData.UseTime = time;
            SaveData();
        }

        public static void SetFlowProtect(bool flowProtect)
        {
            ParentCenterData.FlowProtect = flowProtect;
            SaveData();
        }

        public static void SetBabyInfo(string name, int year, int month, int day, string sex)
        {
            // Birthday is midnight UTC of the given date, as a timestamp. An invalid date such as
            // month 13 makes the DateTime constructor throw before any field changes.
            long time = TimeUtility.DateTimeToTimeStamp(new DateTime(year, month, day, 0, 0, 0, DateTimeKind.Utc));

            ParentCenterData.Name = name;
            ParentCenterData.Birthday = time;

            // The platform is told about the change only outside the editor.
            if (!Platform.IsEditor)
                PlatformInteractive.UpdateUserInfo(name, time.ToString(), sex);

            // Only the exact string 男 maps to 1; any other value maps to 2.
            if (sex.Equals("男"))
            {
                ParentCenterData.Sex = 1;
            }
            else
            {
                ParentCenterData.Sex = 2;
            }

            SaveData();
        }

        /// <summary>
        /// True if any element of in_app has a sku equal to GlobalModel.GoodIdent. A reply without
        /// in_app gives false.
        /// </summary>
        public static bool CheckLoginVip(string data)
        {
            var jsonData = JsonMapper.ToObject(data);
            if (jsonData.ContainsKey("in_app"))
            {
                var arrData = jsonData["in_app"];
                for (var i = 0; i < arrData.Count; i++)
                {
                    if (arrData[i].ContainsKey("sku") && (arrData[i]["sku"].ToString()) ==
                        GlobalModel.GoodIdent)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public static void BuySuccess()
        {
            ParentCenterData.IsVip = true;
            SaveData();
        }

        public static void ExitLogin()
        {
            ResetData();
        }

        public static void ResetData()
        {
            // Clears the whole save store, not only this object. The UpdateDataEvent raised there
            // reloads ParentCenterData as defaults.
            DataSaveManager.Delete();
        }

        public static void SetPlayedModule(SceneName sceneName)
        {
            // VIP users are not recorded, so their played list keeps its earlier entries.
            if (IsVip)
                return;
            // Replaying a module adds the same value again, which Contains treats the same as one
            // entry.
            ParentCenterData.PlayedScenes.Add((int)sceneName);
            SaveData();
        }

        public static bool IsPlayedModule(SceneName sceneName)
        {
            return ParentCenterData.PlayedScenes.Contains((int)sceneName);
        }

        public static bool IsShowFreeTimes(SceneName sceneName)
        {
            // Without VIP, an unplayed module shows free times and a played one shows the lock;
            // with VIP, both checks are false.
            return !IsVip && !IsPlayedModule(sceneName);
        }

        public static bool IsShowLock(SceneName sceneName)
        {
            return !IsVip && IsPlayedModule(sceneName);
        }

        private static void SaveData()
        {
            DataSaveManager.PlayerPrefs.SetValue(DataDesc.ParentCenterData, ParentCenterData);
        }
    }


    [Serializable]
    public class ParentCenterData
    {
        public bool IsVip;
        public string Phone = "10000000000";
        public int UseTime = 45;
        public bool EyeCare;
        public bool FlowProtect = true;
        public string Name = "乖乖小宝贝";
        public long Birthday;
        public int Sex = 1;
        public System.Collections.Generic.List<int> PlayedScenes;

        public ParentCenterData()
        {
            PlayedScenes = new System.Collections.Generic.List<int>();
        }
    }
}
