/*
 * Thin wrappers over System.IO directory calls. DeleteDirectory removes recursively, and
 * FileUpdate uses it to drop the unpacked package folder.
 */
using System.IO;

namespace UpdateDepend.Common
{
    /// <summary>
    /// 目录操作
    /// </summary>
    public static class IoHelper
    {
        public static bool IsExistDirectory(string path)
        {
            return Directory.Exists(path);
        }

        /// <summary>
        /// 删除目录及其内容
        /// </summary>
        public static void DeleteDirectory(string path)
        {
            Directory.Delete(path, true);
        }

        public static void CreateDirectory(string path)
        {
            Directory.CreateDirectory(path);
        }
    }
}
