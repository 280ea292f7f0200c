/*
 * Runs HttpDownloadHelper against a LoopbackServer that serves 120000 random bytes, and awaits its
 * DownloadCompleted event to check the reported status, size and file id and the saved file's
 * bytes.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using global::CommonHelper;
using Xunit;

namespace MineTec.Tests.CommonHelper
{
    public class HttpDownloadHelperTests
    {
        [Fact]
        public async Task StartDownload_SavesFileAndReportsSuccessWithSize()
        {
            byte[] content = new byte[120000];
            // The fixed seed 7 gives the same bytes on every run, so a failure can be repeated.
            new Random(7).NextBytes(content);
            using var server = new LoopbackServer(c =>
            {
                c.Response.ContentType = "application/octet-stream";
                // The reply carries a Content-Length of 120000 rather than a chunked body.
                c.Response.ContentLength64 = content.Length;
                c.Response.OutputStream.Write(content, 0, content.Length);
            });
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".zip");
            // The event may fire on another thread; the TaskCompletionSource turns it into
            // something to await, and TrySetResult ignores a second firing.
            var completed = new TaskCompletionSource<DownloadCompletedEventArgs>();
            var helper = new HttpDownloadHelper();
            helper.DownloadCompleted += (s, e) => completed.TrySetResult(e);

            helper.StartDownload(path, server.Url + "/file/download.htm?fastDFSId=f1", "f1");
            // WaitAsync caps the wait at 30 seconds, so a download that never completes fails the
            // test instead of hanging it.
            var result = await completed.Task.WaitAsync(TimeSpan.FromSeconds(30));

            Assert.Equal(DownloadStatus.Success, result.Status);
            Assert.Equal(content.Length, result.FileSize);
            Assert.Equal("f1", result.FileId);
            Assert.Equal(content, File.ReadAllBytes(path));
            File.Delete(path);
        }
    }
}
