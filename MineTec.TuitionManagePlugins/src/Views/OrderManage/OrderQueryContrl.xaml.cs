/*
 * Handles the order query panel's buttons. It toggles an extra-conditions grid through one shared
 * flag, anchors and opens a column-visibility menu, opens a modal window for a tuition-refund
 * model, and exports the tbView grid to an xlsx file. The handlers are independent; only the three
 * toggle handlers share state.
 */
using DevExpress.Xpf.Grid;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Win32;
using MineTec.TuitionManagePlugins.Helper;
using MineTec.TuitionManagePlugins.ViewModels.OrderModel;
using System.Management;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MineTec.TuitionManagePlugins.Views.OrderManage
{
    /// <summary>
    /// OrderQueryContrl.xaml 的交互逻辑
    /// </summary>
    public partial class OrderQueryContrl : UserControl
    {
        /// <summary>
        /// The flag starts false and is flipped by all three toggle handlers. It matches gdMore's
        /// Visibility only while nothing else changes that panel.
        /// </summary>
        bool isOpenMoreCondition = false;
        public OrderQueryContrl()
        {
            InitializeComponent();
           
        }
        /// <summary>
        /// This handler, btnMore_MouseDown and btnMore_Click_1 run the same toggle. Each call flips
        /// the flag and sets visibility from the new value: false becomes true and gdMore shows,
        /// and the next call collapses it.
        /// </summary>
        private void btnMore_Click(object sender, RoutedEventArgs e)
        {
            isOpenMoreCondition = !isOpenMoreCondition;
            if (isOpenMoreCondition)
            {
                this.gdMore.Visibility = Visibility.Visible;
              
            }
            else
            {
                this.gdMore.Visibility = Visibility.Collapsed;
                
            }
           
        }

        private void btnColumnVisilbe_Click(object sender, RoutedEventArgs e)
        {
            // The menu is anchored to the button before it opens, so it appears at that button.
            this.gridVisibleMenu.PlacementTarget = this.btnColumnVisilbe;
            this.gridVisibleMenu.IsOpen = true;
        }

       


       
        private void btnTuiFei_Click(object sender, RoutedEventArgs e)
        {
          
           
            // Each click builds a new window and a new model, so nothing carries over between
            // openings. ShowDialog blocks until the window closes, and nothing from the model is
            // read back.
            ThirdTuiFeiWindow tuifeiWindow = new ThirdTuiFeiWindow();
            ThirdTuiFeiModel model = new ThirdTuiFeiModel();
            tuifeiWindow.DataContext = model;
            tuifeiWindow.ShowDialog();
        }

        private void btnMore_MouseDown(object sender, MouseButtonEventArgs e)
        {
            isOpenMoreCondition = !isOpenMoreCondition;
            if (isOpenMoreCondition)
            {
                this.gdMore.Visibility = Visibility.Visible;

            }
            else
            {
                this.gdMore.Visibility = Visibility.Collapsed;

            }
        }

        private void btnMore_Click_1(object sender, RoutedEventArgs e)
        {
            isOpenMoreCondition = !isOpenMoreCondition;
            if (isOpenMoreCondition)
            {
                this.gdMore.Visibility = Visibility.Visible;

            }
            else
            {
                this.gdMore.Visibility = Visibility.Collapsed;

            }
        }

        private void btnExport_Click(object sender, RoutedEventArgs e)
        {
            // ExportHelper is built around the tbView grid and asked for an xlsx export.
            ExportHelper exp = new ExportHelper(tbView);
            exp.ExportToXlsx();
        }
    }
}
