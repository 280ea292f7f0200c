/*
 * Writes info and error entries through log4net, with loggers named after the caller's type. The
 * static constructor loads log4net.config from the application base directory into this assembly's
 * repository once, before the first log call.
 */
using System;
using System.IO;
using log4net;
using log4net.Config;

namespace UpdateDepend.Common
{
    /// <summary>
    /// 日志：使用程序目录下的 log4net.config
    /// </summary>
    public static class LogHelper
    {
        static LogHelper()
        {
            XmlConfigurator.Configure(LogManager.GetRepository(typeof(LogHelper).Assembly), new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log4net.config")));
        }

        public static void InfoLog(Type type, string message)
        {
            LogManager.GetLogger(type).Info(message);
        }

        public static void ErrorLog(Type type, string message, Exception ex)
        {
            LogManager.GetLogger(type).Error(message, ex);
        }
    }
}
