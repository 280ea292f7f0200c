/*
 * Declares the asynchronous contract for refunds: lookups for administrative classes and payment
 * types, a paged search of refund candidates by term, selector type and value and class,
 * per-student fee record, specialty and fee item queries keyed by term and student id, and a save
 * call that submits the refund. Each method returns a Json_ result object, and the interface
 * itself fixes no call order.
 */
using CommonHelper.Json;
using Newtonsoft.Json;
using MineTec.TuitionManagePlugins.Models.JsonData;
using MineTec.TuitionManagePlugins.Models.JsonData.TuitionManage;
using System.Threading.Tasks;

namespace MineTec.TuitionManagePlugins.IServer
{
    /// <summary>
    /// Declared without an access modifier, so it is internal to its assembly and can only be
    /// implemented and used there.
    /// </summary>
    interface IRefundServer
    {
        /// <summary>
        /// 获取行政班
        /// </summary>
        /// <returns></returns>
        Task<Json_QueryAdminClass> QueryAdminClass();

        /// <summary>
        /// 获取缴费方式
        /// </summary>
        /// <returns></returns>
        Task<Json_QueryPayType> QueryPayType();

        /// <summary>
        /// 查询退费列表
        /// </summary>
        Task<Json_QueryRefundXStudentByCondition> QueryRefundXStudentByCondition(string termId, string stuSelType, string stuSelValue, string adminClassId, int pagenum);

        /// <summary>
        /// 获取退费的学生信息
        /// </summary>
        Task<Json_QueryStuXFStufeeRecordInfo> QueryStuXFStufeeRecordInfo(string termId, string stuId);
        /// <summary>
        /// 获取退费的专业信息
        /// </summary>
        Task<Json_GetXFFeeSpecialtyByTermAndStuId> GetXFFeeSpecialtyByTermAndStuId(string termId, string stuid, string gradid, string specialtyid, string enrolltype);
        /// <summary>
        /// 获取退费的专业信息-2
        /// </summary>
        Task<Json_QueryRefundXFStufeeItemInfo> QueryRefundXFStufeeItemInfo(string xfFeeSpecialtyStandardId, string termId, string stuId);
        /// <summary>
        /// 退学费
        /// </summary>
        Task<Json_ResposeResultBase> SaveRefundXFStufeeRecord(Json_SaveRefundXFStufeeRecord param);
    }
}
