/*
 * Holds one bill template's selectable bill books and their unused numbers for binding in the
 * view. Only SelectedItem and NotNum raise PropertyChanged through MVVM Light's Set; the plain
 * auto-properties notify nothing, so the view doesn't see later changes to them.
 */
using System.Collections.Generic;
using GalaSoft.MvvmLight;
using MineTec.TuitionManagePlugins.Models.JsonData.Bill;

namespace MineTec.TuitionManagePlugins.Models.Model
{
    /// <summary>
    /// 一个票据模板可选的票据本与号码
    /// </summary>
    public class BillNumberInfo : ViewModelBase
    {
        /// <summary>
        /// 票据模板编号
        /// </summary>
        public string TemplateId { get; set; }

        /// <summary>
        /// 票据模板名称
        /// </summary>
        public string TemplateName { get; set; }

        /// <summary>
        /// 该模板可选的票据本
        /// </summary>
        public List<BillNumberInfoVOList> BillBooks { get; set; }

        private BillNumberInfoVOList selectedItem;

        /// <summary>
        /// 选中的票据本
        /// </summary>
        public BillNumberInfoVOList SelectedItem
        {
            get { return selectedItem; }
            // Set stores the value and raises PropertyChanged only when it differs from the
            // current one.
            set { Set(() => SelectedItem, ref selectedItem, value); }
        }

        /// <summary>
        /// 选中票据本的未用号码，升序
        /// </summary>
        public List<string> BillNumber { get; set; }

        private int notNum;

        /// <summary>
        /// 未用号码数
        /// </summary>
        public int NotNum
        {
            get { return notNum; }
            // Nothing here derives NotNum from BillNumber, so code that changes one must also
            // update the other.
            set { Set(() => NotNum, ref notNum, value); }
        }

        /// <summary>
        /// 本次需用号码数
        /// </summary>
        public int InvoiceNum { get; set; }

        /// <summary>
        /// 是否有足够号码的票据本
        /// </summary>
        public bool IsValid { get; set; } = true;
    }
}
