using System;
using System.IO;
using log4net;
using log4net.Config;
using Xunit;

namespace MineTec.Tests.CommonHelper
{
    public class LogTests
    {
        [Fact]
        public void SaveAs_WritesEntryNamingCallingClass()
        {
            // 与启动程序一样加载随程序发布的日志配置
            var repository = LogManager.GetRepository(typeof(Log).Assembly);
            XmlConfigurator.Configure(repository, new FileInfo(Path.Combine(AppContext.BaseDirectory, "log4net.config")));
            string marker = Guid.NewGuid().ToString("N");

            Log.SaveAs("日志测试 " + marker);

            string path = Path.Combine(AppContext.BaseDirectory, "Log", "error.log");
            using var reader = new StreamReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
            string entry = Array.Find(reader.ReadToEnd().Split('\n'), l => l.Contains(marker));
            Assert.NotNull(entry);
            Assert.Contains("ERROR " + typeof(LogTests).FullName + " - 日志测试", entry);
        }
    }
}
