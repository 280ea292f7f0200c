using Newtonsoft.Json;

namespace MineTec.TuitionManagePlugins.Models.Model
{
    /// <summary>
    /// 收费学期
    /// </summary>
    public class ChargeTermInfo
    {
        /// <summary>
        /// 学期Id
        /// </summary>
        [JsonProperty("id")]
        public string Id { get; set; }

        /// <summary>
        /// 学期名称
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// 学年名称
        /// </summary>
        [JsonProperty("termName")]
        public string TermName { get; set; }

        /// <summary>
        /// 是否当前收费学期
        /// </summary>
        [JsonProperty("isCurryTerm")]
        public bool IsCurryTerm { get; set; }

        /// <summary>
        /// 是否当前学期
        /// </summary>
        [JsonProperty("isLifeTerm")]
        public bool IsLifeTerm { get; set; }
    }
}
