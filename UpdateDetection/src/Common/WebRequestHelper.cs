/*
 * Sends blocking HTTP requests and returns the response body decoded as UTF-8.
 * QueryStrGetWebService URL-encodes the parameters into one query string and posts it as a form
 * body to URL/MethodName. Through fullUrl it also returns the same address with that string
 * appended. HttpGet fetches a URL as is.
 */
using System.Collections;
using System.IO;
using System.Net;
using System.Text;
using System.Web;

namespace UpdateDetection.Common
{
    /// <summary>
    /// 同步的 HTTP 请求
    /// </summary>
    static class WebRequestHelper
    {
        /// <summary>
        /// 参数以表单 POST 到 URL/MethodName，fullUrl 为等价的带查询串的地址
        /// </summary>
        public static string QueryStrGetWebService(string URL, string MethodName, out string fullUrl, Hashtable Pars = null, bool isOnlyGetUrl = false, bool isWriteUrl = true)
        {
            var query = new StringBuilder();
            // A null Pars gives an empty query, so the body is empty and fullUrl gets no "?".
            // Parameter order follows Hashtable enumeration, which is unspecified.
            foreach (DictionaryEntry par in Pars ?? new Hashtable())
            {
                if (query.Length > 0) query.Append("&");
                // A null value becomes empty; for example, key "code" with value "a b" gives
                // "code=a+b".
                query.Append(HttpUtility.UrlEncode((string)par.Key) + "=" + HttpUtility.UrlEncode(par.Value?.ToString() ?? string.Empty));
            }
            // fullUrl is only returned to the caller; the request below goes to the bare address
            // and carries the query in the body.
            fullUrl = URL + "/" + MethodName + (query.Length > 0 ? "?" + query : string.Empty);
            var request = (HttpWebRequest)WebRequest.Create(URL + "/" + MethodName);
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";
            request.KeepAlive = false;
            byte[] data = Encoding.UTF8.GetBytes(query.ToString());
            // The body has to be written before GetResponse sends the request.
            using (Stream stream = request.GetRequestStream())
            {
                stream.Write(data, 0, data.Length);
            }
            using (var response = request.GetResponse())
            using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// GET 请求，返回内容
        /// </summary>
        public static string HttpGet(string url)
        {
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "GET";
            using (var response = request.GetResponse())
            using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
