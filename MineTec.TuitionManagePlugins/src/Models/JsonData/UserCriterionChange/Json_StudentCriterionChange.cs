/*
 * Deserializes a paged search for students whose fee standard may be changed. The reply wraps a
 * page object, which adds a student list to the inherited paging fields. Each student pairs the
 * current standard id with the target standard id and the current specialty with the target one.
 * It also carries a text flag telling whether the change is allowed, an explanation when it is
 * not, and the charge items under a standard. Amounts and the flag are all strings, so consumers
 * compare and parse text rather than numbers or booleans.
 */
using Newtonsoft.Json;
using MineTec.TuitionManagePlugins.Models.Model;
using System.Collections.Generic;

namespace MineTec.TuitionManagePlugins.Models.JsonData.UserCriterionChange
{
    /// <summary>
    /// 收费标准变更的学生查询结果
    /// </summary>
    public class Json_StudentCriterionChange
    {
        [JsonProperty("message")]
        public string Message { get; set; }

        [JsonProperty("status")]
        public int Status { get; set; }

        /// <summary>
        /// Holds the page itself, while the message and status sit beside it on this outer wrapper.
        /// </summary>
        [JsonProperty("result")]
        public StudentCriterionChangePage Result { get; set; }
    }

    /// <summary>
    /// 一页学生
    /// </summary>
    public class StudentCriterionChangePage : PageInfo
    {
        [JsonProperty("content")]
        public List<StudentCriterionInfo> Content { get; set; }
    }

    /// <summary>
    /// 学生的当前标准与应变更到的标准
    /// </summary>
    public class StudentCriterionInfo
    {
        /// <summary>
        /// 学生Id
        /// </summary>
        [JsonProperty("stuBaseInfoId")]
        public string StuBaseInfoId { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("stuNumber")]
        public string StuNumber { get; set; }

        /// <summary>
        /// 当前收费标准Id
        /// </summary>
        [JsonProperty("xfFeeSpecialtyStandardId")]
        public string XfFeeSpecialtyStandardId { get; set; }

        /// <summary>
        /// 变更到的收费标准Id，为空时不能变更
        /// </summary>
        [JsonProperty("changeFeeSpecialtyStandardId")]
        public string ChangeFeeSpecialtyStandardId { get; set; }

        /// <summary>
        /// 不能变更时的说明
        /// </summary>
        [JsonProperty("content")]
        public string Content { get; set; }

        [JsonProperty("adminClassName")]
        public string AdminClassName { get; set; }

        /// <summary>
        /// 当前专业
        /// </summary>
        [JsonProperty("isUseName")]
        public string IsUseName { get; set; }

        /// <summary>
        /// 变更到的专业
        /// </summary>
        [JsonProperty("changeSpecialtyName")]
        public string ChangeSpecialtyName { get; set; }

        /// <summary>
        /// 是否可以变更（"true"/"false"）
        /// </summary>
        [JsonProperty("canChange")]
        public string CanChange { get; set; }

        /// <summary>
        /// These items have the same shape that OpenSaveXFStuFeeSpecialtyChange sends back as its
        /// before and after item lists.
        /// </summary>
        [JsonProperty("stuFeeSpecialtyItemVOList")]
        public List<StudentCriterionSpecialty> StuFeeSpecialtyItemVOList { get; set; }
    }

    /// <summary>
    /// 学生在某标准下的收费项目
    /// </summary>
    public class StudentCriterionSpecialty
    {
        /// <summary>
        /// This is the id of this item row as sent, and nothing here links the item back to its
        /// student except the list that contains it.
        /// </summary>
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("itemCode")]
        public string ItemCode { get; set; }

        [JsonProperty("itemName")]
        public string ItemName { get; set; }

        /// <summary>
        /// Every amount property in this class is a string, so parse it before arithmetic and
        /// expect null when the server omits the key.
        /// </summary>
        [JsonProperty("feeAmt")]
        public string FeeAmt { get; set; }

        [JsonProperty("exemptAmt")]
        public string ExemptAmt { get; set; }

        [JsonProperty("exemptSureAmt")]
        public string ExemptSureAmt { get; set; }

        /// <summary>
        /// 实际消费金额
        /// </summary>
        [JsonProperty("realityAmt")]
        public string RealityAmt { get; set; }

        /// <summary>
        /// 实缴金额
        /// </summary>
        [JsonProperty("realityCollectAmt")]
        public string RealityCollectAmt { get; set; }

        [JsonProperty("sysTermName")]
        public string SysTermName { get; set; }

        /// <summary>
        /// 住宿费金额
        /// </summary>
        [JsonProperty("dormitoryAmt")]
        public string dormitoryAmt { get; set; }
    }
}
