using CommonHelper.Json;
using Newtonsoft.Json;
using MineTec.TuitionManagePlugins.Models.JsonData.Reconciliation;
using System.Threading.Tasks;

namespace MineTec.TuitionManagePlugins.IServer
{
    /// <summary>
    /// Every query here takes the same Json_QueryDetailForAutoRequest, so one filter object can
    /// drive the auto, manual, summary, third-party and reconciled views alike.
    /// BatchConfirmForManual instead takes text that is already serialised JSON. The pagesize
    /// default of 20 is bound at compile time from the type used at the call site, so calls made
    /// through this interface get 20 whatever an implementation declares.
    /// </summary>
    internal interface IReconciliationServer
    {
        /// <summary>
        ///查询POS机自动对账
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        Task<Json_QueryDetailForAuto> QueryDetailForAuto(Json_QueryDetailForAutoRequest req);

        /// <summary>
        ///查询POS机手动对账
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        Task<Json_QueryDetailForManual> QueryDetailForManual(Json_QueryDetailForAutoRequest req);

        /// <summary>
        ///查询汇总金额
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        Task<Json_QuerySummary> QuerySummary(Json_QueryDetailForAutoRequest req);

        /// <summary>
        ///确认手动记账
        /// </summary>
        /// <param name="manualvojson"></param>
        /// <returns></returns>
        Task<Json_ResposeResultBase> BatchConfirmForManual(string manualvojson);

        /// <summary>
        ///查询第三方微信支付宝对账
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        Task<Json_QueryThirdByAccount> QueryThirdByAccount(Json_QueryDetailForAutoRequest req);

        /// <summary>
        ///取消对账
        /// </summary>
        /// <param name="orderID"></param>
        /// <returns></returns>
        Task<Json_ResposeResultBase> CancalReconciliati(string orderID);

        /// <summary>
        ///查询已对账记录
        /// </summary>
        /// <param name="req"></param>
        /// <param name="pageIndex"></param>
        /// <param name="pagesize"></param>
        /// <returns></returns>
        Task<Json_QueryReconciliatied> QueryReconciliatied(Json_QueryDetailForAutoRequest req, int pageIndex, int pagesize = 20);
    }
}
