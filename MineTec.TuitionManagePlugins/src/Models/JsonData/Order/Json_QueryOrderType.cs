using Newtonsoft.Json;
using MineTec.TuitionManagePlugins.Models.Model;
using System.Collections.Generic;

namespace MineTec.TuitionManagePlugins.Models.JsonData.Order
{
    /// <summary>
    /// 订单类型请求响应实体
    /// </summary>
    public class Json_QueryOrderType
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
        public List<OrderTypeInfo> Result { get; set; }
    }
 
}
