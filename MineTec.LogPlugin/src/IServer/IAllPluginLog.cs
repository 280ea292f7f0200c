using System;

namespace MineTec.LogPlugin.IServer
{
    /// <summary>
    /// 各插件共用的日志服务
    /// </summary>
    public interface IAllPluginLog
    {
        /// <summary>
        /// 记录日志
        /// </summary>
        /// <param name="type">记录日志的类</param>
        /// <param name="message">消息</param>
        /// <param name="ex">异常</param>
        void SaveAs(Type type, string message, Exception ex = null);
    }
}
