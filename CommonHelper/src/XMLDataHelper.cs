/*
 * Stores an object as an XML file and reads it back with an XmlSerializer for type T. Saving
 * overwrites any existing file; loading returns default(T) only when the file itself doesn't
 * exist.
 */
using System.Xml.Serialization;

namespace CommonHelper
{
    public class XMLDataHelper
    {
        /// <summary>
        /// 加载xml文件，返回xml文件中对应存储的对象
        /// </summary>
        /// <typeparam name="T">待读取对象的类型，例:当保存的文件中包含斯UserInfo类的实例序列化后的数据,那么T为:UserInfo</typeparam>
        /// <param name="file">待加载的文件路径</param>
        public static T LoadXmlFile<T>(string file)
        {
            XmlSerializer mySerializer = new XmlSerializer(typeof(T));
            // 读取XML文件
            try
            {
                using System.IO.FileStream myFileStream = new System.IO.FileStream(file, System.IO.FileMode.Open);
                T loadInfo = (T)mySerializer.Deserialize(myFileStream);
                myFileStream.Close();
                return loadInfo;
            }
            catch (System.IO.FileNotFoundException)
            {
                // Only FileNotFoundException maps to default(T); a missing folder, a locked file
                // or malformed XML still throws.
                return default(T);
            }
        }
        /// <summary>
        /// 保存配置文件
        /// </summary>
        /// <typeparam name="T">对象类型</typeparam>
        /// <param name="file">保存路径</param>
        /// <param name="obj">数据实体对象</param>
        public static void SaveConfig<T>(string file, object obj)
        {
            // obj is serialized as T, so it must be a T or a type the serializer for T knows;
            // otherwise Serialize throws InvalidOperationException.
            XmlSerializer mySerializer = new XmlSerializer(typeof(T));
            System.IO.FileStream myFileStreams = new System.IO.FileStream(file, System.IO.FileMode.Create);
            mySerializer.Serialize(myFileStreams, obj);
            myFileStreams.Close();
        }
    }
}
