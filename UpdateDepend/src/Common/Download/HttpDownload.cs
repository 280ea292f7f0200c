/*
 * Downloads one file over HTTP on a background task, writing it in chunks under the application
 * directory and reporting progress and a final status through events. StartDownload stores the
 * address, name and expected size and returns at once. Download then polls flags while waiting for
 * an asynchronous response, and reads the body into a file until the expected byte count is
 * reached. If a progress handler is attached when Download begins, a second task runs Progress,
 * which samples the shared downloadSize once a second. The caller steers both tasks through
 * IsCancelDownload and IsPauseDownload, and OnDownloadCompleted sets isExit, which stops the
 * progress loop.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using UpdateDepend.Models.Download;
using System.Net;

namespace UpdateDepend.Common.Download
{
    public delegate void DownloadCompletedHandel(object sender, DownloadCompletedEventArgs e);
    public delegate void DownloadProgressHandel(object sender, DownloadProgressEventArgs e);

    /// <summary>
    /// Callers may set IsCancelDownload or IsPauseDownload at any time; the implementation polls
    /// them rather than being notified, and reports the outcome only through the two events.
    /// </summary>
    public interface IDownloadHelper
    {
        bool IsCancelDownload { get; set; }
        bool IsPauseDownload { get; set; }
        event DownloadCompletedHandel DownloadCompleted;
        event DownloadProgressHandel DownloadProgress;
        /// <summary>
        /// fileSize is the expected byte count, and the download counts as a success only when
        /// exactly that many bytes were written.
        /// </summary>
        void StartDownload(string address, string fileName, long fileSize);
    }

    public class HttpDownloadNew : IDownloadHelper
    {
        private string url = null;
        private string fileName;
        private long fileSize;
        public bool IsCancelDownload { get; set; }

        public bool IsPauseDownload { get; set; }
        public event DownloadCompletedHandel DownloadCompleted;
        public event DownloadProgressHandel DownloadProgress;

        /// <summary>
        /// Set by OnDownloadCompleted and read by the progress task, which then sends one last
        /// report and stops.
        /// </summary>
        private bool isExit = false;

        /// <summary>
        /// 完成的大小
        /// </summary>
        private long downloadSize = 0;

        public HttpDownloadNew()
        {
            IsCancelDownload = false;
            IsPauseDownload = false;
        }

        /// <summary>
        /// Returns immediately because the work runs on a thread-pool task, so both events are
        /// raised on that task's thread rather than the caller's.
        /// </summary>
        public void StartDownload(string address, string fileName, long fileSize)
        {
            this.url = address;
            this.fileName = fileName;
            this.fileSize = fileSize;
            Task.Factory.StartNew(Download);
        }

        private void Download()
        {
			// Each Read asks for at most 51200 bytes, and for a smaller file the request shrinks
			// to the file size. With fileSize 0 the chunk loop is never entered, no file is
			// created, and the result is Success once a response arrives.
			long onceSize = 51200;
			byte[] buffer;

			long bytesDownloaded = 0;
            long lengthToDownload = this.fileSize;  //初始化文件所有大小。（要下载的部分的长度）
            if (lengthToDownload < onceSize)//小文件
            {
				onceSize = lengthToDownload;
            }

            if (DownloadProgress != null)
            {
                // Progress starts only if a handler is attached at this moment; handlers added
                // later get no reports.
                Task.Factory.StartNew(Progress);
            }

            FileStream fs = null;
            Stream stream = null;
            HttpWebRequest request = null;
            WebResponse response = null;
            try
            {
                System.GC.Collect();
                ServicePointManager.DefaultConnectionLimit = 512;
                request = (HttpWebRequest)WebRequest.Create(url);
                request.Timeout = 60000;
                request.ReadWriteTimeout = 300000;
                bool isResponse = false;
                bool isError = false;
                // The callback runs on another thread and only sets isResponse and isError, which
                // the loop below polls every 50 ms. isResponse is set even on failure, so isError
                // has to be tested before it.
                request.BeginGetResponse(ar =>
                {
                    try
                    {
                        response = request.EndGetResponse(ar);
                    }
                    catch (Exception ex)
                    {
                        LogHelper.ErrorLog(GetType(), "获取response出错:", ex);
                        isError = true;
                    }
                    finally
                    {
                        isResponse = true;
                    }
                }, null);

                //等待请求回复
                for (int wait = 0; true; wait++)
                {
                    // Cancel is tested first so it also ends a pause; while paused, the loop keeps
                    // waiting even if the response has already arrived.
                    if (IsCancelDownload)
                    {
                        OnDownloadCompleted(DownloadStatus.CancelDownload);
                        return;
                    }
                    else if (isError)
                    {
                        OnDownloadCompleted(DownloadStatus.Fail);
                        return;
                    }
                    else if (IsPauseDownload)//暂停下载
                    {
                        System.Threading.Thread.Sleep(50);
                        continue;
                    }
                    else if (isResponse)
                    {
                        break;
                    }
                    else
                    {
                        System.Threading.Thread.Sleep(50);
                    }
                }
                stream = response.GetResponseStream();

                // onceSize becomes 0 only once downloadSize is no longer below fileSize, so this
                // loop ends when the expected size is reached or a return leaves the method.
                while (onceSize > 0)
                {
                    if (IsCancelDownload)
                    {
                        OnDownloadCompleted(DownloadStatus.CancelDownload);
                        return;
                    }
                    else if (IsPauseDownload)//暂停下载
                    {
                        System.Threading.Thread.Sleep(500);
                        continue;
                    }
                    try
                    {
                        buffer = new byte[onceSize];

                        // Read may return fewer bytes than requested. Only the bytes actually
                        // returned are written.
                        bytesDownloaded = stream.Read(buffer, 0, (int)onceSize);

                        if (bytesDownloaded <= 0)//没有获取到数据就是下载失败。
                        {
                            OnDownloadCompleted(DownloadStatus.Fail);
                            return;
                        }
                        // The file is created only after the first non-empty read, so a request
                        // that fails earlier leaves no file; FileMode.Create overwrites any
                        // existing file of that name.
                        if (fs == null)
                        {
                            try
                            {
                                // fileName is replaced by the resolved full path here, so from now
                                // on the completion event carries that path instead of the name
                                // passed to StartDownload.
                                fileName = UpdateHelper.GetUpdateFullFileName(AppDomain.CurrentDomain.BaseDirectory,this.fileName);
								fs = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.None);
                            }
                            catch (Exception ex)
                            {
                                OnDownloadCompleted(DownloadStatus.CreateFail, ex.ToString());
                                LogHelper.ErrorLog(GetType(), "创建文件失败：", ex);
                                return;
                            }
                        }
                        fs.Write(buffer, 0, (int)bytesDownloaded);
                        System.Threading.Thread.Sleep(1);
                    }
                    catch (Exception ex)
                    {
                        LogHelper.ErrorLog(GetType(), "#文件下载发生异常197# url=" + url, ex);
                        OnDownloadCompleted(DownloadStatus.Fail, ex.ToString());
                        return;
                    }

                    downloadSize += bytesDownloaded;//已经获得的数据长度

                    //判断是否还有要下载的数据块
                    if (this.fileSize > downloadSize)
                    {
                        // The next request is the smaller of the current chunk and what remains,
                        // and it never grows back. Example with fileSize 120000: after two reads
                        // of 51200 the remainder is 17600, so the third request is 17600. A short
                        // read adds only its own count, and the next size is recomputed from the
                        // remainder.
                        onceSize = this.fileSize - downloadSize > onceSize ? onceSize : this.fileSize - downloadSize;
                    }
                    else
                    {
                        onceSize = 0;
                    }
                }

            }
            catch (Exception ex)
            {
                // Errors outside the chunk loop end here with Fail, for example an invalid address
                // or a failure to get the response stream.
                LogHelper.ErrorLog(GetType(), "#文件下载发生异常214# url=" + url + " ,downloadSize=" + downloadSize + ",fileSize="+fileSize, ex);
                OnDownloadCompleted(DownloadStatus.Fail, ex.ToString());
                return;
            }
            finally
            {
                // Runs on every path out of the try block. On the early returns the completion
                // event has already been raised before these resources are released; only the
                // success and size-mismatch results below fire after the file is closed.
                try
                {
                    if (fs != null)
                    {
                        fs.Dispose();
                        fs = null;
                    }
                    if (stream != null)
                    {
                        stream.Dispose();
                        stream = null;
                    }
                    if (response != null)
                        response.Close();
                    if (request != null)
                    {
                        request = null;
                    }
                }
                catch (Exception)
                {
                    System.GC.Collect();
                }
            }
            // Reached only when no return was taken, so a cancelled or failed download has already
            // raised its single completion event.
            if (downloadSize != this.fileSize)
            {
                OnDownloadCompleted(DownloadStatus.Fail);
            }
            else
            {
                OnDownloadCompleted(DownloadStatus.Success);
            }
        }

        /// <summary>
        /// Samples downloadSize once a second and raises DownloadProgress with size, speed, elapsed
        /// time and remaining time. Speed is the byte growth since the previous sample. With
        /// fileSize 1000000, 400000 downloaded and 300000 at the last sample, it reports 100000
        /// bytes per second, 40 percent and 6 seconds remaining.
        /// </summary>
        private void Progress()
        {
            var args = new DownloadProgressEventArgs() { FileSize = fileSize, FileSizeStr = HttpHelper.GetByteSizeStr(fileSize) };
            long lastSize = 0;
            long downloadSpeed = 0;
            long curDownloadSize = 0;
            var downloadTimer = new System.Diagnostics.Stopwatch();
            downloadTimer.Restart();
            while (true)
            {
                // A cancel ends reporting at once, without a final report.
                if (IsCancelDownload)
                    return;
                // Read before the size, so after the last chunk the final size is still reported.
                bool exit = isExit;
                curDownloadSize = downloadSize;//当前已经下载大小。
                args.DownloadSize = curDownloadSize;
                args.DownloadSizeStr = HttpHelper.GetByteSizeStr(curDownloadSize);

                downloadSpeed = curDownloadSize - lastSize;
                lastSize = curDownloadSize;

                args.DownloadSpeed = string.Format("{0}/s", HttpHelper.GetByteSizeStr(downloadSpeed));

                var time = downloadTimer.Elapsed;
                // Convert.ToInt64 rounds the elapsed seconds to the nearest whole number.
                args.DownloadTime = Convert.ToInt64(time.TotalSeconds);
                args.DownloadTimeStr = HttpHelper.GetTimeStr(time);

                long remainSize = fileSize - curDownloadSize;//剩余大小。
                // Taken once downloadSize meets fileSize, and also for a zero or negative
                // fileSize, which keeps the division by fileSize below from running.
                if (remainSize <= 0)
                {
                    args.DownloadPercent = 100;
                    args.RemainTime = 0;
                    args.TotalTime = args.DownloadTime;
                }
                else
                {
                    args.DownloadPercent = (int)(curDownloadSize * 100 / fileSize);
                    if (downloadSpeed == 0)//下载速度为0。
                    {
                        // A stalled sample reports 100 days (8640000 seconds), which GetTimeStr
                        // shows as its over-3-days text.
                        long hundredDays = 100 * 24 * 3600;
                        args.RemainTime = hundredDays;
                        args.TotalTime = hundredDays + args.DownloadTime;
                    }
                    else
                    {
                        long remainTime = remainSize / downloadSpeed;
                        args.RemainTime = remainTime;
                        args.TotalTime = remainTime + args.DownloadTime;
                    }
                }
                args.RemainTimeStr = HttpHelper.GetTimeStr(TimeSpan.FromSeconds(args.RemainTime));
                args.TotalTimeStr = HttpHelper.GetTimeStr(TimeSpan.FromSeconds(args.TotalTime));

                if (DownloadProgress != null)
                {
                    DownloadProgress(this, args);
                }
                // The 100% report is always raised once before the loop stops. isExit is set by
                // any completion event, so reporting stops after a failure as well.
                if (remainSize <= 0 || exit)
                    return;
                System.Threading.Thread.Sleep(1000);
            }
        }

        /// <summary>
        /// Sets isExit before calling any handler, so the progress task stops after its next sample
        /// even when no completion handler is attached.
        /// </summary>
        private void OnDownloadCompleted(DownloadStatus status, string hint = null)
        {
            isExit = true;
            if (DownloadCompleted != null)
            {
                var args = new DownloadCompletedEventArgs();
                args.Status = status;
                args.Hint = hint;
                args.FileName = this.fileName;
                DownloadCompleted(this, args);
            }
        }
    }
}
