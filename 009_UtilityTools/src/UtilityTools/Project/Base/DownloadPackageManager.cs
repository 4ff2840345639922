/*
 * Hands out DownloadPackageBase slots, which are components added to this same GameObject, and
 * caps how many run at once at MaxNumSameTime. Both start methods follow one order. StopBeforeDown
 * applies the per-type stop rule, a full-progress request resets CurDownloadNum, and
 * CheckWaitBeforeDown returns either a slot already holding a package of the same name or a free
 * one, which is then queued or started. Every queued or started request gets callbacks wrapped to
 * call ContinueDownload, which frees one unit of the count and starts the first waiting slot.
 * CurDownloadNum and DownloadPackageBases are the state shared by these steps.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Object = UnityEngine.Object;

namespace UtilityTools.Project.Base
{
    /// <summary>
    /// Pool of DownloadPackageBase components on this object, with a limit of MaxNumSameTime
    /// concurrent downloads; extra requests wait and start one by one as earlier ones end.
    /// </summary>
    public class DownloadPackageManager : MonoSingleton<DownloadPackageManager>, IDownloadPackageManager
    {
        /// <summary>
        /// Grows only through GetDownloadPackageBase and never shrinks, so slots are reused rather
        /// than removed. The list is created in OnAwake, so start calls must come after that.
        /// </summary>
        public List<DownloadPackageBase> DownloadPackageBases;

        protected override void OnAwake()
        {
            base.OnAwake();
            DownloadPackageBases = new List<DownloadPackageBase>();
        }

        /// <summary>
        /// With the default of 1, downloads run strictly one at a time; CurDownloadNum counts the
        /// downloads started here that have not yet ended.
        /// </summary>
        public int MaxNumSameTime = 1;
        public int CurDownloadNum;

        /// <param name="packageName"></param>
        /// <param name="downloadType"></param>
        /// <param name="successAction">下载成功的方法</param>
        /// <param name="failureAction">下载失败的方法</param>
        /// <returns></returns>
        public DownloadPackageBase StartPackage(PackageName packageName, DownloadType downloadType,UnityAction<DownloadSuccessType> successAction = null,
            Action<DownloadError, string> failureAction = null)
        {
            // StopBeforeDown returns false only for DownloadType.Null, after reporting NullType to
            // failureAction, so callers that chain on the result must expect null.
            if (!StopBeforeDown(downloadType, failureAction))
            {
                return null;
            }

            // A full-progress request resets the running count to zero, since the stop step above
            // closed every download it counted; other requests keep the count.
            if (downloadType == DownloadType.玩家主动下载全局进度条)
            {
                CurDownloadNum = 0;
            }
            
            //不支持同名 同时下载
            if (CheckWaitBeforeDown(packageName.ToString(), downloadType, out var downloadPackageBase, out var downloadNum))
            {
                // Joining an existing slot adds the new callbacks without the ContinueDownload
                // wrapper and leaves CurDownloadNum unchanged, since no new download starts;
                // success is always reported as 本次下载成功.
                downloadPackageBase.OnSuccess(() => successAction?.Invoke(DownloadSuccessType.本次下载成功)).OnFailure(failureAction);
                return downloadPackageBase;
            }

            // Over the limit the slot is only marked waiting; the end of a running download, success
            // or failure, calls ContinueDownload.
            if (CurDownloadNum >= MaxNumSameTime)
            {
                downloadPackageBase.InitWaitCommonDownload(packageName, downloadType, (successType) =>
                {
                    successAction?.Invoke(successType);
                    ContinueDownload();
                }, (error, errorString) => { failureAction?.Invoke(error, errorString); ContinueDownload(); });
                return downloadPackageBase;
            }

            // Counted before the start call, so a completion reported during that call decrements
            // a count that already includes it.
            CurDownloadNum++;
            downloadPackageBase.StartCommonPackage(packageName, downloadType, (successType) =>
            {
                successAction?.Invoke(successType);
                ContinueDownload();
            }, (error, errorString) => { failureAction?.Invoke(error, errorString); ContinueDownload(); });
            return downloadPackageBase;
        }
        
        public DownloadPackageBase StartUserDefinePackage(DownloadPackage downloadPackage, List<string> assetBundlePaths, DownloadType downloadType,
            UnityAction<DownloadSuccessType> successAction,
            Action<DownloadError, string> failureAction)
        {
            if (!StopBeforeDown(downloadType, failureAction))
            {
                return null;
            }

            // Same reset as in StartPackage, for the same reason.
            if (downloadType == DownloadType.玩家主动下载全局进度条)
            {
                CurDownloadNum = 0;
            }
            
            //不支持同名 同时下载
            if (CheckWaitBeforeDown(downloadPackage.Name, downloadType, out var downloadPackageBase, out var downloadNum))
            {
                downloadPackageBase.OnSuccess(() => successAction?.Invoke(DownloadSuccessType.本次下载成功)).OnFailure(failureAction);
                return downloadPackageBase;
            }

            // Same waiting rule as in StartPackage; the slot keeps the package and path list until
            // ContinueDownload replays them.
            if (CurDownloadNum >= MaxNumSameTime)
            {
                downloadPackageBase.InitWaitUserDefineDownload(downloadPackage, assetBundlePaths, downloadType, (successType) =>
                {
                    successAction?.Invoke(successType);
                    ContinueDownload();
                }, (error, errorString) => { failureAction?.Invoke(error, errorString); ContinueDownload(); });
                return downloadPackageBase;
            }

            CurDownloadNum++;
            downloadPackageBase.StartUserDefinePackage(downloadPackage, assetBundlePaths, downloadType, (successType) =>
            {
                successAction?.Invoke(successType);
                ContinueDownload();
            }, (error, errorString) => { failureAction?.Invoke(error, errorString); ContinueDownload(); });
            return downloadPackageBase;
        }

        private void ContinueDownload()
        {
            // Called once per ended download, success or failure. Worked example with
            // MaxNumSameTime 1: A runs (count 1) and B is queued. When A ends, the count drops to
            // 0 and B is the first 等待 slot, so the count returns to 1 and B starts.
            CurDownloadNum--;
            if (CurDownloadNum >= MaxNumSameTime)
            {
                return;
            }
            
            // Slots are scanned in list order, not in request order, because reused slots keep
            // their place; at most one waiting slot starts per call.
            for (int i = 0; i < DownloadPackageBases.Count; i++)
            {
                if (DownloadPackageBases[i].DownloadState == DownloadState.等待)
                {
                    CurDownloadNum++;
                    DownloadPackageBases[i].StartWaitDownload();
                    break;
                }
            }
        }

        /// <summary>
        /// 检查之前的下载
        /// </summary>
        /// <param name="packageName"></param>
        /// <param name="downloadType"></param>
        /// <param name="downloadPackageBase"></param>
        /// <param name="downloadNum"></param>
        /// <returns>true 代表之前存在 则返回之前的资源  false代表之前不存在 需要新创建</returns>
        private bool CheckWaitBeforeDown(string packageName, DownloadType downloadType, out DownloadPackageBase downloadPackageBase, out int downloadNum)
        {
            downloadNum = 0;
            //如果不是玩家主动下载全局进度条 则进行检查是否有同名的下载
            if (downloadType != DownloadType.玩家主动下载全局进度条)
            {
                for (int j = 0; j < DownloadPackageBases.Count; j++)
                {
                    // Returns the existing slot for the same name, to which the caller attaches the
                    // second request's callbacks; downloadNum is counted only for slots checked
                    // before the match.
                    if (DownloadPackageBases[j].DownloadPackage != null &&
                        DownloadPackageBases[j].DownloadPackage.Name == packageName)
                    {
                        downloadPackageBase = DownloadPackageBases[j];
                        return true;
                    }
                    else if(DownloadPackageBases[j].DownloadState == DownloadState.下载中)
                    {
                        downloadNum++;
                    }
                }
            }
            // A full-progress request skips the name check and always gets a free or new slot
            // here, after StopBeforeDown called CloseDownload on every slot.
            downloadPackageBase = GetDownloadPackageBase();
            return false;
        }

        private bool StopBeforeDown(DownloadType downloadType, Action<DownloadError, string> failureAction)
        {
            // Null fails at once. A full-progress request closes every slot, and a non-full player
            // request closes only slots whose DownloadType is 静默下载. Any other type stops nothing
            // and goes on.
            switch (downloadType)
            {
                case DownloadType.Null:
                    failureAction?.Invoke(DownloadError.NullType, null);
                    return false;
                case DownloadType.玩家主动下载全局进度条:
                    StopAllDownload();
                    break;
                case DownloadType.玩家主动下载非全局进度条:
                    StopDownloadByState(DownloadType.静默下载);
                    break;
            }

            return true;
        }
        

        private void Start()
        {
        }
        
        /// <summary>
        /// Starts a package, logging its completion and each progress update.
        /// </summary>
        private void Cheat(PackageName packageName, DownloadType downloadType)
        {
            StartPackage(packageName, downloadType, ((successType) =>
            {
                DebugBuild.LogError(packageName + "下载完成");
            })).OnUpdateProgress(progress => { DebugBuild.Log(packageName.ToString() + progress); });
        }

        /// <summary>
        /// 如果DownloadPackageBase有空闲或已结束的就复用  没有就创建一个
        /// </summary>
        /// <returns></returns>
        private DownloadPackageBase GetDownloadPackageBase()
        {
            // Takes the first slot in list order whose state is 未启动 or 结束, so waiting and running
            // slots are never handed out. A component is added only when none is free, so the list
            // length equals the most slots ever busy at once.
            DownloadPackageBase downloadPackageBase = null;
            for (int i = 0; i < DownloadPackageBases.Count; i++)
            {
                if (DownloadPackageBases[i].DownloadState == DownloadState.未启动 || DownloadPackageBases[i].DownloadState == DownloadState.结束)
                {
                    downloadPackageBase = DownloadPackageBases[i];
                    break;
                }
            }

            if (downloadPackageBase == null)
            {
                downloadPackageBase = gameObject.AddComponent<DownloadPackageBase>();
                DownloadPackageBases.Add(downloadPackageBase);
            }

            return downloadPackageBase;
        }
        
        private void StopAllDownload()
        {
            // Calls CloseDownload on every slot, last to first; the slots stay in the list.
            for (int i = DownloadPackageBases.Count - 1; i >= 0; i--)
            {
                DownloadPackageBases[i].CloseDownload();
            }
        }

        private void StopDownloadByState(DownloadType downloadType)
        {
            // The parameter is compared with each slot's DownloadType, so only slots whose request
            // had that type are closed.
            for (int i = 0; i < DownloadPackageBases.Count; i++)
            {
                if (DownloadPackageBases[i].DownloadType == downloadType)
                {
                    DownloadPackageBases[i].CloseDownload();
                }
            }
        }
    }
}
