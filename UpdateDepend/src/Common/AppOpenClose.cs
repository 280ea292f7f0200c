/*
 * Static helpers that find, stop or start a program by its full executable path. IsRun and Kill
 * match a path against each running process's MainModule.FileName.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace UpdateDepend.Common
{
    /// <summary>
    /// 程序启动关闭辅助类
    /// </summary>
    public class AppOpenClose
    {
        /// <summary>
        /// 获取对应的程序是否启动
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static bool IsRun(string fileName)
        {
            // Matching uses exact, case-sensitive string equality. A process whose main module
            // can't be read throws and is skipped.
            Process[] processes = Process.GetProcesses();
            foreach (Process p in processes)
            {
                try
                {
                    if (p.MainModule.FileName == fileName)
                    {
                        return true;
                    }
                }
                catch (Exception)
                {
                   
                }
            }
            return false;
        }

        /// <summary>
        /// 杀死对应的进程
        /// </summary>
        /// <param name="fileName"></param>
        public static bool Kill(string fileName)
        {
            // Starts true, so when no process matches, Kill returns true.
            bool flag = true;
            Process[] processes = Process.GetProcesses();
            foreach (Process p in processes)
            {
                bool isTarget = false;
                try
                {
                    // Each matching process is killed and waited on for up to 5000 ms. Flag is
                    // overwritten by every match, so the result reflects the last matched process
                    // handled.
                    if (p.MainModule.FileName == fileName)
                    {
                        isTarget = true;
                        p.Kill();
                        flag=p.WaitForExit(5000);
                    }
                }
                catch
                {
                    //读不到模块信息的进程（如系统进程）不是要关闭的程序
                    if (isTarget) flag = false;
                }
            }
            return flag;
        }

        /// <summary>
        /// 打开对应的程序
        /// </summary>
        /// <param name="fileName"></param>
        public static bool Run(string fileName,out string message)
        {
            bool flag = false;
            try
            {
                // Checks that the file exists before starting it, so a missing file gives a
                // message instead of an exception.
                if (File.Exists(fileName))
                {
                    Process.Start(fileName);
                    // Message is empty only on success. On a missing file or an exception it holds
                    // text, and the exception is also logged.
                    flag = true; message = string.Empty;
                    
                }
                else
                {
                    flag = false;
                    message = string.Format("启动程序文件{0}不存在", fileName);
                }
            }
            catch (Exception ex)
            {
                LogHelper.ErrorLog(typeof(AppOpenClose), "启动程序失败：", ex);
                message = string.Format("启动程序出现异常");
                flag = false;
            }
            return flag;
        }

       
    }
}
