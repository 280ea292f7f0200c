namespace UpdateDepend.Models.Download
{
    /// <summary>
    /// Carried in DownloadCompletedEventArgs.Status. HttpDownloadNew raises CancelDownload, Fail,
    /// CreateFail or Success.
    /// </summary>
    public enum DownloadStatus
    {
        /// <summary>
        /// IO异常：服务器繁忙或其他原因
        /// </summary>
        IoException,
        /// <summary>
        /// 文件不存在
        /// </summary>
        FileNotExists,
        /// <summary>
        /// 取消下载
        /// </summary>
        CancelDownload,
        /// <summary>
        /// 下载成功
        /// </summary>
        Success,
        /// <summary>
        /// 下载失败
        /// </summary>
        Fail,
        /// <summary>
        /// 创建文件失败
        /// </summary>
        CreateFail,
    }
}
