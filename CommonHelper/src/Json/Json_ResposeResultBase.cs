/*
 * Common reply envelope from the server. The JsonProperty names map the lowercase keys message,
 * status and result, so renaming these properties leaves the wire format unchanged. Result is
 * typed object, so nested JSON arrives as a Json.NET token.
 */
namespace CommonHelper.Json
{
    /// <summary>
    /// 返回消息基类
    /// </summary>
    public class Json_ResposeResultBase
    {
        /// <summary>
        /// 返回消息
        /// </summary>
        [Newtonsoft.Json.JsonProperty("message")]
        public string Message
        {
            get;
            set;
        }
        /// <summary>
        /// 返回状态
        /// </summary>
        [Newtonsoft.Json.JsonProperty("status")]
        public int Status
        {
            get;
            set;
        }
        /// <summary>
        /// 返回结果
        /// </summary>
        [Newtonsoft.Json.JsonProperty("result")]
        public object Result
        {
            get;
            set;
        }
    }
}
