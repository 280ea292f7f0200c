using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using MineTec.IServer;

namespace CommonHelper
{
    public class WebRequestHelper
    {
        /// <summary>
        /// 以GET方法向Web Service发送请求
        /// </summary>
        /// <param name="URL">Web Service的URL</param>
        /// <param name="MethodName">Web Service的方法名</param>
        /// <param name="Pars">请求参数集合,以Hashtable形式传入</param>
        /// <returns>String 字符串</returns>
        private static XmlDocument QueryGetWebService(string URL, string MethodName, Hashtable Pars)
        {
            XmlDocument xmldoc = null;
            try
            {
                string pars = ParsToString(Pars);
                string strUrl = URL + "/" + MethodName + "?" + pars;
                if (string.IsNullOrEmpty(pars))
                {
                    strUrl = strUrl.Substring(0, strUrl.Length - 1);
                }
                HttpWebRequest request = WebRequest.Create(strUrl) as HttpWebRequest;
                request.Method = "GET";
                request.ContentType = "application/x-www-form-urlencoded";
                SetWebRequest(request);
                // The body is parsed as XML with XmlResolver cleared, so no external entities or
                // DTDs are fetched while loading.
                xmldoc = ReadXmlResponse(request.GetResponse());
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return xmldoc;
        }

        /// <summary>
        /// 以POST方法向Web Service发送请求
        /// </summary>
        /// <param name="URL">Web Service的URL</param>
        /// <param name="MethodName">Web Service的方法名</param>
        /// <param name="Pars">请求参数集合,以Hashtable形式传入</param>
        /// <returns>String 字符串</returns>
        private static XmlDocument QueryPostWebService(string URL, string MethodName, Hashtable Pars)
        {
            XmlDocument xmldoc = null;
            try
            {
                HttpWebRequest request = WebRequest.Create(URL + "/" + MethodName) as HttpWebRequest;
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                SetWebRequest(request);
                byte[] data = EncodePars(Pars);
                WriteRequestData(request, data);
                xmldoc = ReadXmlResponse(request.GetResponse());
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return xmldoc;
        }

        public static string QueryStrGetWebService(string URL, string MethodName, out string fullUrl, Hashtable Pars = null, bool isOnlyGetUrl = false, bool isWriteUrl = true)
        {
            string pars = "";
            fullUrl = "";
            HttpWebResponse myResp = null;
            pars = ParsToString(Pars);
            string strUrl = URL + "/" + MethodName + "?" + pars;
            try
            {
                if (string.IsNullOrEmpty(pars))
                {
                    strUrl = strUrl.Substring(0, strUrl.Length - 1);
                }
                // fullUrl is the query-string form for the caller to show or log, but the request
                // below goes to the bare method URL and carries the parameters in the POST body
                // instead.
                fullUrl = strUrl;
                HttpWebRequest request = WebRequest.Create(URL + "/" + MethodName) as HttpWebRequest;
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                request.KeepAlive = false;
                byte[] data = EncodePars(Pars);
                WriteRequestData(request, data);
                myResp = (HttpWebResponse)request.GetResponse();
                pars = ReadStringResponse(myResp);
                myResp.Close();
            }
            catch (WebException exw)
            {
                BundleActivator.Log.DefaultOrFirstService.SaveAs(typeof(WebRequestHelper), "WebException #1异常: ReqUrl=" + strUrl, exw);
                // The server's error body is read before logging, so its own error text lands in
                // the log next to the URL.
                string message = exw.Response == null ? string.Empty : new StreamReader(exw.Response.GetResponseStream()).ReadToEnd();
                BundleActivator.Log.DefaultOrFirstService.SaveAs(typeof(WebRequestHelper), "WebException #2异常,服务器详细信息：" + message, null);
                // The WebException is rethrown after both log entries, so callers still see the
                // failure.
                throw exw;
            }
            catch (Exception ex)
            {
                BundleActivator.Log.DefaultOrFirstService.SaveAs(typeof(WebRequestHelper), "WebException #3异常: ReqUrl=" + strUrl, ex);
                throw ex;
            }
            finally
            {
            }
            return pars;
        }

        public static string QueryStrPostWebService(string URL, string MethodName, Hashtable Pars = null)
        {
            string pars = "";
            string strUrl = URL + "/" + MethodName;
            HttpWebResponse myResp = null;
            try
            {
                HttpWebRequest request = WebRequest.Create(strUrl) as HttpWebRequest;
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                // KeepAlive is off, so each call opens a new connection rather than reusing one.
                request.KeepAlive = false;
                SetWebRequest(request);
                byte[] data = EncodePars(Pars);
                WriteRequestData(request, data);
                myResp = (HttpWebResponse)request.GetResponse();
                pars = ReadStringResponse(myResp);
                myResp.Close();
            }
            catch (WebException exw)
            {
                // Unlike the other senders, a WebException here is logged and swallowed, and the
                // method returns an empty string; callers cannot tell a failed call from an empty
                // reply.
                string message = exw.Response == null ? string.Empty : new StreamReader(exw.Response.GetResponseStream()).ReadToEnd();
                BundleActivator.Log.DefaultOrFirstService.SaveAs(typeof(WebRequestHelper), "WebException异常: ReqUrl=" + strUrl + ",服务器详细信息：" + message, exw);
            }
            catch (Exception ex)
            {
                BundleActivator.Log.DefaultOrFirstService.SaveAs(typeof(WebRequestHelper), "ReqUrl=" + strUrl + ", post异常:", ex);
                throw ex;
            }
            return pars;
        }

        /// <summary>
        /// 直接提取XM节点内容
        /// </summary>
        /// <param name="strXml"></param>
        /// <returns></returns>
        public static string ExtractInnerTextFromXml(string strXml)
        {
            string result = "";
            XElement element = null;
            try
            {
                element = XElement.Parse(strXml);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            if (element != null)
            {
                result = element.Value;
            }
            return result;
        }

        ///<summary>
        ///根据Hashtable的Key和Value生成Http参数字符串
        ///<param name="Pars">请求参数，以Hashtable形式传入</param>
        ///</summary>
        public static string ParsToString(Hashtable Pars)
        {
            StringBuilder sb = new StringBuilder();
            // Null and empty tables both give an empty string, which callers use to detect "no
            // parameters".
            if (Pars == null || Pars.Count == 0)
            {
                return sb.ToString();
            }
            // Keys are cast to string, so a non-string key in the Hashtable throws
            // InvalidCastException. Hashtable order is not insertion order, so parameter order in
            // the output can vary.
            foreach (string k in Pars.Keys)
            {
                if (sb.Length > 0)
                {
                    sb.Append("&");
                }
                // A null value is sent as an empty value, "key=", rather than dropping the key.
                string str = Pars[k] == null ? string.Empty : Pars[k].ToString();
                sb.Append(System.Web.HttpUtility.UrlEncode(k) + "=" + System.Web.HttpUtility.UrlEncode(str));
            }
            return sb.ToString();
        }

        /// <summary>
        /// 设置请求
        /// </summary>
        /// <param name="request"></param>
        private static void SetWebRequest(HttpWebRequest request)
        {
            //设置默认网络访问身份认证信息
            request.Credentials = System.Net.CredentialCache.DefaultCredentials;
            // Both timeouts are 600000 ms, ten minutes; a stalled server holds the calling thread
            // that long before a WebException.
            request.Timeout = 600000;
            request.ReadWriteTimeout = 600000;
        }

        /// <summary>
        /// 读取XML响应
        /// </summary>
        /// <param name="response"></param>
        /// <returns></returns>
        private static XmlDocument ReadXmlResponse(WebResponse response)
        {
            StreamReader sr = new StreamReader(response.GetResponseStream(), Encoding.UTF8);
            string retXml = sr.ReadToEnd();
            sr.Close();
            XmlDocument xmldoc = new XmlDocument();
            xmldoc.XmlResolver = null;
            xmldoc.LoadXml(retXml);
            return xmldoc;
        }

        /// <summary>
        /// 读取字符串响应
        /// </summary>
        /// <param name="response"></param>
        /// <returns></returns>
        private static string ReadStringResponse(WebResponse response)
        {
            string result = "";
            StreamReader sr = new StreamReader(response.GetResponseStream(), Encoding.UTF8);
            result = sr.ReadToEnd();
            sr.Close();
            return result;
        }

        /// <summary>
        /// 把Hashtable的参数转换
        /// </summary>
        /// <param name="Pars"></param>
        /// <returns></returns>
        private static byte[] EncodePars(Hashtable Pars)
        {
            // An empty table still yields a zero-length body, so WriteRequestData always opens the
            // request stream and sends Content-Length 0.
            if (Pars == null || Pars.Count == 0)
            {
                return Encoding.UTF8.GetBytes(string.Empty);
            }
            else
            {
                string par = ParsToString(Pars);
                return Encoding.UTF8.GetBytes(par);
            }
        }

        /// <summary>
        /// 将请求数据写入request
        /// </summary>
        /// <param name="request"></param>
        /// <param name="data"></param>
        private static void WriteRequestData(HttpWebRequest request, byte[] data)
        {
            // Opening the request stream starts the send; Method and ContentType must already be
            // set before this call.
            Stream writer = request.GetRequestStream();
            writer.Write(data, 0, data.Length);
            writer.Close();
        }

        /// <summary>
        /// HttpPost工具类
        /// </summary> 
        public static async Task<string> HttpPost(string URL, string MethodName, Hashtable Pars = null)
        {
            string requrl = URL + "/" + MethodName;
            using (HttpClient client = new HttpClient())
            {
                try
                {
                    // The header set on the next line replaces the text/plain type StringContent
                    // picks, so the server reads the body as form data.
                    HttpContent content = new StringContent(ParsToString(Pars), Encoding.UTF8);
                    content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/x-www-form-urlencoded");
                    var response = await client.PostAsync(requrl, content).ConfigureAwait(false);
                    // Any non-2xx status throws here and falls into the catch, which logs only the
                    // message and returns an empty string.
                    response.EnsureSuccessStatusCode();
                    var jsonStr = await response.Content.ReadAsStringAsync();
                    return jsonStr;
                }
                catch (Exception ex)
                {
                    BundleActivator.Log.DefaultOrFirstService.SaveAs(typeof(WebRequestHelper), ex.Message, null);
                    return string.Empty;
                }
            }
        }
    }
}
