/*
 * Code-behind for a refund history window based on NormalWindow; it only loads its XAML.
 */
using CustomControls;
using System.Windows;
using System.Windows.Controls;

namespace MineTec.TuitionManagePlugins.Charge
{
    /// <summary>
    /// RefundHistory.xaml 的交互逻辑
    /// </summary>
    public partial class RefundHistory : NormalWindow
    {
        public RefundHistory()
        {
            InitializeComponent();
        }
    }
}
