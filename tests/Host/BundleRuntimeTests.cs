/*
 * Starts a BundleRuntime over the built Plugins folder and uses the MineTec bundle's ILoginServer
 * to check that the last server address is saved to and read from loginInfo.xml in the current
 * directory, that a truncated file reads as empty for both the server and the login view model,
 * and that stopping the runtime removes the service.
 */
using System;
using System.IO;
using System.Linq;
using MineTec.IServer;
using MineTec.LogPlugin.IServer;
using MineTec.LogPlugin.Server;
using MineTec.ShellPlugin.ViewModel;
using UIShell.OSGi;
using Xunit;

namespace MineTec.Tests.Host
{
    [Collection("Session")]
    public class BundleRuntimeTests
    {
        [Fact]
        public void Runtime_StartsMineTecBundle_WhoseLoginServerFindsLastServer_AndReadsABrokenFileAsNone()
        {
            // loginInfo.xml 在当前目录中，从一个新目录开始
            string folder = Directory.CreateTempSubdirectory().FullName;
            Directory.SetCurrentDirectory(folder);
            // Plugins is looked up next to the test assembly, so the plug-in folders must be in
            // the build output.
            var runtime = new BundleRuntime(Path.Combine(AppContext.BaseDirectory, "Plugins"));
            // The log service goes into the runtime's registry before any bundle starts.
            runtime.AddService<IAllPluginLog>(new AllPluginLog());

            runtime.Start();
            IBundle bundle = runtime.GetLocalBundles().Single(b => b.SymbolicName == "MineTec");
            var loginServer = bundle.Context.GetFirstOrDefaultService<ILoginServer>();

            // The new directory has no loginInfo.xml yet, so no server is returned.
            Assert.Null(loginServer.SearchLastService());
            ((LoginServer)loginServer).XmlServer.SaveService("http://127.0.0.1:8080/app/");
            Assert.Equal("http://127.0.0.1:8080/app/", loginServer.SearchLastService());
            Assert.True(File.Exists(Path.Combine(folder, "loginInfo.xml")));

            // 读不了的 loginInfo.xml（如只写了一半）当作没有记录，壳插件的登录窗体也照常打开
            File.WriteAllText(Path.Combine(folder, "loginInfo.xml"), "<root><ServiceInfos>");
            // The half-written file gives null rather than an exception.
            Assert.Null(loginServer.SearchLastService());
            // 壳插件的日志跟踪器由其激活器设置，激活器要加载 WPF，这里直接设置
            var shellLog = typeof(MineTec.ShellPlugin.BundleActivator).GetProperty("ILog");
            // ILog is a static property set through reflection; it is cleared right after the view
            // model is built, so no other test sees it.
            shellLog.SetValue(null, new ServiceTracker<IAllPluginLog>(bundle.Context));
            var login = new LoginViewModel();
            shellLog.SetValue(null, null);
            // All three being empty shows that the view model's constructor read the broken file
            // as no saved servers or users.
            Assert.Null(login.ServiceUrl);
            Assert.Empty(login.ServiceInfos);
            Assert.Empty(login.UserInfos);

            runtime.Stop();
            // After Stop the bundle's context no longer yields the login server.
            Assert.Null(bundle.Context.GetFirstOrDefaultService<ILoginServer>());
        }
    }
}
