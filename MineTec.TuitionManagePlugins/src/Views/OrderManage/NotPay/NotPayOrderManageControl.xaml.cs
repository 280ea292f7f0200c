/*
 * Code-behind that only loads XAML; Menus creates it with a NotPayOrderManageControlModel as its
 * DataContext.
 */
using System.Windows.Controls;

namespace MineTec.TuitionManagePlugins.Views.OrderManage.NotPay
{
    /// <summary>
    /// NotPayOrderManageControl.xaml 的交互逻辑
    /// </summary>
    public partial class NotPayOrderManageControl : UserControl
    {
        public NotPayOrderManageControl()
        {
            InitializeComponent();
        }
    }
}
