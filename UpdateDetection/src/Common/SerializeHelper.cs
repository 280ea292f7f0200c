/*
 * Converts objects to and from JSON text with DataContractJsonSerializer, using UTF-8 through a
 * memory stream. Serializing lets errors propagate. Deserializing swallows every exception and
 * returns default(T), so a reference type comes back as null instead of an error.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;

namespace UpdateDetection.Common
{
    /// <summary>
    /// JSON 序列化（DataContractJsonSerializer，UTF8）
    /// </summary>
    static class SerializeHelper
    {
        public static string JsonSerialize<T>(T target)
        {
            var serializer = new DataContractJsonSerializer(typeof(T));
            using (var ms = new MemoryStream())
            {
                serializer.WriteObject(ms, target);
                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }

        /// <summary>
        /// 反序列化，内容不是有效的JSON时返回默认值
        /// </summary>
        public static T JsonDeserialize<T>(string json)
        {
            try
            {
                // A null json makes GetBytes throw, and that exception is caught too, so null
                // input also yields default(T).
                using (var ms = new MemoryStream(Encoding.UTF8.GetBytes(json)))
                {
                    return (T)new DataContractJsonSerializer(typeof(T)).ReadObject(ms);
                }
            }
            catch (Exception)
            {
                return default(T);
            }
        }
    }
}
