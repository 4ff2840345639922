namespace UtilityTools.Project.Base
{
    /// <summary>
    /// Loads as the device does, from the asset bundles, also where AssetBundleResources is not the
    /// device's way (switched on by the "开启AB加载" cheat and GlobalConfigManager.LocalAssetBundleLoad).
    /// Off the editor the two load alike.
    /// </summary>
    public class DeviceResources : AssetBundleResources
    {
    }
}
