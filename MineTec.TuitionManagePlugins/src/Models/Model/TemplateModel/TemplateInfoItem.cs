/*
 * One charge item as a bill template sees it: names and ids for the item, term and major, plus two
 * amounts, each split into places by TemplateBaseMoney.
 */
namespace MineTec.TuitionManagePlugins.Models.Model.TemplateModel
{
    /// <summary>
    /// 票据上的一个收费项目
    /// </summary>
    public class TemplateInfoItem
    {
        public string Name { get; set; }
        public string ItemName { get; set; }
        /// <summary>
        /// 项目类型：1 先缴费
        /// </summary>
        public int ItemType { get; set; }
        public string ItemTypeName { get; set; }
        public string MajorName { get; set; }
        public string ItemId { get; set; }
        public string TermId { get; set; }
        public string TermName { get; set; }
        public string ItemCode { get; set; }
        /// <summary>
        /// 实收金额
        /// </summary>
        public TemplateBaseMoney PayAmtObj { get; set; }
        /// <summary>
        /// 应收金额
        /// </summary>
        public TemplateBaseMoney ShouldAmtObj { get; set; }
    }
}
