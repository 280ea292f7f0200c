/*
 * Starts the plugin bundle. Start stores the host's log service and this bundle in static
 * properties so other code can reach them. It then merges the plugin's MainSkin.xaml styles into
 * the host WPF application's resources. Stop does nothing, so the statics and the merged resources
 * stay in place after the bundle stops.
 */
using MineTec.LogPlugin.IServer;
using UIShell.OSGi;
using System;
using System.Windows;

namespace MineTec.TuitionManagePlugins
{
    public class Activator : IBundleActivator
    {
        static private IAllPluginLog _log;
        static private IBundle _bundle;
        static public IAllPluginLog log
        {
            get { return _log; }
            private set { _log = value; }
        }
        static public IBundle Bundle
        {
            get { return _bundle; }
            private set { _bundle = value; }
        }

        public void Start(IBundleContext context)
        {
            log = context.GetFirstOrDefaultService<IAllPluginLog>();
            log.SaveAs(this.GetType(), "加载Plugin...");
            Bundle = context.Bundle;
            Application app = context.GetFirstOrDefaultService<Application>();
            // Without an Application service the skin is not merged, and Start ends after setting
            // the statics.
            if (app != null)
            {
                try
                {
                    ResourceDictionary rd = new ResourceDictionary();
                    rd.MergedDictionaries.Add(new ResourceDictionary()
                    {
                        Source = new Uri("/MineTec.TuitionManagePlugins;component/MainSkin.xaml", UriKind.RelativeOrAbsolute)
                    });
                    app.Resources.MergedDictionaries.Add(rd);
                }
                catch
                {
                    // A failed load is only logged and not rethrown, so the bundle still starts
                    // without the skin.
                    log.SaveAs(this.GetType(), Bundle.SymbolicName + "【程序异常】信息：加载MainSkin.xaml出现异常！");
                }
            }
        }

        public void Stop(IBundleContext context)
        {

        }
    }
}
