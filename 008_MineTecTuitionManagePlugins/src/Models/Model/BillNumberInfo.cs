using GalaSoft.MvvmLight;

namespace MineTec.TuitionManagePlugins.Models.Model
{
    /// <summary>
    /// 一个票据模板可选的票据本与号码
    /// </summary>
    public class BillNumberInfo : ViewModelBase
    {
    }
}
