/*
 * Maps one tuition-type dictionary entry from JSON via Newtonsoft attributes. Each property is
 * bound to its own JSON key. Several fields are typed as object and keep whatever token Newtonsoft
 * produces. The value types fall back to 0 or false when their key is missing.
 */
using Newtonsoft.Json;

namespace MineTec.TuitionManagePlugins.Models.Model
{
    /// <summary>
    /// 学费类型
    /// </summary>
    public class OrderTypeInfo
    {
        /// <summary>
        /// 学费类型ID
        /// </summary>
        [JsonProperty("id")]
        public string Id { get; set; }
        /// <summary>
        /// Object-typed, unlike the string SortFieldMap on the bill classes, so its runtime type
        /// depends on the JSON.
        /// </summary>
        [JsonProperty("sortFieldMap")]
        public object SortFieldMap { get; set; }
        /// <summary>
        /// 学费类型编码
        /// </summary>
        [JsonProperty("userDictCode")]
        public string UserDictCode { get; set; }
        /// <summary>
        /// 学费类型名称
        /// </summary>
        [JsonProperty("dictName")]
        public string DictName { get; set; }
        [JsonProperty("statusName")]
        public object StatusName { get; set; }
        /// <summary>
        /// 学费类型备注
        /// </summary>
        [JsonProperty("remark")]
        public string Remark { get; set; }
        /// <summary>
        /// Mapped from "dictCode", a separate key from UserDictCode.
        /// </summary>
        [JsonProperty("dictCode")]
        public string DictCode { get; set; }
        [JsonProperty("dictTypeKey")]
        public string DictTypeKey { get; set; }
        [JsonProperty("dictTypeName")]
        public string DictTypeName { get; set; }
        /// <summary>
        /// Stays 0 when "status" is absent.
        /// </summary>
        [JsonProperty("status")]
        public int Status { get; set; }
        [JsonProperty("maintainable")]
        public bool Maintainable { get; set; }
        [JsonProperty("dictOrder")]
        public object DictOrder { get; set; }
        /// <summary>
        /// Defaults to false when the key is missing, so an absent flag reads as not deleted.
        /// </summary>
        [JsonProperty("isDel")]
        public bool IsDel { get; set; }
        /// <summary>
        /// Also false when the key is absent.
        /// </summary>
        [JsonProperty("isRelation")]
        public bool IsRelation { get; set; }
        [JsonProperty("relationName")]
        public object RelationName { get; set; }
    }
}
