using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UtilityTools.Project.Base
{
    /// <summary>
    /// StartUserDefinePackage is for a custom package defined by a list of full bundle paths, for
    /// games where linking to the shared packages is costly. The Init and StartWait pair queues
    /// that download to start later.
    /// </summary>
    public interface IDownloadUserDefinePackageBase
    {
        /// <summary>
        /// 下载用户自定义包（针对个别需要检测资源的游戏，如原创游戏、商店游戏，使用公共包ab关联工作量巨大且风险高）
        /// </summary>
        /// <param name="downloadPackage">自定义package对象（第一次下载会自动初始化package）</param>
        /// <param name="assetBundlePaths">完整的bundlepath</param>
        /// <param name="downloadType">下载类型</param>
        /// <param name="successAction">成功回调</param>
        /// <param name="failureAction">失败回调</param>
        void StartUserDefinePackage(DownloadPackage downloadPackage, List<string> assetBundlePaths, DownloadType downloadType, UnityAction<DownloadSuccessType> successAction, Action<DownloadError, string> failureAction);

        /// <summary>
        /// 初始化待启动的用户自动以包下载
        /// </summary>
        /// <param name="downloadPackage">自定义package对象（第一次下载会自动初始化package）</param>
        /// <param name="assetBundlePaths">完整的bundlepath</param>
        /// <param name="downloadType">下载类型</param>
        /// <param name="successAction">成功回调</param>
        /// <param name="failureAction">失败回调</param>
        void InitWaitUserDefineDownload(DownloadPackage downloadPackage, List<string> assetBundlePaths, DownloadType downloadType, UnityAction<DownloadSuccessType> successAction, Action<DownloadError, string> failureAction);

        /// <summary>
        /// 启动待启动的用户自动以包下载
        /// </summary>
        void StartWaitUserDefineDownload();
    }
}
