namespace UtilityTools
{
    /// <summary>
    /// Why a download or upload failed. DownloadTool writes Null and NotReachable where
    /// DownloadBase tests UnkownError and Nointernet; each pair is one value under two names.
    /// </summary>
    public enum DownloadError
    {
        Null,
        UnkownError = Null,
        NotReachable,
        Nointernet = NotReachable,
        Abort,
        NullType,
        SpaceNotEnough,
        FlowVerification,
        Md5Error,
        CancelExit,
        返回错误代码,
    }
}
