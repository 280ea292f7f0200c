/*
 * Response envelope for a lookup by term and student, whose result is a list of fee-standard type
 * entries, each with an id, a name and a current-standard flag.
 */
using Newtonsoft.Json;
using MineTec.TuitionManagePlugins.Models.Model;
using System.Collections.Generic;

namespace MineTec.TuitionManagePlugins.Models.JsonData.TuitionManage
{ 
    public class Json_GetXFFeeSpecialtyByTermAndStuId
    {
        [JsonProperty("message")]
        public string Message { get; set; }

        [JsonProperty("status")]
        public int Status { get; set; }
        [JsonProperty("result")]
        public List<XFStandardVo> Result { get; set; }
    }

    public class XFStandardVo
    {
        [JsonProperty("typeId")]
        public string TypeId { get; set; }
        [JsonProperty("typeName")]
        public string TypeName { get; set; }
        /// <summary>
        /// A missing key leaves this false, which is the same as an explicit false.
        /// </summary>
        [JsonProperty("currentStandard")]
        public bool CurrentStandard { get; set; }
    }
}
