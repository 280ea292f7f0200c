/*
 * Code-behind for an order display window that only loads its XAML.
 */
using System.Windows;
using CustomControls;

namespace MineTec.TuitionManagePlugins.Views.OrderManage
{
    /// <summary>
    /// OrderShowWindow.xaml 的交互逻辑
    /// </summary>
    public partial class OrderShowWindow : NormalWindow
    {
        public OrderShowWindow()
        {
            InitializeComponent();
        }
    }
}
