/*
 * Asynchronous contract for tuition-standard changes. It covers a paged search of students'
 * standard changes, class and major lookups, and loading one student's change by student ID and
 * standard ID. It also saves a manual standard adjustment, which reports success only as a bool.
 */
using System.Threading.Tasks;
using MineTec.TuitionManagePlugins.Models.Model.Params;
using MineTec.TuitionManagePlugins.Models.Model;
using MineTec.TuitionManagePlugins.Models.JsonData;
using MineTec.TuitionManagePlugins.Models.JsonData.UserCriterionChange;
using CommonHelper.Json;

namespace MineTec.TuitionManagePlugins.IServer
{
    public interface ICriterionChangeServer
    {
        Task<Json_StudentCriterionChange> SearchStudentCriterionChange(StudentCriterionSearchCondition parameter, PageInfo page);
        Task<Json_ClassAndMajor> SearchClass();
        Task<Json_ClassAndMajor> SearchMajor();
        Task<Json_ChangeStuInfo> SearchStudentCriterionVerifyByID(string stuId, string xfFeeSpecialtyStandardId);
        /// <summary>
        /// 手动调整学费标准
        /// </summary>
        /// <param name="para"></param>
        /// <returns></returns>
        Task<bool> SaveXFStuFeeSpecialtyChange(OpenSaveXFStuFeeSpecialtyChange para);
    }
}
