/*
 * Tracks per-package download completion as flags in PackageDownloadStates, one slot per
 * PackageName enum name, starting at 0 and set to 1 on completion. CompletePackageDownload marks a
 * package whose name is an enum name directly. A name containing MainWifiMark is split on '-', and
 * every part after the first is marked, so "主场景静默包-A-B" marks A and B.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Talmenix.Uno.AssetBundleManager;

namespace UtilityTools.Project.Base
{
    /// <summary>
    /// 资源下载
    /// </summary>
    public static class DownloadModel
    {
        public static List<int> PackageDownloadStates;

        private static string[] _packageNames;

        public const string MainWifiMark = "主场景静默包";

        static DownloadModel()
        {
            PackageDownloadStates = new List<int>();
            _packageNames = typeof(PackageName).GetEnumNames();

            for (int i = _packageNames.Length, k = 0; k < i; k++)
            {
                PackageDownloadStates.Add(0);
            }
        }

        public static void CompleteSingleDownload(string assetBundleName)
        {
            DebugBuild.Log(assetBundleName + "===下载完成！！！");
        }

        public static void CompletePackageDownload(string packageName)
        {
            DebugBuild.Log(packageName + "===下载完成！！！（包）");
            if (_packageNames.Contains(packageName))
            {
                SetPackageCompleteState(packageName);
            }
            else if (packageName.Contains(MainWifiMark))
            {
                var packageNames = packageName.Split('-');
                if (packageNames.Length >= 2)
                {
                    for (int i = 1; i < packageNames.Length; i++)
                    {
                        SetPackageCompleteState(packageNames[i]);
                    }
                }
            }
        }

        public static void SetPackageCompleteState(string packageName)
        {
            // Enum.Parse throws for a part that is not a PackageName member, and the enum value is
            // used as the list index, so values must fall in 0 to count - 1.
            SetCompleteState((int) (PackageName)Enum.Parse(typeof(PackageName), packageName));
        }

        private static void SetCompleteState(int index)
        {
            PackageDownloadStates[index] = 1;
        }
    }
}
