using System.Collections.Generic;

namespace MineTec.TuitionManagePlugins.Models.Model.Params
{
    /// <summary>
    /// 保存打印信息（以 JSON 放在 jsonData 中，成员名即字段名）
    /// </summary>
    public class OpenSavePrintInfos
    {
        public List<OpenSavePrintInfo> orderAndBillList { get; set; }
    }

    /// <summary>
    /// 打印的一张票据
    /// </summary>
    public class OpenSavePrintInfo
    {
        public string orderId { get; set; }
        public string billNoteId { get; set; }
        public string billNumber { get; set; }
    }
}
