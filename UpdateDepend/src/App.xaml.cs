/*
 * Starts the updater from the command line. It turns the first argument back into JSON and
 * deserializes it into a DownloadArg. It then takes a named mutex so that only one updater
 * instance continues, and shows the WinUpdate window modally. Whatever happens, the startup
 * handler ends by exiting the process.
 */
using System;
using System.Windows;
using System.Diagnostics;
using UpdateDepend.Models;
using UpdateDepend.Common;
using UpdateDetection.Common;
using System.Threading;

namespace UpdateDepend
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
        Mutex mutex = null;
        string mutexStr = "jalneza_soft_pc_messenger_update_bb_2015_start_mutex";
        private void App_OnStartup(object sender, StartupEventArgs e)
        {
            try
            {
                //启动的exe
                string fileExe = Process.GetCurrentProcess().MainModule.FileName;

                string[] args = e.Args;
                // With no arguments it only logs and returns, and the finally block still ends the
                // process.
                if (args.Length == 0)
                {
                    LogHelper.InfoLog(this.GetType(), "没有获取到下载参数，取消下载。");
                    return;
                }


                // Reverses the marker substitutions in the argument: each "!~&$#" becomes a double
                // quote and each "*^&%" becomes a space, which yields the JSON text.
                string arg = args[0].Replace("!~&$#", "\"");
                arg = arg.Replace("*^&%", " ");
                LogHelper.InfoLog(this.GetType(), "下载参数：\r\n" + arg);
                DownloadArg downloadArg = SerializeHelper.JsonDeserialize<DownloadArg>(arg);
 
                bool createdNew = false;
                // The mutex is requested as initially owned, and createdNew comes back false when
                // the named mutex already exists. In that case the return still runs the finally
                // block, which closes this handle and exits.
                mutex = new Mutex(true, mutexStr, out createdNew);
                if (!createdNew)
                {
                    LogHelper.InfoLog(this.GetType(), "下载程序已经在运行");
                    return;
                }
                WinUpdate window = new WinUpdate(downloadArg);
                window.ShowDialog();
            }
            catch (Exception ex)
            {
                LogHelper.ErrorLog(this.GetType(), "启动更新程序失败", ex);
            }
            finally
            {
                if (mutex != null)
                {
                    mutex.Close();
                }
                // Exit code is 0 on every path, including errors caught above.
                Environment.Exit(0);
            }
        }
    }
}
