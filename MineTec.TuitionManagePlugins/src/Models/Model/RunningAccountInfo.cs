using Newtonsoft.Json;

namespace MineTec.TuitionManagePlugins.Models.Model
{
    /// <summary>
    /// 收费流水
    /// </summary>
    public class RunningAccountInfo
    {
        /// <summary>
        /// 流水Id
        /// </summary>
        [JsonProperty("id")]
        public string Id { get; set; }

        /// <summary>
        /// 订单号
        /// </summary>
        [JsonProperty("orderNumber")]
        public string OrderNumber { get; set; }

        /// <summary>
        /// 学生姓名
        /// </summary>
        [JsonProperty("stuName")]
        public string StuName { get; set; }

        /// <summary>
        /// 学号
        /// </summary>
        [JsonProperty("stuNumber")]
        public string StuNumber { get; set; }

        /// <summary>
        /// 行政班
        /// </summary>
        [JsonProperty("adminClassName")]
        public string AdminClassName { get; set; }

        /// <summary>
        /// 类型：1缴费 2退费
        /// </summary>
        [JsonProperty("feeType")]
        public string FeeType { get; set; }

        /// <summary>
        /// 类型名称
        /// </summary>
        [JsonProperty("feeTypeName")]
        public string FeeTypeName { get; set; }

        /// <summary>
        /// 金额
        /// </summary>
        [JsonProperty("amount")]
        public string Amount { get; set; }

        /// <summary>
        /// 支付方式
        /// </summary>
        [JsonProperty("payWayName")]
        public string PayWayName { get; set; }

        /// <summary>
        /// 票据号
        /// </summary>
        [JsonProperty("paperNumber")]
        public string PaperNumber { get; set; }

        /// <summary>
        /// 操作人
        /// </summary>
        [JsonProperty("operationUserName")]
        public string OperationUserName { get; set; }

        /// <summary>
        /// 操作时间
        /// </summary>
        [JsonProperty("operationDate")]
        public string OperationDate { get; set; }
    }
}
