using Newtonsoft.Json;
using MineTec.TuitionManagePlugins.Models.Model;
using System.Collections.Generic;

namespace MineTec.TuitionManagePlugins.Models.JsonData.Order
{
    /// <summary>
    /// 订单开票信息请求响应实体
    /// </summary>
    public class Json_QueryOrderBill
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
        public Json_QueryOrderBill_Result Result { get; set; }
    }
   
  

    /// <summary>
    /// 订单开票信息请求结果
    /// </summary>
    public class Json_QueryOrderBill_Result : PageInfo
    {
        /// <summary>
        /// 响应内容
        /// </summary>
        [JsonProperty("content")]
        public List<OrderBillInfo> Content { get; set; }
    }
}
