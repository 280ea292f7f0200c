/*
 * Applies an update package in the background. It unpacks the zip, copies every unpacked file over
 * the same relative path under the current working directory, then deletes the unpacked folder and
 * the zip. Progress and outcome are reported only through the two events, which are raised from
 * the background task rather than from the caller's thread.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using UpdateDepend.Models.FileUpdate;

namespace UpdateDepend.Common
{
    /// <summary>
    /// 应用更新包：解压后把文件复制到客户端目录（当前目录），报告进度与结果
    /// </summary>
    public class FileUpdate
    {
        public delegate void UpdateProgressChangedHandel(object sender, FileUpdateProgressChangedEventArgs e);

        public delegate void UpdateCompletedHandel(object sender, FileUpdateCompletedEventArgs e);

        public event UpdateProgressChangedHandel FileUpdateProgressChanged;

        public event UpdateCompletedHandel FileUpdateCompleted;

        /// <summary>
        /// 在后台解压并复制，完成后触发 FileUpdateCompleted
        /// </summary>
        public void StartUpdate(string zipPath)
        {
            Task.Factory.StartNew(() =>
            {
                try
                {
                    Update.Common.ZipFile.Decompression(zipPath);
                    // The unpacked folder is expected beside the zip with the zip's name minus its
                    // extension, so Update\pkg.zip gives Update\pkg. If the path has no dot,
                    // LastIndexOf returns -1 and Substring throws, and the catch reports that as a
                    // failure.
                    string unzipFolder = zipPath.Substring(0, zipPath.LastIndexOf("."));
                    string[] files = Directory.GetFiles(unzipFolder, "*", SearchOption.AllDirectories);
                    // The first report carries Process -1 with the file count as Argument, so a
                    // listener can size its bar before the per-file reports, which count from 1 up
                    // to that total.
                    OnProgressChanged(-1, files.Length);
                    for (int i = 0; i < files.Length; i++)
                    {
                        string relative = Path.GetRelativePath(unzipFolder, files[i]);
                        // Subfolders are kept: pkg\bin\a.dll lands at bin\a.dll under the current
                        // directory. A missing folder is created first, and an existing file is
                        // overwritten.
                        string target = Path.Combine(Environment.CurrentDirectory, relative);
                        Directory.CreateDirectory(Path.GetDirectoryName(target));
                        File.Copy(files[i], target, true);
                        OnProgressChanged(i + 1, "正在更新：" + relative);
                    }
                    // Cleanup runs only after every copy has succeeded. If a copy fails part way,
                    // some files are already replaced and both the zip and the unpacked folder
                    // stay on disk.
                    IoHelper.DeleteDirectory(unzipFolder);
                    File.Delete(zipPath);
                    OnCompleted(FileUpdateStatus.Success, null);
                }
                catch (Exception ex)
                {
                    LogHelper.ErrorLog(GetType(), "更新文件失败", ex);
                    // Exceptions from unpacking, copying or cleanup all end here, so subscribers
                    // still get a completion event with the message.
                    OnCompleted(FileUpdateStatus.Faild, "更新文件失败：" + ex.Message);
                }
            });
        }

        private void OnProgressChanged(int process, object argument)
        {
            FileUpdateProgressChanged?.Invoke(this, new FileUpdateProgressChangedEventArgs { Process = process, Argument = argument });
        }

        private void OnCompleted(FileUpdateStatus status, string argment)
        {
            FileUpdateCompleted?.Invoke(this, new FileUpdateCompletedEventArgs { FileUpdateStatus = status, Argment = argment });
        }
    }
}
