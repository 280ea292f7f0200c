using GalaSoft.MvvmLight;

namespace MineTec.TuitionManagePlugins.ViewModels.ReconciliationManage
{
    /// <summary>
    /// 自动对账的一行
    /// </summary>
    public class AutoCheckUIModel : ViewModelBase
    {
    }
}
