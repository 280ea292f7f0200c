/*
 * Code-behind for the bill printing user control; it only loads its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace MineTec.TuitionManagePlugins.Views.TuitionManage.Charge.PrintBill
{
    /// <summary>
    /// PrintBillControl.xaml 的交互逻辑
    /// </summary>
    public partial class PrintBillControl : UserControl
    {
        public PrintBillControl()
        {
            InitializeComponent();
        }
    }
}
