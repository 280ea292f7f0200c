using Newtonsoft.Json;
using System.Collections.Generic;

namespace MineTec.TuitionManagePlugins.Models.JsonData
{
    /// <summary>
    /// 订单开票信息请求响应实体
    /// </summary>
    public class Json_SaveBillInfo
    {
        /// <summary>
        /// 执行状态
        /// </summary>
        [JsonProperty("message")]
        public string Message { get; set; }
        /// <summary>
        /// 响应状态
        /// </summary>
        [JsonProperty("status")]
        public int Status { get; set; }
        /// <summary>
        /// 响应结果
        /// </summary>
        [JsonProperty("result")]
        public List<string> Result { get; set; }
    }
}
