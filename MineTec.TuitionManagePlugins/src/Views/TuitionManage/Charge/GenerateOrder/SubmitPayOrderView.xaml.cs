/*
 * Order confirmation dialog. It closes on cancel or when a ClosePayOrderView message arrives, and
 * it listens only between loading and closing.
 */
using System;
using System.Windows;
using GalaSoft.MvvmLight.Messaging;
using MineTec.TuitionManagePlugins.Models.Enum;
using MineTec.TuitionManagePlugins.Models.JsonData.TuitionManage;

namespace MineTec.TuitionManagePlugins.Views.TuitionManage.Charge.GenerateOrder
{
    /// <summary>
    /// SubmitPayOrderView.xaml 的交互逻辑：确认缴费订单，订单生成后由 ClosePayOrderView 消息关闭
    /// </summary>
    public partial class SubmitPayOrderView : CustomControls.NormalWindow
    {
        /// <param name="order">待确认的缴费订单；界面内容来自 DataContext（SubmitPayOrderViewModel）</param>
        public SubmitPayOrderView(Json_CreatePayOrder order)
        {
            InitializeComponent();
            this.Loaded += SubmitPayOrderView_Loaded;
            this.Closed += SubmitPayOrderView_Closed;
        }

        /// <summary>
        /// 打开后才注册：收到 ClosePayOrderView 即关闭
        /// </summary>
        private void SubmitPayOrderView_Loaded(object sender, RoutedEventArgs e)
        {
            // Whatever the bool carries, the window closes; a message sent before Loaded is not
            // received.
            Messenger.Default.Register<bool>(this, MessageTokenType.ClosePayOrderView, M => this.Close());
        }

        private void SubmitPayOrderView_Closed(object sender, EventArgs e)
        {
            // Unregistering on close stops a closed dialog from reacting to the next order's
            // ClosePayOrderView message.
            Messenger.Default.Unregister(this);
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            // Cancel only closes the window; this handler sends nothing.
            this.Close();
        }
    }
}
