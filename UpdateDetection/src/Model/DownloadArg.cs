/*
 * Has no DataContract attributes, so a serializer that maps by property name uses these names as
 * keys. UpdateDepend's DownloadArg shares all of them except ProductCode and DependProductCode.
 */
namespace UpdateDetection.Model
{
    /// <summary>
    /// 传给更新程序 Update.exe 的下载参数（JSON，成员名与更新程序一致）
    /// </summary>
    public class DownloadArg
    {
        /// <summary>
        /// 更新后重新启动的程序
        /// </summary>
        public string StartName { get; set; }
        public string DownloadUrl { get; set; }
        public long FileSize { get; set; }
        public string ProductCode { get; set; }
        public string ProVersionCode { get; set; }
        public string DependProductCode { get; set; }
        public string DependProVersionCode { get; set; }
    }
}
