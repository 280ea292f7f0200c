/*
 * Code-behind for the running-account query control; its export button wraps the tbView element in
 * an ExportHelper and calls ExportToXlsx.
 */
using MineTec.TuitionManagePlugins.Helper;
using System.Windows;
using System.Windows.Controls;

namespace MineTec.TuitionManagePlugins.Views.TuitionManage.RunningAccountQuery
{
    /// <summary>
    /// RunningAccountQueryControl.xaml 的交互逻辑
    /// </summary>
    public partial class RunningAccountQueryControl : UserControl
    {
        public RunningAccountQueryControl()
        {
            InitializeComponent();
        }

        private void ExportButton_OnClick(object sender, RoutedEventArgs e)
        {
            // A new helper is created on each click.
            var exportHelper = new ExportHelper(tbView);
            exportHelper.ExportToXlsx();
        }
    }
}
