/*
 * Shows a modal message window with a title, text and either OK alone or OK and Cancel, and
 * returns a MessageBoxResult instead of Window's bool? result; the title area lets the window be
 * dragged and has its own close button.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace UpdateDetection.View
{
    /// <summary>
    /// MessagePopup.xaml 的交互逻辑
    /// </summary>
    public partial class MessagePopup
    {
       
        public MessagePopup(string title, string caption, MessageBoxButton buttons = MessageBoxButton.OKCancel, MessageBoxImage image = MessageBoxImage.Asterisk)
            :this()
        {
            this.lblTitle.Content = title;
            this.txtMessage.Text = caption;

            // Other button sets leave the buttons as the XAML defines them.
            switch (buttons)
            {
                case MessageBoxButton.OK:
                    this.OkButton.Visibility = Visibility.Visible;
                    this.CancelButton.Visibility = Visibility.Collapsed;
                    this.OkButton.Content = "确定";
                    break;
                case MessageBoxButton.OKCancel:
                    this.CancelButton.Visibility = Visibility.Visible;
                    this.OkButton.Visibility = Visibility.Visible;
                    this.OkButton.Content = "确定";
                    this.CancelButton.Content = "取消";
                    break;
                default:
                    break;
            }
            // Cancel is the default, so closing the window any way other than the OK button yields
            // Cancel.
            this.DialogResult = MessageBoxResult.Cancel;
        }

         /// <summary>
         /// Hides Window.DialogResult and holds the button choice as a MessageBoxResult for
         /// ShowDialog to return.
         /// </summary>
         private new MessageBoxResult DialogResult { get; set; }  

        public MessagePopup()
        {
            InitializeComponent();
        }


        private void Ok_Button_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = MessageBoxResult.OK;
            this.Close();
        }
        private void Cancel_Button_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = MessageBoxResult.Cancel;
            this.Close();
        }
        /// <summary>
        /// This hides rather than overrides Window.ShowDialog, so only calls through a
        /// MessagePopup-typed reference get the MessageBoxResult; it blocks until the window
        /// closes.
        /// </summary>
        public new MessageBoxResult ShowDialog()
        {
            base.ShowDialog();
            return DialogResult;
        }


        private void Window_Closed(object sender, EventArgs e)
        {

        }

        private void WMbtClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void UIElement_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove is called only while the left button is down, since it throws otherwise.
            if (e.LeftButton == MouseButtonState.Pressed) DragMove();
        }
    }
}
