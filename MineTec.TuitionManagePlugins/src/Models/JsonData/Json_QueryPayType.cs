using Newtonsoft.Json;
using System.Collections.Generic;

namespace MineTec.TuitionManagePlugins.Models.JsonData
{
    /// <summary>
    /// 获取支付方式请求响应实体
    /// </summary>
    public class Json_QueryPayType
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
        public List<PayTypeVo> Result { get; set; }
    }
    /// <summary>
    /// 支付方式实体
    /// </summary>
    public class PayTypeVo : Json_NameBase
    {
    }
}
