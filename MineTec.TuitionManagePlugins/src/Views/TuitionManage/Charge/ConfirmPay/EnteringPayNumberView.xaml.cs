/*
 * Dialog for entering a pay code. It closes on cancel, or when a payment-result message arrives on
 * the charge schedule token.
 */
using System;
using System.Windows;
using GalaSoft.MvvmLight.Messaging;
using MineTec.TuitionManagePlugins.Models.Enum;
using MineTec.TuitionManagePlugins.Models.Model.Params;

namespace MineTec.TuitionManagePlugins.Views.TuitionManage.Charge.ConfirmPay
{
    /// <summary>
    /// EnteringPayNumberView.xaml 的交互逻辑：输入支付宝/微信付款码；
    /// 支付成功时视图模型在 ChargesCheduleChanger 上发出 OpenPayResultInfo，本窗体随之关闭
    /// </summary>
    public partial class EnteringPayNumberView : CustomControls.NormalWindow
    {
        public EnteringPayNumberView()
        {
            InitializeComponent();
            this.Loaded += EnteringPayNumberView_Loaded;
            this.Closed += EnteringPayNumberView_Closed;
        }

        private void EnteringPayNumberView_Loaded(object sender, RoutedEventArgs e)
        {
            // Focus goes to the code box as soon as the window shows, so input lands there without
            // a click.
            txtNumber.Focus();
            Messenger.Default.Register<object>(this, MessageTokenType.ChargesCheduleChanger, M =>
            {
                // Other payloads on the same token are ignored; only an OpenPayResultInfo closes
                // the window.
                if (M is OpenPayResultInfo)
                {
                    this.Close();
                }
            });
        }

        private void EnteringPayNumberView_Closed(object sender, EventArgs e)
        {
            // Without this, the messenger could still deliver to the window after it has closed.
            Messenger.Default.Unregister(this);
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
