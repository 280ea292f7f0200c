using GalaSoft.MvvmLight;

namespace MineTec.TuitionManagePlugins.Models.Model
{
    /// <summary>
    /// 可选的打印机
    /// </summary>
    public class PrinterItem : ViewModelBase
    {
    }
}
