/*
 * Code-behind for a NormalWindow that builds its XAML layout and closes itself when the close
 * button is clicked.
 */
using CustomControls;
using System.Windows.Controls;
using System.Windows;

namespace MineTec.TuitionManagePlugins.Views.ReconciliationManage
{
    public partial class SelectPosInfoWindow : NormalWindow
    {
        public SelectPosInfoWindow()
        {
            InitializeComponent(); 
        }

        private void btnclose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
