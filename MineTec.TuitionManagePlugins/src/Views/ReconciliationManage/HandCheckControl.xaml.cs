/*
 * Code-behind for the manual reconciliation control; it does nothing beyond loading the XAML.
 */
using System.Windows.Controls;

namespace MineTec.TuitionManagePlugins.Views.ReconciliationManage
{
    /// <summary>
    /// HandCheckControl.xaml 的交互逻辑：手动对账
    /// </summary>
    public partial class HandCheckControl : UserControl
    {
        public HandCheckControl()
        {
            InitializeComponent();
        }
    }
}
