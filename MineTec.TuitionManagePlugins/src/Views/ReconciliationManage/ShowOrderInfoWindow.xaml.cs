/*
 * Window showing one reconciled order; its code only loads the XAML and closes on the close
 * button.
 */
using System.Windows;
using CustomControls;

namespace MineTec.TuitionManagePlugins.Views.ReconciliationManage
{
    /// <summary>
    /// ShowOrderInfoWindow.xaml 的交互逻辑：已对账订单的信息，DataContext 为 CheckedShowUIModel
    /// </summary>
    public partial class ShowOrderInfoWindow : NormalWindow
    {
        public ShowOrderInfoWindow()
        {
            InitializeComponent();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
