/*
 * An empty view model that only inherits CommonModelBase.
 */
using MineTec.TuitionManagePlugins.Models.Model;

namespace MineTec.TuitionManagePlugins.ViewModels.TuitionManage.Charge.GenerateOrder
{
    public class StudentInfoControlModel : CommonModelBase
    {
    }
}
