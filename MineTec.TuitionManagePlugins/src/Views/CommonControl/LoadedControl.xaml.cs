/*
 * Code-behind for LoadedControl. Its constructor only loads the component tree declared in XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace MineTec.TuitionManagePlugins.Views.CommonControl
{
    /// <summary>
    /// LoadedControl.xaml 的交互逻辑
    /// </summary>
    public partial class LoadedControl : UserControl
    {
        public LoadedControl()
        {
            InitializeComponent();
        }
    }
}
