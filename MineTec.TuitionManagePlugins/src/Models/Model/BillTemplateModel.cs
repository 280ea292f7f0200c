using Newtonsoft.Json;

namespace MineTec.TuitionManagePlugins.Models.Model
{
    /// <summary>
    /// 票据模板
    /// </summary>
    public class BillTemplateModel
    {
        /// <summary>
        /// 模板Id
        /// </summary>
        [JsonProperty("id")]
        public string Id { get; set; }

        /// <summary>
        /// 模板名称
        /// </summary>
        [JsonProperty("templateName")]
        public string TemplateName { get; set; }

        /// <summary>
        /// 模板文件的文件Id
        /// </summary>
        [JsonProperty("fileId")]
        public string FileId { get; set; }

        /// <summary>
        /// 下载到本机的模板文件
        /// </summary>
        [JsonProperty("localFilePath")]
        public object LocalFilePath { get; set; }
    }
}
