/*
 * Builds the full path where an update package is stored, creating the Update folder under the
 * given base directory when it doesn't exist yet.
 */
using System.IO;

namespace UpdateDepend.Common
{
    public static class UpdateHelper
    {
        /// <summary>
        /// 更新包的下载位置：程序目录下的 Update 文件夹
        /// </summary>
        public static string GetUpdateFullFileName(string baseDirectory, string fileName)
        {
            string folder = Path.Combine(baseDirectory, "Update");
            Directory.CreateDirectory(folder);
            return Path.Combine(folder, fileName);
        }
    }
}
