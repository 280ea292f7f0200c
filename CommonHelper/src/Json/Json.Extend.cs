using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace CommonHelper.Json
{
    /// <summary>
    ///  扩展JOSN 方法
    /// </summary>
    public static class Json
    {
        /// <summary>
        /// 转换成Json对象
        /// </summary>
        /// <param name="Json">JSON</param>
        /// <returns></returns>
        public static object ToJson(this string Json)
        {
            // A string argument binds to this overload, so calling ToJson on a string parses it
            // instead of serializing it. Cast to object to serialize a string. A null string gives
            // null.
            return Json == null ? null : JsonConvert.DeserializeObject(Json);
        }
        /// <summary>
        /// 转换成Json字符串
        /// </summary>
        /// <param name="obj">对象</param>
        /// <returns></returns>
        public static string ToJson(this object obj)
        {
            // Dates are written as yyyy-MM-dd HH:mm:ss, so the time zone and fractional seconds
            // are lost.
            IsoDateTimeConverter timeConverter = new IsoDateTimeConverter { DateTimeFormat = "yyyy-MM-dd HH:mm:ss" };
            return JsonConvert.SerializeObject(obj, timeConverter);
        }
        /// <summary>
        /// 转换成json字符串,可定义时间格式转换
        /// </summary>
        /// <param name="obj">对象</param>
        /// <param name="datetimeformats">时间格式</param>
        /// <returns></returns>
        public static string ToJson(this object obj, string datetimeformats)
        {
            IsoDateTimeConverter timeConverter = new IsoDateTimeConverter { DateTimeFormat = datetimeformats };
            return JsonConvert.SerializeObject(obj, timeConverter);
        }
        /// <summary>
        /// 转换成实体对象
        /// </summary>
        /// <typeparam name="T">对象类</typeparam>
        /// <param name="Json">JSON</param>
        /// <returns></returns>
        public static T ToObject<T>(this string Json)
        {
            return Json == null ? default(T) : JsonConvert.DeserializeObject<T>(Json);
        }
        /// <summary>
        /// 转成List数据
        /// </summary>
        /// <typeparam name="T">对象类</typeparam>
        /// <param name="Json">JSON</param>
        /// <returns></returns>
        public static System.Collections.Generic.List<T> ToList<T>(this string Json)
        {
            return Json == null ? null : JsonConvert.DeserializeObject<System.Collections.Generic.List<T>>(Json);
        }
        /// <summary>
        /// 转换table数据
        /// </summary>
        /// <param name="Json">JSON</param>
        /// <returns></returns>
        public static System.Data.DataTable ToTable(this string Json)
        {
            return Json == null ? null : JsonConvert.DeserializeObject<System.Data.DataTable>(Json);
        }
        /// <summary>
        /// 转换JObject数据
        /// </summary>
        /// <param name="Json">JSON</param>
        /// <returns></returns>
        public static Newtonsoft.Json.Linq.JObject ToJObject(this string Json)
        {
            // A null string gives an empty JObject, not null. Every "&nbsp;" is removed before
            // parsing. The input must be a JSON object; an array throws JsonReaderException.
            return Json == null ? Newtonsoft.Json.Linq.JObject.Parse("{}") : Newtonsoft.Json.Linq.JObject.Parse(Json.Replace("&nbsp;",""));
        }
    }
}
