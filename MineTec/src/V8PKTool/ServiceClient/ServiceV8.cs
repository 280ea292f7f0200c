/*
 * Helpers for talking to the V8 server: building the base URL from CommonConst, reading status
 * codes, and loading course text from the application folder. The constructor raises the
 * process-wide HTTP connection limit to 100, which applies to every ServicePoint created
 * afterwards, not only to requests made through this object.
 */
using System;
using System.Text;
using MineTec.Models.JsonData;
using CommonHelper;
using System.Collections;
using System.IO;

namespace V8PKTool.ServiceClient
{
    public class ServiceV8
    {
        /// <summary>
        /// 服务器地址
        /// </summary>
        public string Url
        {
            get { return CommonConst.Url; }
        }

        public const string V8TeachPlanResult = "TeachPlanResult";
        public ServiceV8()
        {
            System.Net.ServicePointManager.DefaultConnectionLimit = 100;
        }   
        #region 共用方法
        public string GetServerUrlPrefix(string url = null)
        {
            string _url = "";
            if (url == null) _url = Url;
            else _url = url;
            if (_url.EndsWith("/")) _url = _url.Substring(0, _url.Length - 1);
            return _url;
        }

        /// <summary>
        /// The result means "is error": only the exact string "0" gives false, so null, "" or " 0"
        /// all count as errors.
        /// </summary>
        public bool CheckStatus(string s)
        {
            bool isError = false;
            if (s != "0")
            {
                isError = true;
            }
            return isError;
        }
        #endregion

        #region 登录接口
        /// <summary>
        /// 请求登录接口
        /// </summary>
        /// <returns></returns>
        public Json_Login GetLoginInfo(string loginUName, string loginPassword)
        {
            var pars = new Hashtable();
            pars["version"] = CommonConst.Version;
            pars["loginUserName"] = loginUName;
            pars["loginPassword"] = loginPassword;
            pars["access_token"] = "";
            pars["macAddress"] = "";
            string serUrl = GetServerUrlPrefix();
            string url = "/drareren/third/chargeAssistantLogin/ login.htm?";
            return new Json_Login();
        }
        #endregion

        /// <summary>
        /// Reads the whole file with Encoding.Default. With no url it reads CourseBase.txt from the
        /// base directory; otherwise url is appended to BaseDirectory as given, with no separator
        /// added. Read errors are passed on to the caller.
        /// </summary>
        public static string GetCourseText(string url = null)
        {
            string str = string.Empty;
            try
            {
                str = File.ReadAllText(AppDomain.CurrentDomain.BaseDirectory + (string.IsNullOrEmpty(url) ? "\\CourseBase.txt" : url), Encoding.Default);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return str;
        }
    }
}
