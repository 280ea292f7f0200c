using Newtonsoft.Json;

namespace MineTec.TuitionManagePlugins.Models.Model
{
    /// <summary>
    /// 收费项目与票据模板的关联
    /// </summary>
    public class TemplateAndChargeItemModel
    {
        /// <summary>
        /// 关联Id，为空时该项目未设置模板
        /// </summary>
        [JsonProperty("middleId")]
        public string MiddleId { get; set; }

        /// <summary>
        /// 收费项目Id
        /// </summary>
        [JsonProperty("itemId")]
        public string ItemId { get; set; }

        /// <summary>
        /// 收费项目编码
        /// </summary>
        [JsonProperty("itemCode")]
        public string ItemCode { get; set; }

        /// <summary>
        /// 收费项目名称
        /// </summary>
        [JsonProperty("itemName")]
        public string ItemName { get; set; }

        /// <summary>
        /// 票据模板Id
        /// </summary>
        [JsonProperty("templateId")]
        public string TemplateId { get; set; }

        /// <summary>
        /// 票据模板名称
        /// </summary>
        [JsonProperty("templateName")]
        public string TemplateName { get; set; }
    }
}
