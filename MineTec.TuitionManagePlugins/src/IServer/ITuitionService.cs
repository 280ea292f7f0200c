using CommonHelper.Json;
using Newtonsoft.Json;
using MineTec.TuitionManagePlugins.Models.JsonData;
using MineTec.TuitionManagePlugins.Models.JsonData.TuitionManage;
using MineTec.TuitionManagePlugins.Models.Model;
using System.Collections.Generic;
using System.Runtime.Serialization.Json;
using System.Threading.Tasks;

namespace MineTec.TuitionManagePlugins.IServer
{
    /// <summary>
    /// Public, unlike the other service interfaces here, so it can be implemented or substituted
    /// from outside this assembly. Money is passed as decimal, so an amount such as 0.10 stays
    /// exact. SubmitPay takes its arguments in the order payType, payAmt, payBack, payCardNumber,
    /// id; positional callers must follow that order, not the order of the parameter notes. For a
    /// mobile payment, GetQueryThirdPayResult is called with the same type and with the id received
    /// after RequestThirdpartyPay started the payment. SubmitPayOrder and SubmitPay share
    /// Json_PayOrder, and QueryOrgTree and QueryOrgDims share Json_QueryOrgTree, so one result
    /// handler can serve each pair. SearchFeelStandardInfo is the only synchronous member and
    /// returns only when its result is ready.
    /// </summary>
    public interface ITuitionService
    {
        /// <summary>
        /// 学费收取学生
        /// </summary>
        /// <param name="type">查询类型</param>
        /// <param name="typeValue">查询值</param>
        /// <param name="name">学生姓名</param>
        /// <param name="pageNumber">查询数量</param>
        /// <returns></returns>
        Task<Json_StudentCharge_Result> SearchChargeStudentInfo(int type, string typeValue, string name, int pageNumber);

        /// <summary>
        /// 学年字典下拉数据
        /// </summary>
        /// <returns></returns>
        Task<IEnumerable<ChargeTermInfo>> SearchChargeTermInfo();

        /// <summary>
        /// 缴费组字典下拉数据
        /// </summary>
        /// <returns></returns>
        Task<IEnumerable<ChargeTermInfo>> SearchCommonTerms();

        /// <summary>
        /// 查询缴费项目列表
        /// </summary>
        /// <param name="stuId">学生id</param>
        /// <param name="specialtyId">专业id</param>
        /// <param name="gradeId">年级id</param>
        /// <param name="enrollType">入学类型</param>
        /// <param name="endTermId">截至学年</param>
        /// <returns></returns>
        Task<Json_ChargeItems> SearchChargeItems2(string stuId, string specialtyId, string gradeId, string enrollType, string endTermId);

        /// <summary>
        /// 查询收费标准信息
        /// </summary>
        /// <param name="dormitoryTypeId">宿舍类型</param>
        /// <returns></returns>
        IEnumerable<FeelStandardInfo> SearchFeelStandardInfo(string dormitoryTypeId);

        /// <summary>
        /// 获取学生宿舍信息
        /// </summary>
        /// <param name="termId">学期id</param>
        /// <param name="stuId">学生id</param>
        /// <returns></returns>
        Task<string> GetStudentDormitory(string termId, string stuId);

        /// <summary>
        /// 提交缴费订单
        /// </summary>
        /// <param name="obj">缴费订单信息</param>
        /// <returns></returns>
        Task<Json_PayOrder> SubmitPayOrder(Json_CreatePayOrder obj);

        /// <summary>
        /// 订单支付
        /// </summary>
        /// <param name="id">缴费订单Id</param>
        /// <param name="payType">支付类型</param>
        /// <param name="payAmt">收费金额</param>
        /// <param name="payBack">退费金额</param>
        /// <param name="payCardNumber">缴费账户(微信支付宝为空)</param>
        /// <returns></returns>
        Task<Json_PayOrder> SubmitPay(int payType, decimal payAmt, decimal payBack, string payCardNumber, string id);

        /// <summary>
        /// 第三方支付(微信支付宝)
        /// </summary>
        /// <param name="type">支付类型</param>
        /// <param name="authCode">终端码 支付码,调用微信支付宝设备获取</param>
        /// <returns></returns>
        Task<Json_PayResult> RequestThirdpartyPay(int type, string authCode, string id);

        /// <summary>
        /// 查询第三方支付(微信支付宝)请求状态
        /// </summary>
        /// <param name="type">支付类型</param>
        /// <param name="id">发起支付后接受到的id</param>
        /// <returns></returns>
        Task<Json_PayResult> GetQueryThirdPayResult(int type, string id);

        /// <summary>
        /// 查询流水账
        /// </summary>
        /// <param name="pageNumber">每页显示记录数 传0返回全部 （默认20条）</param>
        /// <param name="pageSize">页码 默认第一页</param>
        /// <param name="plusNo">交易流水号</param>
        /// <param name="param">查询参数</param>
        /// <returns></returns>
        Task<Json_QueryRunningAccounnt> GetQueryRunningAccounnt(int pageNumber, int pageSize,string plusNo,MineTec.TuitionManagePlugins.Models.Model.Params.QueryRunningAccountParamInfo param);

        /// <summary>
        /// 查询流水账-订单详情
        /// </summary>
        /// <param name="id">流水账Id</param>
        /// <returns></returns>
        Task<RunningAccountDetailInfo> GetQueryRunningAccountDetail(string id);

        /// <summary>
        /// 查询右上角学校信息
        /// </summary>
        /// <returns></returns> 
        Task<Json_QueryOrgTree> QueryOrgTree();

        /// <summary>
        /// 查询机构
        /// </summary>
        /// <returns></returns> 
        Task<Json_QueryOrgTree> QueryOrgDims();

        /// <summary>
        /// 查询行政班
        /// </summary>
        /// <returns></returns> 
        Task<Json_QueryAdminClass> QueryAdminClassDims(string orgNo, string gradeId, string specialtyId);
    }
}
