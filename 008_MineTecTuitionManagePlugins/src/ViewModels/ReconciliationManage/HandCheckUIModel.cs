using GalaSoft.MvvmLight;

namespace MineTec.TuitionManagePlugins.ViewModels.ReconciliationManage
{
    /// <summary>
    /// 手工对账的一行
    /// </summary>
    public class HandCheckUIModel : ViewModelBase
    {
    }
}
