/*
 * Download request read from JSON. Unlike the detection side's DownloadArg, it has no ProductCode
 * or DependProductCode members.
 */
namespace UpdateDepend.Models
{
    /// <summary>
    /// 更新检测传来的下载参数（JSON，成员名与更新检测一致）
    /// </summary>
    public class DownloadArg
    {
        /// <summary>
        /// 更新后重新启动的程序
        /// </summary>
        public string StartName { get; set; }
        public string DownloadUrl { get; set; }
        public long FileSize { get; set; }
        public string ProVersionCode { get; set; }
        public string DependProVersionCode { get; set; }
    }
}
