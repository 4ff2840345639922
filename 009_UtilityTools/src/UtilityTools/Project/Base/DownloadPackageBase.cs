/*
 * Runs one download request in a pool slot, either for a named configured package or for a
 * caller-built package with a list of asset bundle paths. A request can start at once through
 * StartCommonPackage or StartUserDefinePackage. It can also be stored by one of the InitWait
 * methods in state 等待 and replayed later through StartWaitDownload, which picks the stored kind.
 * Before any start, BeforeDownState appends handlers to the callbacks, so DownloadState becomes 结束
 * on success or 未启动 on failure; these are the two states in which the manager may hand the slot
 * out again. A separate silent path builds its own package, which the WifiDownload override reads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Object = UnityEngine.Object;

namespace UtilityTools.Project.Base
{
    /// <summary>
    /// One slot in the manager's pool; a slot that is idle or finished may be reused for a later
    /// request, so every field here is overwritten by the next Init or Start call.
    /// </summary>
    public class DownloadPackageBase : DownloadBase<DownloadPackageBase>, IDownloadPackageBase, IDownloadUserDefinePackageBase
    {
        /// <summary>
        /// Records which InitWait method ran last, so StartWaitDownload replays the matching stored
        /// arguments.
        /// </summary>
        private enum PackageType
        {
            Common,
            UserDefine
        }

        private PackageType _packageType;

        /// <summary>
        /// Read by the manager: 等待 marks a queued slot, 下载中 a running one, and 未启动 or 结束 a slot
        /// that may be reused.
        /// </summary>
        public DownloadState DownloadState;
        
        [Header("当前package名字")]
        public string PackageName;

        /// <summary>
        /// Kept by either InitWait method until StartWaitDownload passes them on; as the manager
        /// supplies them, they also call its ContinueDownload.
        /// </summary>
        private UnityAction<DownloadSuccessType> _waitSuccessAction;
        private Action<DownloadError, string> _waitFailureAction;

        private DownloadPackage _wifiDownloadPackage;

        public void InitWaitCommonDownload(PackageName packageName, DownloadType downloadType,
            UnityAction<DownloadSuccessType> successAction, Action<DownloadError, string> failureAction)
        {
            PackageName = packageName.ToString();
            DownloadType = downloadType;
            _waitSuccessAction = successAction;
            _waitFailureAction = failureAction;
            DownloadState = DownloadState.等待;
            _packageType = PackageType.Common;
        }

        public void StartWaitDownload()
        {
            switch (_packageType)
            {
                case PackageType.Common:
                    StartWaitCommonDownload();
                    break;
                case PackageType.UserDefine:
                    StartWaitUserDefineDownload();
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public void StartWaitCommonDownload()
        {
            // Parses the stored name back into the enum. InitWaitCommonDownload stored it with
            // ToString, so the round trip holds; a name in the public PackageName field that is no
            // PackageName member makes Enum.Parse throw.
            StartCommonPackage((PackageName) Enum.Parse(typeof(PackageName), PackageName), DownloadType, _waitSuccessAction, _waitFailureAction);
        }

        private void StarSilenceDownload(PackageName packageName)
        {
            // Builds _wifiDownloadPackage first; WifiDownload below reads it and expects it to be
            // set.
            InitSilenceDownloadPackage(packageName);
            OpenDownload();
        }

        private void InitSilenceDownloadPackage(PackageName packageName)
        {
            PackageName = packageName.ToString();
            _wifiDownloadPackage = new DownloadPackage
            {
                PanelShowName = "",
                Name = packageName.ToString()
            };
            CreatePackageDownloadItem(packageName.ToString(), ref _wifiDownloadPackage.DownloadItems);
        }

        protected override void WifiDownload()
        {
            // With an empty item list only a log is written, and DownloadState keeps its previous
            // value.
            if (_wifiDownloadPackage.DownloadItems.Count > 0)
            {
                Download(_wifiDownloadPackage);
                DownloadState = DownloadState.下载中;
            }
            else
            {
                DebugBuild.Log(_wifiDownloadPackage.Name + "静默资源都下载完了！！！");
            }
        }

        public DownloadState GetDownloadState()
        {
            return DownloadState;
        }
        
        public void StartCommonPackage(PackageName packageName, DownloadType downloadType,
            UnityAction<DownloadSuccessType> successAction, Action<DownloadError, string> failureAction)
        {
            // BeforeDownState must run first: it takes the callbacks by ref and returns them
            // extended, and only those extended delegates reach DownloadConfigPackage.
            BeforeDownState(packageName.ToString(), ref successAction, ref failureAction);
            DownloadConfigPackage(packageName.ToString(), downloadType, successAction, failureAction);
        }

        private void BeforeDownState(string packageName, ref UnityAction<DownloadSuccessType> successAction, ref Action<DownloadError, string> failureAction)
        {
            PackageName = packageName.ToString();
            // The handlers are appended, so they run after the callbacks passed in; while those
            // callbacks run, DownloadState still reads 下载中.
            successAction += downloadPackage =>
            {
                DownloadState = DownloadState.结束;
            };
            failureAction += (error, errorString) =>
            {
                DownloadState = DownloadState.未启动;
            };
            // Set before the download starts, so the manager at once counts this slot as busy and
            // does not hand it out again.
            DownloadState = DownloadState.下载中;
        }

        public void StartUserDefinePackage(DownloadPackage downloadPackage, List<string> assetBundlePaths,
            DownloadType downloadType,
            UnityAction<DownloadSuccessType> successAction, Action<DownloadError, string> failureAction)
        {
            // Adds one item per path before the start; a null path list throws here.
            for (int i = 0; i < assetBundlePaths.Count; i++)
            {
                CreateDownloadItem(assetBundlePaths[i], ref downloadPackage.DownloadItems);
            }

            BeforeDownState(downloadPackage.Name, ref successAction, ref failureAction);
            PackageBase(downloadType, successAction, failureAction, downloadPackage);
        }
        
        private DownloadPackage _downloadPackage;
        private List<string> _assetBundlePaths;

        public void InitWaitUserDefineDownload(DownloadPackage downloadPackage, List<string> assetBundlePaths, DownloadType downloadType, UnityAction<DownloadSuccessType> successAction,
            Action<DownloadError, string> failureAction)
        {
            _downloadPackage = downloadPackage;
            // The path list is stored by reference, so paths added to it before the replay are
            // included.
            _assetBundlePaths = assetBundlePaths;
            DownloadType = downloadType;
            _waitSuccessAction = successAction;
            _waitFailureAction = failureAction;
            DownloadState = DownloadState.等待;
            _packageType = PackageType.UserDefine;
        }

        public void StartWaitUserDefineDownload()
        {
            StartUserDefinePackage(_downloadPackage, _assetBundlePaths, DownloadType, _waitSuccessAction, _waitFailureAction);
        }
    }
}
