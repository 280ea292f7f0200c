/*
 * Backs the dialog that voids one printed bill. It shows the bill and its image from the parameter
 * object, requires a reason that is not blank, and asks the order service to void the bill. On
 * success it records the outcome in that same parameter object before closing.
 */
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Ioc;
using MineTec.TuitionManagePlugins.IServer;
using MineTec.TuitionManagePlugins.Models.Model;
using MineTec.TuitionManagePlugins.Models.Model.Params;
using System.Windows.Input;

namespace MineTec.TuitionManagePlugins.ViewModels.BillManage.Order
{
    /// <summary>
    /// 作废已打印的票据：显示票据，填写原因后作废
    /// </summary>
    public class BillCancelViewModel : CommonModelBase
    {
        /// <summary>
        /// Kept because CancelBill writes the outcome back into this object after the window has
        /// opened.
        /// </summary>
        private readonly OpenBillCancelViewParam param;

        public BillCancelViewModel(OpenBillCancelViewParam param)
        {
            this.param = param;
            OrderBillInfo = param.OrderBillInfo;
            ImageUrl = param.Url;
            CancelBillCommand = new RelayCommand(CancelBill);
            CloseCommand = new RelayCommand(CloseWindow);
        }

        /// <summary>
        /// 要作废的票据
        /// </summary>
        public OrderBillInfo OrderBillInfo { get; private set; }

        /// <summary>
        /// 票据图片
        /// </summary>
        public string ImageUrl { get; private set; }

        private string reason;
        /// <summary>
        /// 作废原因
        /// </summary>
        public string Reason
        {
            get { return reason; }
            set { Set(ref reason, value); }
        }

        /// <summary>
        /// 作废
        /// </summary>
        public ICommand CancelBillCommand { get; private set; }

        /// <summary>
        /// 关闭
        /// </summary>
        public ICommand CloseCommand { get; private set; }

        private async void CancelBill()
        {
            // A reason made only of whitespace is rejected before any server call.
            if (string.IsNullOrWhiteSpace(Reason))
            {
                ShowMessage("请输入作废原因。");
                return;
            }
            // The bill id comes from the bill passed in, so the bill voided is always the one
            // shown.
            if (await SimpleIoc.Default.GetInstance<IOrderService>().BillCancel(OrderBillInfo.BillId, Reason))
            {
                // 打开窗体的一方据此刷新票据列表
                param.IsCancel = true;
                ShowMessage("票据已作废。");
                CloseWindow();
            }
            else
            {
                // On failure the window stays open with the reason kept, so the user can try
                // again.
                ShowMessage("作废票据失败。");
            }
        }
    }
}
