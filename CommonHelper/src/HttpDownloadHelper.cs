/*
 * Downloads one URL to a local file on a background task and reports the outcome through the
 * DownloadCompleted event. StartDownload stores the path, URL and optional id in fields and starts
 * Download2. Download2 reads the response in 51200-byte chunks, creates the file lazily on the
 * first non-empty chunk, and checks the cancel flag before each read. Every exit path goes through
 * OnDownloadCompleted, whose isExit latch lets only the first status through, so cancellation,
 * failure and success never report twice. Setting IsCancelDownload to true from another thread
 * ends the loop at its next check.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace CommonHelper
{
    public class HttpDownloadHelper
    {
        private string fileName;
        private string url;
        private string fileId;
        private Dictionary<string, string> dictHeader;
        /// <summary>
        /// Taken from the response Content-Length; it stays 0 when the server sends no length.
        /// </summary>
        private long fileSize = 0;
        /// <summary>
        /// Latch set by the first OnDownloadCompleted call and never cleared, so an instance
        /// reports completion once; a second StartDownload on the same object raises no event.
        /// </summary>
        private bool isExit = false;

        private bool isCancelDownload;
        private long downloadSize = 0;

        public HttpDownloadHelper()
        {
            this.isCancelDownload = false;
        }

        public delegate void DownloadCompletedHandel(object sender, DownloadCompletedEventArgs e);

        public event DownloadCompletedHandel DownloadCompleted;

        public delegate void DownloadProgressHandel(object sender, DownloadProgressEventArgs e);

        public event DownloadProgressHandel DownloadProgress;

        public bool IsCancelDownload
        {
            get { return isCancelDownload; }
            // Setting true reports CancelDownload at once; the download loop later sees the flag
            // and deletes the partial file, and its own cancel report is dropped by the isExit
            // latch.
            set
            {
                this.isCancelDownload = value;
                if (value)
                {
                    OnDownloadCompleted(DownloadStatus.CancelDownload);
                }
            }
        }

        /// <summary>
        /// 启动下载
        /// </summary>
        /// <param name="localFilePath">文件保存的本地路径，包括文件名</param>
        /// <param name="serverurl">下载的URL</param>
        public void StartDownload(string localFilePath, string serverurl, string fileId = null)
        {
            this.fileName = localFilePath;
            this.url = serverurl;
            this.fileId = fileId;
            // Returns immediately; the result arrives only through DownloadCompleted, which is
            // raised on the background thread.
            Task.Factory.StartNew(Download2);
        }

        private void Download2()
        {
            long maxCountSize = 51200; //最大下载流

            //Buffer to read stream 
            byte[] buffer;
            FileStream fileStream = null;
            Stream stream = null;
            HttpWebRequest req = null;
            HttpWebResponse response = null;

            try
            {
                GC.Collect();

                // Process-wide setting that raises the connection limit for every ServicePoint,
                // not just this request.
                ServicePointManager.DefaultConnectionLimit = 512;
                req = (HttpWebRequest)WebRequest.Create(url);

                req.Method = "GET";
                req.KeepAlive = false;
                req.Proxy = null;
                // Timeout (120000 ms, two minutes) bounds getting the response; ReadWriteTimeout
                // (300000 ms, five minutes) bounds each stream read.
                req.Timeout = 120000;
                req.ReadWriteTimeout = 300000;

                response = (HttpWebResponse)req.GetResponse();
                // Error statuses usually surface as a WebException from GetResponse; this check
                // also rejects other non-200 results such as partial content.
                if (response.StatusCode != HttpStatusCode.OK)
                {
                    OnDownloadCompleted(DownloadStatus.Fail);
                    return;
                }

                String ct = response.ContentType.ToLower();
                // A text content type is treated as a server error message: the body is read as
                // UTF-8 and passed as the hint instead of being saved.
                if (ct.StartsWith("text"))
                {
                    stream = response.GetResponseStream();
                    StreamReader sr = new System.IO.StreamReader(stream, Encoding.UTF8);
                    String err = sr.ReadToEnd();
                    sr.Close();
                    OnDownloadCompleted(DownloadStatus.Fail, err);
                    return;
                }

                long totalLength = response.ContentLength;
                if (totalLength != -1)
                {
                    fileSize = totalLength;
                }

                stream = response.GetResponseStream();

                int size = (int)maxCountSize;
                //读取流创建bufferSize长度的buffer字节数据 

                while (true)
                {
                    // Checked before every read, so cancellation takes effect within one chunk;
                    // the file is disposed before deletion because it was opened with
                    // FileShare.None.
                    if (this.IsCancelDownload)
                    {
                        OnDownloadCompleted(DownloadStatus.CancelDownload);
                        try
                        {
                            if (fileStream != null)
                            {
                                fileStream.Dispose();
                                File.Delete(fileName);
                            }
                        }
                        catch (Exception e)
                        {
                            Log.SaveAs("#下载失败，#135#" + url + " , " + e.ToString());
                        }
                        return;
                    }


                    buffer = new byte[maxCountSize];
                    size = stream.Read(buffer, 0, (int)maxCountSize);
                    // A read of zero ends the stream, so an empty body finishes with Success
                    // without ever creating a file.
                    if (size <= 0) //当读取返回值为0的时候说明读取完毕 
                    {
                        if (fileStream != null)
                        {
                            fileStream.Dispose();
                        }

                        OnDownloadCompleted(DownloadStatus.Success);
                        return;
                    }

                    downloadSize += size;

                    // Created on the first data chunk only; FileMode.Create overwrites any
                    // existing file, and failing to create it reports CreateFail.
                    if (fileStream == null)
                    {
                        try
                        {
                            fileStream = new FileStream(fileName, System.IO.FileMode.Create, System.IO.FileAccess.Write, FileShare.None);
                        }
                        catch (Exception e)
                        {
                            Log.SaveAs("#下载失败，#135#" + url + " , " + e.ToString());
                            OnDownloadCompleted(DownloadStatus.CreateFail, e.ToString());
                            return;
                        }
                    }
                    

                    fileStream.Write(buffer, 0, size);
                    fileStream.Flush();
                    Log.SaveAs("#下载成功，服务器上文件不存在#" + url);

                    // Yields the thread for about a millisecond between chunks.
                    System.Threading.Thread.Sleep(1);
                }
            }
            catch (WebException e)
            {
                OnDownloadCompleted(DownloadStatus.Fail, e.ToString());
                Log.SaveAs(this.GetType(), $"【Download2方法报错】##191错误信息：" + e.Message);
                return;
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("下载失败，#202#错误码：" + ex.ToString() + " , url=" + url);
                Log.SaveAs(this.GetType(), $"【Download2方法报错】##198错误信息：" + ex.Message);
                OnDownloadCompleted(DownloadStatus.Fail, ex.ToString());
                return;
            }
            finally
            {
                // Runs on every exit, including after the cancel and success branches have already
                // disposed the file stream; disposing a stream again has no effect.
                try
                {
                    if (fileStream != null)
                    {
                        fileStream.Dispose();
                        fileStream = null;
                    }
                    if (stream != null)
                    {
                        stream.Dispose();
                        stream = null;
                    }
                    if (response != null)
                    {
                        response.Close();
                    }
                    if (req != null)
                    {
                        req = null;
                    }
                }
                catch (Exception)
                {
                    System.GC.Collect();
                }
            }
        }

        /// <summary>
        /// Builds the event args from the fields set by StartDownload and Download2; the hint is
        /// the server's text body or exception text, or null.
        /// </summary>
        private void OnDownloadCompleted(DownloadStatus status, string hint = null)
        {
            if (isExit == true) return;
            isExit = true;
            if (this.DownloadCompleted != null)
            {
                var e = new DownloadCompletedEventArgs
                {
                    Status = status,
                    Hint = hint,
                    DictHeader = dictHeader,
                    FileName = fileName,
                    FileSize = fileSize,
                    FileId = fileId
                };
                this.DownloadCompleted(this, e);

            }
        }

    }

    /// <summary>
    /// HTTP下载完成事件的参数
    /// </summary>
    public class DownloadCompletedEventArgs : EventArgs
    {
        /// <summary>
        /// Echoes the optional id passed to StartDownload, so it may be null.
        /// </summary>
        public string FileId { get; set; }

        public DownloadStatus Status { get; set; }

        public string Hint { get; set; }

        public string FileName { get; set; }

        /// <summary>
        /// The response Content-Length, or 0 when the server did not send one.
        /// </summary>
        public Int64 FileSize { get; set; }

        /// <summary>
        /// 下载完成后的数据流响应头
        /// </summary>
        public Dictionary<string, string> DictHeader { get; set; }
    }

    /// <summary>
    /// HTTP下载进度事件的参数
    /// </summary>
    public class DownloadProgressEventArgs : EventArgs
    {
        /// <summary>
        /// 文件ID
        /// </summary>
        public string FileId { get; set; }

        /// <summary>
        /// 文件大小（字节）
        /// </summary>
        public long FileSize { get; set; }

        /// <summary>
        /// 文件大小格式化
        /// </summary>
        public string FileSizeStr { get; set; }

        /// <summary>
        /// 文件已下载的大小（字节）
        /// </summary>
        public long DownloadSize { get; set; }
        public string DownloadSizeStr { get; set; }

        /// <summary>
        /// 百分比
        /// </summary>
        public int DownloadPercent { get; set; }

        /// <summary>
        /// 文件下载速度
        /// </summary>
        public string DownloadSpeed { get; set; }

        /// <summary>
        /// 已用时间（秒）
        /// </summary>
        public long DownloadTime { get; set; }
        public string DownloadTimeStr { get; set; }

        /// <summary>
        /// 预计总时间（秒）
        /// </summary>
        public long TotalTime { get; set; }
        public string TotalTimeStr { get; set; }

        /// <summary>
        ///  剩余时间（秒）
        /// </summary>
        public long RemainTime { get; set; }
        public string RemainTimeStr { get; set; }
    }
}
