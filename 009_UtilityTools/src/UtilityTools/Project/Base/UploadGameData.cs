/*
 * Posts the game-data JSON to the server through a one-shot singleton component, in the same way
 * DownloadGameData works. Upload defers the request to the end of the frame and returns this, so
 * OnSuccess and OnFailure can be chained first. A reply that parses as a JSON object with status 1
 * counts as success. Anything else, including text that is not JSON, reports DownloadError.返回错误代码,
 * while network failures forward the tool's error and message. The GameObject is destroyed after
 * either outcome.
 */
using System;
using Talmenix.Uno;
using UnityEngine;
using UnityEngine.Events;
using LitJson;
using UnityEngine.Networking;

// ReSharper disable CommentTypo

namespace UtilityTools.Project.Base
{
    /// <summary>
    /// 上传游戏数据
    /// </summary>
    public class UploadGameData : MonoSingleton<UploadGameData>
    {
        private Action _successAction;
        private Action<DownloadError, string> _failureAction;

        public UploadGameData Upload(string json)
        {
            this.InvokeWaitForEndOfFrame(() =>
            {
                // The lambda captures json, so the payload built by the caller is sent unchanged
                // once the frame ends.
                Downloading(json);
            });
            return this;
        }

        private void Downloading(string json)
        {
            var url = "http://pay.api.example/V2/Chinese/Game/gameSave";
            // Debug builds post to the beta endpoint.
            if (Utility.IsDebugBuild)
            {
                url = "http://pay.beta.api.example/V2/Chinese/Game/gameSave";
            }

            DownloadTool.HeaderPost(url, json, PlatformInteractive.GetHeaderInfo()).DownloadText(n =>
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
            // Logs the raw reply before parsing, so server error text is visible.
            DebugBuild.LogError(data);
            JsonData jsonData = null;
            try { jsonData = JsonMapper.ToObject(data); } catch (JsonException) { }
            if (jsonData != null && jsonData.IsObject && jsonData.ContainsKey("status") && int.Parse(jsonData["status"].ToString()) == 1)
            {
                _successAction?.Invoke();
            }
            else
            {
                _failureAction?.Invoke(DownloadError.返回错误代码, null);
            }
        }

        public UploadGameData OnSuccess(Action action)
        {
            _successAction = action;
            return this;
        }

        public UploadGameData OnFailure(Action<DownloadError, string> action)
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
