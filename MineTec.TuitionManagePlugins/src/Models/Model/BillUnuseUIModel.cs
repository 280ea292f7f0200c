using GalaSoft.MvvmLight;

namespace MineTec.TuitionManagePlugins.Models.Model
{
    /// <summary>
    /// 未使用的票据本（挑选、移交、退回、作废时的行）
    /// </summary>
    public class BillUnuseUIModel : ViewModelBase
    {
        /// <summary>
        /// 票据本Id
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// 票据编号
        /// </summary>
        public string BillNo { get; set; }
        /// <summary>
        /// 票据模板
        /// </summary>
        public string BillTemplateID { get; set; }
        public string BillTemplateName { get; set; }
        /// <summary>
        /// 票据类型
        /// </summary>
        public string BillType { get; set; }
        public string BillTypeName { get; set; }
        /// <summary>
        /// 未使用张数
        /// </summary>
        public string NotUsedBill { get; set; }
        /// <summary>
        /// 总张数
        /// </summary>
        public string TotalBillNumber { get; set; }
        /// <summary>
        /// 移交或退回的张数
        /// </summary>
        public string TakedNumber { get; set; }
        /// <summary>
        /// 作废的起始号
        /// </summary>
        public string BeginNumber { get; set; }
        /// <summary>
        /// 作废的结束号
        /// </summary>
        public string EndNumber { get; set; }

        private bool isSelected;
        /// <summary>
        /// 是否选中
        /// </summary>
        public bool IsSelected
        {
            get { return isSelected; }
            set { Set(ref isSelected, value); }
        }

        /// <summary>
        /// 复制一行
        /// </summary>
        public BillUnuseUIModel Clone()
        {
            return (BillUnuseUIModel)MemberwiseClone();
        }
    }
}
