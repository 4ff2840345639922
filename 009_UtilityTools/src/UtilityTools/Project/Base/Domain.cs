/*
 * Resolves the base domain that download URLs are built on. GetDomainUrl answers from the
 * in-memory _domain first. If that is empty, it reads domain.json from persistent storage, unless
 * TimeUtility.IsNewDay reports the saved DomainTime stamp as a new day; in that case, or when the
 * file is missing, it fetches the JSON from TalmenixSigner.getDomainJsonUrl. When offline, on a
 * failed download, or when parsing yields no domain, the callback gets
 * TalmenixSigner.NowStandbyDomainUrl. DisposeJson sets _domain to the first listed domain and adds
 * the rest to StandbyDomain, which DownloadItem.GetUrl reads on retries.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Talmenix.Uno.AssetBundleManager;
using UnityEngine;
using UnityEngine.Events;

namespace UtilityTools.Project.Base
{
    public static class Domain
    {
        public static readonly string DomainPath = Application.persistentDataPath + "/domain.json";
        private static string _domain;
        /// <summary>
        /// Extra domains gathered across parses without duplicates and never cleared here;
        /// DownloadItem indexes into it on retries.
        /// </summary>
        public static readonly List<string> StandbyDomain = new List<string>();

        /// <summary>
        /// 获取域名
        /// </summary>
        /// <param name="action"></param>
        public static void GetDomainUrl(System.Action<string> action)
        {
            if (!string.IsNullOrEmpty(_domain))
            {
                action?.Invoke(_domain);
                return;
            }

            if (File.Exists(DomainPath))
            {
                if (TimeUtility.IsNewDay(DataSaveManager.PlayerPrefs.GetObject("DomainTime", 0L)))
                {
                    GetNetWorkData(action);
                }
                else
                {
                    GetLocalData(action);
                }
            }
            else
            {
                GetNetWorkData(action);
            }
        }

        private static void GetLocalData(System.Action<string> action)
        {
            DisposeJson(action, File.ReadAllText(DomainPath));
        }

        private static void GetNetWorkData(System.Action<string> action)
        {
            if (!NetWorkUtility.IsNetworkReachability)
            {
                action?.Invoke(TalmenixSigner.NowStandbyDomainUrl);
                return;
            }
            DownloadTool.Get(TalmenixSigner.getDomainJsonUrl).DownloadText(result =>
            {
                DisposeJson(action, result);
                // An empty _domain here means this response gave no usable domain, so neither the
                // stamp nor the file is written and a later call tries the network again.
                if (string.IsNullOrEmpty(_domain)) return;
                DataSaveManager.PlayerPrefs.SetValue("DomainTime", TimeUtility.GetCurrentTimeStamp());
                File.WriteAllText(DomainPath, result);
            }).OnFailure((error, errorString) =>
            {
                DebugBuild.LogError("下载域名json错误！！！,启用本地域名");
                action?.Invoke(TalmenixSigner.NowStandbyDomainUrl);
            });
        }

        private static void DisposeJson(System.Action<string> action, string result)
        {
            DomainJsonData jsonData = null;
            // Malformed JSON is swallowed here; jsonData stays null and the fallback branch below
            // runs.
            try { jsonData = LitJson.JsonMapper.ToObject<DomainJsonData>(result); } catch (LitJson.JsonException) { }

            // Only the first data entry is read; its field is spelled domian, and LitJson matches
            // that member name to the JSON key.
            List<string> domains = jsonData?.data != null && jsonData.data.Count > 0 ? jsonData.data[0].domian : null;

            if (domains != null && domains.Count > 0)
            {
                _domain = domains[0];

                action?.Invoke(_domain);

                for (int i = 1; i < domains.Count; i++)
                {
                    if (!StandbyDomain.Contains(domains[i]))
                    {
                        StandbyDomain.Add(domains[i]);
                    }
                }
            }
            else
            {
                action?.Invoke(TalmenixSigner.NowStandbyDomainUrl);
            }
        }

        public class DomainJsonData
        {
            public string status;

            public List<DomainData> data;
        }

        public class DomainData
        {
            public List<string> domian;
        }
    }
}
