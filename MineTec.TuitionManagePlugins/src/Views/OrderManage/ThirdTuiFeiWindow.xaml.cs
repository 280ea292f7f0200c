/*
 * Code-behind for a third-party refund window that only loads its XAML.
 */
using CustomControls;
using MineTec.TuitionManagePlugins.Helper;
using System.Windows;

namespace MineTec.TuitionManagePlugins.Views.OrderManage
{
    /// <summary>
    /// ThirdTuiFeiWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ThirdTuiFeiWindow : NormalWindow
    {
        public ThirdTuiFeiWindow()
        {
            InitializeComponent();
        }
    }
}
