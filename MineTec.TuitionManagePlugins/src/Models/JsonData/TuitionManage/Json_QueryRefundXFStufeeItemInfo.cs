/*
 * Maps the server's answer that lists a student's refundable charge items under one fee standard.
 * Newtonsoft reads each member from the JSON name given in its JsonProperty. Amounts arrive as
 * strings, so any arithmetic needs parsing first.
 */
using Newtonsoft.Json;
using MineTec.TuitionManagePlugins.Models.Model;
using System.Collections.Generic;

namespace MineTec.TuitionManagePlugins.Models.JsonData.TuitionManage
{
    /// <summary>
    /// 学生在某标准下可退费的收费项目
    /// </summary>
    public class Json_QueryRefundXFStufeeItemInfo
    {
        [JsonProperty("message")]
        public string Message { get; set; }

        [JsonProperty("status")]
        public int Status { get; set; }

        [JsonProperty("result")]
        public List<RefundDetailVo> Result { get; set; }
    }

    /// <summary>
    /// 可退费的收费项目，CurrentPayAmt 为本次退费金额
    /// </summary>
    public class RefundDetailVo
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("itemName")]
        public string ItemName { get; set; }

        [JsonProperty("feeAmt")]
        public string FeeAmt { get; set; }

        [JsonProperty("exemptAmt")]
        public string ExemptAmt { get; set; }

        [JsonProperty("shouldAmt")]
        public string ShouldAmt { get; set; }

        /// <summary>
        /// 已缴（可退）金额
        /// </summary>
        [JsonProperty("payAmt")]
        public string PayAmt { get; set; }

        /// <summary>
        /// Shares the JSON name currentPayAmt with the detail items in the refund request.
        /// </summary>
        [JsonProperty("currentPayAmt")]
        public string CurrentPayAmt { get; set; }

        /// <summary>
        /// Links the item to its fee standard.
        /// </summary>
        [JsonProperty("xfFeeSpecialtyStandardId")]
        public string XFFeeSpecialtyStandardId { get; set; }
    }
}
