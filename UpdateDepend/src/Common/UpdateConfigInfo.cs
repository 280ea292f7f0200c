namespace UpdateDepend.Common
{
    /// <summary>
    /// 更新信息
    /// </summary>
    public class UpdateConfigInfo
    {
        /// <summary>
        /// 主程序版本
        /// </summary>
        public string ProVersionCode { get; set; }

        /// <summary>
        ///依赖库文件版本 
        /// </summary>
        public string DependProVersionCode { get; set; }

        /// <summary>
        /// messenger客户端语意版本号
        /// </summary>
        public string SubProVersionCode { get; set; }

        /// <summary>
        /// Only the main and dependency versions start empty; SubProVersionCode stays null until
        /// set, so check it for null.
        /// </summary>
        public UpdateConfigInfo()
        {
            ProVersionCode = string.Empty;
            DependProVersionCode = string.Empty;
        }
    }
}
