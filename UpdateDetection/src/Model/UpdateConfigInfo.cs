namespace UpdateDetection.Model
{
    /// <summary>
    /// Update\UpdateConfig.ini 的 [PreUpdateInfo]，按属性名读取
    /// </summary>
    public class UpdateConfigInfo
    {
        /// <summary>
        /// 云平台地址
        /// </summary>
        public string Address { get; set; }
        /// <summary>
        /// 产品编码
        /// </summary>
        public string ProductCode { get; set; }
        /// <summary>
        /// 产品版本
        /// </summary>
        public string ProVersionCode { get; set; }
        /// <summary>
        /// 依赖产品（服务端）编码
        /// </summary>
        public string DependProductCode { get; set; }
        /// <summary>
        /// 依赖产品（服务端）版本
        /// </summary>
        public string DependProVersionCode { get; set; }
        /// <summary>
        /// 是否不再提醒可选更新
        /// </summary>
        public string IsRemine { get; set; }
        /// <summary>
        /// 不再提醒的版本
        /// </summary>
        public string RemineVersion { get; set; }
    }
}
