using System;

namespace MineTec.Models.Model
{
    /// <summary>
    /// 登录过的用户（loginInfo.xml 中的 UserInfo）
    /// </summary>
    public class UserInfo
    {
        /// <summary>
        /// 用户Id
        /// </summary>
        public string UserId { get; set; }
        /// <summary>
        /// 用户名
        /// </summary>
        public string LoginName { get; set; }
        /// <summary>
        /// 密码
        /// </summary>
        public string LoginPass { get; set; }
        /// <summary>
        /// 是否十天自动登录
        /// </summary>
        public bool IsAutoLogin { get; set; }
        /// <summary>
        /// 登录时间
        /// </summary>
        public DateTime LoginTime { get; set; }
    }
}
