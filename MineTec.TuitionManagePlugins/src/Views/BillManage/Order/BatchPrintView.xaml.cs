/*
 * Holds a batch print window open until its BatchPrintViewModel sets IsCloseView, and lets other
 * code close it by a Messenger message. Once loaded it listens for the "BatchPrintViewClose"
 * token, and on close it unregisters that listener.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.WindowsUI;
using GalaSoft.MvvmLight.Messaging;
using MineTec.TuitionManagePlugins.ViewModels.BillManage.Order;

namespace MineTec.TuitionManagePlugins.Views.BillManage.Order
{
    /// <summary>
    /// BatchPrintView.xaml 的交互逻辑
    /// </summary>
    public partial class BatchPrintView
    {
        public BatchPrintView()
        {
            InitializeComponent();
            this.Loaded += BatchPrintView_Loaded;
            this.Closed += BatchPrintView_Closed;
            this.Closing += BatchPrintView_Closing;
        }

        /// <summary>
        /// Closing is cancelled only when DataContext is a BatchPrintViewModel whose IsCloseView is
        /// false; any other DataContext lets the window close.
        /// </summary>
        private void BatchPrintView_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if(DataContext is BatchPrintViewModel vm)
            {
                if(vm.IsCloseView == false)
                {
                    e.Cancel = true;
                }
            }
        }

        private void BatchPrintView_Closed(object sender, EventArgs e)
        {
            //注销消息信使
            Messenger.Default.Unregister(this);
        }

        private void BatchPrintView_Loaded(object sender, RoutedEventArgs e)
        {
            // The bool payload is ignored, so any bool sent with this token calls Close, which
            // still passes through the Closing check.
            Messenger.Default.Register<bool>(this, "BatchPrintViewClose", M => 
           {
               this.Close();
           });
        }

        /// <summary>
        /// Cancel takes the same Closing path, so it does nothing while IsCloseView is false.
        /// </summary>
        private void CancelButton_OnClick(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
