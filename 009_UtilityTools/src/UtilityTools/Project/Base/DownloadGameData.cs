/*
 * Fetches the saved game data from the server through a one-shot singleton component. Download
 * schedules the request for the end of the frame and returns this, so OnSuccess and OnFailure can
 * be chained before it starts. The reply is parsed as JSON, and only status 1 with a non-empty
 * data array counts as success, which hands data[0].ServerData to the success callback. Both
 * request failure and a finished reply destroy the component's GameObject.
 */
using System;
using Talmenix.Uno;
using LitJson;
using UnityEngine;
using UnityEngine.Events;

// ReSharper disable CommentTypo

namespace UtilityTools.Project.Base
{
    /// <summary>
    /// 下载游戏数据
    /// </summary>
    public class DownloadGameData : MonoSingleton<DownloadGameData>
    {
        private Action<string> _successAction;
        private Action<DownloadError, string> _failureAction; //网络错误没有网络/没有权限修改数据

        public DownloadGameData Download()
        {
            // Deferring to the end of the frame lets the caller attach callbacks before the
            // request is made.
            this.InvokeWaitForEndOfFrame(Downloading);
            return this;
        }

        private void Downloading()
        {
            var url = "http://pay.api.example/V2/Chinese/Game/getGame";

            // Debug builds use the beta endpoint.
            if (Utility.IsDebugBuild)
            {
                url = "http://pay.beta.api.example/V2/Chinese/Game/getGame";
            }

            DownloadTool.HeaderGet(url, PlatformInteractive.GetHeaderInfo()).DownloadText(n =>
            {
                Result(n);
                End();
            }).OnFailure((error, errorString) =>
            {
                _failureAction?.Invoke(error, errorString);
                End();
            });
        }

        private void Result(string data)
        {
            JsonData jsonData = null;
            // Text that is not JSON leaves jsonData null, so it reaches the failure branch instead
            // of throwing.
            try { jsonData = JsonMapper.ToObject(data); } catch (JsonException) { }

            if (jsonData != null && jsonData.IsObject && jsonData.ContainsKey("status") && int.Parse(jsonData["status"].ToString()) == 1)
            {
                // A status-1 reply with no data entries is still reported as a failure.
                if (jsonData.ContainsKey("data") && jsonData["data"].Count >= 1)
                    _successAction.Invoke(jsonData["data"][0]["ServerData"].ToString());
                else
                    _failureAction?.Invoke(DownloadError.返回错误代码, null);
            }
            else
            {
                _failureAction?.Invoke(DownloadError.返回错误代码, null);
            }
        }

        public DownloadGameData OnSuccess(Action<string> action)
        {
            _successAction = action;
            return this;
        }

        public DownloadGameData OnFailure(Action<DownloadError, string> action)
        {
            _failureAction = action;
            return this;
        }

        private void End()
        {
            Destroy(gameObject);
        }
    }
}
