/*
 * Hosts a DevExpress tab control whose tabs are opened through MVVM Light messages rather than
 * direct calls. The constructor calls DataLoaded, which creates the close command and registers a
 * handler for KeyValueEntity messages sent with the TabNewAdd token. For each message the handler
 * uses ViewEnumType to build a new view with a new view model, then passes it to AddControl.
 * AddControl either reselects an open tab with the same header or adds a new tab. ItemClose cleans
 * up a tab's view model and removes the tab, and the selection handler moves the header highlight
 * using LastSelectedItem.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using MineTec.TuitionManagePlugins.Models.Model;
using MineTec.TuitionManagePlugins.ViewModels;
using MineTec.TuitionManagePlugins.ViewModels.BillManage.Order;
using MineTec.TuitionManagePlugins.ViewModels.OrderModel;
using MineTec.TuitionManagePlugins.ViewModels.OrderModel.NotPay;
using MineTec.TuitionManagePlugins.ViewModels.ReconciliationManage;
using MineTec.TuitionManagePlugins.ViewModels.TuitionManage.RunningAccountQuery;
using MineTec.TuitionManagePlugins.Views.BillManage;
using MineTec.TuitionManagePlugins.Views.BillManage.Order;
using MineTec.TuitionManagePlugins.Views.OrderManage;
using MineTec.TuitionManagePlugins.Views.OrderManage.NotPay;
using MineTec.TuitionManagePlugins.Views.TuitionManage.RunningAccountQuery;

namespace MineTec.TuitionManagePlugins.Views.CommonControl
{
    /// <summary>
    /// Menus.xaml 的交互逻辑
    /// </summary>
    public partial class Menus : UserControl
    {
        /// <summary>
        /// Starts as a detached tab item so the first selection change can reset its Foreground
        /// without a null check; after that it holds the tab that currently carries the highlight
        /// colour.
        /// </summary>
        private DevExpress.Xpf.Core.DXTabItem LastSelectedItem = new DevExpress.Xpf.Core.DXTabItem(); 
        public Menus()
        {
            InitializeComponent();

            // Creates the close command and subscribes to tab-open messages, so tabs can be opened
            // from the moment the control is constructed.
            DataLoaded();
        }

        /// <summary>
        /// Close handler for a tab. Cleanup runs when the tab's content has a view model derived
        /// from CommonModelBase; any other tab is removed without it.
        /// </summary>
        private void ItemCloseCommnad(object obj)
        {
            // The command parameter is expected to be the tab itself; any other object is ignored
            // and nothing is removed.
            DevExpress.Xpf.Core.DXTabItem item = obj as DevExpress.Xpf.Core.DXTabItem;

            if (item != null)
            {        
                // Cleanup is skipped if the content is null, is not a FrameworkElement, or has a
                // DataContext of some other type.
                if ((item.Content as FrameworkElement)?.DataContext is ViewModels.CommonModelBase model)
                {
                    // Cleanup runs while the tab is still in the control, before it is removed.
                    model.Cleanup();
                }

                this.tabControl.Items.Remove(item);
            }
        }

        /// <summary>
        /// Backing field for ItemClose; DataLoaded assigns it directly, bypassing the private
        /// setter.
        /// </summary>
        private ICommand itemClose;

        public ICommand ItemClose
        {
            get { return itemClose; }
            private set { itemClose = value; }
        }


        public void DataLoaded()
        {
            // No CanExecute predicate is given, so the close command is always executable.
            itemClose = new GalaSoft.MvvmLight.Command.RelayCommand<object>(ItemCloseCommnad);

            // This control is the recipient and TabNewAdd is the token, so only KeyValueEntity
            // messages sent with that token reach this handler.
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Register<KeyValueEntity>(this,
                Models.Enum.MessageTokenType.TabNewAdd, x =>
                {
                    // Placeholder content: if ViewEnumType matches none of the cases below, this
                    // empty UIElement becomes the tab's content.
                    UIElement content = new UIElement();

                    // Each case creates a fresh view and a fresh view model, so two tabs of the
                    // same kind never share state.
                    switch (x.ViewEnumType)
                    {
                        case Models.Enum.MessageTokenType.OpenChargeView:
                            content = new TuitionManagePlugins.Charge.ChargeControl();
                            (content as TuitionManagePlugins.Charge.ChargeControl).DataContext =
                                new ViewModels.TuitionManage.Charge.ChargeControlModel();
                            break;
                        case Models.Enum.MessageTokenType.StuCriterionChange:
                            content = new Views.UserCriterionChange.CriterionchangeControl();
                            (content as Views.UserCriterionChange.CriterionchangeControl).DataContext =
                                new ViewModels.UserCriterionChange.CriterionchangeViewModel();
                            break;
                        case Models.Enum.MessageTokenType.TuiFeiControlView:
                            content = new TuitionManagePlugins.Charge.RefundControl();
                            (content as TuitionManagePlugins.Charge.RefundControl).DataContext =
                                new ViewModels.TuitionManage.ChargeStuSelValue.RefundControlModel();
                            break;
                        case Models.Enum.MessageTokenType.OrderQueryControlView:
                            content = new Views.OrderManage.OrderQueryContrl();
                            (content as Views.OrderManage.OrderQueryContrl).DataContext =
                                new ViewModels.OrderModel.OrderQueryViewModel();
                            break;
                        case Models.Enum.MessageTokenType.BillTemplateSetView:
                            content = new Views.BillManage.BillTemplateSettingControl();
                            (content as Views.BillManage.BillTemplateSettingControl).DataContext =
                                new ViewModels.BillManage.BillTemplateSettingControlViewModel();
                            break;
                        case Models.Enum.MessageTokenType.BillMoveView:
                            content = new Views.BillManage.BillMoveControl();
                            (content as Views.BillManage.BillMoveControl).DataContext =
                                new ViewModels.BillManage.BillMoveControlModel();
                            break;
                       
                        case Models.Enum.MessageTokenType.BillCancelView:
                            content = new Views.BillManage.BillCancellationControl();
                            (content as Views.BillManage.BillCancellationControl).DataContext =
                                new ViewModels.BillManage.BillCancellationControlModel();
                            break;
                        case Models.Enum.MessageTokenType.OrderUnPayView:
                            content = new NotPayOrderManageControl();
                            (content as NotPayOrderManageControl).DataContext = new NotPayOrderManageControlModel();
                            break;
                        case Models.Enum.MessageTokenType.OrderBillView:
                            content = new OrderBillManageControl();
                            (content as OrderBillManageControl).DataContext = new OrderBillManageControlModel();
                            break;
                       case Models.Enum.MessageTokenType.RunningAccountQueryControl:
                            content = new RunningAccountQueryControl();
                            (content as RunningAccountQueryControl).DataContext = new RunningAccountQueryControlModel();
                            break;
                        case Models.Enum.MessageTokenType.HandlerCheckView:
                            content = new Views.ReconciliationManage.HandCheckControl();
                            (content as Views.ReconciliationManage.HandCheckControl).DataContext =
                                new HandCheckViewModel();
                            break;
                        case Models.Enum.MessageTokenType.CheckedShowControl:
                            content = new Views.ReconciliationManage.CheckedShowControl();
                            (content as Views.ReconciliationManage.CheckedShowControl).DataContext =
                                new ViewModels.ReconciliationManage.CheckedShowViewModel();
                            break;
                       

                    }

                    // Only UserControl content gets the 8-unit margin; the placeholder UIElement
                    // has no Margin property.
                    if (content is UserControl)
                    {
                        (content as UserControl).Margin = new System.Windows.Thickness(8);
                    }

                    // AddControl decides whether the content is shown: if a same-named tab is
                    // already open and repeats are not allowed, the content built above is not
                    // added.
                    AddControl(x, content); 
                });
         }

        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="kvalue"></param>
        /// <param name="control"></param>
        private void AddControl(KeyValueEntity kvalue, UIElement control)
        {
            // Matches open tabs by header text. For example, with a tab "X" already open and a
            // message whose DisplayName is "X" and IsOpenRep is false, that tab is selected and
            // nothing is added; with IsOpenRep true the scan never matches, so a second "X" tab is
            // added.
            foreach (var o in tabControl.Items)
            {
                // Every item in tabControl is treated as a DXTabItem, which is the only kind this
                // method adds.
                var checkedTabItem = o as DevExpress.Xpf.Core.DXTabItem;
                if (!kvalue.IsOpenRep && checkedTabItem.Header.Equals(kvalue.DisplayName))
                {
                    tabControl.SelectedItem = checkedTabItem;
                    return;
                }
            }

            // The new tab is selected as soon as it is added. AllowHide, which controls the close
            // button, is True only when IsInitLoad is true.
            var tabItem = new DevExpress.Xpf.Core.DXTabItem
            {
                Header = kvalue.DisplayName,
                Content = control,
                IsSelected = true,
                AllowHide = kvalue.IsInitLoad?DevExpress.Utils.DefaultBoolean.True: DevExpress.Utils.DefaultBoolean.False,//有关闭按钮
            };
            // Bindings inside the tab resolve against the tab item itself instead of an inherited
            // DataContext.
            tabItem.DataContext = tabItem;

            this.tabControl.Items.Add(tabItem);
        }

        /// <summary>
        /// Keeps one tab header highlighted: the newly selected tab gets the accent brush and the
        /// previous one goes back to white.
        /// </summary>
        private void tabControl_SelectionChanged(object sender, DevExpress.Xpf.Core.TabControlSelectionChangedEventArgs e)
        {
            var item = tabControl.SelectedItem as DevExpress.Xpf.Core.DXTabItem;
            // When the selection becomes null, for example after the last tab is closed, nothing
            // changes and the old highlight stays.
            if (item != null)
            {
                LastSelectedItem.Foreground = System.Windows.Media.Brushes.White;
                // The application resource "NormalButtonBackBrush" must exist and be a
                // SolidColorBrush, or this cast throws.
                item.Foreground = (System.Windows.Media.SolidColorBrush)System.Windows.Application.Current.Resources["NormalButtonBackBrush"];
                LastSelectedItem = item;
            }
            
        }
    }
}
