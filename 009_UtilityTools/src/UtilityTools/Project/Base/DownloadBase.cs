using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Talmenix.Uno.AssetBundleManager;
using UnityEngine;
using UnityEngine.Events;
using Object = UnityEngine.Object;

namespace UtilityTools.Project.Base
{
    public abstract class DownloadBase<T> : MonoSingleton<T> where T : MonoBehaviour
    {
        public readonly UnityEvent<float> UpdateProgressEvent = new DownloadUnityEvent<float>();

        public readonly UnityEvent<string> SingleDownloadCompelteEvent = new DownloadUnityEvent<string>();

        public DownloadPackage DownloadPackage { get; private set; }

        public DownloadType DownloadType { get; protected set; }

        protected static bool IsParentVerified;

        private long _totalDownloadLength;

        private long _currentDownloadedLength;

        protected DownloadTool _currentDownloadTool;

        private Action _successAction = null;

        private Action<DownloadError, string> _failureAction = null;

        private int _errorTimes = 0;

        private Coroutine _checkNoWorkTipCoroutine;

        private Coroutine _startDownloadCoroutine;

        protected abstract void WifiDownload();

        public void OpenDownload()
        {
            if (NetWorkUtility.IsWifi && (DownloadType == DownloadType.Null || DownloadType == DownloadType.静默下载))
            {
                DownloadType = DownloadType.静默下载;
                WifiDownload();
            }
        }

        public void CloseDownload()
        {
            if (_startDownloadCoroutine != null)
            {
                StopCoroutine(_startDownloadCoroutine);
            }

            if (_currentDownloadTool != null)
            {
                _currentDownloadTool.Abort();
            }

            // Not yet transferring (waiting for its start or its URL): it ends as an abort too.
            if (DownloadPackage != null)
            {
                DownloadFailure(DownloadError.Abort);
            }
        }

        #region 创建资源下载队列

        protected void CreateDownloadItem(string assetBundleName, ref List<DownloadItem> downloadItems)
        {
            if (!GlobalModel.AssetBundles.ContainsKey(assetBundleName))
            {
                DebugBuild.LogError("配置中不存在AB包[" + assetBundleName + "]无法启动下载");
                return;
            }

            var assetBundle = GlobalModel.AssetBundles[assetBundleName];
            var savePath = GlobalModel.GetAssetBunldeSavePath(assetBundle);

            if (!assetBundle.IsNative)
            {
                if (!File.Exists(savePath) || FileUtility.GetFileSize(savePath) != assetBundle.Size)
                {
                    downloadItems.Add(new DownloadItem(assetBundle, savePath));
                }
                else
                {
                    if (!string.IsNullOrEmpty(assetBundle.Md5) && FileHelper.GetMd5(savePath) != assetBundle.Md5)
                    {
                        downloadItems.Add(new DownloadItem(assetBundle, savePath));
                    }
                }
            }
        }

        protected void CreatePackageDownloadItem(string packageName, ref List<DownloadItem> downloadItems)
        {
            var manager = AssetBundleManager.Ins;
            foreach (var assetBundleName in manager.ResourcesPackages.FindAssetBundles(packageName, manager.ResourcesManifest))
            {
                CreateDownloadItem(assetBundleName, ref downloadItems);
            }
        }

        #endregion

        /// <summary>
        /// 玩家主动下载
        /// </summary>
        /// <param name="downloadType"></param>
        /// <returns></returns>
        protected DownloadBase<T> UserDownload(DownloadType downloadType = DownloadType.玩家主动下载全局进度条)
        {
            CloseDownload();
            DownloadType = downloadType;
            return this;
        }

        /// <summary>
        /// 开始下载
        /// </summary>
        /// <param name="downloadPackage"></param>
        /// <returns></returns>
        public DownloadBase<T> Download(DownloadPackage downloadPackage)
        {
            DownloadPackage = downloadPackage;
            _currentDownloadedLength = 0;
            _totalDownloadLength = 0;
            foreach (var downloadItem in DownloadPackage.DownloadItems)
            {
                //加起来要下载总长度
                _totalDownloadLength = _totalDownloadLength + downloadItem.AssetBundle.Size;
            }

            DebugBuild.Log("包大小==="+_totalDownloadLength+"==="+DownloadTool.ConvertToKBMB(_totalDownloadLength));
            _errorTimes = 0;
            //避免生命周期冲突
            _startDownloadCoroutine = MonoBehaviourExtension.InvokeWaitForEndOfFrame(this, StartDownload);

            return this;
        }

        #region 下载对外接口(函数体只有一句话的函数仅提供给外部调用)

        /// <summary>
        /// 下载配置文件中名为packageName的包
        /// </summary>
        /// <param name="packageName"></param>
        public void DownloadConfigPackage(string packageName, DownloadType downloadType = DownloadType.静默下载, UnityAction<DownloadSuccessType> successAction = null, Action<DownloadError, string> failureAction = null)
        {
            if (IsDownloadSame(packageName) && downloadType != DownloadType.静默下载)
            {
                PlayDownloadCommonTipVoice();
            }
            else
            {
                var downloadPackage = new DownloadPackage {  PanelShowName = "", Name = packageName };
                CreatePackageDownloadItem(packageName, ref downloadPackage.DownloadItems);
                PackageBase(downloadType, successAction, failureAction, downloadPackage);
            }
        }

        #endregion 对外接口
        
        protected void PackageBase(DownloadType downloadType, UnityAction<DownloadSuccessType> successAction, Action<DownloadError, string> failureAction,
            DownloadPackage downloadPackage)
        {
            if (downloadPackage.DownloadItems.Count > 0)
            {
                if (downloadType != DownloadType.静默下载)
                {
                    PlayDownloadCommonTipVoice();
                    UserDownload(downloadType).Download(downloadPackage).OnSuccess(() =>
                        {
                            successAction?.Invoke(DownloadSuccessType.本次下载成功);
                        })
                        .OnFailure(failureAction);
                }
                else
                {
                    CloseDownload();
                    DownloadType = DownloadType.静默下载;
                    Download(downloadPackage).OnSuccess(() => { successAction?.Invoke(DownloadSuccessType.本次下载成功); })
                        .OnFailure(failureAction);
                }
            }
            else
            {
                successAction?.Invoke(DownloadSuccessType.之前已下载成功);
            }
        }

        private void RemoveEvent()
        {
            _successAction = null;
            _failureAction = null;
            UpdateProgressEvent.RemoveAllListeners();
        }

        #region 核心逻辑

        private void StartDownload()
        {
            if (!IsSpaceEnough(DownloadTool.ConvertToMB(_totalDownloadLength)))
            {
                AudioManager.Ins.DestroyAllAudio(AudioType.人声);
                DownloadFailure(DownloadError.SpaceNotEnough);
                return;
            }

            if (!NetWorkUtility.IsNetworkReachability)
            {
                DownloadFailure(DownloadError.Nointernet);
                return;
            }

            if (DownloadType == DownloadType.静默下载 && !NetWorkUtility.IsWifi)
            {
                DownloadFailure(DownloadError.Nointernet);
                return;
            }

            if (DownloadType != DownloadType.静默下载 && !IsParentVerified && !NetWorkUtility.IsWifi)
            {
                if (ParentCenterModel.ParentCenterData.FlowProtect)
                {
                    ParentVerification(result =>
                    {
                        if (result)
                        {
                            DebugBuild.Log("家长验证成功！！！");
                            IsParentVerified = true;
                            EnterDownload();
                        }
                        else
                        {
                            DownloadFailure(DownloadError.FlowVerification);
                        }
                    });
                    return;
                }
            }

            EnterDownload();
        }

        private void EnterDownload()
        {
            if (DownloadType == DownloadType.玩家主动下载全局进度条)
            {
                CreateProgress();
            }
            
            DownloadItem downloadItem = DownloadPackage.DownloadItems[0];
            downloadItem.GetUrl(url =>
            {
                if (DownloadPackage == null || DownloadPackage.DownloadItems[0] != downloadItem) return;
                if (Utility.IsDebugBuild)
                {
                    DebugBuild.Log("开始下载===" + downloadItem.AssetBundle.AssetBundleNameWithVersion()+"===资源大小==="+downloadItem.AssetBundle.Size);
                }

                _currentDownloadTool = DownloadTool.Get(url).DownloadFile(downloadItem.SavePath, downloadHandlerFile => { DownloadItemComplete(downloadItem); }, downloadItem.AssetBundle.Size)
                        .OnDownloadedByte(downloadedByte => { UpdateDownloadedProgress((long) downloadedByte); })
                        .OnFailure((error, errorString) => { DownloadFailure(error, downloadItem, errorString); })
                    ;
            }, _errorTimes);
        }

        private void ParentVerification(Action<bool> action)
        {
            CommonUI.Instance.DestroyDownloadProgressTip();
            CommonUI.Instance.ShowFlowVerification(() => { action?.Invoke(true); },
                () => { action?.Invoke(false); }, DownloadTool.ConvertToMBString(_totalDownloadLength - _currentDownloadedLength));
        }

        protected virtual void UpdateDownloadedProgress(long downloadedByte)
        {
            float progress = (_currentDownloadedLength + downloadedByte) / ((float)_totalDownloadLength);
            UpdateProgressEvent?.Invoke(progress);
        }

        public void OnUpdateProgress(UnityAction<float> action)
        {
            UpdateProgressEvent.AddListener(action);
        }

        public virtual DownloadBase<T> OnSuccess(Action action)
        {
            _successAction += action;
            return this;
        }

        public DownloadBase<T> OnFailure(Action<DownloadError, string> action)
        {
            _failureAction += action;
            return this;
        }

        private void DownloadItemComplete(DownloadItem downloadItem)
        {
            if (string.IsNullOrEmpty(downloadItem.AssetBundle.Md5) || FileHelper.GetMd5(downloadItem.SavePath)==downloadItem.AssetBundle.Md5)
            {
                _errorTimes = 0;
                _currentDownloadedLength += downloadItem.AssetBundle.Size;
                SingleDownloadCompelteEvent?.Invoke(downloadItem.AssetBundle.AssetBundleName);//主要用来储存assetbundle下载状态
                DownloadModel.CompleteSingleDownload(downloadItem.AssetBundle.AssetBundleName);
                DownloadPackage.DownloadItems.Remove(downloadItem);
                if (DownloadPackage.DownloadItems.Count > 0)
                {
                    StartDownload();
                }
                else
                {
                    DownAllComplete();
                }
            }
            else
            {
                //下载完成校验失败
                if (File.Exists(downloadItem.SavePath))
                {
                    File.Delete(downloadItem.SavePath);
                }

                DownloadFailure(DownloadError.Md5Error, downloadItem);
            }
        }

        protected void DownloadFailure(DownloadError downloadError, DownloadItem downloadItem = null, string errorString = null)
        {
            if (DebugBuild.isDebugBuild)
            {
                string errorLog = "下载失败===" + downloadError + errorString;
                if (downloadItem != null)
                {
                    errorLog +=  "===" + downloadItem.AssetBundle.AssetBundleNameWithVersion();
                }

                DebugBuild.LogError(errorLog);
            }

            if (downloadError == DownloadError.UnkownError || downloadError == DownloadError.Md5Error)
            {
                if (_errorTimes <= 2)
                {
                    //内部订正方案 访问三次下载地址
                    _errorTimes++;
                    // At the frame's end: from within the tool's own callback, DownloadTool.Get would give back that ending tool.
                    _startDownloadCoroutine = MonoBehaviourExtension.InvokeWaitForEndOfFrame(this, StartDownload);
                    return;
                }
            }

            if (downloadError == DownloadError.Nointernet && DownloadType != DownloadType.静默下载)
            {
                NoNetWorkTip();
                _checkNoWorkTipCoroutine = StartCoroutine(CheckNoNetWorkTip(_failureAction, downloadError));
            }
            else if (downloadError == DownloadError.SpaceNotEnough && DownloadType != DownloadType.静默下载)
            {
                PlatformInteractive.ShowToast("下载空间不足！！！");
            }

            if (_checkNoWorkTipCoroutine == null)
            {
                _failureAction?.Invoke(downloadError, errorString);
            }

            DownEnd();
        }

        private IEnumerator CheckNoNetWorkTip(Action<DownloadError, string> action, DownloadError downloadError)
        {
            while (CommonUI.Instance.HasNoNetWorkTip)
            {
                yield return null;
            }

            _checkNoWorkTipCoroutine = null;

            action?.Invoke(downloadError, null);
        }

        private void DownAllComplete()
        {
            DownloadModel.CompletePackageDownload(DownloadPackage.Name);
            bool isDownloadProgressTipActive = CommonUI.Instance.IsDownloadProgressTipActive;

            if (DownloadType == DownloadType.玩家主动下载全局进度条)
            {
                if (isDownloadProgressTipActive)
                {
                    _successAction?.Invoke();
                }
            }
            else
            {
                _successAction?.Invoke();
            }

            DownEnd();
        }

        private void DownEnd()
        {
            DownloadPackage = null;
            DownloadType = DownloadType.Null;
            DestroyProgress();
            RemoveEvent();
        }

        #endregion

        #region 进度条逻辑

        protected bool IsDownloadSame(string packageName)
        {
            if (this.DownloadPackage != null && this.DownloadPackage.Name == packageName)
            {
                if (DownloadType == DownloadType.玩家主动下载全局进度条)
                {
                    ShowProgress();
                }
                return true;
            }

            return false;
        }

        public virtual void NoNetWorkTip()
        {
            CommonUI.Instance.DestroyDownloadProgressTip();
            CommonUI.Instance.ShowNoNetWorkTip();
        }

        public virtual void DestroyNoWorkTip()
        {
            CommonUI.Instance.DestroyNoNetWorkTip();
        }


        public virtual void CreateProgress()
        {
            CommonUI.Instance.CreateDownloadProgressTip(UpdateProgressEvent, DownloadPackage.PanelShowName,
                () => { DownloadFailure(DownloadError.CancelExit); CloseDownload(); });
        }

        public virtual void ShowProgress()
        {
            CommonUI.Instance.ShowDownloadProgressTip();
        }

        public virtual void DestroyProgress()
        {
            CommonUI.Instance.DestroyDownloadProgressTip();
        }

        #endregion

        private void OnApplicationPause(bool isPause)
        {
            if (!isPause && NetWorkUtility.IsNetworkReachability)
            {
                DestroyNoWorkTip();
            }
        }

        protected void PlayDownloadCommonTipVoice()
        {
        }

        public bool IsSpaceEnough(float downloadSize)
        {
            float freeSize = 20480;
#if UNITY_ANDROID && !UNITY_EDITOR
            freeSize = UNI.Native.GetFreeDiskSpaceInMB();
#endif
            DebugBuild.Log("Space===" + freeSize + "MB");
            return freeSize > downloadSize;
        }
    }
}
