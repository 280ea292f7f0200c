using System.Collections.Generic;

namespace MineTec.TuitionManagePlugins.Models.Model.Params
{
    /// <summary>
    /// 保存开票信息（以 JSON 放在 jsonData 中，成员名即字段名）
    /// </summary>
    public class OpenSaveBillInfo
    {
        public List<BillOrderVoItem> billOrderVOList { get; set; }
        /// <summary>
        /// 收款人Id
        /// </summary>
        public string chargeId { get; set; }
        /// <summary>
        /// 经办人Id
        /// </summary>
        public string handleId { get; set; }
        /// <summary>
        /// 上次保存返回的票据Id
        /// </summary>
        public List<string> ids { get; set; }
    }

    /// <summary>
    /// 一个订单（或合并的多个订单）的票据
    /// </summary>
    public class BillOrderVoItem
    {
        /// <summary>
        /// 订单Id，多个时以逗号分隔
        /// </summary>
        public string orderId { get; set; }
        public string userId { get; set; }
        public List<templateAndBillNoteInfoVOItem> templateAndBillNoteInfoVOList { get; set; }
    }

    /// <summary>
    /// 一张票据：票据本、号码与所含收费项目
    /// </summary>
    public class templateAndBillNoteInfoVOItem
    {
        public string billNoteId { get; set; }
        public string maxNumber { get; set; }
        public string billNumber { get; set; }
        public string prefix { get; set; }
        /// <summary>
        /// 订单明细Id，以逗号分隔
        /// </summary>
        public string specialtyItemIds { get; set; }
    }
}
