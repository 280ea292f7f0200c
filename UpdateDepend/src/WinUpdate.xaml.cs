/*
 * Downloads an update package, applies it, and then restarts the program it updates, switching
 * between a download tab and an apply tab as it goes. Window_Loaded starts the sequence:
 * StartDownload stops the program named in downloadArg.StartName and starts HttpDownloadNew, whose
 * progress and completion events drive the first tab. A Success completion hands the file to
 * FileUpdate, whose events drive the second tab. When that finishes, the new versions are saved
 * and the program is started again. The downloadArg and download fields are shared by every step,
 * and cancelling works only once download has been assigned.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using UpdateDepend.Common.Download;
using UpdateDepend.Common;
using UpdateDepend.Models;
namespace UpdateDepend
{
    /// <summary>
    /// WinUpdate.xaml 的交互逻辑
    /// </summary>
    public partial class WinUpdate : Window
    {
        DownloadArg downloadArg;
        /// <summary>
        /// This stays null until DownloadUpdateFile runs, and btnCancelDownload_Click does nothing
        /// while it is null.
        /// </summary>
        IDownloadHelper download = null;

        string DownloadFileName
        {
            get
            {

                // Each read returns a new GUID name, so the name is read only once, when the
                // download starts. The path actually written comes back later in e.FileName.
                return string.Format("{0}.zip", Guid.NewGuid());
            }
        }

       


        public WinUpdate(DownloadArg arg)
        {
            InitializeComponent();

            downloadArg = arg;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The handler is attached before the tab is selected, so the selection below can set
            // the title and buttons for the download tab.
            tabMain.SelectionChanged += new SelectionChangedEventHandler(tabMain_SelectionChanged);
            tabDownloadFile.IsSelected = true;
            StartDownload();

        }

        void tabMain_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (tabDesZipFile.IsSelected)
            {
                this.Height = 160;
                txtTitle.Text = "正在更新";
                BtnTitleMinButton.Visibility = Visibility.Visible;
                // The close button is hidden because unpacking cannot be cancelled;
                // BtnTitleCloseButton_Click also ignores the apply tab.
                BtnTitleCloseButton.Visibility = Visibility.Hidden;

            }
            else if (tabDownloadFile.IsSelected)
            {
                this.Height = 160;
                txtTitle.Text = "正在下载更新文件";
                BtnTitleMinButton.Visibility = Visibility.Visible;
                BtnTitleCloseButton.Visibility = Visibility.Visible;
            }
        }

        private void BtnTitleCloseButton_Click(object sender, RoutedEventArgs e)
        {
            if (tabDesZipFile.IsSelected)
            {
                //不支持取消
            }
            else if (tabDownloadFile.IsSelected)
            {
                // Closing during a download goes through the same pause-and-confirm dialog as the
                // cancel button. The null event argument is never read there.
                btnCancelDownload_Click(btnCancelDownload, null);
            }
        }

        private void StartDownload()
        {
            // The target program is killed before the download starts, so it is not running while
            // its files are replaced.
            CloseAppliction(downloadArg.StartName);

            tabDownloadFile.IsSelected = true;
            // A Maximum of 100 lets DownloadPercent be used directly as the bar's Value.
            proDownload.Maximum = 100;

                DownloadUpdateFile();
        }


        private void CloseAppliction(string fileName)
        {
          
            if (AppOpenClose.IsRun(fileName))
            {
              
                AppOpenClose.Kill(fileName);
            }
        }


        private void DownloadUpdateFile()
        {

            download = new HttpDownloadNew();
            download.DownloadCompleted += new DownloadCompletedHandel(HttpDownloadOnDownloadCompleted);

            download.DownloadProgress += new DownloadProgressHandel(HttpDownloadOnDownloadProgress);
            download.StartDownload(downloadArg.DownloadUrl, DownloadFileName, downloadArg.FileSize);
        }

        private void HttpDownloadOnDownloadProgress(object sender, UpdateDepend.Models.Download.DownloadProgressEventArgs e)
        {
            // Controls are touched only inside Dispatcher.BeginInvoke, which runs the update on
            // the window's thread whatever thread raised the event.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                proDownload.Value = e.DownloadPercent;

            }));
        }

        private void HttpDownloadOnDownloadCompleted(object sender, UpdateDepend.Models.Download.DownloadCompletedEventArgs e)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
             {
                 // Success moves on to applying the update. CancelDownload closes the window
                 // quietly, CreateFail reports a permission problem, and every other status shows
                 // a generic failure before closing.
                 switch (e.Status)
                 {
                     case UpdateDepend.Models.Download.DownloadStatus.Success:
                         FileUpdateNow(e.FileName);
                         break;
                     case UpdateDepend.Models.Download.DownloadStatus.CancelDownload:
                         this.Close();
                         break;
                     case UpdateDepend.Models.Download.DownloadStatus.CreateFail:
                         this.ShowMessage("创建文件失败，请确保当前用户权限", "错误", MessageBoxButton.OK);
                         this.Close();
                         break;
                     default:
                         this.ShowMessage("下载更新文件失败，请重试。", "错误", MessageBoxButton.OK);
                         this.Close();
                         break;
                 }
             }));
        }

        //解压
        private void FileUpdateNow(string fileName)
        {
            // Selecting the apply tab fires tabMain_SelectionChanged, which hides the close
            // button.
            tabDesZipFile.IsSelected = true;
            FileUpdate fileUpdate = new FileUpdate();
            fileUpdate.FileUpdateProgressChanged += new FileUpdate.UpdateProgressChangedHandel(fileUpdate_FileUpdateProgressChanged);
            fileUpdate.FileUpdateCompleted += new FileUpdate.UpdateCompletedHandel(fileUpdate_FileUpdateCompleted);
            fileUpdate.StartUpdate(fileName);


        }

        void fileUpdate_FileUpdateCompleted(object sender, UpdateDepend.Models.FileUpdate.FileUpdateCompletedEventArgs e)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
           {
               // Only Success and Faild are handled; for any other status the window stays open.
               switch (e.FileUpdateStatus)
               {
                   case UpdateDepend.Models.FileUpdate.FileUpdateStatus.Success:
                       // The version codes are saved before the relaunch, so they are kept even
                       // when the program fails to start.
                       UpdateConfig.Instance.SaveConfig(downloadArg.ProVersionCode, downloadArg.DependProVersionCode);
                       string message = string.Empty;
                       bool started = AppOpenClose.Run(downloadArg.StartName, out message);
                       if (!started)
                       {
                           this.ShowMessage(message, "错误", MessageBoxButton.OK);
                       }
                       this.Close();
                       break;
                   case UpdateDepend.Models.FileUpdate.FileUpdateStatus.Faild:
                       this.ShowMessage(e.Argment,"提示",MessageBoxButton.OK);
                       this.Close();
                       break;
               }
           }));
        }

        void fileUpdate_FileUpdateProgressChanged(object sender, UpdateDepend.Models.FileUpdate.FileUpdateProgressChangedEventArgs e)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
               {
                   // A Process of -1 carries the file total as an int. For example, an Argument of
                   // 25 sets Maximum to 25, and Processes 1 to 25 then move the bar while Argument
                   // supplies the hint text.
                   if (e.Process == -1)
                   {
                       proUpdate.Maximum = (int)e.Argument;
                   }
                   else
                   {
                       proUpdate.Value = e.Process;
                       txtUpdateHint.Text = e.Argument as string;

                   }
               }));
        }

        //取消下载按钮
        private void btnCancelDownload_Click(object sender, RoutedEventArgs e)
        {
            if (download == null) return;
            //暂停下载
            download.IsPauseDownload = true;
            // The download stays paused while the dialog is open. OK sets the cancel flag; any
            // other answer clears the pause flag and the download continues.
            var result = ShowMessage("取消下载将停止当前更新，\r\n你确定要停止更新吗？", "提醒");
            if (result == MessageBoxResult.OK)
            {
                download.IsCancelDownload = true;
            }
            else
            {
                download.IsPauseDownload = false;
            }
        }

      

        private void DpnlTitle_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }

        private void ProDownload_OnValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            int progress = 0;
            // Values above Maximum show 100%. Otherwise the cast truncates; for example, a Value
            // of 45.9 with a Maximum of 100 shows 45%.
            if (e.NewValue > proDownload.Maximum)
            {
                progress = 100;
            }
            else
            {
                progress =(int) (e.NewValue*100 / proDownload.Maximum);
            }

            txtDownloadProcess.Text = string.Format("总进度：{0}%", progress);
        }

        private void BtnTitleMinButton_Click(object sender, RoutedEventArgs e)
        {
            this.WindowState = System.Windows.WindowState.Minimized;

        }

        /// <summary>
        /// The caption is the message body and the title is the heading. They are passed to
        /// MessagePopup in the opposite order, and the buttons default to OK and Cancel.
        /// </summary>
        private MessageBoxResult ShowMessage(string caption, string title, MessageBoxButton buttons = MessageBoxButton.OKCancel)
        {
            MessagePopup mp = new MessagePopup(title, caption, buttons, MessageBoxImage.Information);
            mp.Owner = this;
            mp.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            return mp.ShowDialog();
        }
    }


}
