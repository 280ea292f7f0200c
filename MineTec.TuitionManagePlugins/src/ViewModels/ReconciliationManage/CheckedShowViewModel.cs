/*
 * Lists orders that are already reconciled, one page at a time, filtered by payment method and a
 * payment date range. The search command and page navigation both lead into Search, which builds
 * the query from the filter properties. On success Search replaces the page info and rows; on
 * failure it shows a message. Viewing a row hands it on by message, and cancelling asks first,
 * calls the server, then drops the row locally.
 */
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Messaging;
using MineTec.TuitionManagePlugins.Helper;
using MineTec.TuitionManagePlugins.IServer;
using MineTec.TuitionManagePlugins.Models.Enum;
using MineTec.TuitionManagePlugins.Models.JsonData;
using MineTec.TuitionManagePlugins.Models.JsonData.Reconciliation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace MineTec.TuitionManagePlugins.ViewModels.ReconciliationManage
{
    /// <summary>
    /// 已对账信息查看：按支付方式与日期分页查询已对账的订单，查看订单，取消对账
    /// </summary>
    public class CheckedShowViewModel : PageModelBase
    {
        /// <summary>
        /// 支付方式：全部与服务器的支付方式
        /// </summary>
        public ObservableCollection<Json_NameBase> PayTypes { get; } = new ObservableCollection<Json_NameBase>(
            new[] { new Json_NameBase { Id = "", Name = "全部" } }.Concat(CommonDataHelper.PayTypes));

        private Json_NameBase selectedPayType;
        /// <summary>
        /// 选择的支付方式
        /// </summary>
        public Json_NameBase SelectedPayType
        {
            get { return selectedPayType; }
            set { Set(ref selectedPayType, value); }
        }

        /// <summary>
        /// Starts one month before today as yyyy-MM-dd text; AddMonths clamps the day, so from a
        /// 31st it lands on the last day of a shorter month.
        /// </summary>
        private string startTime = DateTime.Today.AddMonths(-1).ToString("yyyy-MM-dd");
        /// <summary>
        /// 付款开始日期
        /// </summary>
        public string StartTime
        {
            get { return startTime; }
            set { Set(ref startTime, value); }
        }

        private string endTime = DateTime.Today.ToString("yyyy-MM-dd");
        /// <summary>
        /// 付款结束日期
        /// </summary>
        public string EndTime
        {
            get { return endTime; }
            set { Set(ref endTime, value); }
        }

        private ObservableCollection<CheckedShowUIModel> dataSource = new ObservableCollection<CheckedShowUIModel>();
        /// <summary>
        /// 已对账的订单
        /// </summary>
        public ObservableCollection<CheckedShowUIModel> DataSource
        {
            get { return dataSource; }
            set { Set(ref dataSource, value); }
        }

        /// <summary>
        /// 查询
        /// </summary>
        public ICommand SearchCommand { get; private set; }

        /// <summary>
        /// 查看订单
        /// </summary>
        public ICommand ShowOrderCommand { get; private set; }

        /// <summary>
        /// 取消对账
        /// </summary>
        public ICommand CancelCheckCommand { get; private set; }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // PayTypes is a field initializer, so it is already filled even if this runs from a
            // base constructor; index 0 is '全部', whose empty Id means no payment filter.
            SelectedPayType = PayTypes[0];
            SearchCommand = new RelayCommand(() => Navigate(1));
            // The row itself is the payload; opening the order window is left to whoever listens
            // on OpenShowOrderInfoWindow.
            ShowOrderCommand = new RelayCommand<CheckedShowUIModel>(m => Messenger.Default.Send(m, MessageTokenType.OpenShowOrderInfoWindow));
            CancelCheckCommand = new RelayCommand<CheckedShowUIModel>(CancelCheck);
        }

        /// <summary>
        /// 查询第 number 页（从1开始）
        /// </summary>
        protected override void Navigate(int number)
        {
            // The task is discarded, so navigation returns without waiting for the request.
            _ = Search(number);
        }

        /// <summary>
        /// 查询第 number 页的已对账订单
        /// </summary>
        public async Task Search(int number)
        {
            var request = new Json_QueryDetailForAutoRequest
            {
                payWay = SelectedPayType?.Id ?? string.Empty, payStartTime = StartTime, payEndTime = EndTime,
                differTime = string.Empty, orderNumber = string.Empty, type = string.Empty, payAccount = string.Empty, CreateUser = string.Empty
            };
            // Pages are 1-based here and 0-based on the server: page 1 is requested as 0.
            Json_QueryReconciliatied result = await SimpleIoc.Default.GetInstance<IReconciliationServer>().QueryReconciliatied(request, number - 1);
            // On failure the old rows and page info stay as they were.
            if (result?.Result == null)
            {
                ShowMessage("查询失败");
                return;
            }
            LoadPageInfo(result.Result);
            DataSource = new ObservableCollection<CheckedShowUIModel>(result.Result.Content.Select(d => new CheckedShowUIModel(d)));
        }

        private async void CancelCheck(CheckedShowUIModel model)
        {
            // If the user declines, or no recipient answers, nothing is cancelled.
            if (!ShowTipMessage("确定取消该订单的对账吗？")) return;
            var result = await SimpleIoc.Default.GetInstance<IReconciliationServer>().CancalReconciliati(model.Data.Id);
            // A missing response or a Status below 1 counts as failure.
            if (result == null || result.Status < 1)
            {
                ShowMessage("取消对账失败");
                return;
            }
            // The row is removed locally without reloading, so page info is not updated until the
            // next search.
            DataSource.Remove(model);
        }
    }
}
