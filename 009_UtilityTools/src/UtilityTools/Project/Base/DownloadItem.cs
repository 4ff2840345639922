/*
 * Describes one asset bundle to fetch: the manifest record, the local SavePath, and a relative
 * path of "AssetBundle/Android/" plus the versioned bundle name. GetUrl turns that path into a
 * full URL. It chooses a debug-only local test host, the primary domain from Domain, or, on later
 * retries, a standby domain. GetUrlFromServer instead asks a signed request for the path and falls
 * back to GetUrl if that request or its JSON fails.
 */
using System;
using Talmenix.Uno.AssetBundleManager;
using UnityEngine;

namespace UtilityTools.Project.Base
{
    public class DownloadItem
    {
        public readonly string SavePath;
        private readonly string _downUrl;
        public readonly ResourcesManifestData.AssetBundle AssetBundle;

        public DownloadItem(ResourcesManifestData.AssetBundle assetBundle, string savePath)
        {
            
            AssetBundle = assetBundle;
            SavePath = savePath;
            _downUrl = "AssetBundle/Android/" + assetBundle.AssetBundleNameWithVersion();
        }

        public const string LOCALTESTRUL = "LOCALTESTRUL";

        public void GetUrl(Action<string> action, int errorTimes = 0)
        {
            if (Utility.IsDebugBuild && GetLocalTestUrl() != null)
            {
                var downUrl = GetLocalTestUrl() + "Public/U3Dfile/Characters/" + _downUrl;
                action?.Invoke(downUrl);
                return;
            }
            
            // errorTimes 0 or 1 uses the primary domain. From 2 on, a standby is chosen at index
            // errorTimes - 2, reset to 0 once past the end. With two standbys: 2 gives [0], 3
            // gives [1], 4 gives [0].
            if (errorTimes <= 1 || Domain.StandbyDomain.Count == 0)
            {
                Domain.GetDomainUrl(domain =>
                {
                    string downUrl = domain + Common.EscapeURL("Public/U3Dfile/Characters/" + _downUrl);
                    action?.Invoke(downUrl);
                });
            }
            else
            {
                int index = errorTimes - 2;

                if (index > Domain.StandbyDomain.Count - 1)
                {
                    index = 0;
                }

                var standbyDomain = Domain.StandbyDomain[index];
                DebugBuild.LogError("启用备用域名!!!!!!!!!!!!!!!!!===" + standbyDomain);
                string downUrl = standbyDomain + Common.EscapeURL("Public/U3Dfile/Characters/" + _downUrl);
                action?.Invoke(downUrl);
            }
        }

        public void GetUrlFromServer(Action<string> action)
        {
            // The coroutine runs on the MyCoroutine singleton because this class is not a
            // MonoBehaviour; any failure inside it calls GetUrl with its default errorTimes of 0.
            MonoSingleton<MyCoroutine>.Ins.StartCoroutine(GetUrling(downUrl =>
            {
                Domain.GetDomainUrl(domain =>
                {
                    // Unlike GetUrl's domain branches, the returned path is appended without
                    // Common.EscapeURL.
                    var fillDownUrl = domain + "Public/U3Dfile/Characters/" + downUrl;
                    DebugBuild.LogError(fillDownUrl);
                    action?.Invoke(fillDownUrl);
                });
            }, () => { GetUrl(action); }));
        }

        private System.Collections.IEnumerator GetUrling(Action<string> completeAction, Action errorAction)
        {
            WWW www = TalmenixSigner.CreateWWW(_downUrl, 1800);
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                errorAction?.Invoke();
                yield break;
            }

            JSONNode json = JSONNode.Parse(www.text);

            if (json == null)
            {
                errorAction?.Invoke();
                yield break;
            }

            // Reads url from the first element of the data array.
            JSONNode dataNode = json["data"].AsArray[0];

            dataNode = dataNode["url"];

            if (json == null || dataNode == null || string.IsNullOrEmpty(dataNode.Value))
            {
                errorAction?.Invoke();
                yield break;
            }

            completeAction?.Invoke(dataNode.Value);
        }

        private string GetLocalTestUrl()
        {
            return Talmenix.Uno.UnoCfg.App.GetString(LOCALTESTRUL);
        }
    }
}
