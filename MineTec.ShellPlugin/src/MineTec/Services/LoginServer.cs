/*
 * Connects the login screen's calls to two helpers: XmlLoginInfoService, which keeps user and
 * server history in a local XML file, and ServiceV8, which makes the remote calls. Login runs
 * three steps in order. It first checks that the service answers, then requests login info, and
 * only when the reply has status 1 records the user and CommonConst.Url in the XML file. The
 * history methods copy the XML service's lists into ObservableCollections for binding. Login
 * reports failures as a Json_Login with status -1 and a message instead of throwing.
 */
using CommonHelper;
using MineTec.IServices;
using MineTec.Models.JsonData;
using MineTec.ShellPlugin.Model;
using MineTec.ShellPlugin.Services;
using System;
using System.Collections.ObjectModel;
using System.Security;
using System.Threading.Tasks;

namespace MineTec.Services
{
    /// <summary>
    /// 省级登录加载居间传输
    /// </summary>
    public class LoginServer : ILoginServer
    {
        /// <summary>
        /// Created once in the constructor and shared by the history, save and auto-login methods.
        /// </summary>
        XmlLoginInfoService xmlServer;
        /// <summary>
        /// Created once in the constructor and used by Login, CheckLogin and ExitLogin.
        /// </summary>
        ServiceV8 serviceV8;
        public LoginServer()
        {
            xmlServer = new XmlLoginInfoService();
            serviceV8 = new ServiceV8();
        }
        public XmlLoginInfoService XmlServer
        {
            get {
                return xmlServer;
            }
        }
        /// <summary>
        /// 检索当前使用的Url
        /// </summary>
        /// <returns></returns>
        public string SearchLastService()
        {
            return XmlServer.SearchLastService();
        }
        /// <summary>
        /// 检索用户历史
        /// </summary>
        /// <returns></returns>
        public ObservableCollection<UserInfo> SearchHistory()
        {
            // A new collection is built on each call, so changes made to it are not written back
            // to the file. It is empty when there is no history or when reading failed, because
            // SearchUserHistory returns an empty list on error.
            ObservableCollection<UserInfo> observableCollection = new ObservableCollection<UserInfo>();
            foreach (var item in XmlServer.SearchUserHistory())
            {
                observableCollection.Add(item);
            }
            return observableCollection;
        }
        /// <summary>
        /// 登录方法
        /// </summary>
        /// <param name="loginName"></param>
        /// <param name="loginPass"></param>
        /// <param name="IsAutoLogin"></param>
        /// <returns></returns>
        public async Task<Json_Login> Login(string loginName, string loginPass, bool IsAutoLogin)
        {
            Json_Login json_Login = new Json_Login();
            try
            {
                // The overload without an argument is used here. When it returns false, no login
                // request is sent at all.
                bool connected = await serviceV8.UserAuthenticate();//连接测试路径
                if (!connected)
                {
                    json_Login = new Json_Login()
                    {
                        message = "获取Token失败...",
                        status = -1
                    };
                    return json_Login;
                }
                // A null reply is turned into status -1 with a message, so callers can always read
                // status.
                json_Login = await serviceV8.GetLoginInfo(loginName, loginPass);
                if (json_Login == null)
                {
                    json_Login = new Json_Login()
                    {
                        message = "服务端返回异常。",
                        status = -1
                    };
                    return json_Login;
                }
                else if (json_Login.status != 1)
                {
                    // Any status other than 1 is passed through unchanged, and nothing is saved.
                    return json_Login;
                }
                // result.userId is read only after status 1. If result were null here, the
                // exception would be caught below and reported as a failed login.
                UserInfo userInfo = new UserInfo()
                {
                    LoginName = loginName,
                    LoginPass = loginPass,
                    UserId = json_Login.result.userId,
                    IsAutoLogin = IsAutoLogin,
                    LoginTime = DateTime.Now
                };
                // SaveService runs only if SaveUserInfo returned true, because && short-circuits.
                // If either save fails, control falls through to the final return, which still
                // hands back the server's reply.
                if (XmlServer.SaveUserInfo(userInfo) && XmlServer.SaveService(CommonConst.Url))
                {
                    return json_Login;
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and reported to the caller as a failed login with their
                // message.
                Log.SaveAs(this.GetType(), "【接口异常：】" + ex);
                json_Login = new Json_Login()
                {
                    message = "登录失败：" + ex.Message,
                    status = -1
                };
            }
            // Reached after the catch block or when a save step returned false.
            return json_Login;
        }
        /// <summary>
        /// 保存服务器
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public bool SaveService(string url)
        {
            return xmlServer.SaveService(url);
        }
        /// <summary>
        /// Passes testUrl to the UserAuthenticate overload that takes a URL, unlike the
        /// argument-free call in Login.
        /// </summary>
        public async Task<bool> CheckLogin(string testUrl)
        {
            return await serviceV8.UserAuthenticate(testUrl);
        }

        public ObservableCollection<ServiceInfo> SearchServiceHistory()
        {
            ObservableCollection<ServiceInfo> observableCollection = new ObservableCollection<ServiceInfo>();
            foreach (var item in xmlServer.SearchServiceHistory())
            {
                observableCollection.Add(item);
            }
            return observableCollection;
        }
        /// <summary>
        /// 退出登录
        /// </summary>
        /// <returns></returns>
        public async Task<bool> ExitLogin()
        {
            return await serviceV8.UserExitLogin();
        }
        /// <summary>
        /// 取消自动登录
        /// </summary>
        /// <returns></returns>
        public bool UpdateLastHistoryAutoLogin()
        {
            // Delegates to CancelAutoLogin, which changes only the first UserInfo element in the
            // file.
            return xmlServer.CancelAutoLogin();
        }
    }
}
