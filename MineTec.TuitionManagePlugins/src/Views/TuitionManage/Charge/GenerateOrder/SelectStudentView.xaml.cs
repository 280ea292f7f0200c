/*
 * Student picker dialog that closes when a CloseSelectStudentView message arrives, and listens
 * only between loading and closing.
 */
using System;
using System.Windows;
using GalaSoft.MvvmLight.Messaging;
using MineTec.TuitionManagePlugins.Models.Enum;

namespace MineTec.TuitionManagePlugins.Views.TuitionManage.Charge.GenerateOrder
{
    /// <summary>
    /// SelectStudentView.xaml 的交互逻辑：从多个查询结果中选择缴费学生，由 CloseSelectStudentView 消息关闭
    /// </summary>
    public partial class SelectStudentView : CustomControls.NormalWindow
    {
        public SelectStudentView()
        {
            InitializeComponent();
            this.Loaded += SelectStudentView_Loaded;
            this.Closed += SelectStudentView_Closed;
        }

        /// <summary>
        /// 打开后才注册：确定或取消后收到 CloseSelectStudentView 即关闭
        /// </summary>
        private void SelectStudentView_Loaded(object sender, RoutedEventArgs e)
        {
            // The bool payload is ignored: whether it is true or false, any message on this token
            // closes the window.
            Messenger.Default.Register<bool>(this, MessageTokenType.CloseSelectStudentView, M => this.Close());
        }

        private void SelectStudentView_Closed(object sender, EventArgs e)
        {
            // Removing every registration of this window keeps later messages on the token from
            // reaching it after it closes.
            Messenger.Default.Unregister(this);
        }
    }
}
