/*
 * Code-behind for voiding issued bills; its one handler opens the bill-book picker in cancellation
 * mode.
 */
using System.Windows;
using System.Windows.Controls;
using MineTec.TuitionManagePlugins.ViewModels.BillManage;

namespace MineTec.TuitionManagePlugins.Views.BillManage
{
    /// <summary>
    /// BillCancellationControl.xaml 的交互逻辑：已领用票据作废
    /// </summary>
    public partial class BillCancellationControl : UserControl
    {
        public BillCancellationControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 打开未使用票据本的挑选窗体；所选票据本经 BillUnuseSelected_BillCancellation 消息送回 BillCancellationControlModel
        /// </summary>
        private void btnSelectBill_Click(object sender, RoutedEventArgs e)
        {
            // Each click makes a new picker and view model. Owner ties the modal dialog to the
            // containing window, and ShowDialog blocks until it closes.
            BillRebackWindow view = new BillRebackWindow();
            view.DataContext = new BillRebackWindowModel(BillRebackWindowModel.BillRebackWindowUseType.BillCancellation);
            view.Owner = Window.GetWindow(this);
            view.ShowDialog();
        }
    }
}
