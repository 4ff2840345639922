using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UtilityTools.Project.Base
{
    /// <summary>
    /// Both methods return the download object for the package so callers can follow its state;
    /// StartPackage's callbacks are optional and may be null.
    /// </summary>
    public interface IDownloadPackageManager
    {

        /// <summary>
        /// 下载包
        /// </summary>
        /// <param name="packageName">包名</param>
        /// <param name="downloadType">下载类型</param>
        /// <param name="successAction">成功回调</param>
        /// <param name="failureAction">失败回调</param>
        /// <returns>包名对应的下载对象</returns>
        DownloadPackageBase StartPackage(PackageName packageName, DownloadType downloadType, UnityAction<DownloadSuccessType> successAction = null, Action<DownloadError, string> failureAction = null);

        /// <summary>
        /// 下载用户自定义包（针对个别需要检测资源的游戏，如原创游戏、商店游戏，使用公共包ab关联工作量巨大且风险高）
        /// </summary>
        /// <param name="downloadPackage">自定义package对象（第一次下载会自动初始化package）</param>
        /// <param name="assetBundlePaths">完整的bundlepath</param>
        /// <param name="downloadType">下载类型</param>
        /// <param name="successAction">成功回调</param>
        /// <param name="failureAction">失败回调</param>
        /// <returns>包名对应的下载对象</returns>
        DownloadPackageBase StartUserDefinePackage(DownloadPackage downloadPackage, List<string> assetBundlePaths, DownloadType downloadType, UnityAction<DownloadSuccessType> successAction, Action<DownloadError, string> failureAction);
    }
}
