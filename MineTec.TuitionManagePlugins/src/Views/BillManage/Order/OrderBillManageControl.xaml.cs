/*
 * Code-behind for order bills; apart from loading the XAML, it only opens the column menu.
 */
using System.Windows;
using System.Windows.Controls;

namespace MineTec.TuitionManagePlugins.Views.BillManage.Order
{
    /// <summary>
    /// OrderBillManageControl.xaml 的交互逻辑：收费订单票据
    /// </summary>
    public partial class OrderBillManageControl : UserControl
    {
        public OrderBillManageControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 左键单击也弹出列的显示菜单
        /// </summary>
        private void btnColumnVisible_Click(object sender, RoutedEventArgs e)
        {
            // A context menu normally opens on right-click; placing it on the button and setting
            // IsOpen shows it on a left click too.
            btnColumnVisible.ContextMenu.PlacementTarget = btnColumnVisible;
            btnColumnVisible.ContextMenu.IsOpen = true;
        }
    }
}
