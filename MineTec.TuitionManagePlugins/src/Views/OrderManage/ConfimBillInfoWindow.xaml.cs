/*
 * Confirmation window that closes when the cancel button is clicked or when a bool message arrives
 * with the OpenSaveBillInfoWindow token; on closing it removes its messenger registrations.
 */
using CustomControls;
using System.ComponentModel;
using System.Windows;

namespace MineTec.TuitionManagePlugins.Views.OrderManage
{
    /// <summary>
    /// ConfimBillInfoWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ConfimBillInfoWindow : NormalWindow
    {
        public ConfimBillInfoWindow()
        {
            InitializeComponent();
            // The bool value is ignored, so any message on this token closes the window.
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Register<bool>(this, Models.Enum.MessageTokenType.OpenSaveBillInfoWindow, x =>
            {
                this.Close();
            });
        }

        private void cancelbtn_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void NormalWindow_Closing(object sender, CancelEventArgs e)
        {
           
            // Removes every registration this window holds, so later messages no longer reach a
            // closed window.
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Unregister(this);
        }
    }
}
