/*
 * Code-behind for a window with two close handlers: one closes at once, and the other closes only
 * after the bound TuiFeiUIModel passes IsValid.
 */
using CustomControls;
using System.Windows.Controls;
using System.Windows;
using MineTec.TuitionManagePlugins.ViewModels.OrderModel;
using MineTec.Models.Model;
using GalaSoft.MvvmLight.Messaging;
using MineTec.Models.Enum;

namespace MineTec.TuitionManagePlugins.Views.OrderManage
{
   public partial class TuiFeiWindow : NormalWindow
    {
        public TuiFeiWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Closes without asking the model to validate, unlike btnclose2_Click.
        /// </summary>
        private void btnclose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btnclose2_Click(object sender, RoutedEventArgs e)
        {
            // Closes only when the bound model reports itself valid; otherwise the window stays
            // open.
            if ( (this.DataContext as TuiFeiUIModel).IsValid())
this.Close();
        }
    }
}
