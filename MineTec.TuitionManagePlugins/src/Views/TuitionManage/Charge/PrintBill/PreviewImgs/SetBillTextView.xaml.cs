/*
 * Code-behind for a bill-text window that closes on Cancel or when the default MVVM Light
 * Messenger delivers a bool message with the ClosedSetBillNumberText token.
 */
using MineTec.TuitionManagePlugins.Models.Enum;
using System;
using System.Windows;
using System.Windows.Controls;

namespace MineTec.TuitionManagePlugins.Views.TuitionManage.Charge.PrintBill.PreviewImgs
{
    /// <summary>
    /// SetBillTextView.xaml 的交互逻辑
    /// </summary>
    public partial class SetBillTextView : CustomControls.NormalWindow
    {
        public SetBillTextView()
        {
            InitializeComponent();
            this.Loaded += SetBillTextView_Loaded;
            this.Closed += SetBillTextView_Closed;
        }

        private void SetBillTextView_Loaded(object sender, RoutedEventArgs e)
        {
            // Registering on Loaded means a message sent before loading is not received, and the
            // bool payload is ignored.
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Register<bool>(this, MessageTokenType.ClosedSetBillNumberText, (M) =>
            {
                this.Close();
            });
        }

        private void SetBillTextView_Closed(object sender, EventArgs e)
        {
            // Removes every registration for this window, so a closed window is not closed again.
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Unregister(this);
        }

        private void But_Cancel(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
