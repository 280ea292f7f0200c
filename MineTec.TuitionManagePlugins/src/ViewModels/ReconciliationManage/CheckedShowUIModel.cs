/*
 * Wraps one server record of a reconciled order so the grid and the order window can bind to it;
 * Data is fixed once constructed.
 */
using MineTec.TuitionManagePlugins.Models.JsonData.Reconciliation;

namespace MineTec.TuitionManagePlugins.ViewModels.ReconciliationManage
{
    /// <summary>
    /// 已对账的一行：订单与对上的第三方记录
    /// </summary>
    public class CheckedShowUIModel
    {
        public CheckedShowUIModel(Json_DetailForHandleResponse data)
        {
            Data = data;
        }

        public Json_DetailForHandleResponse Data { get; private set; }
    }
}
