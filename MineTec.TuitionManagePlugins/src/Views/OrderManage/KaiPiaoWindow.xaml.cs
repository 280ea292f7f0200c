/*
 * Window with a prompt button that opens a RequirementWindow, and that cleans up its
 * KaiPiaoViewModel while closing.
 */
using MineTec.TuitionManagePlugins.Helper;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace MineTec.TuitionManagePlugins.Views.OrderManage
{
    /// <summary>
    /// KaiPiaoWindow.xaml 的交互逻辑
    /// </summary>
    public partial class KaiPiaoWindow : CustomControls.NormalWindow
    {
        public KaiPiaoWindow()
        {
            InitializeComponent();
        }

        private void btnPrompt_Click(object sender, RoutedEventArgs e)
        {
            RequirementWindow requirementWindow = new RequirementWindow();
            // As the owner, this window keeps the requirement window above it, and WPF closes the
            // requirement window together with it.
            requirementWindow.Owner = this;
            // Show is non-modal, so the user can keep working in this window while the
            // requirements are displayed.
            requirementWindow.Show();
        }

        private void NormalWindow_Closing(object sender, CancelEventArgs e)
        {
            // Cleanup runs only when the DataContext is a KaiPiaoViewModel; any other DataContext
            // is left alone.
            if (this.DataContext is ViewModels.OrderModel.KaiPiaoViewModel)
            {
                (this.DataContext as ViewModels.OrderModel.KaiPiaoViewModel).Cleanup();
            }
        }
    }
}
