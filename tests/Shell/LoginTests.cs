/*
 * Drives LoginViewModel and LoginServer against a StandInServer: testing and remembering a server
 * address, filling CommonConst on login, keeping the user in loginInfo.xml with an encoded
 * password, auto-login, logout and the kick-out statuses. Each StandInServer moves the process
 * into a new empty directory, so every test starts without loginInfo.xml. The Session collection
 * keeps these tests from running alongside others that share the current directory and the static
 * CommonConst values.
 */
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using GalaSoft.MvvmLight.Messaging;
using global::CommonHelper;
using MineTec.Models.Enum;
using MineTec.Services;
using MineTec.ShellPlugin.ViewModel;
using Xunit;

namespace MineTec.Tests.Shell
{
    [Collection("Session")]
    public class LoginTests
    {
        [Fact]
        public async Task Server_IsTestedAndRemembered()
        {
            using var server = new StandInServer();
            // Nothing listens on loopback port 1, so the connection is refused and the check
            // reports the connection message.
            var viewModel = new LoginViewModel { ServiceUrl = "http://127.0.0.1:1/app/" };
            Assert.False(await viewModel.CheckService());
            Assert.Equal("服务器连接失败，请检查地址", viewModel.Message);

            viewModel.ServiceUrl = server.Url;
            Assert.True(await viewModel.CheckService());

            // A new view model reads loginInfo.xml, so the address tested last is preselected and
            // is the only saved server.
            var reopened = new LoginViewModel();
            Assert.Equal(server.Url, reopened.ServiceUrl);
            Assert.Equal(server.Url, reopened.ServiceInfos.Single().UseUrl);
        }

        [Fact]
        public async Task Login_FillsSessionAndKeepsUserWithEncryptedPassword()
        {
            using var server = new StandInServer();
            bool opened = false;
            // Login announces the main window through MvvmLight's Messenger under the MainWindow
            // token; the flag records that the message was sent.
            Messenger.Default.Register<bool>(this, MessengerTokenEnum.MainWindow, b => opened = true);
            var viewModel = new LoginViewModel { ServiceUrl = server.Url };

            Assert.True(await viewModel.Login("收费员", "密码8888", false));

            // Unregistering right away keeps later logins from calling this handler.
            Messenger.Default.Unregister(this);
            Assert.True(opened);
            Assert.Equal("U0002", CommonConst.UserId);
            Assert.Equal("收费员", CommonConst.UserName);
            Assert.Equal("示范中学", CommonConst.SchoolName);
            Assert.Equal("1002", CommonConst.UserNum);
            Assert.Equal(server.Url, CommonConst.Url);
            // The stored password must not contain its plain digits, yet a new view model must
            // restore the original text, so it is stored in a reversible form.
            string stored = XDocument.Load("loginInfo.xml").Descendants("UserInfo").Single().Attribute("LoginPass").Value;
            Assert.DoesNotContain("8888", stored);
            Assert.Equal("密码8888", new LoginViewModel().Password);
        }

        [Fact]
        public async Task Login_RefusesWrongPasswordAndEmptyFields()
        {
            using var server = new StandInServer();
            var viewModel = new LoginViewModel { ServiceUrl = server.Url };

            Assert.False(await viewModel.Login("admin", "wrong", false));
            Assert.Equal("用户名或密码错误", viewModel.Message);

            // Empty fields get their own message, and neither failed login writes loginInfo.xml.
            Assert.False(await viewModel.Login("admin", "", false));
            Assert.Equal("请输入用户名和密码", viewModel.Message);
            Assert.False(File.Exists("loginInfo.xml"));
        }

        [Fact]
        public async Task AutoLogin_IsRememberedAndCanBeCancelled()
        {
            using var server = new StandInServer();
            // Logging in with auto-login on saves that flag with the user.
            await new LoginViewModel { ServiceUrl = server.Url }.Login("admin", "123456", true);

            var reopened = new LoginViewModel();
            Assert.True(reopened.IsAutoLogin);
            Assert.True(await reopened.AutoLogin());

            // Clearing IsAutoLogin is saved at once: the next view model reads false, and its
            // AutoLogin returns false.
            reopened.IsAutoLogin = false;
            var cancelled = new LoginViewModel();
            Assert.False(cancelled.IsAutoLogin);
            Assert.False(await cancelled.AutoLogin());
        }

        [Fact]
        public async Task Logout_EndsTheSession()
        {
            using var server = new StandInServer();
            var loginServer = new LoginServer();
            await new LoginViewModel { ServiceUrl = server.Url }.Login("admin", "123456", false);

            // The first logout succeeds, and a second logout with the same token fails.
            Assert.True(await loginServer.ExitLogin());
            Assert.False(await loginServer.ExitLogin());
        }

        [Fact]
        public async Task KickOutReplies_RaiseOtherPlaceLogin()
        {
            int? raised = null;
            // Records the argument of the latest callback, which each later assertion reads.
            WebRequestHelper.OtherPlaceLogin = type => raised = type;
            try
            {
                using (var server = new StandInServer())
                {
                    // 同一用户在别处再次登录，之前的会话被挤下线
                    await new LoginViewModel { ServiceUrl = server.Url }.Login("admin", "123456", false);
                    string first = CommonConst.Token;
                    await new LoginViewModel { ServiceUrl = server.Url }.Login("admin", "123456", false);
                    // The second login replaced the token; putting the first one back makes the
                    // logout use the displaced session, which gives 0.
                    CommonConst.Token = first;
                    await new LoginServer().ExitLogin();
                    Assert.Equal(0, raised);

                    // A token the server never issued gives 2.
                    CommonConst.Token = "unknown";
                    await new LoginServer().ExitLogin();
                    Assert.Equal(2, raised);
                }
                // With sessionMinutes set to -1 in the server data, a logout right after login
                // gives 1.
                using (var server = new StandInServer(data => data["sessionMinutes"] = -1))
                {
                    await new LoginViewModel { ServiceUrl = server.Url }.Login("admin", "123456", false);
                    await new LoginServer().ExitLogin();
                    Assert.Equal(1, raised);
                }
            }
            finally
            {
                // Resetting in finally keeps a failed assertion from leaving the static callback
                // set for other tests.
                WebRequestHelper.OtherPlaceLogin = null;
            }
        }
    }
}
