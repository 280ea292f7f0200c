using System.Collections.Generic;

namespace MineTec.TuitionManagePlugins.ViewModels.ReconciliationManage
{
    /// <summary>
    /// 批量确认对账的一项（序列化后作为 manualVOs 发送）：
    /// 自动对账为 id（订单号）与 tID（第三方记录Id），手工对账为 id（订单Id）与 thirdID（第三方记录Id列表）
    /// </summary>
    public class BatchConfirmItemParam
    {
        public string id { get; set; }

        public string tID { get; set; }

        public List<string> thirdID { get; set; }
    }
}
