/*
 * Wraps the remote calls behind the fee-standard change workflow: fetching grade and major lists,
 * paging through students whose fee standard may change, loading one student's old and new fee
 * items, and saving a change. Every method follows the same path: start from the base request
 * parameters, add its own fields, POST them with the server prefix and a relative endpoint, and
 * deserialize the JSON reply. A status other than 1 is only logged, and the parsed object is still
 * returned. On an exception the methods differ: the list queries return an empty object, the
 * fee-item query returns null, and the save returns false.
 */
using CommonHelper;
using MineTec.TuitionManagePlugins.Models.JsonData;
using System;
using System.Collections;
using System.Threading.Tasks;
using MineTec.TuitionManagePlugins.IServer;
using MineTec.TuitionManagePlugins.Models.JsonData.UserCriterionChange;
using MineTec.TuitionManagePlugins.Models.Model;
using MineTec.TuitionManagePlugins.Models.Model.Params;
using CommonHelper.Json;

namespace MineTec.TuitionManagePlugins.Server
{
    /// <summary>
    /// 标准变更类
    /// </summary>
    public class CriterionChangeServer : ServiceV8, ICriterionChangeServer
    {
        /// <summary>
        /// 查询所有年级
        /// </summary>
        /// <returns></returns>
        public async Task<Json_ClassAndMajor> SearchClass()
        {
            Json_ClassAndMajor result = new Json_ClassAndMajor();
            // Each call starts from a fresh table of shared submit parameters from the base class;
            // this query adds no keys of its own, so only those shared parameters are sent.
            Hashtable dataTable = base.GetSubmitBaseParams();
            string serverUrl = base.GetServerUrlPrefix();
            // Relative endpoint path, passed separately from the server prefix to the HTTP helper.
            string url = "third/ynAssistant/xfThirdChargeCommonCtr/getGradeDesc.htm?";
            try
            {
                string results = await WebRequestHelper.HttpPost(serverUrl, url, dataTable);
                result = results.ToObject<Json_ClassAndMajor>();
                // A status other than 1 marks a server-side error; the raw reply is logged for
                // diagnosis, but the parsed object is still returned, so callers must check the
                // status themselves.
                if (result.status != 1) { Log.SaveAs(GetType(), "【获取年级信息】服务端返回异常,返回报文：" + results); }
            }
            catch (Exception ex)
            {
                Log.SaveAs(GetType(), "【获取年级信息】异常!信息：" + ex.Message);
                // Any failure in the request or in parsing yields an empty object rather than
                // null, so callers can read it without a null check.
                result = new Json_ClassAndMajor();
            }
            return result;
        }

        /// <summary>
        /// 查询所有专业
        /// </summary>
        /// <returns></returns>
        public async Task<Json_ClassAndMajor> SearchMajor()
        {
            Json_ClassAndMajor result = new Json_ClassAndMajor();
            Hashtable dataTable = base.GetSubmitBaseParams();
            string serverUrl = base.GetServerUrlPrefix();
            // Same request shape as the grade query, differing only in the endpoint path.
            string url = "third/ynAssistant/xfThirdChargeCommonCtr/searchMajor.htm?";
            try
            {
                string results = await WebRequestHelper.HttpPost(serverUrl, url, dataTable);
                result = results.ToObject<Json_ClassAndMajor>();
                if (result.status != 1) { Log.SaveAs(GetType(), "【获取年级信息】服务端返回异常,返回报文：" + results); }
            }
            catch (Exception ex)
            {
                Log.SaveAs(GetType(), "【获取年级信息】异常!信息：" + ex.Message);
                result = new Json_ClassAndMajor();
            }
            return result;
        }

        /// <summary>
        /// 查询需要标准变更的学生列表
        /// </summary>
        /// <param name="parameter">查询条件</param>
        /// <param name="page">分页数据</param>
        /// <returns></returns>
        public async Task<Json_StudentCriterionChange> SearchStudentCriterionChange(StudentCriterionSearchCondition parameter,PageInfo page)
        {
            // Null only until the try block runs; any exception, including reading Status on a
            // null parse result, lands in the catch, which substitutes an empty object, so this
            // method does not return null.
            Json_StudentCriterionChange result = null;
            Hashtable dataTable = base.GetSubmitBaseParams();
            // Paging and filter values map one-to-one onto the server's query keys; for example
            // page 2 with size 20 sends pageNumber=2 and pageSize=20.
            dataTable["pageNumber"] = page.Number;
            dataTable["pageSize"] = page.Size;
            dataTable["termId"] = parameter.SearchTrem;
            dataTable["stuSelType"] = parameter.SearchStuType;
            dataTable["orgId"] = parameter.SearchOrgId;
            dataTable["gradeId"] = parameter.SearchGradeId;
            dataTable["specialtyId"] = parameter.SearchMaiorId;
            dataTable["adminClassId"] = parameter.SearchAdminClassId;
            dataTable["isCommon"] = parameter.SearchMaiorIsAccordance;
            dataTable["stuSelValue"] = parameter.TypeValue;
            string serverUrl = base.GetServerUrlPrefix();
            string url = "third/ynAssistant/thirdStuFreeSpecialty/queryPage.htm?";
            try
            {
                string results = await WebRequestHelper.HttpPost(serverUrl, url, dataTable);
                result = results.ToObject<Json_StudentCriterionChange>();
                if (result.Status != 1) { Log.SaveAs(GetType(), "【查询标准变更学生列表】服务端返回异常,返回报文：" + results); }
            }
            catch (Exception ex)
            {
                Log.SaveAs(GetType(), "【查询标准变更学生列表】异常!信息：" + ex.Message);
                result = new Json_StudentCriterionChange();
            }
            return result;
        }

        /// <summary>
        /// 查询当前新旧标准的收费信息的信息
        /// </summary>
        /// <param name="stuId">学生ID</param>
        /// <param name="xfFeeSpecialtyStandardId">收费标准ID</param>
        /// <returns></returns>
        public async Task<Json_ChangeStuInfo> SearchStudentCriterionVerifyByID(string stuId,string xfFeeSpecialtyStandardId)
        {
            // Unlike the list queries, the catch below does not reset this, so an exception makes
            // the method return null and callers must handle that.
            Json_ChangeStuInfo result = null;
            Hashtable dataTable = base.GetSubmitBaseParams();
            dataTable["stuId"] = stuId;
            dataTable["xfFeeSpecialtyStandardId"] = xfFeeSpecialtyStandardId;
            string serverUrl = base.GetServerUrlPrefix();
            string url = "third/ynAssistant/thirdStuFreeSpecialty/queryChangeXFStuFeeItemInfo.htm?";
            try
            {
                string results = await WebRequestHelper.HttpPost(serverUrl, url, dataTable);
                result = results.ToObject<Json_ChangeStuInfo>();
                if (result.Status != 1) { Log.SaveAs(GetType(), "【获取年级信息】服务端返回异常,返回报文：" + results); }
            }
            catch (Exception ex)
            {
                Log.SaveAs(GetType(), "【获取年级信息】异常!信息：" + ex.Message);
            }
            return result;
        }

        /// <summary>
        /// 保存学生标准变更
        /// </summary>
        /// <param name="para">变更信息</param>
        /// <returns></returns>
        public async Task<bool> SaveXFStuFeeSpecialtyChange(OpenSaveXFStuFeeSpecialtyChange para)
        {
            bool result = false;
            Hashtable dataTable = base.GetSubmitBaseParams();
            // The whole change record is serialized into a single jsonStr form field rather than
            // sent as separate keys.
            dataTable["jsonStr"] = para.ToJson();
            string serverUrl = base.GetServerUrlPrefix();
            string url = "third/ynAssistant/thirdStuFreeSpecialty/saveXFStuFeeSpecialtyChange.htm?";
            try
            {
                string results = await WebRequestHelper.HttpPost(serverUrl, url, dataTable);
                Json_ResposeResultBase reply = results.ToObject<Json_ResposeResultBase>();
                // Only a reply whose Status is exactly 1 counts as success; any other status
                // leaves result false.
                if (reply.Status == 1) result = true;
            }
            catch (Exception ex)
            {
                Log.SaveAs(GetType(), "【保存学生标准变更】异常!信息：" + ex.Message);
            }
            // False covers both a rejected save and a request exception; only the exception is
            // logged here, so callers cannot tell the two apart.
            return result;
        }
    }
}
