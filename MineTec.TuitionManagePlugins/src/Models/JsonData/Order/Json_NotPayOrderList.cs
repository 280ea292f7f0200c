using Newtonsoft.Json;
using MineTec.TuitionManagePlugins.Models.Model;
using System.Collections.Generic;

namespace MineTec.TuitionManagePlugins.Models.JsonData.Order
{
    /// <summary>
    /// 未缴费订单列表请求响应实体
    /// </summary>
    public class Json_NotPayOrderList
    {
        /// <summary>
        /// 执行状态
        /// </summary>
        [JsonProperty("message")]
        public object Message { get; set; }
        /// <summary>
        /// 响应状态
        /// </summary>
        [JsonProperty("status")]
        public int Status { get; set; }
        /// <summary>
        /// 响应结果
        /// </summary>
        [JsonProperty("result")]
        public Json_NotPayOrderList_Result Result { get; set; }
    }
  
    /// <summary>
    /// 请求未缴费订单列表结果
    /// </summary>
    public class Json_NotPayOrderList_Result : PageInfo
    {
        /// <summary>
        /// 响应内容
        /// </summary>
        [JsonProperty("content")]
        public List<NotPayOrderInfo> Content { get; set; }
    }
}
