using MineTec.LogPlugin.IServer;
using UIShell.OSGi;
using V8PKTool.Services;

namespace MineTec.IServer
{
    public class BundleActivator : IBundleActivator
    {
        public static ServiceTracker<IAllPluginLog> Log { get; private set; }

        public static IBundle Bundle { get; private set; }

        /// <summary>
        /// 插件启动时的工作,在这里将插件保存的服务加入到服务列表中,以便其他插件使用
        /// 亦可做其他工作
        /// </summary>
        /// <param name="context">插件上下文信息类</param>
        public void Start(IBundleContext context)
        {
            Bundle = context.Bundle;
            // Log is only assigned here, so any helper that logs before Start runs will throw on a
            // null tracker.
            Log = new ServiceTracker<IAllPluginLog>(context);
            // One LoginServer is registered, after the log tracker its XML service logs through.
            context.AddService<ILoginServer>(new LoginServer());

            if (Log.ServiceInstances.Equals("MineTec.LogPlugin"))
            {
                Log.DefaultOrFirstService.SaveAs(GetType(), Bundle.SymbolicName + "日志插件加载失败", null);
            }
        }

        /// <summary>
        /// 插件关闭时执行的操作
        /// </summary>
        /// <param name="context">插件上下文信息类</param>
        public void Stop(IBundleContext context)
        {
        }
    }
}
