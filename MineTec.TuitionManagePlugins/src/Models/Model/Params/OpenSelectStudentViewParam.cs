/*
 * Passes the first page of a student search and its criteria (name, type label, numeric type) to a
 * picker window.
 */
using MineTec.TuitionManagePlugins.Models.JsonData.TuitionManage;

namespace MineTec.TuitionManagePlugins.Models.Model.Params
{
    /// <summary>
    /// 打开选择学生窗体的参数：第一页查询结果与查询条件
    /// </summary>
    public class OpenSelectStudentViewParam
    {
        public Json_StudentCharge_Result JsonStudentChargeResult { get; set; }
        public string Name { get; set; }
        public string TypeName { get; set; }
        public int Type { get; set; }
    }
}
