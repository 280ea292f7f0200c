using Newtonsoft.Json;
using MineTec.TuitionManagePlugins.Models.Model;

namespace MineTec.TuitionManagePlugins.Models.JsonData.Order
{
    /// <summary>
    /// 未缴费的订单详情请求响应实体
    /// </summary>
    public class Json_NotPayOrderDetail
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
        public NotPayOrderDetailInfo Result { get; set; }
    }
  
}
