/*
 * Criteria for querying charge transactions: term, student lookup, grade, specialty and class
 * filters, fee type, print state, an operation date range, bill number, operator and payment way,
 * plus system, login user and organization ids. Every field except IsPrint is a string, so null
 * and empty values reach whatever builds the request unchanged.
 */
namespace MineTec.TuitionManagePlugins.Models.Model.Params
{
    /// <summary>
    /// 收费流水查询条件
    /// </summary>
    public class QueryRunningAccountParamInfo
    {
        public string TermId { get; set; }
        /// <summary>
        /// 学生查询类型与值
        /// </summary>
        public string StuSelType { get; set; }
        public string StuSelValue { get; set; }
        public string GradeId { get; set; }
        public string SpecialtyId { get; set; }
        public string AdminClassId { get; set; }
        /// <summary>
        /// "" 全部，"1" 缴费，"2" 退费
        /// </summary>
        public string FeeType { get; set; }
        /// <summary>
        /// As a plain bool it always has a value (false by default), so it cannot express an unset
        /// filter.
        /// </summary>
        public bool IsPrint { get; set; }
        /// <summary>
        /// 操作日期 yyyy-MM-dd
        /// </summary>
        public string BeginOperationDate { get; set; }
        public string EndOperationDate { get; set; }
        /// <summary>
        /// 票据号
        /// </summary>
        public string PaperNumber { get; set; }
        public string OperationUserName { get; set; }
        public string SystemId { get; set; }
        public string LoginUserId { get; set; }
        public string PayWay { get; set; }
        public string OrgId { get; set; }
    }
}
