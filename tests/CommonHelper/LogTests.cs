/*
 * Loads log4net.config from the output folder, then checks that Log.SaveAs and AllPluginLog.SaveAs
 * each add an ERROR line to Log/error.log, finding the line by a fresh GUID marker.
 */
using System;
using System.IO;
using log4net;
using log4net.Config;
using MineTec.LogPlugin.Server;
using Xunit;

namespace MineTec.Tests.CommonHelper
{
    public class LogTests
    {
        public LogTests()
        {
            // 与启动程序一样加载随程序发布的日志配置
            XmlConfigurator.Configure(LogManager.GetRepository(typeof(Log).Assembly), new FileInfo(Path.Combine(AppContext.BaseDirectory, "log4net.config")));
        }

        private static string FindEntry(string marker)
        {
            string path = Path.Combine(AppContext.BaseDirectory, "Log", "error.log");
            // FileShare.ReadWrite allows reading while the log4net appender may still hold the
            // file open for writing.
            using var reader = new StreamReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
            // Returns the first line containing the marker, or null if there is none, and then
            // Assert.Contains fails.
            return Array.Find(reader.ReadToEnd().Split('\n'), l => l.Contains(marker));
        }

        [Fact]
        public void SaveAs_WritesEntryNamingCallingClass()
        {
            // The N format gives 32 hex digits without dashes; a new value each run keeps older
            // lines in the shared file from matching.
            string marker = Guid.NewGuid().ToString("N");

            Log.SaveAs("日志测试 " + marker);

            // Log.SaveAs is given no type, yet the line must name LogTests as its logger.
            Assert.Contains("ERROR " + typeof(LogTests).FullName + " - 日志测试 " + marker, FindEntry(marker));
        }

        [Fact]
        public void PluginLogService_WritesEntryThroughLog4net()
        {
            string marker = Guid.NewGuid().ToString("N");

            new AllPluginLog().SaveAs(typeof(string), "插件日志 " + marker, new InvalidOperationException("失败"));

            // The given type becomes the logger name, and the exception follows a colon as its
            // type and message.
            Assert.Contains("ERROR System.String - 插件日志 " + marker + ":System.InvalidOperationException: 失败", FindEntry(marker));
        }
    }
}
