/*
 * Code-behind for a refund user control, whose column-visibility button opens the gridVisibleMenu
 * popup.
 */
using System.Windows;
using System.Windows.Controls;

namespace MineTec.TuitionManagePlugins.Charge
{
    /// <summary>
    /// RefundControl.xaml 的交互逻辑
    /// </summary>
    public partial class RefundControl : UserControl
    {
        public RefundControl()
        {
            InitializeComponent();
        }
        private void btnColumnVisilbe_Click(object sender, RoutedEventArgs e)
        {
            // The target is set before opening so the popup appears at the button.
            gridVisibleMenu.PlacementTarget = btnColumnVisilbe;
            gridVisibleMenu.IsOpen = true;
        }
    }
}
