/*
 * Modal dialog that asks yes/no or only asks for acknowledgement. Callers call ShowMessage to set
 * the text and buttons, then ShowDialog, then read IsConfirm, which each button sets before
 * closing the window.
 */
using System.Windows;
using EmptyWindow;

namespace MineTec.ShellPlugin
{
    /// <summary>
    /// MessageWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MessageWindow : EmptyWindowControl
    {
        public MessageWindow()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Starts false, so a window closed without either button reports not confirmed.
        /// </summary>
        private bool _isConfirm;
        /// <summary>
        /// 是否确认
        /// </summary>
        public bool IsConfirm
        {
            get { return _isConfirm; }
            set { _isConfirm = value; }
        }

        /// <summary>
        /// 显示警告信息
        /// </summary>
        /// <param name="message"></param>
        public void ShowMessage(string message, bool isReturn = true)
        {
            messageText.Text = message;
            // With isReturn false only the confirm button remains, labelled 退出 instead of 是.
            cancelBtn.Visibility = isReturn ? Visibility.Visible : Visibility.Collapsed;
            confirmBtn.Content = isReturn ? "是" : "退出";
        }

        private void ConfirmBtn_OnClick(object sender, RoutedEventArgs e)
        {
            this.IsConfirm = true;
            this.Close();
        }

        private void CancelBtn_OnClick(object sender, RoutedEventArgs e)
        {
            this.IsConfirm = false;
            this.Close();
        }
    }
}
