namespace CommonHelper
{
    /// <summary>
    /// 下载文件类型
    /// </summary>
    public enum DownloadStatus
    {
        /// <summary>
        /// 下载文件时出错
        /// </summary>
        IoException = 0,
        /// <summary>
        /// 文件不存在
        /// </summary>
        FileNotExists,
        /// <summary>
        /// 取消下载
        /// </summary>
        CancelDownload,
        /// <summary>
        /// 成功
        /// </summary>
        Success,
        /// <summary>
        /// 失败
        /// </summary>
        Fail,
        /// <summary>
        /// 创建空文件失败
        /// </summary>
        CreateFail
    }
}
