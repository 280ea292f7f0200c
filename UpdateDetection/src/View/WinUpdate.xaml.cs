/*
 * Runs the update dialog as a set of tabs, one per state: checking, up to date, mandatory update,
 * optional update, downloading and unzipping. ShowWindow stores the check result and either opens
 * the window modally or, if it is already open, switches tabs. The loaded handler then picks the
 * tab from that stored result. Each tab change resizes the window and sets its title buttons.
 * Closing from the mandatory or optional tab reports a cancel status through the helper, so the
 * helper must be set before the window can close.
 */
using System;
using System.Windows;
using System.Windows.Input;
using UpdateDetection.Common;
using UpdateDetection.Enum;
using UpdateDetection.Model;

namespace UpdateDetection.View
{
    /// <summary>
    /// WinUpdate.xaml 的交互逻辑
    /// </summary>
    internal partial class WinUpdate
    {

        /// <summary>
        /// The current check result, where null means no result yet. ShowUpdate, GetNewVersionInfo
        /// and OnClosing read it.
        /// </summary>
        private JsonUpdateResult result;
        /// <summary>
        /// Set only through the write-only Helper property and used by btnUpdate_Click and
        /// OnClosing.
        /// </summary>
        private UpdateDetectionHelper helper;

        internal WinUpdate()
        {
            InitializeComponent();
            Loaded += OnLoaded;
            Closing += OnClosing;
        }

        public UpdateDetectionHelper Helper
        {
            set { helper = value; }
        }

        /// <summary>
        /// On the first call the window isn't loaded, so ShowDialog blocks until it closes and
        /// OnLoaded chooses the tab. Later calls change tabs directly, so they must run on the
        /// window's thread.
        /// </summary>
        public void ShowWindow(JsonUpdateResult result = null)
        {
            this.result = result;
            if (!IsLoaded)
            {
                ShowDialog();
            }
            else if (result == null)
            {
                tabGetVersion.IsSelected = true;
            }
            else
            {
                ShowUpdate();
            }
        }

        /// <summary>
        /// Posted through the Dispatcher so it can be called from another thread. It returns before
        /// the tab actually changes.
        /// </summary>
        public void ShowNoRefresh()
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                tabShowVersionIsNew.IsSelected = true;
                txtShowVersionHint.Text = "您已经是最新版了：" + CommonHelper.GetShowVersion(UpdateConfig.Instance.Config.ProVersionCode);
            }));
        }

        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            // Hooked before the first tab is selected, so the selection below already applies that
            // tab's height and buttons.
            tabMain.SelectionChanged += tabMain_SelectionChanged;
            if (result == null)
            {
                tabGetVersion.IsSelected = true;
            }
            else
            {
                ShowUpdate();
            }
        }

        /// <summary>
        /// Status tabs use a height of 160 and the tabs with change notes use 290. While unzipping,
        /// the close button is collapsed, so the user can only minimize.
        /// </summary>
        private void tabMain_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (tabDesZipFile.IsSelected)//update
            {
                Height = 160;
                txtTitle.Text = "正在更新";
                BtnTitleMinButton.Visibility = Visibility.Visible;
                BtnTitleCloseButton.Visibility = Visibility.Collapsed;
            }
            else if (tabDownloadFile.IsSelected)//update
            {
                Height = 160;
                txtTitle.Text = "正在下载更新文件";
                BtnTitleMinButton.Visibility = Visibility.Visible;
                BtnTitleCloseButton.Visibility = Visibility.Visible;
            }
            else if (tabGetVersion.IsSelected)
            {
                Height = 160;
                txtTitle.Text = "软件升级";
                BtnTitleMinButton.Visibility = Visibility.Hidden;
                BtnTitleCloseButton.Visibility = Visibility.Visible;
            }
            else if (tabShowVersionIsNew.IsSelected)
            {
                Height = 160;
                txtTitle.Text = "软件升级";
                BtnTitleMinButton.Visibility = Visibility.Hidden;
                BtnTitleCloseButton.Visibility = Visibility.Visible;
            }
            else if (tabUpdateTrue.IsSelected)
            {
                Height = 290;
                txtTitle.Text = "软件升级";
                BtnTitleMinButton.Visibility = Visibility.Visible;
                BtnTitleCloseButton.Visibility = Visibility.Visible;
            }
            else if (tabUpdateFalse.IsSelected)
            {
                Height = 290;
                txtTitle.Text = "软件升级";
                BtnTitleMinButton.Visibility = Visibility.Visible;
                BtnTitleCloseButton.Visibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// The mandatory and optional tabs have separate controls (the ones suffixed "1" belong to
        /// the optional tab), so each branch fills its own controls. result must be non-null here.
        /// </summary>
        private void ShowUpdate()
        {
            var oldVersion = CommonHelper.GetShowVersion(UpdateConfig.Instance.Config.ProVersionCode);
            if (result.IsMustUpdate)
            {
                tabUpdateTrue.IsSelected = true;
                txtUpdateContent.Text = result.ChangeNote;
                txtCurVersion.Text = oldVersion;
                txtNewVersion.Text = GetNewVersionInfo();
            }
            else
            {
                tabUpdateFalse.IsSelected = true;
                txtUpdateContent1.Text = result.ChangeNote;
                txtCurVersion1.Text = oldVersion;
                txtNewVersion1.Text = GetNewVersionInfo();
            }
        }
        /// <summary>
        /// For example, NewesProVersionCode "0102000005" with FileSize 1536 gives
        /// "v1.0.2000005/1.50 K".
        /// </summary>
        private string GetNewVersionInfo()
        {
            return string.Format("{0}/{1}", CommonHelper.GetShowVersion(result.NewesProVersionCode), CommonHelper.GetByteSizeStr(result.FileSize));
        }
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void btnUpdate_Click(object sender, RoutedEventArgs e)
        {
            // The confirmation is modal, and the update executable is started only if the user
            // presses OK.
            var res = ShowMessage("下载更新将强制关闭当前运行的程序，\r\n你确定要开始更新吗？", "提醒", MessageBoxButton.OKCancel);
            if (res == MessageBoxResult.OK)
            {
                helper.StartUpdateExe(result);
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void ProDownload_OnValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
        }

        private void btnCancelDownload_Click(object sender, RoutedEventArgs e)
        {
        }

        private void DpnlTitle_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

            // DragMove is only valid while the left button is held, so the call is guarded by that
            // check.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }
        /// <summary>
        /// Reports how the dialog ended: the mandatory tab reports CancelUpdateExit, the optional
        /// tab reports CancelUpdateLogin, and any other tab reports nothing.
        /// </summary>
        private void OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (tabUpdateTrue.IsSelected)
            {
                helper.OnUpdateDetectionCompleted(UpdateStatus.CancelUpdateExit,null);
            }
            else if (tabUpdateFalse.IsSelected)
            {
                // 勾选“不再提醒”后，这个版本的可选更新不再提示
                if (chkRemind.IsChecked == true)
                {
                    // result is non-null here, because only ShowUpdate selects the optional tab.
                    UpdateConfig.Instance.SaveRemineVersion(result.NewesProVersionCode);
                }
                helper.OnUpdateDetectionCompleted(UpdateStatus.CancelUpdateLogin,null);
            }
        }

        private void BtnTitleCloseButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void BtnTitleMinButton_Click(object sender, RoutedEventArgs e)
        {
            this.WindowState = System.Windows.WindowState.Minimized;
        }

        private void BtnCancelGetVersion_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Marshals to the UI thread, shows an OK-only popup, then closes the window once it is
        /// dismissed. That close runs OnClosing. A call with just two strings binds to this
        /// overload.
        /// </summary>
        internal void ShowMessage(string caption, string title)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                ShowMessage(caption, title, MessageBoxButton.OK);
                Close();
            }));
        }

        /// <summary>
        /// The popup is owned by and centred on this window. Its constructor takes the title first
        /// and the caption second, and the pressed button's result is returned.
        /// </summary>
        private MessageBoxResult ShowMessage(string caption, string title, MessageBoxButton buttons = MessageBoxButton.OKCancel)
        {
            var messageBox = new MessagePopup(title, caption, buttons, MessageBoxImage.Information);
            messageBox.Owner = this;
            messageBox.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            return messageBox.ShowDialog();
        }
    }
}
