namespace MineTec.TuitionManagePlugins.Models.Model.Params
{
    /// <summary>
    /// 收费标准变更的学生查询条件
    /// </summary>
    public class StudentCriterionSearchCondition
    {
        /// <summary>
        /// 学期Id
        /// </summary>
        public string SearchTrem { get; set; }
        /// <summary>
        /// 组织机构Id
        /// </summary>
        public string SearchOrgId { get; set; }
        public string SearchGradeId { get; set; }
        /// <summary>
        /// 专业Id
        /// </summary>
        public string SearchMaiorId { get; set; }
        public string SearchAdminClassId { get; set; }
        /// <summary>
        /// 专业是否与标准一致："" 全部，"0" 否，"1" 是
        /// </summary>
        public string SearchMaiorIsAccordance { get; set; }
        /// <summary>
        /// 查询类型
        /// </summary>
        public int SearchStuType { get; set; }
        /// <summary>
        /// 查询值
        /// </summary>
        public string TypeValue { get; set; }
    }
}
