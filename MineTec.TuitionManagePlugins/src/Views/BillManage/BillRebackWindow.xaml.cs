/*
 * Picker dialog whose OK button runs the view model's selection command before closing.
 */
using System.Windows;
using CustomControls;
using MineTec.TuitionManagePlugins.ViewModels.BillManage;

namespace MineTec.TuitionManagePlugins.Views.BillManage
{
    /// <summary>
    /// BillRebackWindow.xaml 的交互逻辑：挑选未使用的票据本，
    /// 确定后所选票据本由 BillRebackWindowModel 按用途以消息送回打开它的界面
    /// </summary>
    public partial class BillRebackWindow : NormalWindow
    {
        public BillRebackWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 送回所选票据本并关闭
        /// </summary>
        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as BillRebackWindowModel;
            if (viewModel != null)
            {
                // The command runs with a null parameter. If DataContext is not a
                // BillRebackWindowModel, nothing is sent, and the window closes either way.
                viewModel.SelectedCommand.Execute(null);
            }
            Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Cancel closes without sending anything.
            Close();
        }
    }
}
