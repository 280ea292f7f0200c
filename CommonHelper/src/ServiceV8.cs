/*
 * Runs the client's session against the server. UserAuthenticate posts fixed OAuth password-grant
 * client fields and stores the returned access token in CommonConst.Token. GetLoginInfo sends that
 * token with the MAC address, version and user credentials, and fills CommonConst session fields
 * on status 1. UserExitLogin posts the fields from GetSubmitBaseParams to log out. Every request
 * goes through WebRequestHelper.HttpPost against the base URL from GetServerUrlPrefix, and all
 * session state lives in static CommonConst, so the calls depend on order: authenticate before
 * login. The network methods log failures and return false or null instead of throwing.
 */
using MineTec.Models;
using MineTec.Models.JsonData;
using System;
using System.Collections;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

namespace CommonHelper
{
    public class ServiceV8
    {
        /// <summary>
        /// 服务端地址
        /// </summary>
        public string Url => CommonConst.Url;
        /// <summary>
        /// 本机Mac
        /// </summary>
        public string MACAddress => CommonConst.MACAddress;
        #region  构造函数与基础

        public ServiceV8()
        {
            // DefaultConnectionLimit is process-wide, so constructing any instance changes it for
            // the whole process; WebRequestHelper.HttpPost sets the same static to 512 on each
            // call, and whichever runs last wins.
            System.Net.ServicePointManager.DefaultConnectionLimit = 100;
        }

        /// <summary>
        /// 测试地址或生产地址
        /// </summary>
        public string GetServerUrlPrefix(string url = null)
        {
            // A null argument falls back to CommonConst.Url. Only one trailing slash is removed,
            // because WebRequestHelper adds "/" before the method name: "host/api/" becomes
            // "host/api", while "host/api//" keeps one slash.
            string urls = "";
            if (url == null)
            {
                urls = Url;
            }
            else
            {
                urls = url;
            }
            if (urls.EndsWith("/"))
            {
                urls = urls.Substring(0, urls.Length - 1);
            }
            return urls;
        }
        /// <summary>
        /// 状态是否是错误
        /// </summary>
        public bool CheckStatus(string s)
        {
            bool isError = false;
            // Any value except exactly "0" counts as an error, including null, "" and "00"; the
            // login calls below compare a numeric status with 1 instead.
            if (s != "0")
            {
                isError = true;
            }
            return isError;
        }
        #endregion

        #region  认证用户名密码 获取accesstoken
        public async Task<bool> UserAuthenticate(string testUrl = null)
        {
            bool result = false;
            Hashtable parms = new Hashtable();
            parms["client_id"] = "<client-id>";
            parms["client_secret"] = "<client-secret>";
            parms["grant_type"] = "password";
            // The path ends in "?" and HttpPost appends it after "/", so the posted URL ends with
            // an empty query; the parameters travel in the form body.
            string urlAuthentication = "oauth/token.htm?";
            try
            {
                string strJson = await WebRequestHelper.HttpPost(GetServerUrlPrefix(testUrl), urlAuthentication, parms);
                Json_AccessToken resultModel = SerializeHelper.JsonDeserialize<Json_AccessToken>(strJson);
                // A missing token becomes an exception that is caught below, so the method returns
                // false and CommonConst.Token keeps whatever value it had before.
                if (resultModel == null || string.IsNullOrEmpty(resultModel.access_token))
                {
                    Log.SaveAs(GetType(), "【服务端返回异常】返回报文：" + strJson);
                    throw new ArgumentException("accessToken返回值为空，参数错误！！！");
                }
                CommonConst.Token = resultModel.access_token;
                result = true;
            }
            catch (Exception ex)
            {
                Log.SaveAs(GetType(), "【程序异常】获取TOKEN，错误信息：" + ex.Message);
            }
            return result;
        }
        #endregion

        #region  //登陆接口
        /// <summary>
        /// Returns the parsed reply even when status is not 1, and null if the request, parsing or
        /// storing the session fields throws, so callers must check status themselves. CommonConst
        /// session fields change only on status 1.
        /// </summary>
        public async Task<Json_Login> GetLoginInfo(string loginUName, string loginPassword)
        {
            Json_Login resultModel = null;
            Hashtable parms = new Hashtable();
            parms["macAddress"] = CommonConst.MACAddress;
            // Sends whatever token is stored, so UserAuthenticate should have succeeded first.
            parms["access_token"] = CommonConst.Token;
            parms["version"] = CommonConst.Version;
            parms["loginUserName"] = loginUName;
            parms["loginPassword"] = loginPassword;
            string meth = "third/chargeAssistantLogin/login.htm?";
            var url = GetServerUrlPrefix();
            try
            {
                var strJson = await WebRequestHelper.HttpPost(url, meth, parms);
                resultModel = SerializeHelper.JsonDeserialize<Json_Login>(strJson);
                if (resultModel == null || resultModel.status != 1)
                {
                    Log.SaveAs(GetType(), "【服务端返回异常】GetLoginInfo，返回报文：" + strJson);
                }
                else
                {
                    // If result or the plugin list is null, this throws, and the catch turns the
                    // whole reply into null. An empty list keeps the plugins from an earlier
                    // login.
                    var plugins = resultModel.result.xfThirdChargeAssisPlusVOS.ToList();
                    if (plugins.Count > 0)
                        CommonConst.Plugins = plugins;
                    CommonConst.SchoolName = resultModel.result.schoolName;
                    // A null userNum is stored as an empty string rather than null.
                    CommonConst.UserNum = resultModel.result.userNum == null ? string.Empty : resultModel.result.userNum.ToString();
                    CommonConst.LoginName = loginUName;
                }

                // Repeats the status test so that a short marker is logged after the raw reply.
                if (resultModel == null || resultModel.status != 1)
                {
                    Log.SaveAs(GetType(), "【登陆接口】返回异常");
                }
            }
            catch (Exception ex)
            {
                Log.SaveAs(GetType(), "【登陆接口】异常!信息：" + ex.Message);
                resultModel = null;
            }
            return resultModel;
        }
        #endregion

        #region 获取模拟json数据 for test登陆接口返回
        /// <summary>
        /// Reads a canned login reply for tests. The default is LoginJson.txt in the application
        /// base directory; a given url is appended to BaseDirectory as is, without adding a
        /// separator, so it must be a relative path.
        /// </summary>
        public static string GetJsonText(string url = null)
        {
            string strJson = string.Empty;
            try
            {
                strJson = System.IO.File.ReadAllText(AppDomain.CurrentDomain.BaseDirectory + (string.IsNullOrEmpty(url) ? "\\LoginJson.txt" : url), Encoding.Default);
            }
            catch (Exception ex)
            {
                // Read failures, such as a missing file, reach the caller.
                throw ex;
            }
            return strJson;
        }
        #endregion

        #region 获取基础上传参数
        /// <summary>
        /// 获取基础上传参数
        /// </summary>
        /// <returns></returns>
        public Hashtable GetSubmitBaseParams()
        {
            // Builds a new table on each call from the current CommonConst values. Callers can add
            // keys freely, and the table must be built after the session fields are set.
            Hashtable pars = new Hashtable();
            pars["version"] = CommonConst.Version;
            pars["userId"] = CommonConst.UserId;
            pars["access_token"] = CommonConst.Token;
            pars["macAddress"] = CommonConst.MACAddress;
            pars["plusNo"] = CommonConst.UsePluginNumber; //插件类型
            return pars;
        }
        #endregion

        #region 退出登陆
        /// <summary>
        /// 退出登陆
        /// </summary>
        /// <returns></returns>
        public async Task<bool> UserExitLogin()
        {
            bool result = false;
            Hashtable pars = this.GetSubmitBaseParams();
            string meth = "third/chargeAssistantLogin/logout.htm?";
            var url = GetServerUrlPrefix();
            try
            {
                string strJson = await WebRequestHelper.HttpPost(url, meth, pars);
                var resultModel = SerializeHelper.JsonDeserialize<Json_Login>(strJson);
                // Logout succeeds only when the reply, read with the login reply shape, has status
                // 1; anything else is logged and gives false.
                if (resultModel != null && resultModel.status == 1)
                {
                    result = true;
                }
                else
                {
                    Log.SaveAs(GetType(), "【用户退出】，异常:》》》" + strJson.ToString());
                }
            }
            catch (Exception ex)
            {
                Log.SaveAs(GetType(), "【用户退出】异常!信息：" + ex.Message);
            }
            return result;
        }
        #endregion
    }
}
