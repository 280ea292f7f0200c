// Stand-in for the plug-in host's runtime: reads Plugins/<name>/Manifest.xml, loads each bundle's
// assembly once into the default load context, starts the activators in the manifests' order
// (StartLevel), keeps the service registry and the extensions, and stops the bundles.
//
// Manifest:
//   <Bundle SymbolicName="MineTec" StartLevel="2">
//     <Activator Type="MineTec.IServer.BundleActivator"/>
//     <Assembly Path="bin/MineTec.dll"/>
//     <ExtensionPoint Point="..."/>                       (declaration only)
//     <Extension Point="...">...</Extension>
//   </Bundle>
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using System.Xml;
using UIShell.BundleManagementService;

namespace UIShell.OSGi
{
    /// <summary>
    /// 插件运行时，同时是插件管理服务
    /// </summary>
    public class BundleRuntime : IBundleManagementService
    {
        private readonly List<Bundle> bundles = new List<Bundle>();

        private readonly List<Tuple<Type, object, Bundle>> services = new List<Tuple<Type, object, Bundle>>();

        internal event EventHandler<ExtensionEventArgs> ExtensionChanged;

        public BundleRuntime(string pluginsFolder)
        {
            foreach (string folder in Directory.GetDirectories(pluginsFolder))
            {
                string manifest = Path.Combine(folder, "Manifest.xml");
                if (File.Exists(manifest))
                {
                    var doc = new XmlDocument();
                    doc.Load(manifest);
                    bundles.Add(new Bundle(this, folder, doc.DocumentElement));
                }
            }
            bundles.Sort((a, b) => a.StartLevel.CompareTo(b.StartLevel));
            for (int i = 0; i < bundles.Count; i++)
            {
                bundles[i].BundleID = i + 1;
            }
            // 插件依赖的程序集不在程序目录时，到各插件的程序集目录查找
            AssemblyLoadContext.Default.Resolving += (context, name) =>
                bundles.Select(b => Path.Combine(b.AssemblyFolder, name.Name + ".dll")).Where(File.Exists)
                       .Select(context.LoadFromAssemblyPath).FirstOrDefault();
        }

        /// <summary>
        /// 宿主注册的服务（不属于任何插件）
        /// </summary>
        public void AddService<T>(T service)
        {
            AddService(typeof(T), service, null);
        }

        internal void AddService(Type type, object service, Bundle owner)
        {
            services.Add(Tuple.Create(type, service, owner));
        }

        internal List<T> GetService<T>()
        {
            return services.Where(s => s.Item1 == typeof(T)).Select(s => (T)s.Item2).ToList();
        }

        internal List<Extension> GetExtensions(string extensionPoint)
        {
            return bundles.Where(b => b.IsActive).SelectMany(b => b.Extensions)
                          .Where(e => e.Key == extensionPoint).Select(e => e.Value).ToList();
        }

        /// <summary>
        /// 按清单顺序启动全部插件
        /// </summary>
        public void Start()
        {
            foreach (Bundle bundle in bundles.ToList())
            {
                StartBundle(bundle.BundleID);
            }
        }

        /// <summary>
        /// 按相反顺序停止全部插件
        /// </summary>
        public void Stop()
        {
            foreach (Bundle bundle in bundles.AsEnumerable().Reverse().ToList())
            {
                StopBundle(bundle.BundleID);
            }
        }

        public List<IBundle> GetLocalBundles()
        {
            return bundles.Cast<IBundle>().ToList();
        }

        public void StartBundle(long bundleID)
        {
            Bundle bundle = Find(bundleID);
            if (bundle.IsActive) return;
            try
            {
                if (bundle.Activator == null)
                {
                    bundle.Assembly = AssemblyLoadContext.Default.LoadFromAssemblyName(AssemblyName.GetAssemblyName(bundle.AssemblyPath));
                    bundle.Activator = (IBundleActivator)System.Activator.CreateInstance(bundle.LoadClass(bundle.ActivatorType));
                }
                bundle.Activator.Start(bundle.Context);
            }
            catch (Exception e)
            {
                throw new BundleException(bundle.SymbolicName + " 启动失败", e);
            }
            bundle.IsActive = true;
            RaiseExtensionChanged(bundle, CollectionChangedAction.Add);
        }

        public void StopBundle(long bundleID)
        {
            Bundle bundle = Find(bundleID);
            if (!bundle.IsActive) return;
            bundle.IsActive = false;
            RaiseExtensionChanged(bundle, CollectionChangedAction.Remove);
            services.RemoveAll(s => s.Item3 == bundle);
            try
            {
                bundle.Activator.Stop(bundle.Context);
            }
            catch (Exception e)
            {
                throw new BundleException(bundle.SymbolicName + " 停止失败", e);
            }
        }

        private Bundle Find(long bundleID)
        {
            Bundle bundle = bundles.FirstOrDefault(b => b.BundleID == bundleID);
            if (bundle == null) throw new BundleException("插件不存在：" + bundleID);
            return bundle;
        }

        private void RaiseExtensionChanged(Bundle bundle, CollectionChangedAction action)
        {
            foreach (var extension in bundle.Extensions)
            {
                ExtensionChanged?.Invoke(this, new ExtensionEventArgs { ExtensionPoint = extension.Key, Extension = extension.Value, Action = action });
            }
        }
    }

    /// <summary>
    /// 由清单描述的插件
    /// </summary>
    internal class Bundle : IBundle
    {
        public Bundle(BundleRuntime runtime, string folder, XmlElement manifest)
        {
            SymbolicName = manifest.GetAttribute("SymbolicName");
            int.TryParse(manifest.GetAttribute("StartLevel"), out int level);
            StartLevel = level;
            ActivatorType = manifest["Activator"].GetAttribute("Type");
            AssemblyPath = Path.GetFullPath(Path.Combine(folder, manifest["Assembly"].GetAttribute("Path")));
            AssemblyFolder = Path.GetDirectoryName(AssemblyPath);
            Extensions = manifest.GetElementsByTagName("Extension").Cast<XmlElement>()
                .Select(e => new KeyValuePair<string, Extension>(e.GetAttribute("Point"), new Extension { Owner = this, Data = e.ChildNodes.Cast<XmlNode>().ToList() }))
                .ToList();
            Context = new BundleContext(runtime, this);
        }

        public long BundleID { get; set; }

        public string SymbolicName { get; }

        public IBundleContext Context { get; }

        public int StartLevel { get; }

        public string ActivatorType { get; }

        public string AssemblyPath { get; }

        public string AssemblyFolder { get; }

        public List<KeyValuePair<string, Extension>> Extensions { get; }

        public Assembly Assembly { get; set; }

        public IBundleActivator Activator { get; set; }

        public bool IsActive { get; set; }

        public Type LoadClass(string className)
        {
            return Assembly.GetType(className, true);
        }
    }

    /// <summary>
    /// 插件上下文：服务与扩展都在运行时中，按插件记下服务的所属
    /// </summary>
    internal class BundleContext : IBundleContext
    {
        private readonly BundleRuntime runtime;

        public BundleContext(BundleRuntime runtime, Bundle bundle)
        {
            this.runtime = runtime;
            Bundle = bundle;
        }

        public IBundle Bundle { get; }

        public void AddService<T>(T service)
        {
            runtime.AddService(typeof(T), service, (Bundle)Bundle);
        }

        public T GetFirstOrDefaultService<T>()
        {
            return runtime.GetService<T>().FirstOrDefault();
        }

        public List<T> GetService<T>()
        {
            return runtime.GetService<T>();
        }

        public List<Extension> GetExtensions(string extensionPoint)
        {
            return runtime.GetExtensions(extensionPoint);
        }

        public event EventHandler<ExtensionEventArgs> ExtensionChanged
        {
            add { runtime.ExtensionChanged += value; }
            remove { runtime.ExtensionChanged -= value; }
        }
    }
}
