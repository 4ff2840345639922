/*
 * Passed to download success callbacks: either an earlier download, or this one.
 */
namespace UtilityTools.Project.Base
{
    public enum DownloadSuccessType
    {
        之前已下载成功,
        本次下载成功,
    }
}
