using System.Collections.Generic;
using MineTec.TuitionManagePlugins.Models.JsonData.Bill;

namespace MineTec.TuitionManagePlugins.Models.Model
{
    /// <summary>
    /// 开票界面的一张票据（票据号、模板等共有字段在 PrintBillModel 中）
    /// </summary>
    public class PrintBillModel2 : PrintBillModel
    {
        /// <summary>
        /// 序号
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// 订单号（按学生合并时为该生各订单号，以逗号连接）
        /// </summary>
        public string OrderNo { get; set; }

        /// <summary>
        /// 缴费人
        /// </summary>
        public string PayName { get; set; }

        /// <summary>
        /// 金额：按订单分组时为文本，按学生分组时为数值
        /// </summary>
        public object PayAmt { get; set; }

        /// <summary>
        /// 收款人
        /// </summary>
        public string ChargeName { get; set; }

        /// <summary>
        /// 经办人
        /// </summary>
        public string HandleName { get; set; }

        /// <summary>
        /// 所含订单的id
        /// </summary>
        public List<string> OrderIds { get; set; }

        /// <summary>
        /// 所含收费明细的id
        /// </summary>
        public List<string> XfFeeOrderDetailIds { get; set; }

        /// <summary>
        /// 所含收费项
        /// </summary>
        public List<TollItemList> TollItems { get; set; }

        /// <summary>
        /// 缴费人与订单信息
        /// </summary>
        public PayItemContent BillInfo { get; set; }

        private string _billTemplateName;
        /// <summary>
        /// 票据本名称（选票据本后填入）
        /// </summary>
        public string BillTemplateName
        {
            get { return _billTemplateName; }
            set { Set(ref _billTemplateName, value); }
        }

        private string _billText;
        /// <summary>
        /// 票据号（不含前缀）
        /// </summary>
        public string BillText
        {
            get { return _billText; }
            set { Set(ref _billText, value); }
        }

        private string _billPrefix;
        /// <summary>
        /// 票据号前缀
        /// </summary>
        public string BillPrefix
        {
            get { return _billPrefix; }
            set { Set(ref _billPrefix, value); }
        }
    }
}
