/*
 * Deserializes the server's reply listing a student's charge items under a new fee standard. The
 * reply is a message and status wrapper around a list of items, and each item can carry the
 * dormitory standards offered for it. Amounts stay as the strings the server sent, so callers must
 * parse them before doing arithmetic.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace MineTec.TuitionManagePlugins.Models.JsonData.UserCriterionChange
{
    /// <summary>
    /// 学生变更到新标准后的收费项目
    /// </summary>
    public class Json_ChangeStuInfo
    {
        [JsonProperty("message")]
        public string Message { get; set; }

        [JsonProperty("status")]
        public int Status { get; set; }

        [JsonProperty("result")]
        public List<ChangeStuItem> Result { get; set; }
    }

    /// <summary>
    /// 新标准下的收费项目
    /// </summary>
    public class ChangeStuItem
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("itemCode")]
        public string ItemCode { get; set; }

        [JsonProperty("itemName")]
        public string ItemName { get; set; }

        [JsonProperty("termName")]
        public string TermName { get; set; }

        [JsonProperty("feeAmt")]
        public string FeeAmt { get; set; }

        [JsonProperty("exemptAmt")]
        public string ExemptAmt { get; set; }

        /// <summary>
        /// 项目类型，"2" 为住宿费
        /// </summary>
        [JsonProperty("itemType")]
        public string ItemType { get; set; }

        /// <summary>
        /// Expected to be filled for dormitory items (ItemType "2"). Newtonsoft leaves it null when
        /// the key is missing.
        /// </summary>
        [JsonProperty("feeDormitoryVOList")]
        public List<FeeDormitoryVOList> FeeDormitoryVOList { get; set; }
    }

    /// <summary>
    /// 住宿费的可选住宿标准
    /// </summary>
    public class FeeDormitoryVOList
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("dormitoryFee")]
        public string DormitoryFee { get; set; }
    }
}
