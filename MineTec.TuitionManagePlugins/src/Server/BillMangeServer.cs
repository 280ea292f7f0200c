/*
 * Client for the bill-management endpoints. Each public method builds a form from
 * GetSubmitBaseParams, adds its own fields or one jsonData field, and passes it to the shared Post
 * with a title used in the error log. Most methods return the task directly, so callers await a
 * deserialized reply that is null when the request or parsing failed. Template files are the
 * exception: they are fetched with a separate HttpClient download and saved next to the plugin
 * assembly. SearchBillNumbers2 and SavePrintInfo turn replies into plain values for callers that
 * want them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using CommonHelper;
using CommonHelper.Json;
using MineTec.TuitionManagePlugins.IServer;
using MineTec.TuitionManagePlugins.Models.JsonData;
using MineTec.TuitionManagePlugins.Models.JsonData.Bill;
using MineTec.TuitionManagePlugins.Models.Model;
using MineTec.TuitionManagePlugins.Models.Model.Params;

namespace MineTec.TuitionManagePlugins.Server
{
    /// <summary>
    /// 票据的服务：开票与打印信息，票据本的移交、退回与作废，票据类型、模板、收费项目与模板的关联、
    /// 经办人。每个方法发送基础参数与自己的参数，异常记入日志并返回空，不抛给视图模型
    /// </summary>
    public class BillMangeServer : AssistantServiceBase, IPrintBillServer
    {
        /// <summary>
        /// Builds the base form and puts the whole object, serialized as JSON, under one jsonData
        /// key; every method that sends a structured body uses this.
        /// </summary>
        private Hashtable WithJson(object data)
        {
            Hashtable ht = GetSubmitBaseParams();
            ht["jsonData"] = data.ToJson();
            return ht;
        }

        /// <summary>
        /// 查询订单的开票数据；page 为空时查询全部
        /// </summary>
        public Task<Json_QueryPayBill> SearchBill(string orderNumber, string[] orderId, string paymentUserName, int paymentGroup, int termGourp, PageInfo page)
        {
            Hashtable ht = GetSubmitBaseParams();
            ht["orderNumber"] = orderNumber;
            // Ids go out as one comma-joined string, so {"a","b"} becomes "a,b"; a null array
            // sends an empty string instead of leaving the field out.
            ht["orderIds"] = orderId == null ? string.Empty : string.Join(",", orderId);
            ht["paymentUserName"] = paymentUserName;
            ht["paymentGroup"] = paymentGroup;
            ht["termGroup"] = termGourp;
            // With no page, the paging fields are left out entirely.
            if (page != null)
            {
                ht["pageNumber"] = page.Number;
                ht["pageSize"] = page.Size;
            }
            return Post<Json_QueryPayBill>("orderBillManage/queryBillingList", ht, "查询开票数据");
        }

        public Task<Json_SaveBillInfo> SaveBillInfo(OpenSaveBillInfo model)
        {
            return Post<Json_SaveBillInfo>("orderBillManage/saveBillInfo", WithJson(model), "保存开票信息");
        }

        /// <summary>
        /// 移交或退回票据本：personid 为接收人，time 为日期
        /// </summary>
        public Task<Json_ResposeResultBase> CommitTransferOrBackBill(string personid, string time, IList<BillUnuseUIModel> lstbill)
        {
            // Each selected book becomes one entry with its id and taken number. lstbill must not
            // be null: Select throws before Post is reached, and that exception is not caught
            // here.
            var data = new Json_TransferOrBackBill
            {
                ListConVo = lstbill.Select(b => new TransferOrBackBillVo { TakeNumber = b.TakedNumber, NoteID = b.Id }).ToList(),
                TakePersonID = personid,
                TakeTime = time
            };
            return Post<Json_ResposeResultBase>("billManage/transferOrBackBill", WithJson(data), "移交或退回票据");
        }

        /// <summary>
        /// 作废票据本中的号码段
        /// </summary>
        public Task<Json_ResposeResultBase> CommitUsedBillCancel(string cancelReason, IList<BillUnuseUIModel> lstbill)
        {
            // Each book becomes one entry with its id and its BeginNumber to EndNumber range; a
            // null lstbill throws here, outside Post's catch.
            var data = new Json_UsedBillCancel
            {
                ListConVo = lstbill.Select(b => new UedBillCancelVo { NoteID = b.Id, BeginNumber = b.BeginNumber, EndNumber = b.EndNumber }).ToList(),
                CancelReason = cancelReason
            };
            return Post<Json_ResposeResultBase>("billManage/usedBillCancel", WithJson(data), "作废票据");
        }

        /// <summary>
        /// 下载模板文件到插件目录的 Templates 中，并记下本机路径
        /// </summary>
        public void DownloadBillTemplateFiles(BillTemplateModel itm)
        {
            try
            {
                // The folder sits beside the plugin assembly, not in the AppConfig folder.
                string folder = Path.Combine(Path.GetDirectoryName(typeof(BillMangeServer).Assembly.Location), "Templates");
                Directory.CreateDirectory(folder);
                // The file is named after FileId, so downloading the same template again
                // overwrites the earlier copy.
                string file = Path.Combine(folder, itm.FileId + ".xlsx");
                using (var client = new HttpClient())
                {
                    // .Result blocks the calling thread until the download finishes; a failure
                    // arrives wrapped in an AggregateException, and that exception's message is
                    // what gets logged.
                    File.WriteAllBytes(file, client.GetByteArrayAsync(GetServerUrlPrefix(null) + "/file/download.htm?fastDFSId=" + itm.FileId).Result);
                }
                // Set only after the write succeeds; on failure LocalFilePath keeps its previous
                // value.
                itm.LocalFilePath = file;
            }
            catch (Exception ex)
            {
                Log.SaveAs(GetType(), $"【下载票据模板】异常!模板：{itm.TemplateName}，信息：{ex.Message}");
            }
        }

        public Task<Json_QueryDictionaryByKey> QueryDictionaryByKey()
        {
            return Post<Json_QueryDictionaryByKey>("billManage/queryDictionaryByKey", GetSubmitBaseParams(), "查询票据类型");
        }

        public Task<Json_QueryItemList> QueryItemList()
        {
            return Post<Json_QueryItemList>("billManage/queryItemList", GetSubmitBaseParams(), "查询收费项目与模板");
        }

        public Task<Json_QueryTemples> QueryListForTemples()
        {
            return Post<Json_QueryTemples>("billManage/queryListForTemples", GetSubmitBaseParams(), "查询票据模板");
        }

        /// <summary>
        /// 查询未使用的票据本，pagenum 从0开始
        /// </summary>
        public Task<Json_QueryNotUsedList> QueryNotUsedList(string billno, string billtype, string billtemplateid, int pagenum)
        {
            Hashtable ht = GetSubmitBaseParams();
            ht["billNo"] = billno;
            ht["billType"] = billtype;
            ht["billTemplateId"] = billtemplateid;
            // Unlike TuitionService's paging, nothing is subtracted from the page number here; the
            // page size is fixed at 20.
            ht["pageNumber"] = pagenum;
            ht["pageSize"] = 20;
            return Post<Json_QueryNotUsedList>("billManage/queryNotUsedList", ht, "查询未使用票据");
        }

        public Task<Json_ResposeResultBase> SaveItemAndTemplate(IList<TemplateAndChargeItemModel> parmas)
        {
            var data = new Json_SaveItemAndTemplateSet
            {
                SubmitTemItemVO = parmas.Select(p => new SubmitTemItemVO { MiddleId = p.MiddleId, ItemId = p.ItemId, TemplateId = p.TemplateId }).ToList()
            };
            return Post<Json_ResposeResultBase>("billManage/saveItemAndTemplateSet", WithJson(data), "保存收费项目的模板");
        }

        public Task<Json_SearchUser> SearchUser()
        {
            return Post<Json_SearchUser>("billManage/searchUser", GetSubmitBaseParams(), "查询经办人");
        }

        public Task<Json_QueryBillInfo> SeaechBillNumbers()
        {
            return Post<Json_QueryBillInfo>("billManage/queryBillInfo", GetSubmitBaseParams(), "查询票据号");
        }

        /// <summary>
        /// 同步调用：HttpPost 内部不回到调用线程，在界面线程等待不会死锁
        /// </summary>
        public Json_QueryBillInfo SearchBillNumbers2()
        {
            // Post already catches exceptions, so a failed request makes .Result return null
            // instead of throwing.
            return SeaechBillNumbers().Result;
        }

        public async Task<bool> SavePrintInfo(OpenSavePrintInfos printInfo)
        {
            Json_ResposeResultBase json = await Post<Json_ResposeResultBase>("orderBillManage/savePrintInfo", WithJson(printInfo), "保存打印信息");
            // True only for a parsed reply with Status 1; a failed request (null) and any other
            // status both give false.
            return json != null && json.Status == 1;
        }
    }
}
