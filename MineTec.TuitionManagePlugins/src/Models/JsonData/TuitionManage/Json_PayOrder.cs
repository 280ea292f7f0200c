/*
 * Response from order creation: unlike the query envelopes, result is a single Json_PayOrderInfo
 * object and not a list, carrying the order id, order number, creation time, card number and
 * amount.
 */
using Newtonsoft.Json;

namespace MineTec.TuitionManagePlugins.Models.JsonData.TuitionManage
{
    /// <summary>
    /// 生成订单
    /// </summary>
    public class Json_PayOrder
    {
        [JsonProperty("message")]
        public object Message { get; set; }
        [JsonProperty("status")]
        public int Status { get; set; }
        [JsonProperty("result")]
        public Json_PayOrderInfo Result { get; set; }
    }

    /// <summary>
    /// 订单号
    /// </summary>
    public class Json_PayOrderInfo
    {
        [JsonProperty("createTime")]
        public string CreateTime { get; set; }
        [JsonProperty("id")]
        public string Id { get; set; }
        [JsonProperty("orderNumber")]
        public string OrderNumber { get; set; }
        /// <summary>
        /// ShouldAmt below is a string, so the amount needs parsing before any arithmetic.
        /// </summary>
        [JsonProperty("cardNumber")]
        public string CardNumber { get; set; }

        /// <summary>
        /// 缴费金额
        /// </summary>
        [JsonProperty("shouldAmt")]
        public string ShouldAmt { get; set; }
    }
}
