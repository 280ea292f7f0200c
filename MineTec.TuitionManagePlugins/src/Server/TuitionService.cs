/*
 * Client for the tuition-charging endpoints, built on the same base form and Post as the bill
 * service. Calls whose reply wraps the payload in a status envelope go through PostForResult,
 * which checks Status and converts Result to the wanted type. The other calls return the typed
 * reply as it is, except the term queries, which take its Result themselves. Page numbers from the
 * screens are shifted from 1-based to 0-based before sending, and amounts are written with the
 * invariant culture. SearchFeelStandardInfo blocks for its answer and returns an empty list
 * instead of null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using CommonHelper;
using CommonHelper.Json;
using MineTec.TuitionManagePlugins.IServer;
using MineTec.TuitionManagePlugins.Models.JsonData;
using MineTec.TuitionManagePlugins.Models.JsonData.TuitionManage;
using MineTec.TuitionManagePlugins.Models.Model;
using MineTec.TuitionManagePlugins.Models.Model.Params;
using Newtonsoft.Json.Linq;

namespace MineTec.TuitionManagePlugins.Server
{
    /// <summary>
    /// 学费收取的服务：查询学生、学期、收费项目与住宿标准，生成订单与支付，收费流水，组织机构与行政班。
    /// 每个方法发送基础参数与自己的参数，异常记入日志并返回空，不抛给视图模型
    /// </summary>
    public class TuitionService : AssistantServiceBase, ITuitionService
    {
        /// <summary>
        /// 状态为 1 时取出结果，否则记日志并返回默认值
        /// </summary>
        private async Task<T> PostForResult<T>(string method, Hashtable ht, string title)
        {
            // The envelope is first read as the base type, so Result stays an untyped JSON value
            // until the status has been checked.
            Json_ResposeResultBase json = await Post<Json_ResposeResultBase>(method, ht, title);
            // Three cases are treated the same: no reply (request or parsing failed), a status
            // other than 1, and a success with no payload. All return default, so callers can tell
            // them apart only from the log.
            if (json == null || json.Status != 1 || json.Result == null)
            {
                // json?.Message keeps this line working when json itself is null; the logged
                // message is then blank.
                Log.SaveAs(GetType(), $"【{title}】服务端返回异常：{json?.Message}");
                return default(T);
            }
            // The cast expects Result to have been deserialized as a JToken. If it is any other
            // type, the cast throws, and that exception is not caught here. T is then built from
            // the token, for example a string for GetStudentDormitory.
            return ((JToken)json.Result).ToObject<T>();
        }

        public Task<Json_StudentCharge_Result> SearchChargeStudentInfo(int type, string typeValue, string name, int pageNumber)
        {
            Hashtable ht = GetSubmitBaseParams();
            ht["type"] = type;
            ht["typeValue"] = typeValue;
            ht["name"] = name;
            // 界面的页码从1开始，服务端从0开始
            ht["pageNumber"] = pageNumber - 1;
            // The page size is fixed at 20, so screen page 3 is sent as pageNumber 2 with pageSize
            // 20.
            ht["pageSize"] = 20;
            return PostForResult<Json_StudentCharge_Result>("xfStufeeRecord/queryChargeStudent", ht, "查询收费学生");
        }

        public async Task<IEnumerable<ChargeTermInfo>> SearchChargeTermInfo()
        {
            // ?.Result gives null when Post failed, so the caller gets null, not an empty
            // sequence.
            return (await Post<Json_ChargeTerm>("xfThirdChargeCommonCtr/queryChargeTerm", GetSubmitBaseParams(), "查询收费学期"))?.Result;
        }

        public async Task<IEnumerable<ChargeTermInfo>> SearchCommonTerms()
        {
            return (await Post<Json_ChargeTerm>("xfThirdChargeCommonCtr/queryUsableTerm", GetSubmitBaseParams(), "查询可用学期"))?.Result;
        }

        public Task<Json_ChargeItems> SearchChargeItems2(string stuId, string specialtyId, string gradeId, string enrollType, string endTermId)
        {
            Hashtable ht = GetSubmitBaseParams();
            ht["stuId"] = stuId;
            ht["specialtyId"] = specialtyId;
            ht["gradeId"] = gradeId;
            ht["enrollType"] = enrollType;
            ht["endTermId"] = endTermId;
            // Returned as the full reply instead of through PostForResult, so any status check is
            // left to the caller.
            return Post<Json_ChargeItems>("xfStufeeRecord/queryChargeItems", ht, "查询收费项目");
        }

        /// <summary>
        /// 同步调用：HttpPost 内部不回到调用线程，在界面线程等待不会死锁
        /// </summary>
        public IEnumerable<FeelStandardInfo> SearchFeelStandardInfo(string dormitoryTypeId)
        {
            Hashtable ht = GetSubmitBaseParams();
            ht["dormitoryTypeId"] = dormitoryTypeId;
            // Post has already caught exceptions, so on failure .Result returns null instead of
            // throwing, and the next line turns that into an empty list.
            Json_FellStandard json = Post<Json_FellStandard>("xfStufeeRecord/queryDormitoryStandard", ht, "查询住宿标准").Result;
            return json?.Result ?? new List<FeelStandardInfo>();
        }

        public Task<string> GetStudentDormitory(string termId, string stuId)
        {
            Hashtable ht = GetSubmitBaseParams();
            ht["termId"] = termId;
            ht["stuId"] = stuId;
            // The dormitory is the envelope's Result converted to a string; it is null on any
            // failure or non-1 status.
            return PostForResult<string>("xfStufeeRecord/getStudentDormitory", ht, "查询学生住宿");
        }

        public Task<Json_PayOrder> SubmitPayOrder(Json_CreatePayOrder obj)
        {
            Hashtable ht = GetSubmitBaseParams();
            ht["jsonData"] = obj.ToJson();
            return Post<Json_PayOrder>("xfStufeeRecord/createPayOrder", ht, "生成缴费订单");
        }

        public Task<Json_PayOrder> SubmitPay(int payType, decimal payAmt, decimal payBack, string payCardNumber, string id)
        {
            Hashtable ht = GetSubmitBaseParams();
            ht["payType"] = payType;
            // The invariant culture always uses a dot as the decimal separator, so 1234.5m is sent
            // as "1234.5" even where the machine's culture writes a comma.
            ht["payAmt"] = payAmt.ToString(System.Globalization.CultureInfo.InvariantCulture);
            ht["payBack"] = payBack.ToString(System.Globalization.CultureInfo.InvariantCulture);
            ht["payCardNumber"] = payCardNumber;
            ht["id"] = id;
            return Post<Json_PayOrder>("xfStufeeRecord/payOrder", ht, "订单支付");
        }

        public Task<Json_PayResult> RequestThirdpartyPay(int type, string authCode, string id)
        {
            Hashtable ht = GetSubmitBaseParams();
            ht["type"] = type;
            ht["authCode"] = authCode;
            ht["id"] = id;
            // The reply comes back unchecked; GetQueryThirdPayResult with the same type and id is
            // the call that asks for the outcome afterwards.
            return Post<Json_PayResult>("xfStufeeRecord/thirdpartyPay", ht, "扫码支付");
        }

        public Task<Json_PayResult> GetQueryThirdPayResult(int type, string id)
        {
            Hashtable ht = GetSubmitBaseParams();
            ht["type"] = type;
            ht["id"] = id;
            return Post<Json_PayResult>("xfStufeeRecord/queryThirdPayResult", ht, "查询扫码支付结果");
        }

        public Task<Json_QueryRunningAccounnt> GetQueryRunningAccounnt(int pageNumber, int pageSize, string plusNo, QueryRunningAccountParamInfo param)
        {
            Hashtable ht = GetSubmitBaseParams();
            // 界面的页码从1开始，服务端从0开始
            ht["pageNumber"] = pageNumber - 1;
            // Unlike SearchChargeStudentInfo, the page size here comes from the caller.
            ht["pageSize"] = pageSize;
            ht["plusNo"] = plusNo;
            // Each optional filter is sent as an empty string when null, so every key is present
            // in the form. param itself must not be null, because its members are read directly.
            ht["termId"] = param.TermId ?? string.Empty;
            ht["stuSelType"] = param.StuSelType ?? string.Empty;
            ht["stuSelValue"] = param.StuSelValue ?? string.Empty;
            ht["gradeId"] = param.GradeId ?? string.Empty;
            ht["specialtyId"] = param.SpecialtyId ?? string.Empty;
            ht["adminClassId"] = param.AdminClassId ?? string.Empty;
            ht["feeType"] = param.FeeType ?? string.Empty;
            ht["isPrint"] = param.IsPrint.ToString();
            ht["beginOperationDate"] = param.BeginOperationDate ?? string.Empty;
            ht["endOperationDate"] = param.EndOperationDate ?? string.Empty;
            ht["paperNumber"] = param.PaperNumber ?? string.Empty;
            ht["operationUserName"] = param.OperationUserName ?? string.Empty;
            ht["systemId"] = param.SystemId ?? string.Empty;
            ht["loginUserId"] = param.LoginUserId ?? string.Empty;
            ht["payWay"] = param.PayWay ?? string.Empty;
            ht["orgId"] = param.OrgId ?? string.Empty;
            return Post<Json_QueryRunningAccounnt>("xfStufeeRecord/queryRunningAccounnt", ht, "查询收费流水");
        }

        public Task<RunningAccountDetailInfo> GetQueryRunningAccountDetail(string id)
        {
            Hashtable ht = GetSubmitBaseParams();
            ht["id"] = id;
            // Goes through PostForResult, so the detail is null whenever the status is not 1 or
            // the payload is missing.
            return PostForResult<RunningAccountDetailInfo>("xfStufeeRecord/queryRunningAccountDetail", ht, "查询收费流水详情");
        }

        public Task<Json_QueryOrgTree> QueryOrgTree()
        {
            return Post<Json_QueryOrgTree>("xfThirdChargeCommonCtr/queryOrgTree", GetSubmitBaseParams(), "查询组织机构");
        }

        public Task<Json_QueryOrgTree> QueryOrgDims()
        {
            // Uses the same reply type as QueryOrgTree; only the endpoint differs.
            return Post<Json_QueryOrgTree>("xfThirdChargeCommonCtr/queryOrgDim", GetSubmitBaseParams(), "查询组织机构维度");
        }

        public Task<Json_QueryAdminClass> QueryAdminClassDims(string orgNo, string gradeId, string specialtyId)
        {
            Hashtable ht = GetSubmitBaseParams();
            ht["orgNo"] = orgNo;
            ht["gradeId"] = gradeId;
            ht["specialtyId"] = specialtyId;
            return Post<Json_QueryAdminClass>("xfThirdChargeCommonCtr/queryAdminClassDim", ht, "查询行政班");
        }
    }
}
