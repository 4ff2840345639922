/*
 * Chooses a base domain for each requested file and then starts its download through a
 * PackageDownloader. DownloadFromUrlCombine resets the file's entry in realUrlList and builds a
 * callback that consumes that entry and starts the download. It then either uses the persisted
 * standby domain directly or resolves a domain from the configuration via UseDomainUrlJsonUrl. The
 * configuration comes from a cached domain.json under persistentDataPath, or a coroutine running
 * on the singleton instance fetches it. Results are shared through static fields here and in
 * TalmenixSigner. GetDomainUrl and GetStandbyDomainUrl query the main and backup domain endpoints
 * in the same callback style.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Talmenix.Uno.AssetBundleManager
{
    public class DomainManager : MonoSingleton<DomainManager>
    {
        /// <summary>
        /// 域名配置列表
        /// </summary>
        private static Dictionary<string, string> realUrlList = new Dictionary<string, string>();
        /// <summary>
        /// Per-file download type. -1 is the default registered by DownloadFromUrlCombine, and 0 is
        /// set when a stored .org domain is discarded. A positive k makes GetDomainUrl skip the
        /// main domain and makes GetStandbyDomainUrl take backup entry k-1.
        /// </summary>
        private static Dictionary<string, int> downLoadTypeDic = new Dictionary<string, int>();
        /// <summary>
        /// Holds the configured domain count minus one (three domains give 2), or the raw backup
        /// list length after GetStandbyDomainUrl runs.
        /// </summary>
        public static int standbyDomainCount = 0;

        private void Awake()
        {
            base.Awake();
            // Adds a process-wide validation callback that accepts a server certificate only when
            // there are no SSL policy errors. It applies to every HttpWebRequest, including the
            // synchronous POST in TalmenixSigner.GetTrueUrl.
            System.Net.ServicePointManager.ServerCertificateValidationCallback += (sender, certificate, chain, sslPolicyErrors) => sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;//unity
            System.Net.ServicePointManager.DefaultConnectionLimit = 10;//一个时间端内最大的请求数
            // Without root_download_name the common URL is never computed and only a log line
            // reports it.
            if (UnoCfg.App.Has("root_download_name"))
            {
                Common.CalCommonURL(UnoCfg.App.GetString("root_download_name"));
            }
            else
            {
                Debug.Log("尚未配置下载目录，后续下载均不能进行");
            }
        }

        /// <summary>
        /// Asks the main domain endpoint for a domain and stores it under the file name. On
        /// failures or missing values the entry stays untouched but the callback still runs, so the
        /// caller sees an empty entry.
        /// </summary>
        private static IEnumerator GetDomainUrl(string filename, System.Action action)
        {
            if (downLoadTypeDic[filename] > 0) //扩展通道下载不使用主域名
            {
                Debug.Log(downLoadTypeDic[filename]+
                    "--------##########------不使用主域名------#############--------" 
                    + filename);
                action();
                yield break;
            }

           
            var www = TalmenixSigner.GetDomainUrl();
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.LogError(www.error);
                action();
                yield return 0;
                yield break;
            }

            var jsonData = JSONNode.Parse(www.text);
            // The expected shape is data[0].domian, with the key spelled exactly as the server
            // must send it.
            var jsonarray = jsonData["data"].AsArray[0];
            jsonarray = jsonarray["domian"];
            if (jsonData == null || jsonarray == null || string.IsNullOrEmpty(jsonarray.Value))
            {
                action();
                yield break;
            }
            realUrlList[filename] = jsonarray.Value;
            action();
        }

        /// <summary>
        /// 获取域名配置json，并处理数据，下载最新数据，写文件到本地
        /// </summary>
        /// <param name="action"></param>
        public static void GetDomainUrlJson(System.Action action)
        {
            // Prefers the cached domain.json. A readable file with at least one domain fills
            // TalmenixSigner.jsonData, and the callback runs at once with no network request.
            string filePath = Application.persistentDataPath + "/domain.json";
            if (File.Exists(filePath))
            {
                string domainUrlJsonText = File.ReadAllText(filePath);
                if (!string.IsNullOrEmpty(domainUrlJsonText))
                {
                    TalmenixSigner.jsonData = new DomainJsonData(domainUrlJsonText);
                    if (TalmenixSigner.jsonData != null && TalmenixSigner.jsonData.datas.domains.Count > 0)
                    {
                        standbyDomainCount = TalmenixSigner.jsonData.datas.domains.Count - 1; //可用域名数量
                        // The first configured domain replaces whatever standby domain was stored,
                        // so a cache hit also moves the app onto the config's primary domain.
                        if (TalmenixSigner.jsonData.datas.domains[0] != TalmenixSigner.NowStandbyDomainUrl)
                        {
                            TalmenixSigner.NowStandbyDomainUrl = TalmenixSigner.jsonData.datas.domains[0];//默认域名使用域名配置域名
                        }
                        if (action != null)
                        {
                            action();
                        }
                        return;
                    }
                }
            }
            // Reached when the file is missing, empty or lists no domains.
            DownLoadDomainUrlJson(action);
        }

        /// <summary>
        /// 下载域名配置json，并处理数据，下载最新数据，写文件到本地
        /// </summary>
        /// <param name="action"></param>
        public static void DownLoadDomainUrlJson(System.Action action = null)
        {
            // Without a live singleton no coroutine starts and the callback is never invoked.
            if (MonoSingleton<DomainManager>.Ins != null)
            {
                MonoSingleton<DomainManager>.Ins.StartCoroutine(GetDomainUrlJsonResult(action));
            }
        }

        /// <summary>
        /// On success the raw response replaces domain.json, so the next GetDomainUrlJson can
        /// answer from disk. Unlike the cache path, neither branch here changes
        /// NowStandbyDomainUrl.
        /// </summary>
        private static IEnumerator GetDomainUrlJsonResult(System.Action action)
        {
            string filePath = Application.persistentDataPath + "/domain.json";
            WWW www = new WWW(TalmenixSigner.getDomainJsonUrl);
            yield return www;

            if (!string.IsNullOrEmpty(www.error))
            {
                // On a network error the cached file is reloaded even if it lists no domains,
                // which makes standbyDomainCount -1. The callback runs either way.
                if (File.Exists(filePath))
                {
                    string domainUrlJsonText = File.ReadAllText(filePath);
                    if (!string.IsNullOrEmpty(domainUrlJsonText))
                    {
                        TalmenixSigner.jsonData = new DomainJsonData(domainUrlJsonText);
                        standbyDomainCount = TalmenixSigner.jsonData.datas.domains.Count - 1; //可用域名数量
                        Debug.Log("------下载失败加载本地域名json成功-----" + domainUrlJsonText);
                    }
                }

                if (action != null)
                {
                    action();
                }
                yield break;
            }

            Debug.Log("------获取域名json成功-----" + www.text);
            TalmenixSigner.jsonData = new DomainJsonData(www.text);
            standbyDomainCount = TalmenixSigner.jsonData.datas.domains.Count - 1; //可用域名数量
            File.WriteAllText(filePath, www.text);//写文件
            if (action != null)
            {
                action();
            }
        }
        /// <summary>
        /// 根据域名配置处理域名,腾讯cdn源站域名切换
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="action"></param>
        private static void UseDomainUrlJsonUrl(string filename, System.Action action)
        {
            //切换本地存储，配置请求成功
            if (TalmenixSigner.jsonData == null)
            {
                // Loads or downloads the config and then re-enters. Re-entry only happens once
                // jsonData holds at least one domain, so the second call cannot take this branch
                // again.
                GetDomainUrlJson(() => 
                {
                    if (TalmenixSigner.jsonData == null || (TalmenixSigner.jsonData != null && TalmenixSigner.jsonData.datas.domains.Count == 0))
                    {
                        Debug.Log("域名获取失败，取用本地域名" + TalmenixSigner.NowStandbyDomainUrl);
                        // With no usable config, the stored standby domain becomes this file's
                        // base URL.
                        realUrlList[filename] = TalmenixSigner.NowStandbyDomainUrl;
                        TalmenixSigner.NowStandbyDomainUrl = realUrlList[filename];
                        if (action != null) action();
                        return;
                    }
                    UseDomainUrlJsonUrl(filename, action);
                });
                return;
            }
            standbyDomainCount = TalmenixSigner.jsonData.datas.domains.Count - 1; //可用域名数量
            if (TalmenixSigner.jsonData.datas.domains.Count > 0)
            {
                if (string.IsNullOrEmpty(TalmenixSigner.NowStandbyDomainUrl))
                {//第一次获取获取json配置域名中第一个域名
                    TalmenixSigner.NowStandbyDomainUrl = TalmenixSigner.jsonData.datas.domains[0];
                    realUrlList[filename] = TalmenixSigner.NowStandbyDomainUrl;
                }
                else
                {
                    // The stored domain is used when at least one configured domain differs from
                    // it and it lacks .org. Example: config [A, B] with B stored gives B, while
                    // config [B] with B stored leaves the entry empty.
                    for (int i = 0; i < TalmenixSigner.jsonData.datas.domains.Count; i++)
                    {
                        if (TalmenixSigner.jsonData.datas.domains[i] != TalmenixSigner.NowStandbyDomainUrl && !TalmenixSigner.NowStandbyDomainUrl.Contains(".org"))
                        {
                            realUrlList[filename] = TalmenixSigner.NowStandbyDomainUrl;
                        }
                    }
                }
            }

            // An empty entry is only logged, so the download starts with an empty base URL.
            if (realUrlList[filename] == string.Empty)
            {
                Debug.LogError("域名地址获取的域名有问题。。。");
                action();
                return;
            }
         
            action();
        }

        /// <summary>
        /// Reads data[0].bk from the backup endpoint. A positive type k takes exactly bk[k-1] and
        /// stops if that entry is empty, while -1 takes the first non-empty entry. Example: type 2
        /// with bk [X, Y] gives Y, and type 0 picks nothing.
        /// </summary>
        private static IEnumerator GetStandbyDomainUrl(string filename, System.Action action)
        {
            var www = TalmenixSigner.GetStandbyDomainUrl();
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.LogError(www.error);
                action();
                yield return 0;
                yield break;
            }

            var jsonData = JSONNode.Parse(www.text);
            var node = jsonData["data"];
            var nodeArray = node.AsArray;
            var jsonarray = nodeArray[0];
            jsonarray = jsonarray["bk"];
            var bkArray = jsonarray.AsArray;
            if (jsonData == null)
            {
                action();
                yield break;
            }

            standbyDomainCount = bkArray.Count; //可用域名数量
            for (int i = 0; i < bkArray.Count; i++)
            {
                if (i == downLoadTypeDic[filename] - 1)
                {
                    if (bkArray[i] == null || string.IsNullOrEmpty(bkArray[i].Value))
                    {
                        break;
                    }
                    realUrlList[filename] = bkArray[i].Value;
                    break;
                }

                else if (bkArray[i] != null && !string.IsNullOrEmpty(bkArray[i].Value) && downLoadTypeDic[filename] == -1)
                {
                    realUrlList[filename] = bkArray[i].Value;
                    break;
                }
            }

            if (realUrlList[filename] == string.Empty)
            {
                action();
                yield break;
            }

            //域名切换
            if (string.IsNullOrEmpty(TalmenixSigner.NowStandbyDomainUrl))
            {
                // The chosen backup is persisted only when no standby domain is stored yet.
                TalmenixSigner.NowStandbyDomainUrl = realUrlList[filename];
            }

            action();
        }

        /// <summary>
        /// 获取域名
        /// </summary>
        /// <param name="packageDownloader"></param>
        /// <param name="filename"></param>
        public void DownloadFromUrlCombine(PackageDownloader packageDownloader,string filename)
        {
            // Each call resets the entry to empty, so a previous result never leaks into this
            // download.
            if (!realUrlList.ContainsKey(filename))
            {
                realUrlList.Add(filename, string.Empty);
            }
            else
            {
                realUrlList[filename] = string.Empty;
            }

            // An existing type is kept across calls; only a first request registers -1.
            if (!downLoadTypeDic.ContainsKey(filename))
            {
                downLoadTypeDic.Add(filename, -1);
            }

            if (MonoSingleton<DomainManager>.Ins != null)
            {
                // Completion callback for every resolution path. It reads the chosen URL, removes
                // the entry, publishes the URL as Common.CommonBaseUrlName, and downloads this one
                // file from that one base URL.
                var action = new System.Action((() =>
                {
                    var realUrl = realUrlList[filename];
                    ClearRealUrlList(filename);

                    List<string> baseUrl = new List<string>();
                    baseUrl.Add(realUrl);
                    Common.CommonBaseUrlName = realUrl;

                    List<string> downName = new List<string>();
                    downName.Add(filename);
                    packageDownloader.StartDownload(baseUrl, downName, null, null);
                }));

                // Clearing a .org domain and forcing type 0 sends the request to
                // UseDomainUrlJsonUrl with nothing stored, so the first configured domain is
                // chosen.
                if(!string.IsNullOrEmpty(TalmenixSigner.NowStandbyDomainUrl) && TalmenixSigner.NowStandbyDomainUrl.Contains(".org"))
                {
                    TalmenixSigner.NowStandbyDomainUrl = string.Empty;
                    downLoadTypeDic[filename] = 0;
                    Debug.LogError("---------国内, 本地存储的域名包括.org，重置--------- " + filename);
                }

                // Only the default type with a stored domain uses that domain directly. The config
                // is still loaded, or downloaded if no usable cache exists, before the callback
                // runs.
                if (!string.IsNullOrEmpty(TalmenixSigner.NowStandbyDomainUrl) && downLoadTypeDic[filename] == -1)
                {
                    //优先使用本地存储，并下载域名配置json
                    realUrlList[filename] = TalmenixSigner.NowStandbyDomainUrl;
                    GetDomainUrlJson(action);
                }
                else
                {
                    //是否域名配置为空的情况
                    UseDomainUrlJsonUrl(filename, action);
                }
            }
        }
        /// <summary>
        /// 获取域名是否失败
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        private static bool GetUrlIsFaile(string filename)
        {
            // Also returns true once the completion callback has removed the entry.
            if (!realUrlList.ContainsKey(filename))
            {
                return true;
            }
            if (string.IsNullOrEmpty(realUrlList[filename]))
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// 清除包含所有下载相关的数据
        /// </summary>
        /// <param name="filename"></param>
        public static void ClearAllDownLoadData(string filename)
        {
            ClearRealUrlList(filename);
            ClearDownLoadTypeDic(filename);
        }

        /// <summary>
        /// 清除url
        /// </summary>
        /// <param name="filename"></param>
        public static void ClearRealUrlList(string filename)
        {
            if (realUrlList.ContainsKey(filename))
            {
                realUrlList.Remove(filename);
            }
        }
        /// <summary>
        /// 清除下载类型
        /// </summary>
        /// <param name="filename"></param>
        public static void ClearDownLoadTypeDic(string filename)
        {
            if (downLoadTypeDic.ContainsKey(filename))
            {
                downLoadTypeDic.Remove(filename);
            }
        }
      
    }
}
