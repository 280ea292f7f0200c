/*
 * Reads printer information from Windows: one printer's status through a WMI Win32_Printer object,
 * and the installed printer names through System.Drawing.Printing. Both methods catch their own
 * exceptions, so callers get a default status or a list instead of an error.
 */
using System;
using System.Drawing.Printing;
using System.Collections.Generic;
using System.Management;
using MineTec.TuitionManagePlugins.Models.Enum;

namespace MineTec.TuitionManagePlugins.Helper {
    public class PrinterHelper {

        public static PrinterSysStatus GetStatus(string printerName) {
            try {
                // Backslashes and single quotes are escaped because the name sits inside a quoted
                // WMI object path; a null name becomes empty.
                string escapedName = (printerName ?? string.Empty).Replace("\\", "\\\\").Replace("'", "\\'");
                string printerPath = "win32_printer.DeviceId='" + escapedName + "'";
                using ManagementObject printer = new ManagementObject(printerPath);
                printer.Get();
                 // The numeric PrinterStatus is turned into a string and parsed, which Enum.Parse
                 // accepts; any failure, such as an unknown printer or a missing value, falls
                 // through to the catch and returns free.
                 return (PrinterSysStatus)Enum.Parse(typeof(PrinterSysStatus), Convert.ToInt32(printer.Properties["PrinterStatus"].Value).ToString());

                
            }
            catch (Exception) {
                return PrinterSysStatus.free;
            }
        }

        /// <summary>
        /// 获取系统打印机列表
        /// </summary>
        /// <returns></returns>
        public static List<string> GetPrinterList() {
            List<string> result = new List<string>();
            try {
                foreach (string printName in PrinterSettings.InstalledPrinters) {
                    // Duplicate names are dropped, keeping first-seen order; on an error the names
                    // gathered so far are returned after logging.
                    if (!result.Contains(printName)) {
                        result.Add(printName);
                    }
                }
            }
            catch (Exception e) {
                Log.SaveAs("获取所有打印机出现错误", e);
            }

            return result;
        }
    }
}
