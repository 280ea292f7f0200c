/*
 * Extension-model item carrying one link: it reads the base fields from its XML node and then the
 * required Source attribute.
 */
using UIShell.OSGi;
using System.Xml;

namespace MineTec.ShellPlugin.ExtensionModel
{
    public class LinkData : LinkBase
    {
        #region Extension定制化属性

        public const string SourceAttribute = "Source";

        public string Source { get; set; }

        /// <summary>
        /// 从XML节点文本初始化数据。
        /// </summary>
        /// <param name="node">XmlNode.</param>
        /// <returns>void.</returns>
        public override void FromXml(XmlNode node)
        {
            base.FromXml(node);

            //  加载Source，Source必须要有值。
            Source = this.GetAttributeAndThrowIfEmpty(SourceAttribute, node);
        }

        #endregion

        #region ILinkItem 接口实现

        /// <summary>
        /// The owning bundle is handed to LinkBase; Source stays null until FromXml runs.
        /// </summary>
        public LinkData(IBundle owner)
            : base(owner)
        {
        }

        #endregion
    }
}
