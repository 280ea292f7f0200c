/*
 * Starts the shell plugin under the OSGi framework. Start stores the bundle context, the bundle
 * and two service trackers (log and bundle management) in static properties. It then replaces the
 * WPF application's resources with a dictionary that merges the shell's MainSkin.xaml. Other
 * classes read these statics, for example PopupLocationHelper logs through ILog, so Start must run
 * before them or they see null. Stop releases nothing, so the statics keep their values after the
 * bundle stops.
 */
using MineTec.LogPlugin.IServer;
using MineTec.ShellPlugin.ViewModel;
using System;
using System.Windows;
using UIShell.BundleManagementService;
using UIShell.OSGi;

namespace MineTec.ShellPlugin
{
    /// <summary>
    /// 登录模块
    /// </summary>
    public class BundleActivator : IBundleActivator
    {
        /// <summary>
        /// 模块总服务
        /// </summary>
        private static IBundle bundle;

        /// <summary>
        /// 日志接口
        /// </summary>
        private static ServiceTracker<IAllPluginLog> iLog;

        /// <summary>
        /// 左侧菜单模块绑定类
        /// </summary>
        private static IBundleContext bundleContext;

        /// <summary>
        /// 断开、成功消息提示
        /// </summary>
        private static ServiceTracker<IBundleManagementService> bundleManagementServiceTracker;

        #region Other

        /// <summary>
        /// 模块总服务
        /// </summary>
        public static IBundle Bundle
        {
            get { return bundle; }
            private set { bundle = value; }
        }

        /// <summary>
        /// 日志接口
        /// </summary>
        public static ServiceTracker<MineTec.LogPlugin.IServer.IAllPluginLog> ILog
        {
            get { return BundleActivator.iLog; }
            private set { BundleActivator.iLog = value; }
        }

        /// <summary>
        /// 主导航栏扩展接口
        /// </summary>
        public static IBundleContext BundleContext
        {
            get { return BundleActivator.bundleContext; }
            private set { BundleActivator.bundleContext = value; }
        }

        /// <summary>
        /// 断开、成功消息提示
        /// </summary>
        public static ServiceTracker<IBundleManagementService> BundleManagementServiceTracker
        {
            get { return BundleActivator.bundleManagementServiceTracker; }
            private set { BundleActivator.bundleManagementServiceTracker = value; }
        }

        /// <summary>
        /// 初始化模块
        /// </summary>
        /// <param name="context"></param>
        public void Start(IBundleContext context)
        {
            // The setters are private, so Start is the only place these statics are assigned; each
            // call overwrites the values from any earlier start.
            BundleContext = context;
            ILog = new ServiceTracker<IAllPluginLog>(context);
            Bundle = context.Bundle;
            BundleManagementServiceTracker = new ServiceTracker<IBundleManagementService>(context);
            if (BundleActivator.ILog.ServiceInstances.Equals("MineTec.LogPlugin"))
            {
                BundleActivator.ILog.DefaultOrFirstService.SaveAs(this.GetType(), Bundle.SymbolicName + "日志插件加载失败", null);
            }
            // If no Application is registered as a service in the context, no skin is applied and
            // Start still returns normally.
            System.Windows.Application appliction = context.GetFirstOrDefaultService<System.Windows.Application>();
            if (appliction != null)
            {
                try
                {
                    // The new dictionary replaces Application.Resources as a whole, so resources
                    // the application already held are no longer reachable through it. The skin is
                    // merged into the new dictionary rather than assigned directly.
                    ResourceDictionary resourceDictionary = new ResourceDictionary();
                    resourceDictionary.MergedDictionaries.Add(new ResourceDictionary()
                    {
                        Source = new Uri("/MineTec.ShellPlugin;component/Skins/MainSkin.xaml", UriKind.RelativeOrAbsolute)
                    });
                    appliction.Resources = resourceDictionary;
                }
                catch (Exception)
                {
                    // If loading the skin throws, the assignment above is never reached, so the
                    // application keeps its previous resources. The bundle still starts and the
                    // failure is only logged.
                    ILog.DefaultOrFirstService.SaveAs(this.GetType(), Bundle.SymbolicName + "【程序异常】信息：" + "加载MainSkin.xaml出现异常！", null);
                }
            }
        }

        /// <summary>
        /// 停止模块
        /// </summary>
        /// <param name="context"></param>
        public void Stop(IBundleContext context)
        {
        }
        #endregion
    }
}
