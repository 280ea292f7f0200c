using System;

namespace UpdateDepend.Models.FileUpdate
{
    /// <summary>
    /// 更新进度：Process 为 -1 时 Argument 是文件总数，否则 Process 是当前序号、Argument 是提示
    /// </summary>
    public class FileUpdateProgressChangedEventArgs : EventArgs
    {
        public int Process { get; set; }

        public object Argument { get; set; }
    }

    /// <summary>
    /// 更新完成
    /// </summary>
    public class FileUpdateCompletedEventArgs : EventArgs
    {
        public FileUpdateStatus FileUpdateStatus { get; set; }

        /// <summary>
        /// 失败时的提示
        /// </summary>
        public string Argment { get; set; }
    }
}
