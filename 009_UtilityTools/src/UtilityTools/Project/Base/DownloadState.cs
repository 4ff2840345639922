/*
 * Four download states valued 0 to 3; the default is 未启动.
 */
namespace UtilityTools.Project.Base
{
    public enum DownloadState
    {
        未启动,
        等待,
        下载中,
        结束
    }
}
