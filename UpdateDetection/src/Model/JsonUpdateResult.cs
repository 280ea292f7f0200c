using System.Runtime.Serialization;

namespace UpdateDetection.Model
{
    /// <summary>
    /// 最新版本的信息
    /// </summary>
    [DataContract]
    public class JsonUpdateResult
    {
        /// <summary>
        /// 是否必须更新
        /// </summary>
        [DataMember(Name = "isMustUpdate")]
        public bool IsMustUpdate { get; set; }

        /// <summary>
        /// 最新版本号
        /// </summary>
        [DataMember(Name = "newesProVersionCode")]
        public string NewesProVersionCode { get; set; }

        /// <summary>
        /// 更新包大小（字节）
        /// </summary>
        [DataMember(Name = "fileSize")]
        public long FileSize { get; set; }

        /// <summary>
        /// 更新包的文件ID
        /// </summary>
        [DataMember(Name = "attachmentId")]
        public string AttachmentId { get; set; }

        /// <summary>
        /// 更新内容
        /// </summary>
        [DataMember(Name = "changeNote")]
        public string ChangeNote { get; set; }
    }
}
