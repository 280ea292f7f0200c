/*
 * Deserializes one page of a student search, adding a student list to the paging fields inherited
 * from PageInfo.
 */
using Newtonsoft.Json;
using MineTec.TuitionManagePlugins.Models.Model;
using System.Collections.Generic;

namespace MineTec.TuitionManagePlugins.Models.JsonData.TuitionManage
{
    /// <summary>
    /// 一页收费学生（查询学生的结果）
    /// </summary>
    public class Json_StudentCharge_Result : PageInfo
    {
        /// <summary>
        /// Newtonsoft leaves this null when the reply has no "content" key.
        /// </summary>
        [JsonProperty("content")]
        public List<StudentInfo> Content { get; set; }
    }
}
