/*
 * Asynchronous contract for orders and bills: order types, paged bill and order queries,
 * third-party refund information, bill cancellation, unpaid orders and their details, and refunds.
 * Paged calls take pageSize and pageNumber as separate arguments. Most results are JSON response
 * wrappers, but BillCancel returns only a bool.
 */
using MineTec.TuitionManagePlugins.Models.Model;
using MineTec.TuitionManagePlugins.Models.JsonData.Order;
using System.Collections.Generic;
using System.Threading.Tasks;
using CommonHelper.Json;

namespace MineTec.TuitionManagePlugins.IServer
{
    public interface IOrderService
    {
        Task<List<OrderTypeInfo>> GetOrderType();
        Task<Json_QueryOrderBill> GetOrderBillInfo(Dictionary<string, string> dictParam, int pageSize, int pageNumber);
        Task<Json_QueryList> Manage_QueryList(Json_QueryListRequest req, int pageSize, int pageNumber);
        /// <summary>
        /// Both time bounds and the type are passed as plain strings.
        /// </summary>
        Task<Json_ResposeResultBase> Manage_GetThirdRefundInfo(string startTime,string endTime,string type);
        Task<Json_ResposeResultBase> Manage_GetThirdRefundInfoSpeed();
        Task<bool> BillCancel(string billId, string reson);
        Task<Json_NotPayOrderList_Result> GetNotPayOrderInfo(string orderNumber,string startTime, string endTime, string queryValue, string type,int pageSize, int pageNumber);
        Task<NotPayOrderDetailInfo> GetNotPayOrderDetailInfo(string orderId);
        Task<Json_ResposeResultBase> Refund(string orderId, string reason);
    }
}
