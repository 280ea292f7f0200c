using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Messaging;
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
        public ObservableCollection<Json_NameBase> PayTypes { get; } = new ObservableCollection<Json_NameBase>
        {
            new Json_NameBase { Id = "", Name = "全部" }, new Json_NameBase { Id = "03", Name = "支付宝" }, new Json_NameBase { Id = "04", Name = "微信" }
        };

        private Json_NameBase selectedPayType;
        public Json_NameBase SelectedPayType
        {
            get { return selectedPayType; }
            set { Set(ref selectedPayType, value); }
        }

        private string startTime = DateTime.Today.AddMonths(-1).ToString("yyyy-MM-dd");
        public string StartTime
        {
            get { return startTime; }
            set { Set(ref startTime, value); }
        }

        private string endTime = DateTime.Today.ToString("yyyy-MM-dd");
        public string EndTime
        {
            get { return endTime; }
            set { Set(ref endTime, value); }
        }

        private ObservableCollection<CheckedShowUIModel> dataSource = new ObservableCollection<CheckedShowUIModel>();
        public ObservableCollection<CheckedShowUIModel> DataSource
        {
            get { return dataSource; }
            set { Set(ref dataSource, value); }
        }

        public ICommand SearchCommand { get; private set; }

        public ICommand ShowOrderCommand { get; private set; }

        public ICommand CancelCheckCommand { get; private set; }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            SelectedPayType = PayTypes[0];
            SearchCommand = new RelayCommand(() => Navigate(1));
            ShowOrderCommand = new RelayCommand<CheckedShowUIModel>(m => Messenger.Default.Send(m, MessageTokenType.OpenShowOrderInfoWindow));
            CancelCheckCommand = new RelayCommand<CheckedShowUIModel>(CancelCheck);
        }

        /// <summary>
        /// 查询第 number 页（从1开始）
        /// </summary>
        protected override void Navigate(int number)
        {
            _ = Search(number);
        }

        public async Task Search(int number)
        {
            var request = new Json_QueryDetailForAutoRequest
            {
                payWay = SelectedPayType?.Id ?? string.Empty, payStartTime = StartTime, payEndTime = EndTime,
                differTime = string.Empty, orderNumber = string.Empty, type = string.Empty, payAccount = string.Empty, CreateUser = string.Empty
            };
            Json_QueryReconciliatied result = await SimpleIoc.Default.GetInstance<IReconciliationServer>().QueryReconciliatied(request, number - 1);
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
            if (model == null || !ShowTipMessage("确定取消该订单的对账吗？")) return;
            var result = await SimpleIoc.Default.GetInstance<IReconciliationServer>().CancalReconciliati(model.Data.Id);
            if (result == null || result.Status < 1)
            {
                ShowMessage("取消对账失败");
                return;
            }
            DataSource.Remove(model);
        }
    }
}
