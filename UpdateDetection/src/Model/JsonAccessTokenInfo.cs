/*
 * Maps the token reply's access_token member onto TokenValue. No other member of the reply is
 * mapped.
 */
using System.Runtime.Serialization;

namespace UpdateDetection.Model
{
    /// <summary>
    /// 获取Token的返回
    /// </summary>
    [DataContract]
    public class JsonAccessTokenInfo
    {
        [DataMember(Name = "access_token")]
        public string TokenValue { get; set; }
    }
}
