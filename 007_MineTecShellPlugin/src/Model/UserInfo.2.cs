using System;

namespace MineTec.ShellPlugin.Model
{
    /// <summary>
    /// One saved server address; CreateTime is refreshed on each save, and the newest CreateTime
    /// marks the last server used.
    /// </summary>
    public class ServiceInfo
    {
        /// <summary>
        /// 服务器地址
        /// </summary>
        public string UseUrl { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateTime { get; set; }
    }
    /// <summary>
    /// Last signed-in user as stored in the XML file; LoginPass holds plain text here and is
    /// encrypted only on disk.
    /// </summary>
    public class UserInfo
    {
        /// <summary>
        /// 用户名
        /// </summary>
        public string LoginName { get; set; }
        /// <summary>
        /// 密码
        /// </summary>
        public string LoginPass { get; set; }

        /// <summary>
        /// 用户Id
        /// </summary>
        public string UserId { get; set; }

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
