/*
 * Forwards plugin messages to the shell. Prompt models arriving on four tokens are resent as
 * bubble messages. Busy flags go to the loading-overlay token, and return-home requests go to the
 * clear-controls token. A close request asks for Yes/No confirmation through a MesProperty
 * message.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using MineTec.IServices;
using MineTec.Models;
using MineTec.Models.Enum;
using MineTec.Models.Model;
using MineTec.Services;
using System;
using System.Windows;

namespace MineTec.ShellPlugin.ViewModel
{
    /// <summary>
    /// 主窗体：关闭软件时退出登录；把插件发来的提示、忙碌与返回主页消息转给主窗体与菜单
    /// </summary>
    public class MainWindowsViewModel : ViewModelBase
    {
        private readonly ILoginServer loginServer = new LoginServer();

        public MainWindowsViewModel()
        {
            // Registration matches on the PromptMessageModel type as well as the token. A bool
            // sent on MainWindow, as a successful login sends, is therefore not caught here.
            foreach (var token in new[] { MessengerTokenEnum.MessageBoxModel, MessengerTokenEnum.ShowSuccessMessageBox, MessengerTokenEnum.ShowPromptMessage, MessengerTokenEnum.MainWindow })
            {
                Messenger.Default.Register<PromptMessageModel>(this, token, msg => Messenger.Default.Send(msg, MessengerTokenEnum.弹出窗体气泡));
            }
            Messenger.Default.Register<bool>(this, MessengerTokenEnum.ShellBusyIndicatorIsBusyMessage, isBusy => Messenger.Default.Send(isBusy, MessengerTokenEnum.登录状态窗体加载));
            Messenger.Default.Register<bool>(this, MessengerTokenEnum.ReusltReportMainControl, home => Messenger.Default.Send(home, MessengerTokenEnum.清除控轩集合));
            Messenger.Default.Register<bool>(this, MessengerTokenEnum.关闭软件, close => CloseSoftware());
        }

        /// <summary>
        /// 学校名称
        /// </summary>
        public string SchoolName => CommonConst.SchoolName;

        /// <summary>
        /// 用户名
        /// </summary>
        public string UserName => CommonConst.UserName;

        /// <summary>
        /// 确认后退出登录并关闭软件
        /// </summary>
        private void CloseSoftware()
        {
            Messenger.Default.Send(new MesProperty
            {
                MesModel = new PromptMessageModel { Message = "确定要退出软件吗？", MessagesButType = MessageBoxButton.YesNo },
                Execute = async model =>
                {
                    // Any answer other than Yes returns without logging out. On Yes, ExitLogin is
                    // awaited before Environment.Exit, so the logout finishes before the process
                    // ends.
                    if (model.MessagesResultValue != MessageBoxResult.Yes) return;
                    await loginServer.ExitLogin();
                    Environment.Exit(0);
                }
            });
        }
    }
}
