/*
 * Response envelope for a term query: Message is typed object, so a string, null or nested JSON
 * value all bind, and result becomes a list of ChargeTermInfo.
 */
using Newtonsoft.Json;
using MineTec.TuitionManagePlugins.Models.Model;
using System.Collections.Generic;

namespace MineTec.TuitionManagePlugins.Models.JsonData.TuitionManage
{


 
    /// <summary>
    /// 查询学期
    /// </summary>
    public class Json_ChargeTerm
    {
        [JsonProperty("message")]
        public object Message { get; set; }

        [JsonProperty("status")]
        public int Status { get; set; }

        [JsonProperty("result")]
        public List<ChargeTermInfo> Result { get; set; }
    }
}
