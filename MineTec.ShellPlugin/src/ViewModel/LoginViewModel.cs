/*
 * Backs the login window through LoginServer. The constructor loads the server and user history.
 * CheckService tests an address and saves it only if it answers. Login validates the input, points
 * CommonConst.Url at the chosen server, and runs the update check until one check succeeds. On
 * status 1 it stores the user ID and name and sends true on the MainWindow token. AutoLogin
 * replays the first saved user while that user's auto-login is less than ten days old.
 */
using CommonHelper;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using MineTec.IServices;
using MineTec.Models.Enum;
using MineTec.Models.JsonData;
using MineTec.Services;
using MineTec.ShellPlugin.Model;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using UpdateDetection;
using UpdateDetection.Model;

namespace MineTec.ShellPlugin.ViewModel
{
    /// <summary>
    /// 登录窗体：服务器的选择与测试，用户历史，登录
    /// </summary>
    public class LoginViewModel : ViewModelBase
    {
        /// <summary>
        /// 自动登录的有效天数
        /// </summary>
        private const int AutoLoginDays = 10;

        private readonly ILoginServer loginServer;

        /// <summary>
        /// 本次是否已检测过更新
        /// </summary>
        private bool updateChecked;

        /// <summary>
        /// The name, password and auto-login flag are filled in from the first user-history entry.
        /// If the history is empty they keep their defaults.
        /// </summary>
        public LoginViewModel()
        {
            loginServer = new LoginServer();
            ServiceInfos = loginServer.SearchServiceHistory();
            serviceUrl = loginServer.SearchLastService();
            UserInfos = loginServer.SearchHistory();
            UserInfo last = UserInfos.FirstOrDefault();
            if (last != null)
            {
                loginName = last.LoginName;
                Password = last.LoginPass;
                isAutoLogin = last.IsAutoLogin;
            }
            // RelayCommand takes an Action, so this lambda runs as async void and the boolean
            // result is dropped. The user sees the outcome only through Message.
            CheckServiceCommand = new RelayCommand(async () => await CheckService());
        }

        /// <summary>
        /// 用过的服务器
        /// </summary>
        public ObservableCollection<ServiceInfo> ServiceInfos { get; private set; }

        private string serviceUrl;
        /// <summary>
        /// 选择或输入的服务器地址
        /// </summary>
        public string ServiceUrl
        {
            get { return serviceUrl; }
            set { Set(ref serviceUrl, value); }
        }

        /// <summary>
        /// 登录过的用户
        /// </summary>
        public ObservableCollection<UserInfo> UserInfos { get; private set; }

        private string loginName;
        /// <summary>
        /// 用户名
        /// </summary>
        public string LoginName
        {
            get { return loginName; }
            set { Set(ref loginName, value); }
        }

        /// <summary>
        /// 记住的密码（由界面填入密码框）
        /// </summary>
        public string Password { get; private set; }

        private bool isAutoLogin;
        /// <summary>
        /// 十天自动登录；取消勾选时取消已保存的自动登录
        /// </summary>
        public bool IsAutoLogin
        {
            get { return isAutoLogin; }
            set
            {
                // Set returns true only when the value really changes, so only switching the box
                // off cancels the saved auto-login. Switching it on saves nothing here.
                if (Set(ref isAutoLogin, value) && !value)
                {
                    loginServer.UpdateLastHistoryAutoLogin();
                }
            }
        }

        private string message;
        /// <summary>
        /// 提示信息
        /// </summary>
        public string Message
        {
            get { return message; }
            set { Set(ref message, value); }
        }

        /// <summary>
        /// 测试服务器
        /// </summary>
        public RelayCommand CheckServiceCommand { get; private set; }

        /// <summary>
        /// 测试输入的服务器，能连接时保存并使用它
        /// </summary>
        public async Task<bool> CheckService()
        {
            if (string.IsNullOrWhiteSpace(ServiceUrl))
            {
                Message = "请输入服务器地址";
                return false;
            }
            if (!await loginServer.CheckLogin(ServiceUrl))
            {
                Message = "服务器连接失败，请检查地址";
                return false;
            }
            // Only a server that passed CheckLogin is saved and made the global Url. ServiceInfos
            // has a plain private setter, so the change is raised by hand after the history is
            // reloaded.
            loginServer.SaveService(ServiceUrl);
            CommonConst.Url = ServiceUrl;
            ServiceInfos = loginServer.SearchServiceHistory();
            RaisePropertyChanged(nameof(ServiceInfos));
            Message = "服务器连接成功";
            return true;
        }

        /// <summary>
        /// 登录前检测更新：有更新时显示更新窗体，由它启动更新程序；检测结果决定继续登录还是退出
        /// </summary>
        private Task<UpdateArgs> CheckUpdate()
        {
            // RunContinuationsAsynchronously keeps Login's continuation from running inside the
            // helper's completion event handler.
            var completed = new TaskCompletionSource<UpdateArgs>(TaskCreationOptions.RunContinuationsAsynchronously);
            var helper = new UpdateDetectionHelper();
            helper.UpdateDetectionCompleted += (sender, args) => completed.TrySetResult(args);
            helper.GetDependProVersionCode(new ServiceV8().GetServerUrlPrefix(ServiceUrl), true);
            return completed.Task;
        }

        /// <summary>
        /// 上次勾选了自动登录且未超过十天时，用记住的用户自动登录
        /// </summary>
        public async Task<bool> AutoLogin()
        {
            UserInfo last = UserInfos.FirstOrDefault();
            // Example: a user who ticked auto-login with a LoginTime of day 1 at 9:00 is logged in
            // automatically until day 11 at 9:00. After that, LoginTime plus ten days is earlier
            // than now, and false is returned.
            if (last == null || !last.IsAutoLogin || last.LoginTime.AddDays(AutoLoginDays) < DateTime.Now)
            {
                return false;
            }
            return await Login(last.LoginName, last.LoginPass, true);
        }

        /// <summary>
        /// 登录：成功后记下会话信息并打开主窗体，否则显示服务端的消息
        /// </summary>
        public async Task<bool> Login(string name, string password, bool isAuto)
        {
            if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(password))
            {
                Message = "请输入用户名和密码";
                return false;
            }
            if (string.IsNullOrWhiteSpace(ServiceUrl))
            {
                Message = "请输入服务器地址";
                return false;
            }
            // The global Url is set from the box before the login call, even if that address was
            // never tested with CheckService.
            CommonConst.Url = ServiceUrl;
            // updateChecked is set only after a check that lets the run continue, so a blocked
            // check is repeated on the next attempt. IsExit ends the process at once with exit
            // code 0.
            if (CommonConst.IsCheckUpdate && !updateChecked)
            {
                Message = "正在检测更新...";
                UpdateArgs update = await CheckUpdate();
                if (update.IsExit)
                {
                    Environment.Exit(0);
                }
                if (!update.IsRun)
                {
                    Message = update.StatusMessage;
                    return false;
                }
                updateChecked = true;
            }
            Message = "正在登录...";
            Json_Login result = await loginServer.Login(name, password, isAuto);
            if (result.status != 1)
            {
                Message = result.message;
                return false;
            }
            // result.result is read only after status 1. The stored user name is the one that was
            // typed, not one returned by the server.
            CommonConst.UserId = result.result.userId;
            CommonConst.UserName = name;
            Message = string.Empty;
            Messenger.Default.Send(true, MessengerTokenEnum.MainWindow);
            return true;
        }
    }
}
