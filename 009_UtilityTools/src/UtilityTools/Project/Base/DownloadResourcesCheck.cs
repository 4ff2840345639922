/*
 * In its WifiDownload override, builds one package from the asset bundles listed in the resources
 * manifest and downloads it with a full-progress request, or only logs when the package has no
 * items.
 */
using System.Linq;
using Talmenix.Uno.AssetBundleManager;

namespace UtilityTools.Project.Base
{
    public class DownloadResourcesCheck : DownloadBase<DownloadResourcesCheck>
    {
        protected override void WifiDownload()
        {
            var resourcesManifest = new ResourcesManifest();
            resourcesManifest.Load(Common.INITIAL_PATH + "/ResourcesManifest.cfg");
            // The manifest entry keyed Android is removed before filtering, so it never becomes a
            // download item.
            resourcesManifest.Data.AssetBundles.Remove("Android");
            
            DownloadPackage downloadPackage = new DownloadPackage
            {
                PanelShowName = "全部",
                Name = "全部资源包"
            };
            
            // Excludes native bundles and any bundle whose name contains homeland. The count
            // checked below is zero when no bundle passes this filter or CreateDownloadItem adds
            // no item.
            var tempAssetsBundleData = from keyValuePair in resourcesManifest.Data.AssetBundles
                where keyValuePair.Value.IsNative == false && !keyValuePair.Value.AssetBundleName.Contains("homeland") 
                select keyValuePair;

            foreach (var item in tempAssetsBundleData)
            {
                CreateDownloadItem(item.Value.AssetBundleName, ref downloadPackage.DownloadItems);
            }
            if (downloadPackage.DownloadItems.Count > 0)
            {
                UserDownload(DownloadType.玩家主动下载全局进度条).Download(downloadPackage).OnSuccess(() =>
                {
                    DebugBuild.LogError("全部资源下载完成！！！！");
                });
            }
            else
            {
                DebugBuild.LogError("全部资源已下载完成！！！！");
            }
        }
    }
}
