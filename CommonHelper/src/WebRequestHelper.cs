/*
 * Sends form requests to a server at URL + "/" + method name, with parameters from a Hashtable
 * turned into a url-encoded string by ParsToString. The synchronous HttpWebRequest methods decode
 * replies as UTF-8. All of them except the XML GET post that string as the body through EncodePars
 * and WriteRequestData; the XML GET appends it as a query. Their error handling differs per
 * method. The async HttpClient methods HttpPost and HttpGet log any failure and return an empty
 * string. HttpPost also scans each successful reply for session status codes and raises
 * OtherPlaceLogin. Local IPv4 lookup and XML text extraction are separate helpers.
 */
using log4net;
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using System.Xml;
using System.Xml.Linq;

namespace CommonHelper
{
    /// <summary>
    /// WEB服务访问封装类
    /// </summary>
    public class WebRequestHelper
    {
        public delegate void OtherPlaceLoginHandel(int type);
        /// <summary>
        /// This is a public static field, so any code can set it; a plain assignment replaces
        /// earlier handlers, while += chains them. OtherPlaceLoginCheck calls it with 0, 1 or 2 for
        /// reply statuses -10010, -10001 and -10000, and skips the check while it is null.
        /// </summary>
        public static OtherPlaceLoginHandel OtherPlaceLogin;
        #region Get 方式
        /// <summary>
        /// Get方式查询WebService,返回XML文档
        /// </summary>
        /// <param name="URL">WEB服务地址</param>
        /// <param name="MethodName">方法名</param>
        /// <param name="Pars">参数</param>
        /// <returns>Web服务返回的XML文档</returns>
        private static XmlDocument QueryGetWebService(string URL, string MethodName, Hashtable Pars)
        {
            XmlDocument returnValue = null;
            try
            {
                //连接参数
                string reqParams = ParsToString(Pars);
                // With no parameters the URL ends in a bare "?", which the next step cuts off:
                // "base/m?" becomes "base/m".
                string reqUrl = URL + "/" + MethodName + "?" + reqParams;
                if (string.IsNullOrEmpty(reqParams))
                {
                    reqUrl = reqUrl.Substring(0, reqUrl.Length - 1);
                }

                //创建WebRequest
                HttpWebRequest request = WebRequest.Create(reqUrl) as HttpWebRequest;
                // Parameters travel only in the query string; no body is written for this GET.
                request.Method = "GET";
                request.ContentType = "application/x-www-form-urlencoded";

                //设置网络连接信息
                SetWebRequest(request);

                //获取响应
                returnValue = ReadXmlResponse(request.GetResponse());
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return returnValue;
        }
        #endregion

        #region Post
        /// <summary>
        /// Post方式查询WebService,返回XML
        /// </summary>
        /// <param name="URL">WEB服务地址</param>
        /// <param name="MethodName">方法名</param>
        /// <param name="Pars">参数</param>
        /// <returns>Web服务返回的XML文档</returns>
        private static XmlDocument QueryPostWebService(string URL, string MethodName, Hashtable Pars)
        {
            XmlDocument returnValue = null;
            try
            {
                //创建WebRequest
                HttpWebRequest request = WebRequest.Create(URL + "/" + MethodName) as HttpWebRequest;
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";

                //设置网络连接信息
                SetWebRequest(request);

                //创建请求参数
                byte[] data = EncodePars(Pars);

                //写入请求参数
                WriteRequestData(request, data);

                //获取响应
                returnValue = ReadXmlResponse(request.GetResponse());

            }
            catch (Exception ex)
            {
                throw ex;
            }
            return returnValue;
        }
        #endregion

        #region 返回获取的字符串
        /// <summary>
        /// 查询WebService,返回字符串
        /// </summary>
        /// <param name="URL">WEB服务地址</param>
        /// <param name="MethodName">方法名</param>
        /// <param name="Pars">参数</param>
        /// <returns>Web服务返回的字符串</returns>
        public static string QueryStrGetWebService(string URL, string MethodName, out string fullUrl, Hashtable Pars = null, bool isOnlyGetUrl = false, bool isWriteUrl = true)
        {
            //连接参数
            string returnStr = "";
            // Despite the name, this method posts. fullUrl receives a GET-style URL with the query
            // string for the caller to log or reuse, but the request goes to URL/method with the
            // parameters in the body. Assigning "" first gives the out parameter a value on every
            // path.
            fullUrl = "";
            HttpWebResponse response = null;
            string reqParams = ParsToString(Pars);
            string reqUrl = URL + "/" + MethodName + "?" + reqParams;
            try
            {
                if (string.IsNullOrEmpty(reqParams))
                {
                    reqUrl = reqUrl.Substring(0, reqUrl.Length - 1);
                }
                fullUrl = reqUrl;

                // SetWebRequest is not called here, so HttpWebRequest's defaults apply, including
                // a 100-second Timeout. KeepAlive false closes the connection after this reply.
                HttpWebRequest req = WebRequest.Create(URL + "/" + MethodName) as HttpWebRequest; //创建WebRequest
                req.Method = "POST";
                req.ContentType = "application/x-www-form-urlencoded";
                req.KeepAlive = false;

                //创建请求参数
                byte[] data = EncodePars(Pars);
                //写入请求参数
                WriteRequestData(req, data);

                //获取响应
                response = req.GetResponse() as HttpWebResponse;
                returnStr = ReadStringResponse(response);
                response.Close();

            }
            catch (WebException wex)
            {
                Log.SaveAs(typeof(WebRequestHelper), "WebException #1异常: ReqUrl=" + URL + "/" + MethodName, wex);
                // An HTTP error status arrives as a WebException with a Response, whose body
                // usually holds the server's error detail, so it is read and logged before the
                // rethrow. A network failure has no Response and logs an empty string.
                string result = wex.Response == null ? string.Empty : new StreamReader(wex.Response.GetResponseStream()).ReadToEnd();
                Log.SaveAs(typeof(WebRequestHelper), "WebException #2异常,服务器详细信息：" + result);
                throw wex;
            }
            catch (Exception ex)
            {
                Log.SaveAs(typeof(WebRequestHelper), "WebException #3异常: ReqUrl=" + URL + "/" + MethodName, ex);
                throw ex;
            }
            finally
            {
            }

            return returnStr;
        }
        #endregion

        #region post返回的字符串
        /// <summary>
        /// Post方式查询WebService,返回json字符串
        /// </summary>
        /// <param name="URL">WEB服务地址</param>
        /// <param name="MethodName">方法名</param>
        /// <param name="Pars">参数</param>
        /// <returns>Web服务返回的字符串</returns>
        public static string QueryStrPostWebService(string URL, string MethodName, Hashtable Pars = null)
        {
            // Unlike QueryStrGetWebService, a WebException, including any non-success HTTP status,
            // is logged and swallowed, so the caller gets an empty string; any other exception is
            // logged and rethrown. This method calls SetWebRequest, giving ten-minute timeouts.
            string returnStr = "";
            string requrl = URL + "/" + MethodName;
            HttpWebResponse response = null;
            try
            {
                HttpWebRequest req = WebRequest.Create(requrl) as HttpWebRequest; //创建WebRequest
                req.Method = "POST";
                req.ContentType = "application/x-www-form-urlencoded";
                req.KeepAlive = false;

                //设置网络连接信息
                SetWebRequest(req);

                //创建请求参数
                byte[] data = EncodePars(Pars);

                //写入请求参数
                WriteRequestData(req, data);

                //获取响应
                response = req.GetResponse() as HttpWebResponse;
                returnStr = ReadStringResponse(response);
                response.Close();
            }
            catch (WebException wex)
            {
                string result = wex.Response == null ? string.Empty : new StreamReader(wex.Response.GetResponseStream()).ReadToEnd();
                Log.SaveAs(typeof(WebRequestHelper), "WebException异常: ReqUrl=" + requrl + ",服务器详细信息：" + result, wex);
            }
            catch (Exception ex)
            {
                Log.SaveAs(typeof(WebRequestHelper), "ReqUrl=" + requrl + ", post异常:", ex);
                throw ex;
            }

            return returnStr;
        }
        #endregion

        #region 从符合XML规范的字符串中取出的Text值,调用本方法时,必须确保目标XML的格式没有问题
        /// <summary>
        /// 从符合XML规范的字符串中取出的Text值,调用本方法时,必须确保目标XML的格式没有问题
        /// </summary>
        /// <param name="strXml">XML格式的字符串片断</param>
        /// <returns></returns>
        public static string ExtractInnerTextFromXml(string strXml)
        {
            // Value joins the text of all descendant nodes, so "<a>x<b>y</b></a>" yields "xy".
            // Malformed input throws XmlException to the caller.
            string rtnStr = "";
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
                rtnStr = element.Value;
            return rtnStr;
        }

        #endregion 从符合XML规范的字符串中取出的Text值,调用本方法时,必须确保目标XML的格式没有问题

        #region 根据特定实现将参数集合转换为字符串, 根据参数构建请求参数字符串
        /// <summary>
        /// 根据参数构建请求参数字符串
        /// </summary>
        /// <param name="Pars">请求参数</param>
        /// <returns></returns>
        public static string ParsToString(Hashtable Pars)
        {
            StringBuilder SbParams = new StringBuilder();
            // A null or empty table gives an empty string, which callers use to skip the query
            // mark or send an empty body.
            if (Pars == null || Pars.Count == 0)
                return SbParams.ToString();

            // Each key is cast to string, so a non-string key throws InvalidCastException. Pairs
            // come out in Hashtable order, not in insertion order.
            foreach (string key in Pars.Keys)
            {
                if (SbParams.Length > 0)
                {
                    SbParams.Append("&");
                }
                string value = Pars[key] == null ? string.Empty : Pars[key].ToString();
                // A null value becomes an empty value, and UrlEncode turns a space into "+", so
                // {a:"x y", b:null} gives "a=x+y&b=" (pair order may differ).
                SbParams.Append(HttpUtility.UrlEncode(key) + "=" + HttpUtility.UrlEncode(value));
            }
            return SbParams.ToString();
        }
        #endregion

        #region 设置网络连接
        /// <summary>
        /// 设置网络连接
        /// </summary>
        /// <param name="request"></param>
        private static void SetWebRequest(HttpWebRequest request)
        {
            // Sends the process's default credentials to servers that ask for authentication.
            // 600000 ms is ten minutes, both for the whole request and for each stream read or
            // write.
            request.Credentials = CredentialCache.DefaultCredentials;
            request.Timeout = 600000;
            request.ReadWriteTimeout = 600000;
        }
        #endregion

        #region 读取XML格式返回数据
        /// <summary>
        /// 读取XML格式返回数据
        /// </summary>
        /// <param name="response"></param>
        /// <returns></returns>
        private static XmlDocument ReadXmlResponse(WebResponse response)
        {
            // The body is decoded as UTF-8, whatever charset the server declares. Setting
            // XmlResolver to null stops LoadXml from fetching external DTDs or entities named in
            // the reply.
            StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8);
            string retXml = reader.ReadToEnd();
            reader.Close();
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(retXml);
            return doc;
        }
        #endregion

        #region 读取流到字符串中
        /// <summary>
        /// 读取流到字符串中
        /// </summary>
        /// <param name="response"></param>
        /// <returns></returns>
        private static string ReadStringResponse(WebResponse response)
        {
            string returnStr = "";
            // Always decodes as UTF-8, ignoring any charset in the response headers.
            StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8);
            returnStr = reader.ReadToEnd();
            reader.Close();
            return returnStr;
        }
        #endregion

        #region 根据特定实现,将参数集合转换为字节数组
        /// <summary>
        /// 根据特定实现，将参数集合转换为字节数组
        /// </summary>
        /// <returns></returns>
        private static byte[] EncodePars(Hashtable Pars)
        {
            // Empty input yields a zero-length array, which WriteRequestData still writes, so the
            // POST goes out with an empty body.
            if (Pars == null || Pars.Count == 0)
                return Encoding.UTF8.GetBytes(string.Empty);

            return Encoding.UTF8.GetBytes(ParsToString(Pars));
        }
        #endregion

        #region 请求参数,并发送数据到WEB服务端
        /// <summary>
        /// 根据特定实现,将字节数组写入请求的数据区中,即Post方种数必须参数
        /// </summary>
        /// <param name="request">Web请求</param>
        /// <param name="data">请求参数(字节数组)</param>
        private static void WriteRequestData(HttpWebRequest request, byte[] data)
        {
            // Opening the request stream starts sending, so Method, ContentType and the timeouts
            // must already be set. Closing the stream completes the body before GetResponse is
            // called.
            Stream stream = request.GetRequestStream();
            stream.Write(data, 0, data.Length);
            stream.Close();
        }
        #endregion

        #region Web请求
        /// <summary>
        /// Post方式查询WebService,返回json字符串
        /// </summary>
        /// <param name="URL">WEB服务地址</param>
        /// <param name="MethodName">方法名</param>
        /// <param name="Pars">参数</param>
        /// <returns>Web服务返回的字符串</returns>
        public static async Task<string> HttpPost(string URL, string MethodName, Hashtable Pars = null)
        {
            string requrl = URL + "/" + MethodName;
            Console.WriteLine(requrl);
            using (var client = new System.Net.Http.HttpClient())
            {
                try
                {
                    // This sets the process-wide limit to 512 on every call, replacing the 100 set
                    // by the ServiceV8 constructor.
                    ServicePointManager.DefaultConnectionLimit = 512;
                    var content = new StringContent(ParsToString(Pars), Encoding.UTF8);
                    client.Timeout = TimeSpan.FromMinutes(5);
                    // StringContent sets a text/plain type with a UTF-8 charset. Replacing the
                    // header sends the form type with no charset parameter.
                    content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
                    var response = await client.PostAsync(requrl, content).ConfigureAwait(false);
                    // A non-success status throws into the catch. Every failure, whether a network
                    // error, the five-minute timeout or an HTTP error, returns an empty string and
                    // skips the login check.
                    response.EnsureSuccessStatusCode();
                    string jsonStr = await response.Content.ReadAsStringAsync().ConfigureAwait(false);

                    OtherPlaceLoginCheck(jsonStr);

                    return jsonStr;
                }
                catch (Exception ex)
                {
                    Log.SaveAs(typeof(WebRequestHelper), string.Format("【<<<<<<<<<<<<<<<<<<<<<<<<<<<Web端返回异常：###【请求URL】：{0}", requrl));
                    Log.SaveAs(typeof(WebRequestHelper), ex.Message);
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// This is a plain substring match on the raw reply, so the key must appear exactly as
        /// "status":-100xx with no space after the colon, and a match inside any nested object also
        /// counts. Only the first matching branch fires.
        /// </summary>
        private static void OtherPlaceLoginCheck(string jsonStr)
        {
            if (string.IsNullOrEmpty(jsonStr)) return;
            if (OtherPlaceLogin == null) return;
            if (jsonStr.Contains("\"status\":-10010"))
            {
                OtherPlaceLogin(0);
            }
            else if (jsonStr.Contains("\"status\":-10001"))
            {
                OtherPlaceLogin(1);
            }
            else if (jsonStr.Contains("\"status\":-10000"))
            {
                OtherPlaceLogin(2);
            }
        }
        #endregion

        #region Http Get
        /// <summary>
        /// 异步Http get方法
        /// </summary>
        /// <param name="URL"></param>
        /// <param name="MethodName"></param>
        /// <param name="Pars"></param>
        /// <returns></returns>
        public static async Task<string> HttpGet(string URL, string MethodName, Hashtable Pars = null)
        {
            // Any failure returns an empty string. No timeout is set, so the HttpClient default of
            // 100 seconds applies. The parameters go in the query string.
            string requrl = URL + "/" + MethodName;
            string reqParams = ParsToString(Pars);
            // The query mark is added only when there are parameters, so an empty table leaves
            // "base/m" bare.
            if (reqParams.Length > 0)
            {
                requrl += "?" + reqParams;
            }
            using (var client = new System.Net.Http.HttpClient())
            {
                try
                {
                    var response = await client.GetAsync(requrl).ConfigureAwait(false);
                    response.EnsureSuccessStatusCode();
                    return await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                }
                catch (Exception ex)
                {
                    Log.SaveAs(typeof(WebRequestHelper), ex.Message);
                    return string.Empty;
                }
            }
        }
        #endregion

        #region 获取本机IP
        /// <summary>
        /// 获取本机IP
        /// </summary>
        /// <returns></returns>
        public static string GetLocalIP()
        {
            // Returns the first IPv4 address in the order DNS resolution lists them for this host
            // name, skipping IPv6 entries. Returns an empty string when there is none or the
            // lookup throws.
            try
            {
                string hostname = Dns.GetHostName();
                IPHostEntry ipEntry = Dns.GetHostEntry(hostname);
                for (int i = 0; i < ipEntry.AddressList.Length; i++)
                {
                    if (ipEntry.AddressList[i].AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                    {
                        return ipEntry.AddressList[i].ToString();
                    }
                }
                return string.Empty;
            }
            catch (Exception ex)
            {
                Log.SaveAs(typeof(WebRequestHelper), "获取本机IP出错:" + ex.Message);
                return string.Empty;
            }
        }
        #endregion
    }
}
