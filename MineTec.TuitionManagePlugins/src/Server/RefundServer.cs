/*
 * Wraps several remote fee and refund endpoints as async calls. Each method fills a Hashtable from
 * GetSubmitBaseParams, adds its own fields, and posts it to GetServerUrlPrefix() plus a fixed
 * relative path through WebRequestHelper.HttpPost. The response text is then turned into the
 * method's typed result with Json.ToObject. Any exception in building, posting or parsing is
 * caught and logged, and the method returns null instead of throwing. The methods share no fields
 * of their own, and the code requires no order between calls.
 */
using CommonHelper;
using CommonHelper.Json;
using MineTec.TuitionManagePlugins.IServer;
using MineTec.TuitionManagePlugins.Models.JsonData;
using MineTec.TuitionManagePlugins.Models.JsonData.TuitionManage;
using System;
using System.Collections;
using System.Threading.Tasks;

namespace MineTec.TuitionManagePlugins.Server
{
    /// <summary>
    /// 退款处理api
    /// </summary>
    public class RefundServer : ServiceV8, IRefundServer
    {
        #region ==查询=行政班下拉列表=====
        /// <summary>
        /// Takes no arguments: the three filter keys are always posted as empty strings, so callers
        /// cannot narrow the class list through this method.
        /// </summary>
        public async Task<Json_QueryAdminClass> QueryAdminClass()
        {
            // Starting at null is what the catch path returns, because the assignment below never
            // runs when the post or parse throws.
            Json_QueryAdminClass values = null;
            try
            {
                Hashtable ht = GetSubmitBaseParams();
                ht["orgNo"] = "";
                ht["gradeId"] = "";
                ht["specialtyId"] = "";

                string prefix = GetServerUrlPrefix();
                string funcStr = "third/ynAssistant/xfThirdChargeCommonCtr/queryAdminClassDim.htm?";

                string res = await WebRequestHelper.HttpPost(prefix, funcStr, ht);
                // If parsing throws, control goes to the catch block, so a reply that cannot be
                // read gives null, the same as a failed request.
                values = CommonHelper.Json.Json.ToObject<Json_QueryAdminClass>(res);
            }
            catch (Exception ex)
            {
                // Only ex.Message is written to the log, so the exception type and stack trace are
                // not kept.
                Log.SaveAs(this.GetType(), "【收费项目的票据模板设置——获取】异常!信息：" + ex.Message);
            }
            // Callers must check for null here and in every method of this class, since errors are
            // reported only through the log.
            return values;
        }
        #endregion    

        #region ==查询学生历史收支流水=====
        /// <summary>
        /// Looks up one student's past fee records for a term, posting both identifiers unchanged
        /// without checking them.
        /// </summary>
        public async Task<Json_QueryStuXFStufeeRecordInfo> QueryStuXFStufeeRecordInfo(string termId,string stuId)
        {
            Json_QueryStuXFStufeeRecordInfo values = null;
            try
            {
                Hashtable ht = GetSubmitBaseParams();
                // The caller's termId argument is posted under the key "termId".
                ht["termId"] = termId;
                ht["stuId"] = stuId;

                string prefix = GetServerUrlPrefix();
                string funcStr = "third/ynAssistant/xfStufeeRecord/queryStuXFStufeeRecordInfo.htm?";

                string res = await WebRequestHelper.HttpPost(prefix, funcStr, ht);
                values = CommonHelper.Json.Json.ToObject<Json_QueryStuXFStufeeRecordInfo>(res);
            }
            catch (Exception ex)
            {
                Log.SaveAs(this.GetType(), "【查询学生历史收支流水——获取】异常!信息：" + ex.Message);
            }
            return values;
        }
        #endregion

        #region ==查询付款方式下拉列表=====
        /// <summary>
        /// Sends only the base parameters, since the pay-type list takes no filter from the caller.
        /// </summary>
        public async Task<Json_QueryPayType> QueryPayType()
        {
            Json_QueryPayType values = null;
            try
            {
                Hashtable ht = GetSubmitBaseParams();
                
                string prefix = GetServerUrlPrefix();
                string funcStr = "third/ynAssistant/xfThirdChargeCommonCtr/queryPayType.htm?";

                string res = await WebRequestHelper.HttpPost(prefix, funcStr, ht);
                values = CommonHelper.Json.Json.ToObject<Json_QueryPayType>(res);
            }
            catch (Exception ex)
            {
                Log.SaveAs(this.GetType(), "【查询付款方式下拉列表——获取】异常!信息：" + ex.Message);
            }
            return values;
        }
        #endregion

        #region ==查询学生专业收费标准=====
        /// <summary>
        /// Posts all five arguments under keys of the same names, passing null or empty values
        /// through unchanged.
        /// </summary>
        public async Task<Json_GetXFFeeSpecialtyByTermAndStuId> GetXFFeeSpecialtyByTermAndStuId(string termId,string stuId,string gradeId,string specialtyId,string enrollType)
        {
            Json_GetXFFeeSpecialtyByTermAndStuId values = null;
            try
            {
                Hashtable ht = GetSubmitBaseParams();
                ht["termId"] = termId;
                ht["stuId"] = stuId;
                ht["gradeId"] = gradeId;
                ht["specialtyId"] = specialtyId;
                ht["enrollType"] = enrollType;

                string prefix = GetServerUrlPrefix();
                string funcStr = "third/ynAssistant/xfStufeeRecord/getXFFeeSpecialtyByTermAndStuId.htm?";

                string res = await WebRequestHelper.HttpPost(prefix, funcStr, ht);
                values = CommonHelper.Json.Json.ToObject<Json_GetXFFeeSpecialtyByTermAndStuId>(res);
            }
            catch (Exception ex)
            {
                Log.SaveAs(this.GetType(), "【查询学生专业收费标准——获取】异常!信息：" + ex.Message);
            }
            return values;
        }
        #endregion

        #region ==查询退款学生列表
        /// <summary>
        /// Returns one page of students who match the selection type and value within a term and
        /// administrative class.
        /// </summary>
        public async Task<Json_QueryRefundXStudentByCondition> QueryRefundXStudentByCondition(string termId,string stuSelType,string stuSelValue,string adminClassId,int pagenum)
        {
            Json_QueryRefundXStudentByCondition values = null;
            try
            {
                Hashtable ht = GetSubmitBaseParams();
                // termId is posted under the key "termId", the same key the other queries in this
                // class use.
                ht["termId"] = termId;
                ht["stuSelType"] = stuSelType;
                ht["stuSelValue"] = stuSelValue;
                ht["adminClassId"] = adminClassId;

                // The page number is posted exactly as given, with no range check; for example,
                // pagenum 3 posts pageNumber 3 with pageSize 20. Any change to the page size must
                // match how callers count pages.
                ht["pageNumber"] = pagenum;
                ht["pageSize"] = 20;

                string prefix = GetServerUrlPrefix();
                string funcStr = "third/ynAssistant/xfStufeeRecord/queryRefundXStudentByCondition.htm?";

                string res = await WebRequestHelper.HttpPost(prefix, funcStr, ht);
                values = CommonHelper.Json.Json.ToObject<Json_QueryRefundXStudentByCondition>(res);
            }
            catch (Exception ex)
            {
                Log.SaveAs(this.GetType(), "【查询学生专业收费标准——获取】异常!信息：" + ex.Message);
            }
            return values;
        }
        #endregion;

        #region ==保存历史退款流水
        /// <summary>
        /// Saves a refund record by sending the whole parameter object as one serialized field, not
        /// as separate keys.
        /// </summary>
        public async Task<Json_ResposeResultBase> SaveRefundXFStufeeRecord(Json_SaveRefundXFStufeeRecord param)
        {
            Json_ResposeResultBase values = null;
            try
            {
                Hashtable ht = GetSubmitBaseParams();
                // The request object is turned into a JSON string first, so the server receives
                // the nested structure inside the single "jsonData" value.
                ht["jsonData"] = Json.ToJson(param);
                // The user name comes from the static CommonConst.UserName, so it must be set
                // before this call or the save is posted with whatever value it holds.
                ht["userName"] = CommonConst.UserName;

                string prefix = GetServerUrlPrefix();
                string funcStr = "third/ynAssistant/xfStufeeRecord/saveRefundXFStufeeRecord.htm?";

                string res = await WebRequestHelper.HttpPost(prefix, funcStr, ht);
                // The reply is read only as the base result type, so no record data is returned to
                // the caller.
                values = CommonHelper.Json.Json.ToObject<Json_ResposeResultBase>(res);
            }
            catch (Exception ex)
            {
                Log.SaveAs(this.GetType(), "【查询学生专业收费标准——获取】异常!信息：" + ex.Message);
            }
            return values;
        }
        #endregion

        #region ==查询退款学生明细列表
        /// <summary>
        /// Gets the refund item details for one student, keyed by the fee standard id plus the term
        /// and student ids.
        /// </summary>
        public async Task<Json_QueryRefundXFStufeeItemInfo> QueryRefundXFStufeeItemInfo(string  xfFeeSpecialtyStandardId,string termId,string stuId)
        {
            Json_QueryRefundXFStufeeItemInfo values = null;
            try
            {
                Hashtable ht = GetSubmitBaseParams();
                ht["xfFeeSpecialtyStandardId"] = xfFeeSpecialtyStandardId;
                ht["termId"] = termId;
                ht["stuId"] = stuId;

                string prefix = GetServerUrlPrefix();
                string funcStr = "third/ynAssistant/xfStufeeRecord/queryRefundXFStufeeItemInfo.htm?";

                string res = await WebRequestHelper.HttpPost(prefix, funcStr, ht);
                values = CommonHelper.Json.Json.ToObject<Json_QueryRefundXFStufeeItemInfo>(res);
            }
            catch (Exception ex)
            {
                Log.SaveAs(this.GetType(), "【查询学生专业收费标准——获取】异常!信息：" + ex.Message);
            }
            // Returns null after a logged exception, the same as the other queries.
            return values;
        }
        #endregion
    }
}
