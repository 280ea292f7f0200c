/*
 * Code-behind for a NormalWindow whose constructor only loads the XAML-defined content through
 * InitializeComponent.
 */
using CommonHelper;
using CustomControls;
using GalaSoft.MvvmLight.Messaging;
using System.Windows;

namespace MineTec.TuitionManagePlugins.Views.BillManage.Order
{
    /// <summary>
    /// BillCancelView.xaml 的交互逻辑
    /// </summary>
    public partial class BillCancelView : NormalWindow
    {
        public BillCancelView()
        {
            InitializeComponent();
        }
    }
}
