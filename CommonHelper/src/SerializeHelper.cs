/*
 * Extension methods that convert objects to and from UTF-8 JSON text with
 * DataContractJsonSerializer. Failures are logged, and the methods return null or default instead
 * of throwing.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Text;

namespace CommonHelper
{
    /// <summary>
    /// Object对象扩展方法
    /// </summary>
    public static class SerializeHelper
    {
        #region 序列化

        /// <summary>
        /// 【扩展方法】Json序列化包含中文的UTF8字符串
        /// </summary>
        public static string JsonSerialize<T>(this T target)
        {
            try
            {
                // Uses the runtime type rather than T, so members of a derived type are written; a
                // null target throws here, and the method returns null.
                var s = new DataContractJsonSerializer(target.GetType());
                using (var ms = new MemoryStream())
                {
                    s.WriteObject(ms, target);
                    return System.Text.Encoding.UTF8.GetString(ms.ToArray());
                }
            }
            catch (Exception e)
            {
                Log.SaveAs(typeof(SerializeHelper), "序列化JSON失败", e);
                return null;
            }
        }

        /// <summary>
        /// 【扩展方法】Json反序列化包含中文的UTF8字符串
        /// </summary>
        public static T JsonDeserialize<T>(this string target)
        {
            try
            {
                using (var ms = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(target)))
                {
                    // Malformed JSON, a null string or a type mismatch is logged and yields
                    // default(T), e.g. null for classes or 0 for int.
                    var s = new DataContractJsonSerializer(typeof(T));
                    return (T)s.ReadObject(ms);
                }
            }
            catch (Exception e)
            {
                Log.SaveAs(typeof(SerializeHelper), "序列化JSON失败", e);
                return default(T);
            }
        }
        #endregion
    }
}
