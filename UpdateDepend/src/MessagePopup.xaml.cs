/*
 * Modal message window in the style of MessageBox. The constructor sets the title, the text and
 * which buttons show. Each button handler records a MessageBoxResult and closes the window, and
 * ShowDialog returns that recorded value.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace UpdateDepend
{
    /// <summary>
    /// MessagePopup.xaml 的交互逻辑
    /// </summary>
    public partial class MessagePopup : Window
    {
        /// <summary>
        /// This private property shadows Window.DialogResult. Assigning it therefore neither closes
        /// the window nor changes what base.ShowDialog returns, which is why each handler calls
        /// Close itself.
        /// </summary>
        MessageBoxResult DialogResult { get; set; }

        public MessagePopup(string title, string caption, MessageBoxButton buttons = MessageBoxButton.OKCancel, MessageBoxImage image = MessageBoxImage.Information)
            : this()
        {
            lblTitle.Content = title;
            txtMessage.Text = caption;
            // YesNo, YesNoCancel and any other value leave the buttons' visibility and text
            // unchanged.
            switch (buttons)
            {
                case MessageBoxButton.OK:

                    OkButton.Visibility = Visibility.Visible;
                    CancelButton.Visibility = Visibility.Hidden;                   
                    OkButton.Content = "确定";
                    break;
                case MessageBoxButton.YesNo:
                    break;
                case MessageBoxButton.YesNoCancel:
                    break;
                case MessageBoxButton.OKCancel:
                    CancelButton.Visibility = Visibility.Visible;
                    OkButton.Visibility = Visibility.Visible;
                    OkButton.Content = "确定";
                    CancelButton.Content = "取消";
                    break;
                default:
                    break;
            }
            // Defaults to Cancel, so a close through WMbtClose_Click or any path other than the OK
            // button returns Cancel.
            DialogResult = MessageBoxResult.Cancel;
        }

        public MessagePopup()
        {
            InitializeComponent();
        }

        private void Ok_Button_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = MessageBoxResult.OK;
            this.Close();
        }

        private void Cancel_Button_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = MessageBoxResult.Cancel;
            this.Close();
        }



        /// <summary>
        /// Declared with new, not override. A caller holding the window as a Window reference gets
        /// the base method and never sees this MessageBoxResult.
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
            // Drags the borderless window only while the left button is held.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }
    }
}
