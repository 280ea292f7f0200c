/*
 * Builds a plug-in folder holding one manifest whose activator does nothing, starts a
 * BundleRuntime on it, and checks that ShellExtensionPointHandler turns the manifest's LinkGroup
 * into LinkGroupData and then drops and restores it as the bundle is stopped and started.
 */
using System.IO;
using System.Linq;
using MineTec.ShellPlugin.ExtensionModel;
using UIShell.OSGi;
using Xunit;

namespace MineTec.Tests.Shell
{
    public class MenuTests
    {
        /// <summary>
        /// Its Start and Stop are empty, so the bundle starts without loading any UI.
        /// </summary>
        public class NoopActivator : IBundleActivator
        {
            public void Start(IBundleContext context) { }

            public void Stop(IBundleContext context) { }
        }

        [Fact]
        public void Menu_ListsManifestLinkGroups_AndFollowsBundleStopAndStart()
        {
            // The new temp folder holds only this bundle, so GetLocalBundles returns exactly one.
            string plugins = Directory.CreateTempSubdirectory().FullName;
            Directory.CreateDirectory(Path.Combine(plugins, "Tuition"));
            // Both the activator type and the assembly path point at this test assembly, and a
            // comment node comes before the LinkGroup element, yet exactly one group must be read.
            File.WriteAllText(Path.Combine(plugins, "Tuition", "Manifest.xml"),
                "<Bundle SymbolicName=\"Tuition\" StartLevel=\"3\">" +
                "<Activator Type=\"" + typeof(NoopActivator).FullName + "\"/>" +
                "<Assembly Path=\"" + typeof(NoopActivator).Assembly.Location + "\"/>" +
                "<Extension Point=\"" + ShellExtensionPointHandler.ExtensionPointName + "\"><!-- 学费 -->" +
                "<LinkGroup DisplayName=\"学费管理\" DefaultContentSource=\"T.Main\" version=\"1.0.0\" Source=\"T.Main\" Image=\"/T;component/a.png\" Background=\"#FF2D89EF\" BorderBrush=\"#FF1E5FA8\" PluginCode=\"P01\"/>" +
                "</Extension></Bundle>");
            var runtime = new BundleRuntime(plugins);
            runtime.Start();
            IBundle bundle = runtime.GetLocalBundles().Single();

            // The handler is built after Start, so it must pick up extensions that are already
            // present.
            var handler = new ShellExtensionPointHandler(bundle);

            LinkGroupData group = Assert.Single(handler.LinkGroups);
            Assert.Equal("学费管理", group.DisplayName);
            // PluginCode is read into Code, and Source into Source.
            Assert.Equal("P01", group.Code);
            Assert.Equal("T.Main", group.Source);
            Assert.Same(bundle, group.Extension.Owner);
            // Stopping the bundle must remove its group from the handler, and starting it again
            // must bring the group back, through the context's extension change notices.
            runtime.StopBundle(bundle.BundleID);
            Assert.Empty(handler.LinkGroups);
            runtime.StartBundle(bundle.BundleID);
            Assert.Equal("学费管理", Assert.Single(handler.LinkGroups).DisplayName);
        }
    }
}
