/*
 * Code-behind for a running-account detail window based on NormalWindow; the constructor only
 * loads its XAML.
 */
using MineTec.TuitionManagePlugins.Helper;
using System.Windows;
using System.Windows.Controls;

namespace MineTec.TuitionManagePlugins.Views.TuitionManage.RunningAccountQuery
{
    /// <summary>
    /// RunningAccountDetailView.xaml 的交互逻辑
    /// </summary>
    public partial class RunningAccountDetailView : CustomControls.NormalWindow
    {
        public RunningAccountDetailView()
        {
            InitializeComponent();
        }
    }
}
