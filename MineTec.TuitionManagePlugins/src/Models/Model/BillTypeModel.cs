using Newtonsoft.Json;

namespace MineTec.TuitionManagePlugins.Models.Model
{
    /// <summary>
    /// 票据类型（字典项）
    /// </summary>
    public class BillTypeModel
    {
        /// <summary>
        /// 编号
        /// </summary>
        [JsonProperty("id")]
        public string Id { get; set; }

        /// <summary>
        /// 字典编码
        /// </summary>
        [JsonProperty("dictCode")]
        public string DictCode { get; set; }

        /// <summary>
        /// 字典名称
        /// </summary>
        [JsonProperty("dictName")]
        public string DictName { get; set; }
    }
}
