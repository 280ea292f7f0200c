/*
 * Code-behind for bill template settings; it only opens the batch-setting dialog.
 */
using System.Windows;
using System.Windows.Controls;
using MineTec.TuitionManagePlugins.ViewModels.BillManage;

namespace MineTec.TuitionManagePlugins.Views.BillManage
{
    /// <summary>
    /// BillTemplateSettingControl.xaml 的交互逻辑：票据模板设置
    /// </summary>
    public partial class BillTemplateSettingControl : UserControl
    {
        public BillTemplateSettingControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 打开批量设置窗体；选定的模板经 BillBatchTemplateSet 消息交给 BillTemplateSettingControlViewModel
        /// </summary>
        private void btnBatchSet_Click(object sender, RoutedEventArgs e)
        {
            // Each click builds a fresh window and view model, so nothing carries over from an
            // earlier batch; ShowDialog blocks until the window closes.
            BillBatchSettingWindow view = new BillBatchSettingWindow();
            view.DataContext = new BillBatchSettingWindowViewModel();
            view.Owner = Window.GetWindow(this);
            view.ShowDialog();
        }
    }
}
