/*
 * Maps a student's payment and refund history, read by Newtonsoft through each JsonProperty name.
 * Every field of a record, including the date and the amount, stays a string, so sorting or
 * summing needs parsing.
 */
using Newtonsoft.Json;
using MineTec.TuitionManagePlugins.Models.Model;
using System.Collections.Generic;

namespace MineTec.TuitionManagePlugins.Models.JsonData.TuitionManage
{
    /// <summary>
    /// 学生的缴退费记录
    /// </summary>
    public class Json_QueryStuXFStufeeRecordInfo
    {
        [JsonProperty("message")]
        public string Message { get; set; }

        [JsonProperty("status")]
        public int Status { get; set; }

        /// <summary>
        /// Stays null if the server leaves result out.
        /// </summary>
        [JsonProperty("result")]
        public List<StuXFStufeeRecordInfoVo> Result { get; set; }
    }

    /// <summary>
    /// 一条缴费或退费记录
    /// </summary>
    public class StuXFStufeeRecordInfoVo
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("feeDate")]
        public string FeeDate { get; set; }

        /// <summary>
        /// 类型名称：缴费或退费
        /// </summary>
        [JsonProperty("feeTypeName")]
        public string FeeTypeName { get; set; }

        [JsonProperty("itemName")]
        public string ItemName { get; set; }

        /// <summary>
        /// The amount as text. Whether it is a payment or a refund is given by FeeTypeName.
        /// </summary>
        [JsonProperty("feeAmt")]
        public string FeeAmt { get; set; }

        [JsonProperty("reason")]
        public string Reason { get; set; }

        [JsonProperty("operationUserName")]
        public string OperationUserName { get; set; }
    }
}
