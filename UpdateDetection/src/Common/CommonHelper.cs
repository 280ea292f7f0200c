/*
 * Formats raw version codes and byte counts as display strings for the update window.
 * GetShowVersion turns a digit string into a "vX.Y.Z" label, and GetByteSizeStr scales a byte
 * count to a unit.
 */
using System;

namespace UpdateDetection.Common
{
    class CommonHelper
    {
        /// <summary>
        /// Fits the code to 10 characters by keeping its last 10 or left-padding with zeros, then
        /// splits it 2/1/7. For example, "0102000005" gives "v1.0.2000005". Null or empty input
        /// returns an empty string.
        /// </summary>
        public static string GetShowVersion(string version)
        {
            var show = string.Empty;
            try
            {
                if (string.IsNullOrEmpty(version))
                {
                    version = string.Empty;
                }
                else
                {
                    if (version.Length > 10)
                    {
                        version = version.Substring(version.Length - 10);
                    }
                    else if (version.Length < 10)
                    {
                        version = version.PadLeft(10, '0');
                    }
                    string first = version.Substring(0, 2);
                    // Only one leading zero is dropped, so a first part of "00" shows as "0".
                    if (first.StartsWith("0"))
                    {
                       first= first.Substring(1);
                    }
                    string second = version.Substring(2, 1);
                    string third = version.Substring(3);
                    show = string.Format("v{0}.{1}.{2}", first, second, third);
                }
            }
            catch (Exception)
            {
                show = version;
            }
            return show;
        }

        /// <summary>
        /// Picks the unit by range and prints two decimals. For example, 1536 gives "1.50 K", and
        /// 512 gives "512.00 Byte". Negative sizes fall into the Byte branch.
        /// </summary>
        public static string GetByteSizeStr(long fileSize)
        {
            string value = "";
            if (fileSize < 1024d) value = fileSize.ToString("F2") + " Byte";
            else if (fileSize >= 1024d && fileSize < 1048576L) value = (fileSize / 1024d).ToString("F2") + " K";
            else if (fileSize >= 1048576L && fileSize < 1073741824L) value = (fileSize / 1024d / 1024d).ToString("F2") + " M";
            else if (fileSize >= 1073741824L) value = (fileSize /1024d/1024d/1024).ToString("F2") + " G"; ;
            return value;
        }
    }
}
