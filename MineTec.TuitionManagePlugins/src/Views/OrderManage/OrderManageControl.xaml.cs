/*
 * Code-behind for the order management control that only loads its XAML and adds no logic.
 */
using System.Windows;
using System.Windows.Controls;

using DevExpress.Xpf.Grid;
using MineTec.TuitionManagePlugins.Helper;

namespace MineTec.TuitionManagePlugins.Views.OrderManage
{
    /// <summary>
    /// OrderManageControl.xaml 的交互逻辑
    /// </summary>
    public partial class OrderManageControl : UserControl
    {
        public OrderManageControl()
        {
            InitializeComponent();
        }
    }
}
