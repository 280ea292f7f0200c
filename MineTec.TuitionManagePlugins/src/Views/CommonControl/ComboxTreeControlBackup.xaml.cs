/*
 * Code-behind for ComboxTreeControlBackup. Its constructor only builds the control from its XAML
 * markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace MineTec.TuitionManagePlugins.Views.CommonControl
{
    /// <summary>
    /// ComboxTreeControlBackup.xaml 的交互逻辑
    /// </summary>
    public partial class ComboxTreeControlBackup : UserControl
    {
        public ComboxTreeControlBackup()
        {
            InitializeComponent();
        }
    }
}
