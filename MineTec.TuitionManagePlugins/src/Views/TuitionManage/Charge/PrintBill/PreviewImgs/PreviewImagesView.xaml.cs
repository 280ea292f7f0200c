/*
 * Code-behind for the receipt preview window: it only builds the XAML content and closes the
 * window when its close button is clicked.
 */
using System.Windows;

namespace MineTec.TuitionManagePlugins.Views.TuitionManage.Charge.PrintBill.PreviewImgs
{
    /// <summary>
    /// PreviewImagesView.xaml 的交互逻辑：票据预览
    /// </summary>
    public partial class PreviewImagesView : CustomControls.NormalWindow
    {
        public PreviewImagesView()
        {
            InitializeComponent();
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
