/*
 * Lazily created singleton for the INI file Update\UpdateConfig.ini under the current directory,
 * section PreUpdateInfo. Config reads the file once and caches the result. SaveConfig writes the
 * two version keys but doesn't update that cache, so a Config value read earlier keeps the old
 * values.
 */
using System;
using System.Reflection;
using UpdateDepend.Common;
using UpdateDetection.Common;

namespace UpdateDepend
{
    /// <summary>
    /// 更新配置信息
    /// </summary>
    class UpdateConfig
    {
        static UpdateConfig instance = null;

        internal static UpdateConfig Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new UpdateConfig();
                }
                return instance;
            }
        }
        string configFile = string.Empty;

        UpdateConfigInfo configInfo = null;
        string section = "PreUpdateInfo";

        private UpdateConfig()
        {
            string updateDir = "Update";
            string fileName = "UpdateConfig.ini";
            // Example: with working directory C:\App the file is C:\App\Update\UpdateConfig.ini.
            configFile = string.Format(@"{0}\{1}\{2}", Environment.CurrentDirectory, updateDir, fileName);
        }

        private string ReadIniValue(IniHelper ini, string name)
        {
            return ini.IniReadValue(section, name);
        }

        public void SaveConfig(string proVersionCode, string dependProVersionCode)
        {
            IniHelper ini = new IniHelper(configFile);
            ini.IniWriteValue(section, "ProVersionCode", proVersionCode);
            ini.IniWriteValue(section, "DependProVersionCode", dependProVersionCode);
        }

        public UpdateConfigInfo Config
        {
            get
            {
                // After the first read the cached object is returned and the file is not read
                // again.
                if (configInfo != null)
                {
                    return configInfo;
                }
                configInfo = new UpdateConfigInfo();
                IniHelper ini = new IniHelper(configFile);
                // Each public property of UpdateConfigInfo, SubProVersionCode included, is read
                // from the INI key of the same name. Any property added there becomes a new key.
                // Because the value is a string, a non-string property would make SetValue throw.
                foreach (PropertyInfo p in typeof(UpdateConfigInfo).GetProperties())
                {
                    string value = ReadIniValue(ini, p.Name);
                    p.SetValue(configInfo, value, null);
                }
                return configInfo;
            }
        }



    }

}
