/*
 * Search control for unpaid orders whose export button writes the tbView grid view to an xlsx file
 * through ExportHelper.
 */
using System.Windows.Controls;
using MineTec.TuitionManagePlugins.Helper;

namespace MineTec.TuitionManagePlugins.Views.OrderManage.NotPay
{
    /// <summary>
    /// SearchNotPayOrderControl.xaml 的交互逻辑
    /// </summary>
    public partial class SearchNotPayOrderControl : UserControl
    {
        public SearchNotPayOrderControl()
        {
            InitializeComponent();
        }

        private void ExportButton_OnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            // A new ExportHelper is built for each click and given the current tbView.
            new ExportHelper(this.tbView).ExportToXlsx();
        }
    }
}
