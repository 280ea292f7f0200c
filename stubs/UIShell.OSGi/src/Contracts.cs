// Stand-in for the plug-in host: the interfaces and types that the plug-ins call, written from
// their calls (activators, bundle context with a service registry, bundles, extensions).
using System;
using System.Collections.Generic;
using System.Xml;

namespace UIShell.OSGi
{
    /// <summary>
    /// 插件激活器：插件启动与停止时由宿主调用
    /// </summary>
    public interface IBundleActivator
    {
        void Start(IBundleContext context);

        void Stop(IBundleContext context);
    }

    /// <summary>
    /// 插件
    /// </summary>
    public interface IBundle
    {
        long BundleID { get; }

        string SymbolicName { get; }

        IBundleContext Context { get; }

        /// <summary>
        /// 按全名加载插件程序集中的类型
        /// </summary>
        Type LoadClass(string className);
    }

    /// <summary>
    /// 插件上下文：服务注册表与扩展
    /// </summary>
    public interface IBundleContext
    {
        IBundle Bundle { get; }

        void AddService<T>(T service);

        T GetFirstOrDefaultService<T>();

        List<T> GetService<T>();

        /// <summary>
        /// 已启动插件对某扩展点的扩展
        /// </summary>
        List<Extension> GetExtensions(string extensionPoint);

        /// <summary>
        /// 插件启动或停止时，其扩展被加入或移除
        /// </summary>
        event EventHandler<ExtensionEventArgs> ExtensionChanged;
    }

    /// <summary>
    /// 清单中的一个扩展：所属插件及其 XML 子节点
    /// </summary>
    public class Extension
    {
        public IBundle Owner { get; internal set; }

        public List<XmlNode> Data { get; internal set; }
    }

    /// <summary>
    /// 扩展的变化：加入或移除
    /// </summary>
    public enum CollectionChangedAction
    {
        Add,
        Remove
    }

    public class ExtensionEventArgs : EventArgs
    {
        public string ExtensionPoint { get; internal set; }

        public Extension Extension { get; internal set; }

        public CollectionChangedAction Action { get; internal set; }
    }

    public class BundleException : Exception
    {
        public BundleException(string message, Exception inner = null) : base(message, inner)
        {
        }
    }

    /// <summary>
    /// 服务跟踪器：每次读取时从注册表取当前的服务
    /// </summary>
    public class ServiceTracker<T>
    {
        private readonly IBundleContext context;

        public ServiceTracker(IBundleContext context)
        {
            this.context = context;
        }

        public List<T> ServiceInstances => context.GetService<T>();

        public T DefaultOrFirstService => context.GetFirstOrDefaultService<T>();
    }
}

namespace UIShell.BundleManagementService
{
    using UIShell.OSGi;

    /// <summary>
    /// 插件管理服务
    /// </summary>
    public interface IBundleManagementService
    {
        List<IBundle> GetLocalBundles();

        void StartBundle(long bundleID);

        void StopBundle(long bundleID);
    }
}
