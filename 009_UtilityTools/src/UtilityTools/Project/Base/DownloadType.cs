/*
 * Download modes; Null (0), the enum default, means none is chosen.
 */
namespace UtilityTools.Project.Base
{
    public enum DownloadType
    {
        Null,//未定义
        静默下载,//纯后台的下载
        玩家主动下载全局进度条,
        玩家主动下载非全局进度条,
    }
}
