using MineTec.TuitionManagePlugins.Models.Model;

namespace MineTec.TuitionManagePlugins.ViewModels.TuitionManage.Charge.GenerateOrder
{
    /// <summary>
    /// 搜索缴费信息
    /// </summary>
    /// <param name="isSearch"></param>
    public delegate void SearchChargeHandel(bool isSearch);

    /// <summary>
    /// 选择学生完成
    /// </summary>
    /// <param name="studentInfo"></param>
    public delegate void SelectStudentCompletedHandel(StudentInfo studentInfo);

    /// <summary>
    /// 选择学生
    /// </summary>
    /// <param name="isSearch"></param>
    public delegate void SelectStudentHandel(bool isSearch);
}
