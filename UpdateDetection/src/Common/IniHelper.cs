/*
 * Reads and writes single keys in an ini-style text file of [section] headers and key=value lines.
 * The whole file is reread on each call, and each write rewrites it in full. Section and key names
 * match exactly after trimming, so the match is case-sensitive.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UpdateDetection.Common
{
    /// <summary>
    /// ini 文件的读写（[节] 与 键=值）
    /// </summary>
    class IniHelper
    {
        private readonly string path;

        public IniHelper(string path)
        {
            this.path = path;
        }

        /// <summary>
        /// 读取键值，文件、节或键不存在时为空字符串
        /// </summary>
        public string IniReadValue(string section, string key)
        {
            if (!File.Exists(path)) return string.Empty;
            string current = null;
            foreach (string raw in File.ReadAllLines(path))
            {
                string line = raw.Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    current = line.Substring(1, line.Length - 2).Trim();
                }
                else if (current == section && line.Contains("=") && line.Substring(0, line.IndexOf('=')).Trim() == key)
                {
                    // Only the first '=' splits the line, so "a=b=c" gives "b=c". The first
                    // matching key in the section wins.
                    return line.Substring(line.IndexOf('=') + 1).Trim();
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// 写入键值，没有的节或键会被加上
        /// </summary>
        public void IniWriteValue(string section, string key, string value)
        {
            List<string> lines = File.Exists(path) ? File.ReadAllLines(path).ToList() : new List<string>();
            // If a section header appears more than once, only the first is updated.
            int start = lines.FindIndex(l => l.Trim() == "[" + section + "]");
            if (start < 0)
            {
                lines.Add("[" + section + "]");
                start = lines.Count - 1;
            }
            // The section runs until the next line that starts with '[' after trimming, or to the
            // end of the file.
            int end = lines.FindIndex(start + 1, l => l.Trim().StartsWith("["));
            if (end < 0) end = lines.Count;
            int at = lines.FindIndex(start + 1, end - start - 1, l => l.Contains("=") && l.Substring(0, l.IndexOf('=')).Trim() == key);
            if (at < 0)
            {
                // A new key goes just before the next header, or at the end, which places it after
                // any blank lines that close the section.
                lines.Insert(end, key + "=" + value);
            }
            else
            {
                // The whole line is replaced, so any spacing around '=' in the file is lost.
                lines[at] = key + "=" + value;
            }
            File.WriteAllLines(path, lines);
        }
    }
}
