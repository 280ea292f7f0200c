/*
 * Backs the bill template settings view; it only calls the CommonModelBase constructor and defines
 * no members of its own.
 */
using MineTec.TuitionManagePlugins.Helper;
using MineTec.TuitionManagePlugins.IServer;
using MineTec.TuitionManagePlugins.Models.Model.Params;
namespace MineTec.TuitionManagePlugins.ViewModels.TuitionManage.Charge.PrintBill
{
    /// <summary>
    /// 账单模板设置
    /// </summary>
    public class BillTemplateSetControlModel: CommonModelBase
    {
        public BillTemplateSetControlModel() : base()
        {

        }
    }
}
