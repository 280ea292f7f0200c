using System;

namespace UpdateDepend.Models.Download
{
    /// <summary>
    /// 下载完成事件的参数
    /// </summary>
    public class DownloadCompletedEventArgs : EventArgs
    {
        public DownloadStatus Status { get; set; }

        public string Hint { get; set; }

        /// <summary>
        /// 下载文件的完整路径
        /// </summary>
        public string FileName { get; set; }
    }

    /// <summary>
    /// 下载进度事件的参数
    /// </summary>
    public class DownloadProgressEventArgs : EventArgs
    {
        /// <summary>
        /// 文件大小（字节）
        /// </summary>
        public long FileSize { get; set; }
        public string FileSizeStr { get; set; }
        /// <summary>
        /// 已下载的大小（字节）
        /// </summary>
        public long DownloadSize { get; set; }
        public string DownloadSizeStr { get; set; }
        /// <summary>
        /// 百分比
        /// </summary>
        public int DownloadPercent { get; set; }
        /// <summary>
        /// 下载速度
        /// </summary>
        public string DownloadSpeed { get; set; }
        /// <summary>
        /// 已用时间（秒）
        /// </summary>
        public long DownloadTime { get; set; }
        public string DownloadTimeStr { get; set; }
        /// <summary>
        /// 预计总时间（秒）
        /// </summary>
        public long TotalTime { get; set; }
        public string TotalTimeStr { get; set; }
        /// <summary>
        /// 剩余时间（秒）
        /// </summary>
        public long RemainTime { get; set; }
        public string RemainTimeStr { get; set; }
    }
}
