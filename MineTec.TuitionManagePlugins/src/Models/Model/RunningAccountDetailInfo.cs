using Newtonsoft.Json;

namespace MineTec.TuitionManagePlugins.Models.Model
{
    /// <summary>
    /// 流水详情
    /// </summary>
    public class RunningAccountDetailInfo : NotPayOrderDetailInfo
    {
        /// <summary>
        /// 类型：1缴费 2退费
        /// </summary>
        [JsonProperty("feeType")]
        public string FeeType { get; set; }

        /// <summary>
        /// 退费原因
        /// </summary>
        [JsonProperty("reason")]
        public string Reason { get; set; }
    }
}
