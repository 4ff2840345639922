using System;
using UnityEngine.Events;

namespace UtilityTools.Project.Base
{
    /// <summary>
    /// Handles one package download. The Init and StartWait pair lets a download be set up now and
    /// started later.
    /// </summary>
    public interface IDownloadPackageBase
    {
        /// <summary>
        /// 下载包
        /// </summary>
        /// <param name="packageName">包名</param>
        /// <param name="downloadType">下载类型</param>
        /// <param name="successAction">成功回调</param>
        /// <param name="failureAction">失败回调</param>
        void StartCommonPackage(PackageName packageName, DownloadType downloadType, UnityAction<DownloadSuccessType> successAction, Action<DownloadError, string> failureAction);

        /// <summary>
        /// 初始化待启动的下载
        /// </summary>
        /// <param name="packageName">包Key</param>
        /// <param name="downloadType">下载类型</param>
        /// <param name="successAction">成功回调</param>
        /// <param name="failureAction">失败回调</param>
        void InitWaitCommonDownload(PackageName packageName, DownloadType downloadType, UnityAction<DownloadSuccessType> successAction, Action<DownloadError, string> failureAction);

        /// <summary>
        /// 启动待启动的下载
        /// </summary>
        void StartWaitCommonDownload();

        /// <summary>
        /// 获取下载状态
        /// </summary>
        /// <returns></returns>
        DownloadState GetDownloadState();
    }
}
