/*
 * Exercises the updater's parts against real files, real processes and a local HTTP server. The
 * tests cover a sized download, unpacking a zip package over the working directory, ending a
 * client process by its path, and reading and rewriting the INI configuration. Download wraps the
 * event-driven HttpDownloadNew in task completion sources so a test can await its end. WriteConfig
 * lays down the configuration that the updater looks for. Two tests switch the process's current
 * directory to a fresh temporary folder first, because the code under test resolves its paths from
 * there.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using UpdateDepend.Common;
using UpdateDepend.Common.Download;
using UpdateDepend.Models.Download;
using UpdateDepend.Models.FileUpdate;
using Xunit;

namespace MineTec.Tests.Update
{
    /// <summary>
    /// Tests in one xUnit collection run one after another, which keeps the current-directory
    /// changes from interleaving.
    /// </summary>
    [Collection("Session")]
    public class UpdateTests
    {
        /// <summary>
        /// 更新检测与更新程序都按 当前目录\Update\UpdateConfig.ini 找配置
        /// </summary>
        private static string ConfigFile => Directory.GetCurrentDirectory() + @"\Update\UpdateConfig.ini";

        /// <summary>
        /// Writes the [PreUpdateInfo] section with fixed product codes, so a test only varies the
        /// address, the product version and RemineVersion.
        /// </summary>
        private static void WriteConfig(string address, string proVersionCode, string remineVersion)
        {
            // File.WriteAllLines does not create folders, so the Update folder is made first.
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(ConfigFile)));
            File.WriteAllLines(ConfigFile, new[] { "[PreUpdateInfo]", "Address=" + address, "ProductCode=SFZS", "ProVersionCode=" + proVersionCode,
                "DependProductCode=SFFW", "DependProVersionCode=2000000001", "IsRemine=false", "RemineVersion=" + remineVersion });
        }

        /// <summary>
        /// Starts a download under a random .zip name and returns the completion event. It also
        /// returns the progress event that reported 100 percent, but only on success; a failed run
        /// returns null in its place.
        /// </summary>
        private static async Task<(DownloadCompletedEventArgs, DownloadProgressEventArgs)> Download(string url, long fileSize)
        {
            var completed = new TaskCompletionSource<DownloadCompletedEventArgs>();
            var last = new TaskCompletionSource<DownloadProgressEventArgs>();
            var download = new HttpDownloadNew();
            download.DownloadCompleted += (sender, e) => completed.TrySetResult(e);
            // Only the 100 percent event is kept, so the DownloadSize of the returned event is the
            // size at the end.
            download.DownloadProgress += (sender, e) => { if (e.DownloadPercent == 100) last.TrySetResult(e); };
            download.StartDownload(url, Guid.NewGuid() + ".zip", fileSize);
            // WaitAsync throws TimeoutException after 30 seconds, which fails the test instead of
            // hanging it.
            DownloadCompletedEventArgs result = await completed.Task.WaitAsync(TimeSpan.FromSeconds(30));
            return (result, result.Status == DownloadStatus.Success ? await last.Task.WaitAsync(TimeSpan.FromSeconds(5)) : null);
        }

        [Fact]
        public async Task Download_ReportsFullProgressAndChecksTheSize()
        {
            using var server = new StandInServer();
            // The server's version lookup gives the package's fileSize and attachmentId, and the
            // id becomes the fastDFSId of the download URL.
            JsonNode info = JsonNode.Parse(await new HttpClient().GetStringAsync(server.Url + "openservices/productversion/findProVersionCodeNew?productCode=SFZS&proVersionCode=1000000001"))["result"];
            long size = (long)info["fileSize"];
            string url = server.Url + "file/download.htm?fastDFSId=" + (string)info["attachmentId"];

            var (done, progress) = await Download(url, size);
            Assert.Equal(DownloadStatus.Success, done.Status);
            Assert.Equal(size, new FileInfo(done.FileName).Length);
            Assert.Equal(size, progress.DownloadSize);

            // Declaring 10 bytes more than the server sends must end in Fail, so the downloader
            // checks the received length against the expected size.
            var (tooShort, _) = await Download(url, size + 10);
            Assert.Equal(DownloadStatus.Fail, tooShort.Status);
        }

        [Fact]
        public async Task FileUpdate_UnpacksPackageOverTheClient()
        {
            // The package is unpacked into the current directory, hence the fresh temporary folder
            // and the relative paths read below.
            Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory().FullName);
            string source = Directory.CreateTempSubdirectory().FullName;
            Directory.CreateDirectory(Path.Combine(source, "Plugins"));
            File.WriteAllText(Path.Combine(source, "MineTec.Main.txt"), "新版本");
            File.WriteAllText(Path.Combine(source, "Plugins", "说明.txt"), "插件");
            string zip = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".zip");
            ZipFile.CreateFromDirectory(source, zip);
            var progress = new List<FileUpdateProgressChangedEventArgs>();
            var completed = new TaskCompletionSource<FileUpdateCompletedEventArgs>();
            var update = new FileUpdate();
            update.FileUpdateProgressChanged += (sender, e) => progress.Add(e);
            update.FileUpdateCompleted += (sender, e) => completed.TrySetResult(e);

            update.StartUpdate(zip);
            var result = await completed.Task.WaitAsync(TimeSpan.FromSeconds(30));

            Assert.Equal(FileUpdateStatus.Success, result.FileUpdateStatus);
            Assert.Equal("插件", File.ReadAllText(Path.Combine("Plugins", "说明.txt")));
            Assert.Equal("新版本", File.ReadAllText("MineTec.Main.txt"));
            Assert.Equal(-1, progress[0].Process);
            // The zip holds two files, and the first progress event is expected to carry Process
            // -1 and Argument 2.
            Assert.Equal(2, (int)progress[0].Argument);
            // A successful update deletes the package.
            Assert.False(File.Exists(zip));
        }

        [Fact]
        public void Kill_EndsTheClientAndReportsSuccess()
        {
            // 以独有的文件名运行一个程序，只有它会被关闭；其后还有一个读不到模块信息的进程：
            // 已结束、父进程三秒后才回收的子进程
            string client = Path.Combine(Directory.CreateTempSubdirectory().FullName, "client");
            File.Copy("/bin/sleep", client);
            using var process = System.Diagnostics.Process.Start(client, "60");
            using var parent = System.Diagnostics.Process.Start("python3", new[] { "-c", "import os, time\nif os.fork() == 0: os._exit(0)\ntime.sleep(3); os.wait()" });
            // The pause lets both programs start and the forked child exit, so a finished but
            // unreaped process exists when Kill walks the process list.
            System.Threading.Thread.Sleep(500);

            // Kill is given the full path of the copied program and must return true.
            Assert.True(AppOpenClose.Kill(client));
            Assert.True(process.WaitForExit(5000));
        }

        [Fact]
        public void UpdaterConfig_IsReadAndTheNewVersionWritten()
        {
            // Each run gets its own folder, so ConfigFile points to a new Update\UpdateConfig.ini.
            Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory().FullName);
            WriteConfig("http://127.0.0.1:8080/app", "1000000001", "");

            Assert.Equal("1000000001", UpdateDepend.UpdateConfig.Instance.Config.ProVersionCode);
            // SaveConfig rewrites both version codes, and the Address check below shows that the
            // other keys are kept.
            UpdateDepend.UpdateConfig.Instance.SaveConfig("1000000002", "2000000002");

            string ini = File.ReadAllText(ConfigFile);
            Assert.Contains("ProVersionCode=1000000002", ini);
            Assert.Contains("DependProVersionCode=2000000002", ini);
            Assert.Contains("Address=http://127.0.0.1:8080/app", ini);
        }
    }
}
