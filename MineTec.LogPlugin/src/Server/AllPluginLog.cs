/*
 * Implements the shared plugin log service by passing each call unchanged to the static
 * Log.SaveAs.
 */
using System;
using MineTec.LogPlugin.IServer;

namespace MineTec.LogPlugin.Server
{
    /// <summary>
    /// 日志服务：经全局的 Log 写入 log4net，由启动程序在插件启动前注册
    /// </summary>
    public class AllPluginLog : IAllPluginLog
    {
        public void SaveAs(Type type, string message, Exception ex = null)
        {
            Log.SaveAs(type, message, ex);
        }
    }
}
