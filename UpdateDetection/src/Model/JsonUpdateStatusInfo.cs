/*
 * Maps the update reply. The numeric status member maps onto JsonUpdateStatus by its value, and
 * result carries the newest-version details.
 */
using System.Runtime.Serialization;
using UpdateDetection.Enum;

namespace UpdateDetection.Model
{
    /// <summary>
    /// 云平台返回的更新信息
    /// </summary>
    [DataContract]
    public class JsonUpdateStatusInfo
    {
        [DataMember(Name = "status")]
        public JsonUpdateStatus Status { get; set; }

        [DataMember(Name = "message")]
        public string Message { get; set; }

        [DataMember(Name = "result")]
        public JsonUpdateResult Result { get; set; }
    }
}
