using System;

namespace MineTec.Models.Model
{
    /// <summary>
    /// 使用过的服务器（loginInfo.xml 中的 ServiceInfo）
    /// </summary>
    public class ServiceInfo
    {
        /// <summary>
        /// 服务器地址
        /// </summary>
        public string UseUrl { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateTime { get; set; }
    }
}
