/*
 * Newtonsoft.Json binding classes for a charge-item query response: an envelope with message,
 * status and a result list, and a per-fee detail class with amounts, codes, term data and
 * dormitory choices. Each JsonProperty name must match the server's camelCase key exactly, while
 * the C# property name can change freely. A fee object's nested termInfoVO and dormitoryVOList
 * deserialize into TermInfoVO and a list of DormitoryVoInfo in the same pass.
 */
using Newtonsoft.Json;
using MineTec.TuitionManagePlugins.Models.Model;
using System.Collections.Generic;

namespace MineTec.TuitionManagePlugins.Models.JsonData.TuitionManage
{
    /// <summary>
    /// 查询收费项目
    /// </summary>
    public class Json_ChargeItems
    { 
        [JsonProperty("message")]
        public string Message { get; set; }

        [JsonProperty("status")]
        public int Status { get; set; }

        [JsonProperty("result")]
        public List<Json_ChargeItems_Result> Result { get; set; }
    }
      
 
    /// <summary>
    /// 收费项目返回结果
    /// </summary>
    public   class Json_ChargeItems_Result_FeelInfo
    {
        /// <summary>
        /// Unlike the other amounts this one is a string, so any arithmetic with it needs parsing
        /// first.
        /// </summary>
        [JsonProperty("currentPayAmt")]
        public string CurrentPayAmt { get; set; }
        [JsonProperty("exemptAmt")]
        public decimal ExemptAmt { get; set; }
        [JsonProperty("feeAmt")]
        public decimal FeeAmt { get; set; }
        [JsonProperty("id")]
        public string Id { get; set; }
        [JsonProperty("itemCode")]
        public string ItemCode { get; set; }
        [JsonProperty("itemName")]
        public string ItemName { get; set; }
        [JsonProperty("itemType")]
        public int ItemType { get; set; }
        [JsonProperty("oweAmt")]
        public decimal OweAmt { get; set; }
        [JsonProperty("payAmt")]
        public decimal PayAmt { get; set; }
        [JsonProperty("payDormitory")]
        public bool PayDormitory { get; set; }
        /// <summary>
        /// The key keeps this exact spelling; changing it would leave PeferenceId null, because no
        /// JSON key would match.
        /// </summary>
        [JsonProperty("peferenceId")]
        public string PeferenceId { get; set; }
        [JsonProperty("shouldAmt")]
        public decimal ShouldAmt { get; set; }
        [JsonProperty("specialtyName")]
        public string SpecialtyName { get; set; }
        [JsonProperty("termId")]
        public string TermId { get; set; }
        [JsonProperty("termInfoVO")]
        public TermInfoVO TermInfoVO { get; set; }
        [JsonProperty("xfFeeSpecialtyItemId")]
        public string XfFeeSpecialtyItemId { get; set; }
        [JsonProperty("exemptType")]
        public int ExemptType { get; set; }
        [JsonProperty("xfFeeSpecialtyStandardId")]
        public string XfFeeSpecialtyStandardId { get; set; }
        /// <summary>
        /// The JSON key "dormitoryVOList" binds to the differently named DormitoryList; if the key
        /// is missing, the list stays null rather than empty.
        /// </summary>
        [JsonProperty("dormitoryVOList")]
        public List<DormitoryVoInfo> DormitoryList { get; set; }
        [JsonProperty("dormitoryIsConfirm")]
        public bool IsConfirmDormitory { get; set; }
        /// <summary>
        /// Never read from or written to JSON, so it holds only what code assigns; it is a double,
        /// unlike the decimal amounts above.
        /// </summary>
        [JsonIgnore]
        public double ChargeAmt { get; set; }

    }
    /// <summary>
    /// 住宿费选中信息
    /// </summary>
    public class DormitoryVoInfo
    {
        [JsonProperty("id")]
        public string Id { get; set; }
        [JsonProperty("sortFieldMap")]
        public string SortFieldMap { get; set; }
        [JsonProperty("dormitoryName")]
        public string DormitoryName { get; set; }
        /// <summary>
        /// Held as a double, so adding it to the decimal fee amounts needs an explicit conversion.
        /// </summary>
        [JsonProperty("dormitoryFee")]
        public double DormitoryFee { get; set; }
    }
    /// <summary>
    /// Per-term figures nested under a fee item's termInfoVO key.
    /// </summary>
    public class TermInfoVO
    {
        [JsonProperty("itemsOfTerm")]
        public int ItemsOfTerm { get; set; }
        [JsonProperty("totalMonths")]
        public int TotalMonths { get; set; }
        /// <summary>
        /// Decimal rather than int, so a fractional year count such as 1.5 binds without loss.
        /// </summary>
        [JsonProperty("years")]
        public decimal Years { get; set; }
    }
}
