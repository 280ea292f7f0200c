using Newtonsoft.Json;
using MineTec.TuitionManagePlugins.Models.Enum;

namespace MineTec.TuitionManagePlugins.Models.Model
{
    /// <summary>
    /// 住宿收费标准
    /// </summary>
    public class FeelStandardInfo
    {
        /// <summary>
        /// 编号
        /// </summary>
        [JsonProperty("id")]
        public string Id { get; set; }

        /// <summary>
        /// 收费周期：1月 2学期 3学年
        /// </summary>
        [JsonProperty("feelType")]
        public FeelType FeelType { get; set; }

        /// <summary>
        /// 金额（分）
        /// </summary>
        [JsonProperty("feeAmt")]
        public int FeeAmt { get; set; }
    }
}
