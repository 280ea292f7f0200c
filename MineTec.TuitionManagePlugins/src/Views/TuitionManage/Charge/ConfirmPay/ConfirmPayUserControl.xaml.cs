/*
 * Code-behind for the payment confirmation control; it only loads its XAML.
 */
using System.Windows.Controls;

namespace MineTec.TuitionManagePlugins.Views.TuitionManage.Charge.ConfirmPay
{
    /// <summary>
    /// ConfirmPayUserControl.xaml 的交互逻辑
    /// </summary>
    public partial class ConfirmPayUserControl : UserControl
    {
        public ConfirmPayUserControl()
        {
            InitializeComponent();
        }
    }
}
