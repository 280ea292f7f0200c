/*
 * Code-behind for the main tuition control, which loads its XAML and uses a ViewModelLocator's
 * DrarerenTuitionMainControlModel as its DataContext.
 */
using System.Windows;
using System.Windows.Controls;

namespace MineTec.TuitionManagePlugins
{
    /// <summary>
    /// DrarerenTuitionMainControl.xaml 的交互逻辑
    /// </summary>
    public partial class DrarerenTuitionMainControl : UserControl
    {
        private ViewModelLocator locator;

        public DrarerenTuitionMainControl()
        {
            InitializeComponent();

            // Each control instance creates and keeps its own locator.
            this.locator = new ViewModelLocator();

            this.DataContext = this.locator.DrarerenTuitionMainControlModel;
        }
    }
}
