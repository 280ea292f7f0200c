using GalaSoft.MvvmLight;

namespace MineTec.TuitionManagePlugins.ViewModels.UserCriterionChange
{
    /// <summary>
    /// 收费标准变更的一行：学生的一个收费项目
    /// </summary>
    public class StudentCriterionChange : ViewModelBase
    {
    }
}
