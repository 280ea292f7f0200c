using System.Windows;
using System.Windows.Controls;

namespace MineTec.TuitionManagePlugins.Views.ReconciliationManage
{
    /// <summary>
    /// Interaction logic for CheckedShowControl.xaml
    /// </summary>
    public partial class CheckedShowControl : UserControl
    {
        public CheckedShowControl()
        {
            // Assigns tbView, which the export handler uses.
            InitializeComponent();
        }
        private void btnExport_Click(object sender, RoutedEventArgs e)
        {
            // Passes the grid's TableView (tbView), not the GridControl grid.
            new Helper.ExportHelper(tbView).ExportToXlsx();
        }
    }
}
