using System.Collections.Generic;
using GalaSoft.MvvmLight;
using MineTec.TuitionManagePlugins.Models.JsonData.Bill;

namespace MineTec.TuitionManagePlugins.Models.Model
{
    /// <summary>
    /// 打印票据界面的一张票据
    /// </summary>
    public class PrintBillModel : ViewModelBase
    {
        /// <summary>
        /// 票据项编号（开票项的 Id）
        /// </summary>
        public string BillId { get; set; }

        /// <summary>
        /// 分组键
        /// </summary>
        public string GroupKey { get; set; }

        /// <summary>
        /// 收费项目名称
        /// </summary>
        public string BillName { get; set; }

        /// <summary>
        /// 票据模板名称
        /// </summary>
        public string TemplateName { get; set; }

        /// <summary>
        /// 票据模板编号
        /// </summary>
        public string TemplateId { get; set; }

        private string billNumber;

        /// <summary>
        /// 票据号（含前缀）
        /// </summary>
        public string BillNumber
        {
            get { return billNumber; }
            set { Set(() => BillNumber, ref billNumber, value); }
        }

        /// <summary>
        /// 可选的票据
        /// </summary>
        public List<BillList> Bills { get; set; }

        private BillList selectedItem;

        /// <summary>
        /// 选中的票据
        /// </summary>
        public BillList SelectedItem
        {
            get { return selectedItem; }
            set { Set(() => SelectedItem, ref selectedItem, value); }
        }
    }
}
