/*
 * Data that a bill template binds to for its list of charge items: four item lists, each with its
 * own totals. For every list there are four TemplateBaseMoney totals: paid and should-pay, each
 * once for the items shown on the bill and once for all items. That gives sixteen totals in all.
 * No member has an initializer, so each stays null until the code that fills the template sets it.
 */
using System.Collections.Generic;

namespace MineTec.TuitionManagePlugins.Models.Model.TemplateModel
{
    /// <summary>
    /// 票据上的收费项目列表与合计：Groups 为按项目编码合并的项目，CommonList 为全部项目，
    /// XZFList、FXZFList 为先缴费与后缴费的项目；名称中 All 的合计含全部项目，否则只含票据上显示的前几项
    /// </summary>
    public class TemplateExtend
    {
        /// <summary>
        /// The lists hold TemplateInfoItem objects; nothing here keeps Groups, CommonList, XZFList
        /// and FXZFList consistent with each other.
        /// </summary>
        public List<TemplateInfoItem> Groups { get; set; }
        public List<TemplateInfoItem> CommonList { get; set; }
        public List<TemplateInfoItem> XZFList { get; set; }
        public List<TemplateInfoItem> FXZFList { get; set; }

        /// <summary>
        /// Totals are named by list prefix (Group, Item, XZF, FXZF), then All or not, then Pay or
        /// Should.
        /// </summary>
        public TemplateBaseMoney GroupItemTotalPayAmtObj { get; set; }
        public TemplateBaseMoney GroupItemTotalShouldAmtObj { get; set; }
        public TemplateBaseMoney GroupAllItemTotalPayAmtObj { get; set; }
        public TemplateBaseMoney GroupAllItemTotalShouldAmtObj { get; set; }
        public TemplateBaseMoney ItemTotalPayAmtObj { get; set; }
        public TemplateBaseMoney ItemTotalShouldAmtObj { get; set; }
        public TemplateBaseMoney ItemAllTotalPayAmtObj { get; set; }
        public TemplateBaseMoney ItemAllTotalShouldAmtObj { get; set; }
        public TemplateBaseMoney XZFTotalPayAmtObj { get; set; }
        public TemplateBaseMoney XZFTotalShouldAmtObj { get; set; }
        public TemplateBaseMoney XZFAllTotalPayAmtObj { get; set; }
        public TemplateBaseMoney XZFAllTotalShouldAmtObj { get; set; }
        public TemplateBaseMoney FXZFTotalPayAmtObj { get; set; }
        public TemplateBaseMoney FXZFTotalShouldAmtObj { get; set; }
        public TemplateBaseMoney FXZFAllTotalPayAmtObj { get; set; }
        public TemplateBaseMoney FXZFAllTotalShouldAmtObj { get; set; }
    }
}
