/*
 * Singleton component holding an auto-download count of 10; WifiDownload iterates that many times,
 * but only while NetWorkUtility.IsWifi is true.
 */
using Talmenix.Uno.AssetBundleManager;
using UnityEngine;

namespace UtilityTools.Project.Base
{
    public class AutoDownloadManager : MonoSingleton<AutoDownloadManager>
    {
        private int autoDownloadNum = 10;

        public void WifiDownload()
        {
            if (NetWorkUtility.IsWifi)
            {
                for (int i = 0; i < autoDownloadNum; i++)
                {
                    
                }
            }
        }
    }
}
