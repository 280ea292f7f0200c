/*
 * Code-behind for handing over or returning bills; it opens the same picker as voiding, but in
 * handover mode.
 */
using System.Windows;
using System.Windows.Controls;
using MineTec.TuitionManagePlugins.ViewModels.BillManage;

namespace MineTec.TuitionManagePlugins.Views.BillManage
{
    /// <summary>
    /// BillMoveControl.xaml 的交互逻辑：票据移交/退回
    /// </summary>
    public partial class BillMoveControl : UserControl
    {
        public BillMoveControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 打开未使用票据本的挑选窗体；所选票据本经 BillUnuseSelected_BillRebackWindow 消息送回 BillMoveControlModel
        /// </summary>
        private void btnSelectBill_Click(object sender, RoutedEventArgs e)
        {
            BillRebackWindow view = new BillRebackWindow();
            // The use type decides which message token the picked books come back on, so they
            // reach this control and not the voiding one.
            view.DataContext = new BillRebackWindowModel(BillRebackWindowModel.BillRebackWindowUseType.BillRebackWindow);
            view.Owner = Window.GetWindow(this);
            view.ShowDialog();
        }
    }
}
