using CommonHelper.Json;
using Newtonsoft.Json;
using MineTec.TuitionManagePlugins.Models.JsonData;
using MineTec.TuitionManagePlugins.Models.JsonData.Bill;
using MineTec.TuitionManagePlugins.Models.Model;
using System.Collections.Generic;
using System.Runtime.Serialization.Json;
using System.Threading.Tasks;

namespace MineTec.TuitionManagePlugins.IServer
{
    /// <summary>
    /// Internal by default, so only this assembly can implement or call it. Every member returns a
    /// Task the caller must await before reading the result, except DownloadBillTemplateFiles and
    /// SearchBillNumbers2, which run synchronously and hold the calling thread until they finish.
    /// CommitTransferOrBackBill and CommitUsedBillCancel both act on a whole list of selected
    /// BillUnuseUIModel items in one call.
    /// </summary>
    interface IPrintBillServer
    {
        /// <summary>
        /// 查询已打票开票记录
        /// </summary>
        /// <param name="orderNumber"></param>
        /// <param name="orderId"></param>
        /// <param name="page"></param>
        /// <returns></returns>
        Task<Json_QueryPayBill> SearchBill(string orderNumber, string[] orderId, string paymentUserName, int paymentGroup, int termGourp, PageInfo page);

        /// <summary>
        /// 获取打印消息得到订单详情、是否有打印权限
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Task<Json_SaveBillInfo> SaveBillInfo(Models.Model.Params.OpenSaveBillInfo model);

        /// <summary>
        /// 票据调用转移或作废票据
        /// </summary>
        /// <param name="personid"></param>
        /// <param name="time"></param>
        /// <param name="lstbill"></param>
        /// <returns></returns>
        Task<Json_ResposeResultBase> CommitTransferOrBackBill(string personid, string time, IList<BillUnuseUIModel> lstbill);

        /// <summary>
        /// 已使用票据作废
        /// </summary>
        /// <param name="cancelReason">作废原因</param>
        /// <param name="lstbill">已选的待操作的票据</param>
        /// <returns></returns>
        Task<Json_ResposeResultBase> CommitUsedBillCancel(string cancelReason, IList<BillUnuseUIModel> lstbill);

        /// <summary>
        /// 票据下载
        /// </summary>
        /// <param name="itm"></param>
        void DownloadBillTemplateFiles(MineTec.TuitionManagePlugins.Models.Model.BillTemplateModel itm);

        /// <summary>
        /// 获取缴费组，学年的下拉框
        /// </summary>
        Task<Json_QueryDictionaryByKey> QueryDictionaryByKey();

        /// <summary>
        /// 获取左侧学号，姓名，专业，年级，组织人，班级、余额的信息
        /// </summary>
        /// <returns></returns>
        Task<Json_QueryItemList> QueryItemList();

        /// <summary>
        /// 获取票据格式左侧明细列表
        /// </summary>
        /// <returns></returns>
        Task<Json_QueryTemples> QueryListForTemples();

        /// <summary>
        /// 获取票据格式右侧明细列表
        /// </summary>
        /// <param name="billno"></param>
        /// <param name="billtype"></param>
        /// <param name="billtemplateid"></param>
        /// <param name="pagenum"></param>
        /// <returns></returns>
        Task<Json_QueryNotUsedList> QueryNotUsedList(string billno, string billtype,
            string billtemplateid, int pagenum);

        /// <summary>
        /// 批量设定票据格式
        /// </summary>
        /// <param name="parmas"></param>
        /// <returns></returns>
        Task<Json_ResposeResultBase> SaveItemAndTemplate(IList<MineTec.TuitionManagePlugins.Models.Model.TemplateAndChargeItemModel> parmas);
        /// <summary>
        /// Takes no filter at all, so any narrowing of the users returned happens outside this
        /// call.
        /// </summary>
        Task<Json_SearchUser> SearchUser();

        /// <summary>
        /// Awaitable form of the bill number query; it shares its result type with
        /// SearchBillNumbers2, so a change to that shape affects both.
        /// </summary>
        Task<Json_QueryBillInfo> SeaechBillNumbers();
        /// <summary>
        /// Blocking form of the query above: the caller waits for the full result.
        /// </summary>
        Json_QueryBillInfo SearchBillNumbers2();

        /// <summary>
        /// 保存打印的信息
        /// </summary>
        /// <param name="printInfo"></param>
        /// <returns></returns>
        Task<bool> SavePrintInfo(MineTec.TuitionManagePlugins.Models.Model.Params.OpenSavePrintInfos printInfo);
    }
}
