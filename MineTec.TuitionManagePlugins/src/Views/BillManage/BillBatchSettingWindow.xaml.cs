/*
 * Dialog that closes itself once a chosen template is broadcast, or when the user cancels.
 */
using System;
using System.Windows;
using CustomControls;
using GalaSoft.MvvmLight.Messaging;
using MineTec.TuitionManagePlugins.Models.Enum;
using MineTec.TuitionManagePlugins.Models.Model;

namespace MineTec.TuitionManagePlugins.Views.BillManage
{
    /// <summary>
    /// BillBatchSettingWindow.xaml 的交互逻辑：为所有收费项目选同一个票据模板；
    /// 模板经 BillBatchTemplateSet 消息发出后关闭
    /// </summary>
    public partial class BillBatchSettingWindow : NormalWindow
    {
        public BillBatchSettingWindow()
        {
            InitializeComponent();
            Loaded += BillBatchSettingWindow_Loaded;
            Closed += BillBatchSettingWindow_Closed;
        }

        private void BillBatchSettingWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Any BillTemplateModel on this token closes the window, whoever sends it; because
            // registration happens at Loaded, messages sent before the window loads are missed.
            Messenger.Default.Register<BillTemplateModel>(this, MessageTokenType.BillBatchTemplateSet, M => Close());
        }

        private void BillBatchSettingWindow_Closed(object sender, EventArgs e)
        {
            // Unregister drops every registration of this window, so a closed window stops
            // reacting to later template messages.
            Messenger.Default.Unregister(this);
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
