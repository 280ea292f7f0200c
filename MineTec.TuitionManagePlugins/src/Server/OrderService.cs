/*
 * Wraps remote order, bill and refund endpoints in async methods that all follow one path: take
 * the base parameters from GetSubmitBaseParams, add method-specific fields, POST them with
 * WebRequestHelper.HttpPost to a path appended to GetServerUrlPrefix(null), and deserialize the
 * reply. The methods share no state with each other beyond what the base class supplies.
 * Exceptions never leave a method; each catch logs the message and returns the default set before
 * the request, which differs per method (an empty list, an empty object, null or false). Some
 * methods require a Status of 1 and unwrap Result, while others return the whole reply for the
 * caller to inspect.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using MineTec.TuitionManagePlugins.Models.Model;
using MineTec.TuitionManagePlugins.IServer;
using CommonHelper;
using CommonHelper.Json;
using MineTec.TuitionManagePlugins.Models.JsonData.Order;
using Newtonsoft.Json.Linq;

namespace MineTec.TuitionManagePlugins.Server
{
    public class OrderService : ServiceV8, IOrderService
    {
        /// <summary>
        /// 查询订单类型
        /// </summary>
        public async Task<List<OrderTypeInfo>> GetOrderType()
        {
            // Starts as an empty list so that callers get an empty list, not null, when the status
            // is not 1 or the request throws.
            List<OrderTypeInfo> result = new List<OrderTypeInfo>();
            try
            {
                Hashtable ht = this.GetSubmitBaseParams();
                string res = string.Empty;
                string serverUrlPrefix = GetServerUrlPrefix(null);
                string url = "third/ynAssistant/orderBillManage/queryOrderTypeDictionaryByKey.htm?";
                
                //发送HTTP请求
                res = await WebRequestHelper.HttpPost(serverUrlPrefix, url, ht);
                var json = Json.ToObject<Json_QueryOrderType>(res);
                // Only a Status of 1 counts as success; any other value logs the raw reply and
                // leaves result as the empty list.
                if (json.Status != 1)
                    Log.SaveAs(this.GetType(), $"【查询订单类型】服务端返回异常,返回报文：{res}");
                else
                {
                    result = json.Result;
                }
            }
            catch (Exception ex)
            {
                Log.SaveAs(this.GetType(), $"【查询订单类型】异常!信息：{ex.Message}");
            }
            return result;
        }
        /// <summary>
        /// 查询收费订单列表票据数据
        /// </summary>
        public async Task<Json_QueryOrderBill> GetOrderBillInfo(Dictionary<string, string> dictParam, int pageSize, int pageNumber)
        {
            // Unlike Manage_QueryList, this method returns null rather than an empty object when
            // the request or parsing throws.
            Json_QueryOrderBill json = null;
            try
            {
                Hashtable ht = this.GetSubmitBaseParams();

                string res = string.Empty;
                string serverUrlPrefix = GetServerUrlPrefix(null);
                ht["pageSize"] = pageSize;
                // Converts the caller's 1-based page to the 0-based value sent here: page 1 goes
                // out as 0 and page 3 as 2. Manage_QueryList and GetNotPayOrderInfo send
                // pageNumber unchanged, so callers must use the right convention for each method.
                ht["pageNumber"] = pageNumber-1;
                // Filters are copied after paging and base parameters, so a dictParam entry keyed
                // pageSize, pageNumber or any base key overwrites the earlier value.
                foreach(var it in dictParam)
                {
                    ht[it.Key] = it.Value;
                }
                string url = "third/ynAssistant/orderBillManage/queryList.htm?";
                res = await WebRequestHelper.HttpPost(serverUrlPrefix, url, ht);
                // The reply is returned whole with no status check; callers must check it
                // themselves.
                json = Json.ToObject<Json_QueryOrderBill>(res);
            }
            catch (Exception ex)
            {
                Log.SaveAs(this.GetType(), $"【查询收费订单列表票据数据】异常!信息：{ex.Message}");
            }
            return json;
        }
        /// <summary>
        /// 查询收费订单数据
        /// </summary>
        public async Task<Json_QueryList> Manage_QueryList(Json_QueryListRequest req, int pageSize, int pageNumber)
        {
            // The empty instance is returned if anything below throws, including a null req on its
            // first field access.
            Json_QueryList json = new Json_QueryList();
            try
            {
                Hashtable ht = this.GetSubmitBaseParams();

                string res = string.Empty;
                string serverUrlPrefix = GetServerUrlPrefix(null);

                // Every request field is copied even when null, so the table always carries all
                // thirteen keys; how null values go over the wire is up to HttpPost.
                ht["theSearchWay"] = req.theSearchWay;//是	String	查询方式（）
                ht["payTimeType"] = req.payTimeType;//   是	String	支付时间类型（）
                ht["payTimeStar"] = req.payTimeStar;//	否	String	开始日期
                ht["payTimeEnd"] = req.payTimeEnd;//	否	String	结束日期
                ht["theSearchValue"] = req.theSearchValue;//	否	String	查询项（付款人名称、付款人手机号、缴费账号、付款单号（87位，且是数字）
                ht["orderNumber"] = req.orderNumber;//	否	String	（）收费订单号
                ht["payType"] = req.payType;//	否	String	（）支付方式
                ht["orderType"] =req.orderType;//	否	String	（）订单类型
                ht["createName"] = req.createName;//	否	String	（）经办人
                ht["billHolderName"] = req.billHolderName;//	否	String	（）持票人
                ht["isCreateBill"] = req.isCreateBill;//是	String	是否已开票（）
                ht["isPrint"] = req.isPrint;//     是	String	是否已打印（）
                ht["billNumber"] = req.billNumber;//	否	String	（）票据号 (支持模糊查询）
                ht["pageSize"] = pageSize;
                // Sent as given, with no 1-based to 0-based shift.
                ht["pageNumber"] = pageNumber;
                string url = "third/ynAssistant/orderManage/queryList.htm?";
                res = await WebRequestHelper.HttpPost(serverUrlPrefix, url, ht);
                json = Json.ToObject<Json_QueryList>(res);
            }
            catch (Exception ex)
            {
                Log.SaveAs(this.GetType(), $"【3.7.1	收费订单管理列表查询】异常!信息：{ex.Message}");
            }
            return json;
        }
        /// <summary>
        /// 第三方退费接口
        /// </summary>
        public async Task<Json_ResposeResultBase> Manage_GetThirdRefundInfo(string startTime,string endTime,string type)
        {
            // startTime, endTime and type are passed through as raw strings with no parsing or
            // range check; on failure the empty base object is returned.
            Json_ResposeResultBase json = new Json_ResposeResultBase();
            try
            {
                Hashtable ht = this.GetSubmitBaseParams();

                string res = string.Empty;
                string serverUrlPrefix = GetServerUrlPrefix(null);

                ht["startTime"] = startTime;
                ht["endTime"] = endTime;
                ht["type"] = type;
                string url = "third/ynAssistant/xfStufeeRecord/getThirdRefundInfo.htm?";
                res = await WebRequestHelper.HttpPost(serverUrlPrefix, url, ht);
                json = Json.ToObject<Json_ResposeResultBase>(res);
            }
            catch (Exception ex)
            {
                Log.SaveAs(this.GetType(), $"【3.7.1	收费订单管理列表查询】异常!信息：{ex.Message}");
            }
            return json;
        }
        /// <summary>
        /// 第三方退费查询
        /// </summary>
        public async Task<Json_ResposeResultBase> Manage_GetThirdRefundInfoSpeed()
        {
            Json_ResposeResultBase json = new Json_ResposeResultBase();
            try
            {
                Hashtable ht = this.GetSubmitBaseParams();

                string res = string.Empty;
                string serverUrlPrefix = GetServerUrlPrefix(null);

                // Only the base parameters are sent; this call takes no filter fields.
                string url = "third/ynAssistant/xfStufeeRecord/getThirdRefundInfoSpeed.htm?";
                res = await WebRequestHelper.HttpPost(serverUrlPrefix, url, ht);
                // The reply is returned without a status check.
                json = Json.ToObject<Json_ResposeResultBase>(res);
            }
            catch (Exception ex)
            {
                Log.SaveAs(this.GetType(), $"【第三方退费轮询接口】异常!信息：{ex.Message}");
            }
            return json;
        }
        /// <summary>
        /// 票据作废
        /// </summary>
        public async Task<bool> BillCancel(string billId, string reson)
        {
            // Stays false unless the reply parses and its status is 1.
            bool result = false;
            try
            {
                Hashtable ht = this.GetSubmitBaseParams();

                string res = string.Empty;
                string serverUrlPrefix = GetServerUrlPrefix(null);
                ht["billId"] = billId;
                ht["deleteReason"] = reson;
                string url = "third/ynAssistant/orderBillManage/billCancellation.htm?";
                res = await WebRequestHelper.HttpPost(serverUrlPrefix, url, ht);
                // Parses into a loose JObject rather than a typed model; a reply that is not a
                // JSON object makes Parse throw, and the catch turns that into false.
                JObject jo = JObject.Parse(res);
                // Success means a top-level status equal to 1; any other value yields false
                // without logging the reply.
                result = jo["status"].Value<int>() == 1;
            }
            catch (Exception ex)
            {
                Log.SaveAs($"【票据作废】异常!信息：{ex.Message}");
                result = false;
            }
            return result;
        }
        /// <summary>
        /// 查询未付款订单
        /// </summary>
        public async Task<Json_NotPayOrderList_Result> GetNotPayOrderInfo(string orderNumber, string startTime, string endTime, string queryValue, string type, int pageSize, int pageNumber)
        {
            // This empty result object is returned when the status is not 1 or the request throws,
            // so callers never receive null here.
            Json_NotPayOrderList_Result json = new Json_NotPayOrderList_Result();
            try
            {
                Hashtable ht = this.GetSubmitBaseParams();
                string res = string.Empty;
                string serverUrlPrefix = GetServerUrlPrefix(null);
                ht["pageSize"] = pageSize;
                // pageNumber is sent unchanged, as in Manage_QueryList.
                ht["pageNumber"] = pageNumber;
                ht["orderNumber"] = orderNumber;
                ht["startTime"] = startTime;
                ht["endTime"] = endTime;
                ht["queryValue"] = queryValue;
                ht["type"] = type;
                string url = "third/ynAssistant/xfStufeeRecord/queryWithoutPayOrder.htm?";
                res = await WebRequestHelper.HttpPost(serverUrlPrefix, url, ht);
                // Deserializes the wrapper but hands back only its Result, so the status is never
                // visible to the caller; a non-1 status is logged with the raw reply instead.
                var json_result = Json.ToObject<Json_NotPayOrderList>(res);
                if (json_result.Status != 1)
                    Log.SaveAs(this.GetType(), $"【查询未付款订单】服务端返回异常,返回报文：{res}");
                else
                {
                    json = json_result.Result;
                }
            }
            catch (Exception ex)
            {
                Log.SaveAs(this.GetType(), $"【查询未付款订单】异常!信息：{ex.Message}");
            }
            return json;
        }
        /// <summary>
        /// 查询未付款订单详情
        /// </summary>
        public async Task<NotPayOrderDetailInfo> GetNotPayOrderDetailInfo(string orderId)
        {
            // Returns null both when the server reports a non-1 status and when the request
            // throws, so callers cannot tell the two apart.
            NotPayOrderDetailInfo json = null;
            try
            {
                Hashtable ht = this.GetSubmitBaseParams();
                string res = string.Empty;
                string serverUrlPrefix = GetServerUrlPrefix(null);
                // The order id is sent under the key id, the same key Refund uses.
                ht["id"] = orderId;
                string url = "third/ynAssistant/xfStufeeRecord/getCollectFeesOrderRecord.htm?";
                res = await WebRequestHelper.HttpPost(serverUrlPrefix, url, ht);
                var json_result = Json.ToObject<Json_NotPayOrderDetail>(res);
                if (json_result.Status != 1)
                    Log.SaveAs(this.GetType(), $"【查询未付款订单】服务端返回异常,返回报文：{res}");
                else
                {
                    json = json_result.Result;
                }
            }
            catch (Exception ex)
            {
                Log.SaveAs(this.GetType(), $"【查询未付款订单】异常!信息：{ex.Message}");
            }
            return json;
        }
        /// <summary>
        /// 退款给家庭账户
        /// </summary>
        public async Task<Json_ResposeResultBase> Refund(string orderId,string reason)
        {
            // Null on exception; otherwise the whole reply is returned and callers must check its
            // status to know whether the refund went through.
            Json_ResposeResultBase json = null;
            try
            {
                Hashtable ht = this.GetSubmitBaseParams();
                string res = string.Empty;
                string serverUrlPrefix = GetServerUrlPrefix(null);
                ht["id"] = orderId;
                // The reason is sent as given, with no check for null or empty text.
                ht["reason"] = reason;
                string url = "third/ynAssistant/xfStufeeRecord/refund.htm?";
                res = await WebRequestHelper.HttpPost(serverUrlPrefix, url, ht);
                json = Json.ToObject<Json_ResposeResultBase>(res);
            }
            catch (Exception ex)
            {
                Log.SaveAs(this.GetType(), $"【查询未付款订单】异常!信息：{ex.Message}");
            }
            return json;
        }
    }
}
