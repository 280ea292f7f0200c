/*
 * Navigation panel listing the plugin link groups supplied by a shared ShellExtensionPointHandler.
 * Selecting a group loads the class named by its Source from the owning bundle, creates it, and
 * shows it in gr_Content in place of gr_Main. The 清除控轩集合 message clears that content and returns
 * to gr_Main. The disable button stops the selected plugin's bundle, and the restart button
 * restarts those recorded in disabledLinkGroups, both through the bundle management service.
 * SelectedItem, the handler and the disabled list are static and shared by every Layout instance.
 */
using CommonHelper;
using CommonWindow;
using GalaSoft.MvvmLight.Messaging;
using MineTec.Models;
using MineTec.Models.Enum;
using MineTec.ShellPlugin;
using MineTec.ShellPlugin.ExtensionModel;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using UIShell.BundleManagementService;

namespace MineTec.ShellPlugin.Pages
{
    /// <summary>
    /// 布局页面导航栏自定义控件
    /// </summary>
    public partial class Layout : UserControl
    {
        #region 插件界面
        /// <summary>
        /// Static and replaced by each new Layout, so it refers to the handler of the most recently
        /// constructed instance.
        /// </summary>
        public static ShellExtensionPointHandler ShellExtensionPointHandler { get; set; }
        private static LinkGroupData SelectedItem { get; set; }
        /// <summary>
        /// 构造方法
        /// </summary>
        public Layout()
        {
            // The collection handler is attached before InitializeComponent; ItemsSource is bound
            // only when Loaded fires.
            ShellExtensionPointHandler = new ShellExtensionPointHandler(BundleActivator.Bundle);
            ShellExtensionPointHandler.LinkGroups.CollectionChanged += LinkGroups_CollectionChanged;
            InitializeComponent();
            this.Loaded += Layout_Loaded;
        }

        /// <summary>
        /// 加载时触发
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Layout_Loaded(object sender, RoutedEventArgs e)
        {

            linkGroupList.ItemsSource = ShellExtensionPointHandler.LinkGroups;
            // The Messenger registration, keyed to this instance, runs on every Loaded.
            Messenger.Default.Register<bool>(this, MessengerTokenEnum.清除控轩集合, ClearControl);
        }

        /// <summary>
        /// 插件中插件改变时触发
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void LinkGroups_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Change notifications may arrive from a non-UI thread, so the refresh runs through
            // Dispatcher.Invoke. Add and Remove rebind ItemsSource to the same collection; other
            // actions only log the new count.
            Action refreshList = new Action(() =>
           {
               if (e.Action == NotifyCollectionChangedAction.Add)
               {
                   linkGroupList.ItemsSource = ShellExtensionPointHandler.LinkGroups;
               }
               else if (e.Action == NotifyCollectionChangedAction.Remove)
               {
                   linkGroupList.ItemsSource = ShellExtensionPointHandler.LinkGroups;
               }
               Console.WriteLine("《《《《《《《《《《《《《《《《长度：" + ShellExtensionPointHandler.LinkGroups.Count());
           });
            this.Dispatcher.Invoke(refreshList);
        }
        /// <summary>
        /// 存储禁用插件
        /// </summary>
        public static List<LinkGroupData> disabledLinkGroups = new List<LinkGroupData>();
        /// <summary>
        /// 选中功能
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LinkGroupList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            LinkGroupData selectItem = this.linkGroupList.SelectedItem as LinkGroupData;
            if (selectItem != null)
            {
                // The selection is kept in the static SelectedItem for the disable button, and its
                // Code goes into CommonConst.UsePluginNumber; a null selection resets both.
                SelectedItem = selectItem;
                CommonConst.UsePluginNumber = SelectedItem.Code;
                //切换布局
                this.gr_Main.Visibility = Visibility.Hidden;
                gr_Content.Visibility = Visibility.Visible;

                // LoadClass resolves Source inside the owning bundle, and the type needs a public
                // parameterless constructor for Activator.CreateInstance. The instance is added as
                // a UserControl alongside any pages already in gr_Content.
                Type type = selectItem.Extension.Owner.LoadClass(selectItem.Source);

                object page = Activator.CreateInstance(type);
                UserControl content = page as UserControl;
                gr_Content.Children.Add(content);

            }
            else
            {
                SelectedItem = null;
                CommonConst.UsePluginNumber = null;
            }

        }
        /// <summary>
        /// Loops forever with a 5-second pause, so it must run on its own thread. On each pass, if
        /// link groups exist and the disabled list is not empty, it queues a start of the first
        /// disabled entry's bundle.
        /// </summary>
        private static void StartTimer()
        {
            while (true)
            {
                Thread.Sleep(5000);
                if (ShellExtensionPointHandler.LinkGroups!=null && ShellExtensionPointHandler.LinkGroups.Count > 0)
                {

                    if (disabledLinkGroups.Count > 0)
                    {

                        var item = disabledLinkGroups[0];
                        disabledLinkGroups.Add(item);
                        IBundleManagementService bundleManagementService = BundleActivator.BundleManagementServiceTracker.DefaultOrFirstService;
                        if (item != null && bundleManagementService != null)
                        {
                            try
                            {
                                // BeginInvoke only queues the call and returns; StartBundle runs
                                // later on the UI thread.
                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    bundleManagementService.StartBundle(item.Extension.Owner.BundleID);
                                }));
                            }
                            catch (UIShell.OSGi.BundleException)
                            {

                            }


                        }
                    }
                }
            }
        }

        /// <summary>
        /// 清除右侧控件
        /// </summary>
        /// <param name="obj"></param>
        private void ClearControl(bool obj)
        {
            // Removes all children of gr_Content, including pages added by selection, and shows
            // gr_Main again.
            this.gr_Content.Children.Clear();
            this.gr_Content.Visibility = Visibility.Hidden;
            this.gr_Main.Visibility = Visibility.Visible;;
            // Clearing the selection raises SelectionChanged with no item, which resets
            // SelectedItem and UsePluginNumber to null.
            linkGroupList.SelectedItem = null;
        }

        /// <summary>
        /// 重启插件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RestartPluginsButton_Click(object sender, RoutedEventArgs e)
        {


            // Without a bundle management service, the button does nothing.
            IBundleManagementService bundleManagementService = BundleActivator.BundleManagementServiceTracker.DefaultOrFirstService;
            if (bundleManagementService != null)
            {
                List<UIShell.OSGi.IBundle> bundles = bundleManagementService.GetLocalBundles();
                /////启动禁用插件
                try
                {
                    // Every disabled bundle is started; the list is cleared only after all of them
                    // start without a BundleException.
                    foreach (LinkGroupData item in disabledLinkGroups)
                        bundleManagementService.StartBundle(item.Extension.Owner.BundleID);
                    disabledLinkGroups.Clear();
                    ThisPluginState();
                }
                catch (UIShell.OSGi.BundleException)
                {
                }
            }
        }
        /// <summary>
        /// 禁用插件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DisablePluginButton_Click(object sender, RoutedEventArgs e)
        {
            // With no plugin selected there is nothing to disable. The item is recorded as
            // disabled before StopBundle, so it stays in the list even if stopping fails.
            if (SelectedItem == null) return;
            disabledLinkGroups.Add(SelectedItem);
            /////禁用选中插件
            IBundleManagementService bundleManagementService = BundleActivator.BundleManagementServiceTracker.DefaultOrFirstService;
            try
            {
                // A null service throws NullReferenceException, which this catch does not handle.
                bundleManagementService.StopBundle(SelectedItem.Extension.Owner.BundleID);
                ThisPluginState();
            }

            catch (UIShell.OSGi.BundleException)
            {

            }

        }

        /// <summary>
        /// 检查当前是否参考激活状态
        /// </summary>
        public void ThisPluginState()
        {
        }
        #endregion
    }
}
