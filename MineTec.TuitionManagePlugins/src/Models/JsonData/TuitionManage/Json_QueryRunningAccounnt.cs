/*
 * Maps one page of the charge ledger. The status and message wrap a Result that adds a list of
 * RunningAccountInfo entries to PageInfo's paging fields.
 */
using Newtonsoft.Json;
using MineTec.TuitionManagePlugins.Models.Model;
using System.Collections.Generic;

namespace MineTec.TuitionManagePlugins.Models.JsonData.TuitionManage
{
    /// <summary>
    /// 收费流水查询的结果
    /// </summary>
    public class Json_QueryRunningAccounnt
    {
        [JsonProperty("message")]
        public string Message { get; set; }

        [JsonProperty("status")]
        public int Status { get; set; }

        [JsonProperty("result")]
        public Json_QueryRunningAccounnt_Result Result { get; set; }
    }

    /// <summary>
    /// 一页收费流水
    /// </summary>
    public class Json_QueryRunningAccounnt_Result : PageInfo
    {
        /// <summary>
        /// Entries on this page only. The paging fields come from PageInfo.
        /// </summary>
        [JsonProperty("content")]
        public List<RunningAccountInfo> Content { get; set; }
    }
}
