/*
 * Code-behind for ComboxTreeControl. Its constructor only loads the XAML-defined component tree.
 */
using System.Windows;
using System.Windows.Controls;

namespace MineTec.TuitionManagePlugins.Views.CommonControl
{
    /// <summary>
    /// ComboxTreeControl.xaml 的交互逻辑
    /// </summary>
    public partial class ComboxTreeControl : UserControl
    {
        public ComboxTreeControl()
        {
            InitializeComponent();
        }
    }
}
