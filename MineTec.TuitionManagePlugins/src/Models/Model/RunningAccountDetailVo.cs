using Newtonsoft.Json;

namespace MineTec.TuitionManagePlugins.Models.Model
{
    /// <summary>
    /// 流水与订单的收费项目明细
    /// </summary>
    public class RunningAccountDetailVo
    {
        /// <summary>
        /// 收费项目
        /// </summary>
        [JsonProperty("itemName")]
        public string ItemName { get; set; }

        /// <summary>
        /// 学期
        /// </summary>
        [JsonProperty("payTermName")]
        public string PayTermName { get; set; }

        /// <summary>
        /// 专业
        /// </summary>
        [JsonProperty("specialtyName")]
        public string SpecialtyName { get; set; }

        /// <summary>
        /// 实收金额
        /// </summary>
        [JsonProperty("realFeeAmt")]
        public decimal RealFeeAmt { get; set; }

        /// <summary>
        /// 应收金额
        /// </summary>
        [JsonProperty("shouldAmt")]
        public decimal ShouldAmt { get; set; }
    }
}
