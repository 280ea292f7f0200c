/*
 * Progress window for exports, implementing DevExpress's ISplashScreen.
 */
using System.Windows;
using DevExpress.Xpf.Core;

namespace MineTec.TuitionManagePlugins.Views.CommonControl
{
    /// <summary>
    /// 导出时的等待窗体，显示导出进度
    /// </summary>
    public partial class ExportWaitIndicator : Window, ISplashScreen
    {
        public ExportWaitIndicator()
        {
            InitializeComponent();
        }

        public void Progress(double value, double maxValue)
        {
            // Both numbers are in the caller's units: with a minimum of 0, value 30 of 120 shows a
            // quarter-full bar.
            progress.Maximum = maxValue;
            progress.Value = value;
        }
    }
}
