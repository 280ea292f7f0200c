/*
 * Builds the shell's menu groups from every extension registered under the LinkGroups extension
 * point, and keeps them in step as extensions change. The constructor first loads the extensions
 * that already exist, then subscribes to changes. An addition appends one LinkGroupData for each
 * XML element in the extension's data. Any other action removes every group that was created from
 * that extension.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml;
using UIShell.OSGi;

namespace MineTec.ShellPlugin.ExtensionModel
{
    /// <summary>
    /// 外壳菜单的扩展点：读取各插件清单中的 LinkGroup，并随插件启动、停止更新
    /// </summary>
    public class ShellExtensionPointHandler
    {
        /// <summary>
        /// 扩展点名称
        /// </summary>
        public const string ExtensionPointName = "MineTec.ShellPlugin.LinkGroups";

        public ShellExtensionPointHandler(IBundle bundle)
        {
            foreach (Extension extension in bundle.Context.GetExtensions(ExtensionPointName))
            {
                AddExtension(extension);
            }
            bundle.Context.ExtensionChanged += (sender, e) =>
            {
                if (e.ExtensionPoint != ExtensionPointName) return;
                if (e.Action == CollectionChangedAction.Add)
                {
                    AddExtension(e.Extension);
                }
                else
                {
                    // ToList copies the matches first, because removing items from the collection
                    // while the query is still enumerating it would throw.
                    foreach (LinkGroupData group in LinkGroups.Where(g => g.Extension == e.Extension).ToList())
                    {
                        LinkGroups.Remove(group);
                    }
                }
            };
        }

        /// <summary>
        /// 菜单项
        /// </summary>
        public ObservableCollection<LinkGroupData> LinkGroups { get; } = new ObservableCollection<LinkGroupData>();

        private void AddExtension(Extension extension)
        {
            // Non-element nodes, such as comments and text, are skipped.
            foreach (XmlElement node in extension.Data.OfType<XmlElement>())
            {
                var group = new LinkGroupData(extension);
                group.FromXml(node);
                LinkGroups.Add(group);
            }
        }
    }
}
