/*
 * Code-behind for the student information user control; it only loads its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace MineTec.TuitionManagePlugins.Views.UserCriterionChange
{
    /// <summary>
    /// StudentInfoControl.xaml 的交互逻辑
    /// </summary>
    public partial class StudentInfoControl : UserControl
    {
        public StudentInfoControl()
        {
            InitializeComponent();
        }
    }
}
