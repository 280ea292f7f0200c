/*
 * Starts the application. It registers code-page encodings, loads log4net settings from
 * log4net.config next to the executable, and creates the plugin runtime over the Plugins folder.
 * It registers the WPF Application, the log service and the runtime itself as services, then
 * starts the runtime. It stores the MAC address of the first active non-loopback network card, or
 * null if there is none. It then runs the login window until the application exits, and stops the
 * runtime.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text;
using System.Windows;
using log4net;
using log4net.Config;
using MineTec.LogPlugin.IServer;
using MineTec.LogPlugin.Server;
using MineTec.ShellPlugin;
using UIShell.BundleManagementService;
using UIShell.OSGi;

namespace MineTec.Main
{
    /// <summary>
    /// 启动程序：创建插件运行时，注册宿主服务，启动各插件，显示登录窗体
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            // 保存的密码以 GB2312 加密
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            string baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
            XmlConfigurator.Configure(LogManager.GetRepository(typeof(Log).Assembly), new FileInfo(Path.Combine(baseDirectory, "log4net.config")));

            var app = new Application();
            var runtime = new BundleRuntime(Path.Combine(baseDirectory, "Plugins"));
            runtime.AddService<Application>(app);
            runtime.AddService<IAllPluginLog>(new AllPluginLog());
            runtime.AddService<IBundleManagementService>(runtime);
            // The services are added before Start, so plugins can look them up while they start.
            runtime.Start();

            // 本机网卡的MAC地址，随每次请求发给服务端
            CommonConst.MACAddress = NetworkInterface.GetAllNetworkInterfaces()
                .Where(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                .Select(n => n.GetPhysicalAddress().ToString()).FirstOrDefault();

            app.Run(new LoginView());
            runtime.Stop();
        }
    }
}
