/*
 * Builds the refund request body. One record describes the student, the reason, the date, the term
 * and the refund method. A detail entry follows for each refunded item. Newtonsoft writes each
 * member under its JsonProperty name, and all amounts and IDs are sent as strings.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace MineTec.TuitionManagePlugins.Models.JsonData.TuitionManage
{
    /// <summary>
    /// 保存退费的请求（以 JSON 放在 jsonData 中）
    /// </summary>
    public class Json_SaveRefundXFStufeeRecord
    {
        [JsonProperty("xfCollectStufeeRecordVO")]
        public Json_XfCollectStufeeRecordVO xfCollectStufeeRecordVO { get; set; }

        /// <summary>
        /// One entry for each item being refunded.
        /// </summary>
        [JsonProperty("voList")]
        public List<Json_XFDetailVo> VoList { get; set; }
    }

    /// <summary>
    /// 退费的学生与退费信息
    /// </summary>
    public class Json_XfCollectStufeeRecordVO
    {
        [JsonProperty("stuId")]
        public string stuId { get; set; }

        [JsonProperty("stuName")]
        public string StuName { get; set; }

        [JsonProperty("reason")]
        public string Reason { get; set; }

        [JsonProperty("stuNumber")]
        public string StuNumber { get; set; }

        [JsonProperty("regNumber")]
        public string RegNumber { get; set; }

        [JsonProperty("credentialNumber")]
        public string CredentialNumber { get; set; }

        [JsonProperty("credentialType")]
        public string CredentialType { get; set; }

        [JsonProperty("remark")]
        public string Remark { get; set; }

        [JsonProperty("xfFeeSpecialtyStandardId")]
        public string XfFeeSpecialtyStandardId { get; set; }

        /// <summary>
        /// 退费日期 yyyy-MM-dd
        /// </summary>
        [JsonProperty("feeDate")]
        public string FeeDate { get; set; }

        [JsonProperty("xfFeeSysTermId")]
        public string XfFeeSysTermId { get; set; }

        /// <summary>
        /// 退费方式 01 至 06
        /// </summary>
        [JsonProperty("peferenceId")]
        public string PeferenceId { get; set; }
    }

    /// <summary>
    /// 一个项目的退费金额
    /// </summary>
    public class Json_XFDetailVo
    {
        [JsonProperty("feeAmt")]
        public string FeeAmt { get; set; }

        [JsonProperty("itemId")]
        public string ItemId { get; set; }

        /// <summary>
        /// Uses the same JSON name and string type as RefundDetailVo.CurrentPayAmt, so a value read
        /// from a refundable item fits here without conversion.
        /// </summary>
        [JsonProperty("currentPayAmt")]
        public string CurrentPayAmt { get; set; }

        /// <summary>
        /// The fee standard for each item, under the same JSON name as
        /// RefundDetailVo.XFFeeSpecialtyStandardId.
        /// </summary>
        [JsonProperty("xfFeeSpecialtyStandardId")]
        public string XfFeeSpecialtyStandardId { get; set; }
    }
}
