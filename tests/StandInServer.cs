/*
 * Prepares a fresh working directory, copies data.json into it with optional edits, starts a
 * ChargeServer on a free loopback port over that copy, and points CommonConst at its /app/
 * address. Dispose stops the server.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using TuitionServer;

namespace MineTec.Tests
{
    /// <summary>
    /// 在 127.0.0.1 的空闲端口上启动服务端替身（数据取自随替身发布的 data.json），
    /// 并让当前目录成为一个新目录（loginInfo.xml 写在当前目录）
    /// </summary>
    public sealed class StandInServer : IDisposable
    {
        private readonly ChargeServer server;

        public string Url => server.Url + "/app/";

        public StandInServer(Action<JsonObject> changeData = null)
        {
            // Registers the code-page provider so that GB2312 text can be encoded here, as it is
            // at program start.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory().FullName);
            var data = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json"))).AsObject();
            // The optional callback edits the parsed data before it is written, for example
            // setting sessionMinutes to -1.
            changeData?.Invoke(data);
            // The copy goes into the new current directory, so edits never touch the file shipped
            // in the output folder.
            File.WriteAllText("data.json", data.ToJsonString());
            // Port 0 lets the operating system pick a free port, which is released before
            // ChargeServer binds it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            server = new ChargeServer(port, "data.json");
            server.Start();
            // CommonConst.Url is static; each new instance overwrites it with its own address.
            CommonConst.Url = Url;
            // 更新检测的类持有更新窗体（WPF 类型），在 Linux 上无法加载，登录前不检测更新
            CommonConst.IsCheckUpdate = false;
        }

        /// <summary>
        /// 像用户一样经登录窗体的视图模型登录，并选中学费插件
        /// </summary>
        public async System.Threading.Tasks.Task LogIn(string name = "admin", string password = "123456")
        {
            // Auto-login is off, so no flag is saved for later view models.
            await new MineTec.ShellPlugin.ViewModel.LoginViewModel { ServiceUrl = Url }.Login(name, password, false);
            CommonConst.UsePluginNumber = "P01";
        }

        public void Dispose()
        {
            server.Stop();
        }
    }
}
