namespace MineTec.Models.JsonData
{
    /// <summary>
    /// 获取Token接口返回实体（oauth/token.htm）
    /// </summary>
    public class Json_AccessToken
    {
        /// <summary>
        /// 访问令牌
        /// </summary>
        public string access_token { get; set; }
    }
}
