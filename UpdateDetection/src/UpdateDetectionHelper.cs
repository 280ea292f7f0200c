/*
 * Runs the client update check: GetDependProVersionCode starts a task that fetches an OAuth token,
 * then the dependent product's current version, then the update decision from a URL built from
 * UpdateConfig settings. Each outcome is mapped to an UpdateStatus and passed to
 * OnUpdateDetectionCompleted. With isLogin true it only raises UpdateDetectionCompleted with run
 * and exit flags; with isLogin false it also shows messages in the shared WinUpdate window.
 * Progress text, URLs and raw replies go out through UpdateDetectionHint, and StartUpdateExe
 * launches Update.exe elevated with the download details as a JSON argument.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using UpdateDetection.Common;
using UpdateDetection.Enum;
using UpdateDetection.Model;
using UpdateDetection.View;

namespace UpdateDetection
{
    /// <summary>
    /// 更新检测辅助类
    /// </summary>
    public class UpdateDetectionHelper
    {
        #region 变量

        /// <summary>
        /// 是否登录状态
        /// </summary>
        private bool isLogin = true;

        /// <summary>
        /// 更新提示窗体
        /// </summary>
        private WinUpdate updateWindow = null;

        /// <summary>
        /// 依赖版本号
        /// </summary>
        private string dependVersionCode = string.Empty;
        #endregion

        #region 更新检测完成触发的事件

        /// <summary>
        /// 更新检测完成后触发的事件
        /// </summary>
        public event UpdateDetectionCompletedHandel UpdateDetectionCompleted;

        /// <summary>
        /// 更新检测过程触发的事件
        /// </summary>
        public event UpdateDetectionHintHandel UpdateDetectionHint;

        /// <summary>
        /// 更新检测完成后触发的事件
        /// </summary>
        /// <param name="status"></param>
        internal void OnUpdateDetectionCompleted(UpdateStatus status, string message = null)
        {
            // With isLogin true no window is used and the result goes only to subscribers.
            // NoRefresh, ReminUpdate, GetUpdateErrorLogin and CancelUpdateLogin set IsRun;
            // CancelUpdateExit and StartUpdateError set IsExit; statuses without a case leave both
            // false.
            if (isLogin)//登录验证
            {
                // Without a subscriber nothing at all happens in this mode, since there is no
                // window to show the outcome.
                if (this.UpdateDetectionCompleted == null) return;
                UpdateArgs arg = new UpdateArgs();
                arg.Status = status;
                arg.ErrorMessage = message ?? string.Empty;
                arg.IsRun = false;
                arg.IsExit = false;

                switch (status)
                {
                    case UpdateStatus.NoRefresh:

                        arg.IsRun = true;
                        break;
                    case UpdateStatus.ReminUpdate:
                        arg.IsRun = true;
                        break;
                    case UpdateStatus.GetDependVersionError:
                        arg.IsRun = false;
                        arg.StatusMessage = "获取依赖版本信息失败";
                        break;
                    case UpdateStatus.GetVersionError:
                        arg.IsRun = false;
                        arg.StatusMessage = "获取更新版本信息失败";
                        break;
                    case UpdateStatus.GetUpdateErrorLogin:
                        arg.IsRun = true;
                        break;
                    case UpdateStatus.GetUpdateErrorUnLogin:
                        arg.IsRun = false;
                        arg.StatusMessage = "获取更新版本失败，当前版本不可用";
                        break;
                    case UpdateStatus.CancelUpdateLogin:
                        arg.IsRun = true;
                        break;
                    case UpdateStatus.CancelUpdateExit:
                        arg.IsRun = false;
                        arg.IsExit = true;
                        break;
                    case UpdateStatus.VersionUnExist:
                        arg.IsRun = false;
                        arg.StatusMessage = "当前版本不可用，请安装正确版本";
                        break;
                    case UpdateStatus.VersionHigh:
                        arg.IsRun = false;
                        // For VersionHigh the message argument carries the server's newest version
                        // code, passed by CheckUpdate(JsonUpdateStatusInfo), and is formatted for
                        // display by CommonHelper.GetShowVersion.
                        arg.StatusMessage = "当前版本高于服务器版本，请安装正确版本:" + CommonHelper.GetShowVersion(message);
                        break;
                    case UpdateStatus.StartUpdateError:
                        arg.IsRun = false;
                        arg.IsExit = true;
                        break;
                    default:
                        break;
                }

                this.UpdateDetectionCompleted(this, arg);
            }
            else
            {
                // With isLogin false, updateWindow is dereferenced here; it is created by the
                // dispatcher work that ShowUpdateWindow queued when the check started. IsRun is
                // always true in this branch, and only CancelUpdateExit, VersionHigh,
                // VersionUnExist and StartUpdateError set IsExit.
                UpdateArgs arg = new UpdateArgs();
                arg.Status = status;
                arg.IsRun = true;
                arg.IsExit = false;
                arg.ErrorMessage = message ?? string.Empty;
                switch (status)
                {
                    case UpdateStatus.NoRefresh:
                        this.updateWindow.ShowNoRefresh();
                        break;
                    case UpdateStatus.GetDependVersionError:
                        updateWindow.ShowMessage("获取依赖版本号失败", "错误");
                        break;
                    case UpdateStatus.GetVersionError:
                        updateWindow.ShowMessage("获取版本失败，请稍后再试！", "错误");
                        break;
                    case UpdateStatus.GetUpdateErrorLogin:
                        updateWindow.ShowMessage("获取版本失败，请稍后再试！", "错误");
                        break;
                    case UpdateStatus.GetUpdateErrorUnLogin:
                        updateWindow.ShowMessage("获取版本失败，请稍后再试！", "错误");
                        break;
                    case UpdateStatus.CancelUpdateLogin:
                        break;
                    case UpdateStatus.CancelUpdateExit:
                        arg.IsExit = true;
                        break;
                    case UpdateStatus.VersionHigh:
                        updateWindow.ShowMessage("当前版本高于服务器版本，请重新安装正确的版本:" + CommonHelper.GetShowVersion(message), "错误");
                        arg.IsExit = true;
                        break;
                    case UpdateStatus.VersionUnExist:
                        updateWindow.ShowMessage("当前版本没有检测到，请重新安装正确的版本", "错误");
                        arg.IsExit = true;
                        break;
                    case UpdateStatus.StartUpdateError:
                        updateWindow.ShowMessage("启动下载程序失败", "错误");
                        arg.IsExit = true;
                        break;
                    default:
                        break;
                }
                // Unlike the login branch, the window messages above are shown even when nobody
                // subscribes to the event.
                if (this.UpdateDetectionCompleted == null) return;
                this.UpdateDetectionCompleted(this, arg);
            }
        }

        internal void StartUpdateExe(JsonUpdateResult result)
        {
            try
            {
                DownloadArg arg = new DownloadArg();
                   arg.FileSize = result.FileSize;
                   // StartName is the full path of the running executable's main module.
                   arg.StartName = Process.GetCurrentProcess().MainModule.FileName;
                   arg.DownloadUrl = UrlHelper.GetDownloadFileUrl(UpdateConfig.Instance.Config.Address, result.AttachmentId);
                   arg.ProductCode = UpdateConfig.Instance.Config.ProductCode;
                   arg.ProVersionCode = result.NewesProVersionCode;
                   arg.DependProductCode = UpdateConfig.Instance.Config.DependProductCode;
                   // dependVersionCode is set only once CheckUpdate has fetched the dependent
                   // version; before that it is empty.
                   arg.DependProVersionCode = dependVersionCode;

                string parameterStr = SerializeHelper.JsonSerialize<DownloadArg>(arg);

                // Every double quote and space in the JSON is swapped for a marker sequence so the
                // whole text reaches Update.exe as one command-line argument; to read the JSON
                // back, the markers must be turned back into quotes and spaces.
                parameterStr = parameterStr.Replace("\"", "!~&$#");
                parameterStr = parameterStr.Replace(" ", "*^&%");

                string updateExe = string.Format("{0}\\{1}", Directory.GetCurrentDirectory(), "Update.exe");
                ProcessStartInfo info = new ProcessStartInfo();
                info.UseShellExecute = true;
                info.WorkingDirectory = Directory.GetCurrentDirectory(); ;
                info.FileName = updateExe;
                // The runas verb with UseShellExecute asks Windows for elevation; if the user
                // declines the prompt, Process.Start throws and the catch below reports
                // StartUpdateError.
                info.Verb = "runas";
                info.Arguments = parameterStr;
                Process.Start(info);
            }
            catch (Exception ex)
            {
                this.updateWindow.ShowMessage("启动下载程序失败", "错误");
                this.OnUpdateDetectionCompleted(UpdateStatus.StartUpdateError, ex.ToString());
            }
        }

        #endregion
        
        /// <summary>
        /// 获取依赖版本号自动检测
        /// </summary>
        /// <param name="url"></param>
        /// <param name="isLogin"></param>
        public void GetDependProVersionCode(string url, bool isLogin = false)
        {
            // Dropping the shared UpdateConfig forces the settings to be reread from the INI file
            // for this check.
            UpdateConfig.Instance.Clear();
            this.isLogin = isLogin;

            // The check runs as a task started through Task.Factory.StartNew, so this method
            // returns without waiting, and completion and hint events are raised on that task's
            // thread.
            Task.Factory.StartNew(() => CheckUpdate(url, isLogin));

            // With isLogin false the window is queued on the dispatcher now, with a null result,
            // so it exists while the check runs.
            if (! isLogin)
            {
                ShowUpdateWindow();
            }
        }

        /// <summary>
        /// 产品版本号
        /// </summary>
        public string ProductVersion
        {
            get
            {
                // Reads ProVersionCode from the cached settings and formats it for display.
                return CommonHelper.GetShowVersion(UpdateConfig.Instance.Config.ProVersionCode);
            }
        }

        /// <summary>
        /// 显示更新窗体
        /// </summary>
        public void ShowUpdateActiveWindow()
        {
            // Does nothing until ShowUpdateWindow has created the window.
            if (this.updateWindow == null) return;
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                // Activate is marshalled to the UI thread and any exception it raises is ignored.
                try
                {
                    this.updateWindow.Activate();
                    
                }
                catch (Exception)
                {
                    
                }
               
            }));
         }

        #region 检测更新

        /// <summary>
        /// 检测更新
        /// </summary>
        /// <param name="url"></param>
        /// <param name="isLogin"></param>
        private void CheckUpdate(string url, bool isLogin)
        {
             // With isLogin false the check pauses one second, giving the window creation queued
             // in GetDependProVersionCode a head start before OnUpdateDetectionCompleted uses
             // updateWindow; it does not wait for that work to finish.
             if (!isLogin)
                Thread.Sleep(1000); 
            #region 获取token

            //设置访问权限

            bool isSuccess = false;
            string errorMessage = string.Empty;
            string returnStr = string.Empty;
            string fullUrl = string.Empty;
            string token = string.Empty;

            try
            {
                // Stage one: request a token; any exception ends the chain here.
                token = GetTokenInfo(url, out fullUrl, out returnStr);
                isSuccess = true;
            }
            catch (Exception ex)
            {
                isSuccess = false;
                this.OnUpdateDetectionHint("获取token错误：" + ex.ToString());
            }

            // Both hints are raised even on failure, with whatever fullUrl and returnStr held,
            // which may be empty.
            this.OnUpdateDetectionHint("请求获取Token Url：\r\n" + fullUrl);
            this.OnUpdateDetectionHint("返回获取token值：\r\n" + returnStr);
            if (!isSuccess)
            {
                // A token failure is reported with the same GetDependVersionError status as a
                // failed version request.
                this.OnUpdateDetectionCompleted(UpdateStatus.GetDependVersionError);
                return;
            }
            #endregion

            #region 获取依赖版本号

            string version = string.Empty;
            try
            {
                // Stage two: ask for the dependent product's current version with the token; a
                // reply whose Status is not 1 counts as failure just like an exception.
                isSuccess = GetVersion(url, token, out version, out fullUrl, out returnStr);
                
            }
            catch (Exception ex)
            {
                isSuccess = false;
                this.OnUpdateDetectionHint("获取依赖版本号异常：" + ex.ToString());
                errorMessage = ex.ToString();
            }

            this.OnUpdateDetectionHint("请求获取依赖版本url：\r\n" + fullUrl);
            this.OnUpdateDetectionHint("返回依赖版本值：\r\n" + returnStr);

            if (!isSuccess)
            {
                this.OnUpdateDetectionCompleted(UpdateStatus.GetDependVersionError);
                return;
            }



            #endregion

            #region 获取服务器的升级信息
           
            errorMessage = string.Empty;

            try
            {
                // Stored before the update request so StartUpdateExe can pass it on to Update.exe.
                this.dependVersionCode = version;
                // Server version first, locally configured dependent version second, matching
                // GetUpdateInfo's parameter order.
                JsonUpdateStatusInfo result = GetUpdateInfo(version, UpdateConfig.Instance.Config.DependProVersionCode);
                // This overload raises the completion event itself and returns false only for a
                // status it has no case for.
                isSuccess = this.CheckUpdate(result);

            }
            catch (Exception ex)
            {
                isSuccess = false;
                this.OnUpdateDetectionHint("从云平台获取升级信息异常："+ex.ToString());
                errorMessage = ex.ToString();
            }
            if (!isSuccess)
            {
                // Reached on an exception or an unhandled status. The host may still log in when
                // the configured dependent version is not above the server's: local 5 and server 7
                // gives GetUpdateErrorLogin, while local 8 gives GetUpdateErrorUnLogin.
                bool canLogin = this.CheckIsLogin(UpdateConfig.Instance.Config.DependProVersionCode, version);
                if (canLogin)
                {
                    this.OnUpdateDetectionCompleted(UpdateStatus.GetUpdateErrorLogin);
                }
                else
                {
                    this.OnUpdateDetectionCompleted(UpdateStatus.GetUpdateErrorUnLogin);
                }
            }

            #endregion
           
         
        }

        /// <summary>
        /// 更新检测过程触发的事件
        /// </summary>
        /// <param name="hint"></param>
        private void OnUpdateDetectionHint(string hint)
        {
            if (this.UpdateDetectionHint == null) return;
            this.UpdateDetectionHint(this, hint);
        }

        /// <summary>
        /// 检测是否登录页面
        /// </summary>
        /// <returns></returns>
        private bool CheckIsLogin(string localVersion, string serverVersion)
        {
            int local = 0;
            int server = 0;
            // A value that does not parse as an int counts as 0, so an unparsable local version
            // passes whenever the server version is 0 or more.
            int.TryParse(localVersion, out local);
            int.TryParse(serverVersion, out server);

            return local <= server;
        }

        /// <summary>
        /// 获取升级地址
        /// </summary>
        /// <param name="dependProVersionCode">云平台版本</param>
        /// <param name="localDependProVersionCode">本地版本</param>
        /// <returns></returns>
        private JsonUpdateStatusInfo GetUpdateInfo(string dependProVersionCode, string localDependProVersionCode)
        {
            JsonUpdateStatusInfo result = null;
            try
            {
                UpdateConfigInfo config = UpdateConfig.Instance.Config;

                // The URL combines the configured address, product code and version, the dependent
                // product code, and both dependent versions.
                string url = UrlHelper.GetUpdateInfoUrl(config.Address, config.ProductCode, config.ProVersionCode,
                    config.DependProductCode, dependProVersionCode, localDependProVersionCode);
                this.OnUpdateDetectionHint("获取云平台升级url：\r\n" + url);
                string json = WebRequestHelper.HttpGet(url);

                this.OnUpdateDetectionHint("返回云平台升级结果：\r\n" + json);

                result = SerializeHelper.JsonDeserialize<JsonUpdateStatusInfo>(json);
            }
            catch (Exception)
            {
                // Any failure in the request or in deserialising is turned into a NoRefresh
                // result, so an unreachable server reaches the host as no update rather than as an
                // error.
                result = new JsonUpdateStatusInfo();
                result.Status = JsonUpdateStatus.NoRefresh;
                result.Message = "没有最新版本信息！";
                this.OnUpdateDetectionHint("云平台返回结果出错了！你有可能未打开网络！");
            }
            return result;
        }

        /// <summary>
        /// 检测更新
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        private bool CheckUpdate(JsonUpdateStatusInfo result)
        {
            bool isSuccess = false;
            // Every handled status counts as success even when it is an error reply, because that
            // error has already been reported through OnUpdateDetectionCompleted.
            switch (result.Status)
            {
                case JsonUpdateStatus.NoRefresh:
                    this.OnUpdateDetectionCompleted(UpdateStatus.NoRefresh);
                    isSuccess = true;
                    break;
                case JsonUpdateStatus.Error:
                case JsonUpdateStatus.RedisError:
                    this.OnUpdateDetectionCompleted(UpdateStatus.GetVersionError);
                    isSuccess = true;
                    break;
                case JsonUpdateStatus.Success:
                    // On Success the decision moves to the JsonUpdateResult overload, which either
                    // reports ReminUpdate or shows the window.
                    CheckUpdate(result.Result);
                    isSuccess = true;
                    break;
                case JsonUpdateStatus.VersionUnExists:
                    this.OnUpdateDetectionCompleted(UpdateStatus.VersionUnExist);
                    isSuccess = true;
                    break;
                case JsonUpdateStatus.VersionHigh:
                    string message = string.Empty;
                    // A VersionHigh reply without Result still reports, with an empty version.
                    if (result.Result != null)
                    {
                        message = result.Result.NewesProVersionCode;
                    }
                    this.OnUpdateDetectionCompleted(UpdateStatus.VersionHigh, message);
                    isSuccess = true;
                    break;
                default:
                    break;
            }
            return isSuccess;
        }

        /// <summary>
        /// 检测是否更新
        /// </summary>
        /// <param name="result"></param>
        private void CheckUpdate(JsonUpdateResult result)
        {
            // Mandatory updates always show the window. Optional ones are skipped with isLogin
            // true when IsRemine is true in any letter case or RemineVersion equals the offered
            // version; a saved RemineVersion matching NewesProVersionCode suppresses just that
            // version.
            if (!result.IsMustUpdate)
            {
                if (this.isLogin)
                {
                    UpdateConfigInfo config = UpdateConfig.Instance.Config;
                    if (config.IsRemine.ToLower() == "true" || config.RemineVersion == result.NewesProVersionCode)
                    {
                        this.OnUpdateDetectionCompleted(UpdateStatus.ReminUpdate);
                        return;
                    }
                }
            }
            // With isLogin false, or for a mandatory update, the window is shown with the offered
            // version's details.
            ShowUpdateWindow(result);
        }

        /// <summary>
        /// 显示更新信息窗体
        /// </summary>
        /// <param name="result"></param>
        private void ShowUpdateWindow(JsonUpdateResult result = null)
        {
            // Runs on the UI dispatcher because callers include the background check; the window
            // is created once and reused, with this helper set as its Helper before the first
            // show.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (this.updateWindow == null)
                {
                    this.updateWindow = new WinUpdate();
                    this.updateWindow.Helper = this;
                }
                this.updateWindow.ShowWindow(result);
            }));
        }

        /// <summary>
        /// 版本号
        /// </summary>
        /// <param name="url"></param>
        /// <param name="token"></param>
        /// <param name="version"></param>
        /// <param name="returnStr"></param>
        /// <returns></returns>
        private bool GetVersion(string url, string token, out string version,out string fullUrl, out string returnStr)
        {
            System.Collections.Hashtable hash = new System.Collections.Hashtable();
            // The request sends an empty version and the access token as query values.
            hash["version"] = string.Empty;
            hash["access_token"] = token;

            string method = "third/version/getCurrentVersion.htm";

              fullUrl="";

            string json = WebRequestHelper.QueryStrGetWebService(url,
                  method,
                  out fullUrl,
                  hash,
                  false,
                  true);
            returnStr = json;
            JsonVersionInfo info = SerializeHelper.JsonDeserialize<JsonVersionInfo>(json);
            version = info.Version;
            // Status 1 is the only success code; version is taken from the reply either way.
            return info.Status == 1;

        }

        /// <summary>
        /// 获取token值
        /// </summary>
        /// <param name="url"></param>
        /// <param name="fullUrl"></param>
        /// <param name="returnStr"></param>
        /// <returns></returns>
        private string GetTokenInfo(string url, out string fullUrl, out string returnStr)
        {
            System.Collections.Hashtable hash = new System.Collections.Hashtable();

            hash["client_id"] = "YOUR_CLIENT_ID";
            hash["client_secret"] = "YOUR_CLIENT_SECRET";
            // A password grant; the returned TokenValue is passed to GetVersion as access_token.
            hash["grant_type"] = "password";

            string method = "oauth/token.htm";

            string json = WebRequestHelper.QueryStrGetWebService(url,
                method,
                out fullUrl,
                hash,
                false,
                false);
            returnStr = json;
            JsonAccessTokenInfo info = SerializeHelper.JsonDeserialize<JsonAccessTokenInfo>(json);
            return info.TokenValue;
        }

        #endregion
    }


    /// <summary>
    /// 更新检测完成后触发的事件
    /// </summary>
    /// <param name="sender">事件触发者的引用</param>
    /// <param name="arg">状态</param>
    public delegate void UpdateDetectionCompletedHandel(object sender, UpdateArgs arg);

    /// <summary>
    /// 更新检测过程触发的事件信息提示方法
    /// </summary>
    /// <param name="sender">事件触发者的引用</param>
    /// <param name="hint">更新提示信息</param>
    public delegate void UpdateDetectionHintHandel(object sender, string hint);

}
