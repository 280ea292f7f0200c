/*
 * Static HTTP and formatting helpers. HttpGet and HttpPost send blocking requests and return the
 * response body decoded as UTF-8, while GetTimeStr and GetByteSizeStr turn durations and byte
 * counts into the display strings used by download progress reports. Both request methods swallow
 * every exception and return an empty string, so a failed call looks the same as an empty body.
 */
using System;
using System.Text;
using System.Net;
using System.IO;

namespace UpdateDepend.Common.Download
{
    public class HttpHelper
    {
        public static string HttpGet(string url)
        {
            string responseValue = string.Empty;
            try
            {
                var request = WebRequest.Create(url) as HttpWebRequest;
                request.Method = "GET";
                using (var response = request.GetResponse() as HttpWebResponse)
                {
                    using (Stream stream = response.GetResponseStream())
                    {
                        StreamReader reader = new StreamReader(stream, Encoding.UTF8);
                        responseValue = reader.ReadToEnd();
                        reader.Close();
                    }
                }
            }
            catch (Exception)
            {
            }
            return responseValue;
        }

        /// <summary>
        /// postDataStr is sent unchanged as a form-urlencoded body. ContentLength is set to its
        /// UTF-8 byte count before the request stream is opened, as HttpWebRequest requires.
        /// </summary>
        public static string HttpPost(string url, string postDataStr)
        {
            string result = string.Empty;
            try
            {
                //要发送的字符串转换为byte[]
                byte[] byteArray = Encoding.UTF8.GetBytes(postDataStr);
                //创建HttpWebRequest对象
                HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(url);
                webRequest.Method = "POST";
                webRequest.ContentType = "application/x-www-form-urlencoded";
                webRequest.ContentLength = byteArray.Length;

                //往服务器写入数据
                using var newStream = webRequest.GetRequestStream();
                newStream.Write(byteArray, 0, byteArray.Length);
                newStream.Close();

                //获取服务器返回
                using var response = (HttpWebResponse)webRequest.GetResponse();
                //获取HTTP返回数据
                using var stream = response.GetResponseStream();
                using StreamReader streamReader = new StreamReader(stream, Encoding.UTF8);
                result = streamReader.ReadToEnd();
                streamReader.Close();
                stream.Close();
            }
            catch (Exception)
            {
            }
            return result;
        }


        /// <summary>
        /// Spans over 3 days return fixed text. Otherwise whole days count into the hours, so 26
        /// hours prints as 26:00:00.
        /// </summary>
        public static string GetTimeStr(TimeSpan time)
        {
            if (time.TotalDays > 3)
            {
                return "超过3天";
            }
            return string.Format("{0:00}:{1:00}:{2:00}", (int)time.TotalHours, time.Minutes, time.Seconds);
        }

        /// <summary>
        /// Picks the unit by binary thresholds of 1024, 1048576 and 1073741824 and prints two
        /// decimals in the current culture, so 1536 gives 1.50 K and 500 gives 500.00 Byte;
        /// negative values fall into the Byte branch.
        /// </summary>
        public static string GetByteSizeStr(long fileSize)
        {
            string result = "";
            if (fileSize < (1024)) result = fileSize.ToString("F2") + " Byte";
            else if (fileSize >= (1024) && fileSize < (1048576)) result = (fileSize / (double)1024).ToString("F2") + " K";
            else if (fileSize >= (1048576) && fileSize < (1073741824)) result = (fileSize / (double)1024 / 1024).ToString("F2") + " M";
            else if (fileSize >= (1073741824)) result = (fileSize / (double)1024 / 1024 / 1024).ToString("F2") + " G";
            return result;
        }
    }
}
