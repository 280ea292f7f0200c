/*
 * Extension-model item describing one plugin group. It keeps the Extension it came from. In
 * FromXml it reads the base fields and then seven attributes through GetAttributeAndThrowIfEmpty:
 * default content source, version, source, image, background, border brush and plugin code. They
 * are stored as plain strings for the shell to use.
 */
using System;
using System.Xml;
using UIShell.OSGi;

namespace MineTec.ShellPlugin.ExtensionModel
{
    public class LinkGroupData : LinkBase
    {
        #region Extension定制化属性

        public const string DefaultContentSourceAttribute = "DefaultContentSource";
        public const string GroupNameAttribute = "GroupName";
        public const string pluginsVersion = "version";
        public const string pluginsSource = "Source";
        public const string pluginsImage = "Image";
        public const string pluginsBackground = "Background";
        public const string pluginsBorderBrush = "BorderBrush";
        public const string pluginNumber = "PluginCode";

        public Extension Extension { get; private set; }
        public string DefaultContentSource { get; set; }
        public string GroupName { get; set; }
        public string Version { get; set; }
        public string Source { get; set; }
        public string Image { get; set; }
        public string Background { get; set; }
        public string BorderBrush { get; set; }
        public string Code { get; set; }

        #region ILinkItem 接口实现

        /// <summary>
        /// The owner bundle is taken from the extension before the base constructor runs, so a null
        /// extension fails here.
        /// </summary>
        public LinkGroupData(Extension extension)
            : base(extension.Owner)
        {
            Extension = extension;
        }

        #endregion

        #region 公共方法

        /// <summary>
        /// 查找指定链接，当前始终返回null。
        /// </summary>
        /// <param name="formattedSource">查找的链接全路径，如/group1/group11/url111。</param>
        /// <returns>ILink.</returns>
        public LinkBase FindLink(string formattedSource)
        {
            return null;
        }

        #endregion

        public override void FromXml(XmlNode node)
        {
            base.FromXml(node);

            // Attributes are read in this order. If the lookup throws for one, the properties
            // before it are already set and the rest keep their previous values.
            DefaultContentSource = GetAttributeAndThrowIfEmpty(DefaultContentSourceAttribute, node);
            Version = GetAttributeAndThrowIfEmpty(pluginsVersion, node);
            Source = GetAttributeAndThrowIfEmpty(pluginsSource, node);
            Image = GetAttributeAndThrowIfEmpty(pluginsImage, node);
            Background = GetAttributeAndThrowIfEmpty(pluginsBackground, node);
            BorderBrush = GetAttributeAndThrowIfEmpty(pluginsBorderBrush, node);
            Code = GetAttributeAndThrowIfEmpty(pluginNumber, node);
            // Writes the image path to the console each time a group is loaded from XML.
            Console.WriteLine("##########Image=" + Image);
        }
        #endregion
    }
}
