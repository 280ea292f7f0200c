/*
 * Lazily creates one shared settings object that loads the PreUpdateInfo section of
 * Update\UpdateConfig.ini, found under the process's current working directory, into an
 * UpdateConfigInfo by reflection, and caches it. Clear drops the shared object, so the next
 * Instance access builds a new one and rereads the file. SaveRemineVersion writes straight to the
 * file and leaves the cached copy as it was.
 */
using System;
using System.IO;
using System.Reflection;
using UpdateDetection.Common;
using UpdateDetection.Model;

namespace UpdateDetection
{
    /// <summary>
    /// 配置文件读取
    /// </summary>
    internal class UpdateConfig
    {
        /// <summary>
        ///  静态实例
        /// </summary>
        static UpdateConfig instance = null;

        /// <summary>
        /// 静态实体
        /// </summary>
        internal static UpdateConfig Instance
        {
            get
            {
                if (null == instance)
                {
                    instance = new UpdateConfig();
                }

                return instance;
            }
        }



        /// <summary>
        /// ini文件路径
        /// </summary>
        private string configFile = string.Empty;

        /// <summary>
        /// 配置信息
        /// </summary>
        private UpdateConfigInfo configInfo = null;

        /// <summary>
        /// 默认构造
        /// </summary>
        private UpdateConfig()
        {
            string dir = "Update";
            string filename = "UpdateConfig.ini";
            // The path follows Directory.GetCurrentDirectory at construction, not the executable's
            // folder, so a different working directory points at a different file.
            configFile = string.Format("{0}\\{1}\\{2}",Directory.GetCurrentDirectory(), dir, filename);
        }

        /// <summary>
        /// 读取ini的值
        /// </summary>
        /// <param name="ini">ini实体</param>
        /// <param name="name">属性名称</param>
        /// <returns></returns>
        private string ReadIniValue(IniHelper ini, string name)
        {
            return ini.IniReadValue("PreUpdateInfo", name);
        }

        /// <summary>
        /// 保存不再提醒的版本
        /// </summary>
        public void SaveRemineVersion(string version)
        {
            new IniHelper(configFile).IniWriteValue("PreUpdateInfo", "RemineVersion", version);
        }

        /// <summary>
        /// 清除数据
        /// </summary>
        public void Clear()
        {
           // Only the static reference is dropped; an object already held keeps its cached
           // configInfo until released.
           instance=null;
        }

        /// <summary>
        /// 配置
        /// </summary>
        public UpdateConfigInfo Config
        {
            get
            {
                if (this.configInfo != null)
                {
                    return this.configInfo;
                }

                this.configInfo = new UpdateConfigInfo();
                IniHelper ini = new IniHelper(configFile);
                // Each public property of UpdateConfigInfo is filled from the INI key of the same
                // name, so every property must accept a string or SetValue throws.
                foreach (PropertyInfo info in typeof(UpdateConfigInfo).GetProperties())
                {
                    string value =  ReadIniValue(ini, info.Name);
                    info.SetValue(this.configInfo, value, null);
                }
                
                return this.configInfo;
            }
        }

    }
}
