/*
 * Maps one page of students found for a refund. The outer object carries the status and message.
 * Result adds the student list to the paging fields inherited from PageInfo. Each
 * StudentRefundInfo member is read from its JsonProperty name. IsSelected is ignored by the
 * serializer, so it holds only UI state and is false after deserialization.
 */
using Newtonsoft.Json;
using MineTec.TuitionManagePlugins.Models.Model;
using System.Collections.Generic;

namespace MineTec.TuitionManagePlugins.Models.JsonData.TuitionManage
{
    /// <summary>
    /// 可退费学生的查询结果
    /// </summary>
    public class Json_QueryRefundXStudentByCondition
    {
        [JsonProperty("message")]
        public string Message { get; set; }

        [JsonProperty("status")]
        public int Status { get; set; }

        [JsonProperty("result")]
        public StudentRefundInfoPage Result { get; set; }
    }

    /// <summary>
    /// 一页可退费学生
    /// </summary>
    public class StudentRefundInfoPage : PageInfo
    {
        /// <summary>
        /// Students on this page only. The paging totals come from PageInfo.
        /// </summary>
        [JsonProperty("content")]
        public List<StudentRefundInfo> Content { get; set; }
    }

    /// <summary>
    /// 可退费的学生
    /// </summary>
    public class StudentRefundInfo
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// 学号
        /// </summary>
        [JsonProperty("stuNumber")]
        public string StuNmuber { get; set; }

        /// <summary>
        /// 报名号
        /// </summary>
        [JsonProperty("regNumber")]
        public string RegNumber { get; set; }

        /// <summary>
        /// 证件号
        /// </summary>
        [JsonProperty("credentialNumber")]
        public string CredentialNumber { get; set; }

        /// <summary>
        /// The credential type as the server sends it, to be read together with CredentialNumber.
        /// </summary>
        [JsonProperty("credentialType")]
        public string CredentialType { get; set; }

        [JsonProperty("gradeName")]
        public string GradeName { get; set; }

        [JsonProperty("adminClass")]
        public string AdminClass { get; set; }

        [JsonProperty("stuType")]
        public string StuType { get; set; }

        /// <summary>
        /// 界面上选中的学生
        /// </summary>
        [JsonIgnore]
        public bool IsSelected { get; set; }
    }
}
