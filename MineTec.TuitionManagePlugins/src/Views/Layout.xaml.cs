/*
 * Code-behind that only loads the control's XAML and adds no logic.
 */
using System.Windows;
using System.Windows.Controls;

namespace MineTec.TuitionManagePlugins.Views
{
    /// <summary>
    /// Layout.xaml 的交互逻辑
    /// </summary>
    public partial class Layout : UserControl
    {
        public Layout()
        {
            InitializeComponent();
        }
    }
}
