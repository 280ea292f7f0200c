/*
 * Keeps the charge page's total line in step with the current charge items. When the DataContext
 * changes, the control drops its old message and collection subscriptions and finds the item view
 * model through ChargeControlModel. It then subscribes to that view model's item collection and to
 * its own update message, and recomputes the total. Edits to an amount wait for the binding before
 * the total is recomputed.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using GalaSoft.MvvmLight.Messaging;
using MineTec.TuitionManagePlugins.ViewModels.CommonModel;
using MineTec.TuitionManagePlugins.ViewModels.TuitionManage.Charge;
using MineTec.TuitionManagePlugins.ViewModels.TuitionManage.Charge.GenerateOrder;

namespace MineTec.TuitionManagePlugins.Charge
{
    /// <summary>
    /// ChargeControl.xaml 的交互逻辑：收费（生成订单、确认缴费、打印票据）
    /// </summary>
    public partial class ChargeControl : UserControl
    {
        /// <summary>
        /// 当前收费项目视图模型，本次收费合计由它的项目算出
        /// </summary>
        private DisplayChargeControlModel displayCharge;

        public ChargeControl()
        {
            InitializeComponent();
            this.DataContextChanged += ChargeControl_DataContextChanged;
        }

        /// <summary>
        /// 按收费项目视图模型的消息键接收“更新合计”消息（全部缴费、修改收费标准时发出）
        /// </summary>
        private void ChargeControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Unregister removes every Messenger registration held by this control. The previous
            // view model's key therefore stops triggering updates before the new key is
            // registered.
            Messenger.Default.Unregister(this);
            if (displayCharge != null)
            {
                displayCharge.ChargeFeelItems.CollectionChanged -= ChargeFeelItems_CollectionChanged;
            }

            // Any missing link in this chain, or a DataContext of another type, leaves
            // displayCharge null. The control then stays unsubscribed.
            displayCharge = (DataContext as ChargeControlModel)?.GenerateOrderControlModel?.DisplayChargeControlModel;
            if (displayCharge == null) return;

            displayCharge.ChargeFeelItems.CollectionChanged += ChargeFeelItems_CollectionChanged;
            Messenger.Default.Register<bool>(this, displayCharge.VModelMesKey + "DisplayUpdateTotalSummary", M => UpdateTotalSummary());
            UpdateTotalSummary();
        }

        private void ChargeFeelItems_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            UpdateTotalSummary();
        }

        /// <summary>
        /// 本次收费合计
        /// </summary>
        private void UpdateTotalSummary()
        {
            // With no view model the total is 0. Example: amounts of 1200.5 and 300 display as
            // 本次收费合计：1,500.50 元, with separators taken from the current culture.
            decimal total = displayCharge == null ? 0 : displayCharge.ChargeFeelItems.Sum(M => M.ChargeAmount);
            txtTotal.Text = string.Format("本次收费合计：{0:N2} 元", total);
        }

        /// <summary>
        /// 输入本次收费后，待绑定写回再重算合计
        /// </summary>
        private void ChargeAmount_TextChanged(object sender, TextChangedEventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(UpdateTotalSummary));
        }

        /// <summary>
        /// 只响应用户选择的宿舍（载入行时的选中不重载收费标准，以免覆盖已缴的标准）
        /// </summary>
        private void Dormitory_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var box = (ComboBox)sender;
            // When both tests are false, the selection was made with no user interaction under
            // way, such as while rows are loading.
            if (!box.IsDropDownOpen && !box.IsKeyboardFocusWithin) return;
            (box.DataContext as ChargeFeelInfoModel)?.DormitoryChangedCommand.Execute(null);
        }
    }
}
