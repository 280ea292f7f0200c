/*
 * The base for menu items read from a plugin manifest's extension nodes. It keeps the declaring
 * bundle and loads DisplayName from the node's DisplayName attribute. Subclasses override FromXml
 * and can reuse GetAttributeAndThrowIfEmpty. When a value is missing, that method's error names
 * the bundle's symbolic name, the node and the attribute.
 */
using System;
using System.Xml;
using UIShell.OSGi;

namespace MineTec.ShellPlugin.ExtensionModel
{
    /// <summary>
    /// 由插件清单的扩展节点读出的菜单项基类：所属插件与显示名称
    /// </summary>
    public class LinkBase
    {
        public const string DisplayNameAttribute = "DisplayName";

        public LinkBase(IBundle owner)
        {
            Owner = owner;
        }

        /// <summary>
        /// 声明该项的插件
        /// </summary>
        public IBundle Owner { get; private set; }

        /// <summary>
        /// 显示名称
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// 从XML节点初始化数据
        /// </summary>
        public virtual void FromXml(XmlNode node)
        {
            DisplayName = GetAttributeAndThrowIfEmpty(DisplayNameAttribute, node);
        }

        /// <summary>
        /// 读取节点的属性，为空时抛出异常
        /// </summary>
        public string GetAttributeAndThrowIfEmpty(string attribute, XmlNode node)
        {
            // A node with no attribute collection, or without this attribute, gives null here.
            // Null and empty values both throw.
            string value = node.Attributes?[attribute]?.Value;
            if (string.IsNullOrEmpty(value))
            {
                throw new Exception(string.Format("插件{0}的扩展节点{1}缺少属性{2}", Owner.SymbolicName, node.Name, attribute));
            }
            return value;
        }
    }
}
