/*
 * Response envelope for a fee-standard query: an untyped message, an int status and a list of
 * FeelStandardInfo bound from the result key.
 */
using Newtonsoft.Json;
using MineTec.TuitionManagePlugins.Models.Model;
using System.Collections.Generic;

namespace MineTec.TuitionManagePlugins.Models.JsonData.TuitionManage
{
    public class Json_FellStandard
    {
        [JsonProperty("message")]
        public object Message { get; set; }

        [JsonProperty("status")]
        public int Status { get; set; }

        [JsonProperty("result")]
        public List<FeelStandardInfo> Result { get; set; }
    }
}
