using System;
using System.Windows;
using System.Windows.Controls;
using MineTec.TuitionManagePlugins.ViewModels.UserCriterionChange;
using MineTec.TuitionManagePlugins.Helper;

namespace MineTec.TuitionManagePlugins.Views.UserCriterionChange
{
    /// <summary>
    /// CriterionchangeControl.xaml 的交互逻辑
    /// </summary>
    public partial class CriterionchangeControl : UserControl
    {
        public CriterionchangeControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Same xlsx export as the ledger query screen, built on tbView.
        /// </summary>
        private void btnExport_Click(object sender, RoutedEventArgs e)
        {
            var exportHelper = new ExportHelper(tbView);
            exportHelper.ExportToXlsx();
        }

        /// <summary>
        /// When the grid sorts (DataGrid Sorting event), the view model's Indexs is cleared so the
        /// row numbers are given again in the new order. Nothing happens when DataContext is not a
        /// CriterionchangeViewModel.
        /// </summary>
        private void grid_EndSorting(object sender, EventArgs e)
        {
            var viewModel = DataContext as CriterionchangeViewModel;
            if (viewModel != null)
            {
                viewModel.Indexs.Clear();
            }   
        }
    }
}
