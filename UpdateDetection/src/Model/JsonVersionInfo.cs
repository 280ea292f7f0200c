/*
 * Maps the server-version reply. The version text arrives in the member named result and lands in
 * Version.
 */
using System.Runtime.Serialization;

namespace UpdateDetection.Model
{
    /// <summary>
    /// 服务端当前版本的返回，Status 为 1 时成功
    /// </summary>
    [DataContract]
    public class JsonVersionInfo
    {
        [DataMember(Name = "status")]
        public int Status { get; set; }

        [DataMember(Name = "result")]
        public string Version { get; set; }
    }
}
