using System;
using System.IO;
using System.Linq;
using MineTec.IServer;
using MineTec.LogPlugin.IServer;
using MineTec.LogPlugin.Server;
using UIShell.OSGi;
using Xunit;

namespace MineTec.Tests.Host
{
    [Collection("Session")]
    public class BundleRuntimeTests
    {
        [Fact]
        public void Runtime_StartsMineTecBundle_WhoseLoginServerFindsLastServer()
        {
            // loginInfo.xml 在当前目录中，从一个新目录开始
            string folder = Directory.CreateTempSubdirectory().FullName;
            Directory.SetCurrentDirectory(folder);
            var runtime = new BundleRuntime(Path.Combine(AppContext.BaseDirectory, "Plugins"));
            runtime.AddService<IAllPluginLog>(new AllPluginLog());

            runtime.Start();
            IBundle bundle = runtime.GetLocalBundles().Single(b => b.SymbolicName == "MineTec");
            var loginServer = bundle.Context.GetFirstOrDefaultService<ILoginServer>();

            Assert.Null(loginServer.SearchLastService());
            ((LoginServer)loginServer).XmlServer.SaveService("http://127.0.0.1:8080/app/");
            Assert.Equal("http://127.0.0.1:8080/app/", loginServer.SearchLastService());
            Assert.True(File.Exists(Path.Combine(folder, "loginInfo.xml")));

            runtime.Stop();
            Assert.Null(bundle.Context.GetFirstOrDefaultService<ILoginServer>());
        }
    }
}
