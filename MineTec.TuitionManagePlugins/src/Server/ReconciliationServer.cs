/*
 * Wraps the remote reconciliation endpoints. Each method starts from the parameters returned by
 * GetSubmitBaseParams, adds its own request fields, and posts them with WebRequestHelper.HttpPost
 * to a relative path under GetServerUrlPrefix. It then deserializes the JSON reply into a typed
 * result. Any exception from the post or the parse is logged and swallowed, so every method
 * returns null on failure and callers must check for it. No state is kept between calls in this
 * class, and none of the methods needs another to run first.
 */
using System;
using System.Threading.Tasks;
using CommonHelper;
using MineTec.TuitionManagePlugins.IServer;
using CommonHelper.Json;
using MineTec.TuitionManagePlugins.Models.JsonData.Reconciliation;

namespace MineTec.TuitionManagePlugins.Server
{
    /// <summary>
    /// The base-parameter and URL-prefix helpers used by every method come from ServiceV8; the
    /// public methods make up the IReconciliationServer contract.
    /// </summary>
    public class ReconciliationServer : ServiceV8, IReconciliationServer
    {
        /// <summary>
        /// Sends the full filter set, including differTime, and returns the aggregated summary for
        /// the same filters the detail queries use.
        /// </summary>
        public async Task<Json_QuerySummary> QuerySummary(Json_QueryDetailForAutoRequest req)
        {
            // Starts as null so that a failure anywhere in the try block leaves null as the
            // returned value.
            Json_QuerySummary vo = null;
            // Request fields are assigned by key after the base parameters, so a request field
            // with the same key as a base parameter replaces it.
            var baseParam = GetSubmitBaseParams();
            baseParam["payWay"] = req.payWay;
            baseParam["payStartTime"] = req.payStartTime;
            baseParam["payEndTime"] = req.payEndTime;
            baseParam["differTime"] = req.differTime;
            baseParam["orderNumber"] = req.orderNumber;
            baseParam["type"] = req.type;
            baseParam["payAccount"] = req.payAccount;
            // The request property CreateUser goes out under the lower-camel wire key createUser,
            // like the other fields.
            baseParam["createUser"] = req.CreateUser;
            string uriprefix = GetServerUrlPrefix();
            // The path is relative and ends with a question mark; HttpPost combines it with the
            // prefix from GetServerUrlPrefix.
            string uri = "third/ynAssistant/thirdReconciliation/querySummary.htm?";
            try
            {
                // The await sits inside the try, so network faults and deserialization errors both
                // reach the catch below.
                string json = await WebRequestHelper.HttpPost(uriprefix, uri, baseParam);
                vo = Json.ToObject<Json_QuerySummary>(json);
            }
            catch (Exception e)
            {
                // Only the exception message is logged, not the stack trace, and the exception is
                // not rethrown.
                Log.SaveAs(this.GetType(), "【收费项目的票据模板设置——获取】异常!信息：" + e.Message);
            }
            return vo;
        }

        /// <summary>
        /// Takes the same request type as QuerySummary but does not send differTime.
        /// </summary>
        public async Task<Json_QueryDetailForAuto> QueryDetailForAuto(Json_QueryDetailForAutoRequest req)
        {
            Json_QueryDetailForAuto vo = null;
            var baseParam = GetSubmitBaseParams();
            baseParam["payWay"] = req.payWay;
            baseParam["payStartTime"] = req.payStartTime;
            baseParam["payEndTime"] = req.payEndTime;
            baseParam["type"] = req.type;
            baseParam["payAccount"] = req.payAccount;
            baseParam["orderNumber"] = req.orderNumber;
            baseParam["createUser"] = req.CreateUser;
            string uriprefix = GetServerUrlPrefix();
            string uri = "third/ynAssistant/thirdReconciliation/queryDetailForAuto.htm?";
            try
            {
                string json = await WebRequestHelper.HttpPost(uriprefix, uri, baseParam);
                vo = Json.ToObject<Json_QueryDetailForAuto>(json);
            }
            catch (Exception e)
            {
                Log.SaveAs(this.GetType(), "【3.14.2\t查询自动对账信息——获取】异常!信息：" + e.Message);
            }
            return vo;
        }

        /// <summary>
        /// Sends the same fields as QuerySummary, differTime included; only the path and the result
        /// type differ.
        /// </summary>
        public async Task<Json_QueryDetailForManual> QueryDetailForManual(Json_QueryDetailForAutoRequest req)
        {
            Json_QueryDetailForManual vo = null;
            var baseParam = GetSubmitBaseParams();
            baseParam["payWay"] = req.payWay;
            baseParam["payStartTime"] = req.payStartTime;
            baseParam["payEndTime"] = req.payEndTime;
            baseParam["type"] = req.type;
            baseParam["payAccount"] = req.payAccount;
            baseParam["orderNumber"] = req.orderNumber;
            baseParam["differTime"] = req.differTime;
            baseParam["createUser"] = req.CreateUser;
            string uriprefix = GetServerUrlPrefix();
            string uri = "third/ynAssistant/thirdReconciliation/queryDetailForManual.htm?";
            try
            {
                string json = await WebRequestHelper.HttpPost(uriprefix, uri, baseParam);
                vo = Json.ToObject<Json_QueryDetailForManual>(json);
            }
            catch (Exception e)
            {
                Log.SaveAs(this.GetType(), "【3.14.2\t查询自动对账信息——获取】异常!信息：" + e.Message);
            }
            return vo;
        }

        /// <summary>
        /// Sends the same field set as QueryDetailForManual to its own path.
        /// </summary>
        public async Task<Json_QueryThirdByAccount> QueryThirdByAccount(Json_QueryDetailForAutoRequest req)
        {
            Json_QueryThirdByAccount vo = null;
            var baseParam = GetSubmitBaseParams();
            baseParam["payWay"] = req.payWay;
            baseParam["payStartTime"] = req.payStartTime;
            baseParam["payEndTime"] = req.payEndTime;
            baseParam["type"] = req.type;
            baseParam["payAccount"] = req.payAccount;
            baseParam["orderNumber"] = req.orderNumber;
            baseParam["differTime"] = req.differTime;
            baseParam["createUser"] = req.CreateUser;
            string uriprefix = GetServerUrlPrefix();
            string uri = "third/ynAssistant/thirdReconciliation/queryThirdByAccount.htm?";
            try
            {
                string json = await WebRequestHelper.HttpPost(uriprefix, uri, baseParam);
                vo = Json.ToObject<Json_QueryThirdByAccount>(json);
            }
            catch (Exception e)
            {
                Log.SaveAs(this.GetType(), "【选择对账——获取】异常!信息：" + e.Message);
            }
            return vo;
        }

        /// <summary>
        /// Paged query: pageIndex is sent unchanged as pageNumber, with no conversion between
        /// zero-based and one-based. For example, pageIndex 3 with the default size sends
        /// pageNumber=3 and pageSize=20.
        /// </summary>
        public async Task<Json_QueryReconciliatied> QueryReconciliatied(Json_QueryDetailForAutoRequest req, int pageIndex,
            int pagesize = 20)
        {
            Json_QueryReconciliatied vo = null;
            var baseParam = GetSubmitBaseParams();
            baseParam["payWay"] = req.payWay;
            baseParam["payStartTime"] = req.payStartTime;
            baseParam["payEndTime"] = req.payEndTime;
            baseParam["type"] = req.type;
            baseParam["payAccount"] = req.payAccount;
            baseParam["orderNumber"] = req.orderNumber;
            baseParam["differTime"] = req.differTime;
            // The page values are stored as ints, while the other fields are copied straight from
            // the request object.
            baseParam["pageSize"] = pagesize;
            baseParam["pageNumber"] = pageIndex;
            baseParam["createUser"] = req.CreateUser;
            string uriprefix = GetServerUrlPrefix();
            string uri = "third/ynAssistant/thirdReconciliation/queryReconciliatied.htm?";
            try
            {
                string json = await WebRequestHelper.HttpPost(uriprefix, uri, baseParam);
                vo = Json.ToObject<Json_QueryReconciliatied>(json);
            }
            catch (Exception e)
            {
                Log.SaveAs(this.GetType(), "【选择对账——获取】异常!信息：" + e.Message);
            }
            return vo;
        }

        /// <summary>
        /// Sends only orderID on top of the base parameters, and returns just the common response
        /// base rather than a typed payload.
        /// </summary>
        public async Task<Json_ResposeResultBase> CancalReconciliati(string orderID)
        {
            Json_ResposeResultBase vo = null;
            var baseParam = GetSubmitBaseParams();
            baseParam["orderID"] = orderID;
            string uriprefix = GetServerUrlPrefix();
            string uri = "third/ynAssistant/thirdReconciliation/cancalReconciliati.htm?";
            try
            {
                string json = await WebRequestHelper.HttpPost(uriprefix, uri, baseParam);
                vo = Json.ToObject<Json_ResposeResultBase>(json);
            }
            catch (Exception e)
            {
                Log.SaveAs(this.GetType(), "【3.15.2\t撤销对账——set】异常!信息：" + e.Message);
            }
            return vo;
        }

        /// <summary>
        /// The caller must already have serialized the manual entries to a JSON string; the whole
        /// string goes out as the single manualVOs value.
        /// </summary>
        public async Task<Json_ResposeResultBase> BatchConfirmForManual(string manualvojson)
        {
            Json_ResposeResultBase vo = null;
            var baseParam = GetSubmitBaseParams();
            baseParam["manualVOs"] = manualvojson;
            string uriprefix = GetServerUrlPrefix();
            string uri = "third/ynAssistant/thirdReconciliation/batchConfirmForManual.htm?";
            try
            {
                string json = await WebRequestHelper.HttpPost(uriprefix, uri, baseParam);
                // The reply is read as the common response base, so callers see only the general
                // result fields, not per-entry data.
                vo = Json.ToObject<Json_ResposeResultBase>(json);
            }
            catch (Exception e)
            {
                Log.SaveAs(this.GetType(), "【3.14.2\t批量确认对账信息——set】异常!信息：" + e.Message);
            }
            return vo;
        }
    }
}
