using GalaSoft.MvvmLight;

namespace MineTec.TuitionManagePlugins.Models.Model
{
    /// <summary>
    /// 开票界面的一张票据
    /// </summary>
    public class PrintBillModel2 : ViewModelBase
    {
    }
}
