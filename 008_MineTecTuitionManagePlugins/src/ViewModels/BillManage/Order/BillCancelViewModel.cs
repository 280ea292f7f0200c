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
        public BillCancelViewModel(OpenBillCancelViewParam param)
        {
            OrderBillInfo = param.OrderBillInfo;
            ImageUrl = param.Url;
            IsCancel = param.IsCancel;
            CancelBillCommand = new RelayCommand(CancelBill);
            CloseCommand = new RelayCommand(CloseWindow);
        }

        public OrderBillInfo OrderBillInfo { get; private set; }

        /// <summary>
        /// 票据图片
        /// </summary>
        public string ImageUrl { get; private set; }

        /// <summary>
        /// 可以作废（否则只查看）
        /// </summary>
        public bool IsCancel { get; private set; }

        private string reason;
        /// <summary>
        /// 作废原因
        /// </summary>
        public string Reason
        {
            get { return reason; }
            set { Set(ref reason, value); }
        }

        public ICommand CancelBillCommand { get; private set; }

        public ICommand CloseCommand { get; private set; }

        private async void CancelBill()
        {
            if (string.IsNullOrWhiteSpace(Reason))
            {
                ShowMessage("请输入作废原因。");
                return;
            }
            if (await SimpleIoc.Default.GetInstance<IOrderService>().BillCancel(OrderBillInfo.BillId, Reason))
            {
                ShowMessage("票据已作废。");
                CloseWindow();
            }
            else
            {
                ShowMessage("作废票据失败。");
            }
        }
    }
}
