/*
 * Backs the bill print settings view; it only calls the CommonModelBase constructor and adds no
 * state or commands.
 */
using MineTec.TuitionManagePlugins.Models.Model.Params;
using System.Windows;
using System.Windows.Controls;
namespace MineTec.TuitionManagePlugins.ViewModels.TuitionManage.Charge.PrintBill
{
    /// <summary>
    /// 账单打印设置
    /// </summary>
    public class BillPrintSetControlModel: CommonModelBase
    {
        public BillPrintSetControlModel(): base()
        {

        }
    }
}
