using GalaSoft.MvvmLight;

namespace MineTec.TuitionManagePlugins.Models.Model
{
    /// <summary>
    /// 打印票据界面的一张票据
    /// </summary>
    public class PrintBillModel : ViewModelBase
    {
    }
}
