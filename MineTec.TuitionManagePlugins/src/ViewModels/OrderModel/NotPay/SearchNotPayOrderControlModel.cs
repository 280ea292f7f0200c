/*
 * Drives a page that searches unpaid orders, lists them page by page and starts payment for one.
 * Initialize creates the collections and commands, takes the order service from the MvvmLight
 * default container, and fills the query-type choices. Search snapshots the current criteria into
 * private fields, then fetches page 0. Paging through Navigate reuses that snapshot, 20 rows at a
 * time. Pay loads one order's details and broadcasts them over the Messenger for a payment view.
 * OrderPaySuccess then removes the paid row and lowers the total count.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Messaging;
using MineTec.TuitionManagePlugins.Helper;
using MineTec.TuitionManagePlugins.IServer;
using MineTec.TuitionManagePlugins.Models.Enum;
using MineTec.TuitionManagePlugins.Models.JsonData;
using MineTec.TuitionManagePlugins.Models.JsonData.Order;
using MineTec.TuitionManagePlugins.Models.JsonData.TuitionManage;
using MineTec.TuitionManagePlugins.Models.Model;
using MineTec.TuitionManagePlugins.Models.Model.Params;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace MineTec.TuitionManagePlugins.ViewModels.OrderModel.NotPay
{
    #region 订单信息定义
    /// <summary>
    /// 订单信息定义
    /// 用于管理[未付款订单查询]的视图属性.
    /// </summary>
    public class SearchNotPayOrderControlModel : PageModelBase
    {
        private ObservableCollection<NotPayOrderInfoModel> _orderItems;
        private Json_NameBase _selectType;
        private string _searchTypeValue;
        private ObservableCollection<Json_NameBase> _searchTypeItems;
        private DateTime _startDate;
        private DateTime _endDate;
        private string _orderNumber;

        /// <summary>
        /// Public and settable, but Initialize always overwrites it with the container's instance.
        /// </summary>
        public IOrderService _orderService { get; set; }

        /// <summary>
        /// Not set in this class; Pay copies whatever value it holds into the message it sends.
        /// </summary>
        public string Key { get; set; }
        /// <summary>
        /// 订单号.
        /// </summary>
        public string OrderNumber
        {
            get
            {
                return _orderNumber;
            }
            set
            {
                // Null or empty input becomes "" first, so Trim never runs on null and the stored
                // value is always trimmed, e.g. " 2023A " becomes "2023A".
                if (string.IsNullOrEmpty(value))
                {
                    value = "";
                }
                // MvvmLight's Set raises PropertyChanged only when the trimmed value differs from
                // the current one.
                Set(() => OrderNumber, ref _orderNumber, value.Trim());
            }
        }


        /// <summary>
        /// 订单信息.
        /// </summary>
        public ObservableCollection<NotPayOrderInfoModel> OrderItems
        {
            get
            {
                return _orderItems;
            }
            set
            {
                Set(() => OrderItems, ref _orderItems, value);
            }
        }

        /// <summary>
        /// 交费日期 - 结束    
        /// </summary>
        public DateTime EndDate
        {
            get
            {
                return _endDate;
            }
            set
            {
                Set(() => EndDate, ref _endDate, value);
            }
        }
        /// <summary>
        /// 交费日期 - 开始.
        /// </summary>
        public DateTime StartDate
        {
            get
            {
                return _startDate;
            }
            set
            {
                Set(() => StartDate, ref _startDate, value);
            }
        }

        /// <summary>
        /// 查询条件键.
        /// </summary>
        public string SearchTypeValue
        {
            get
            {
                return _searchTypeValue;
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    value = "";
                }
                // Same null-to-empty and trim rule as OrderNumber, so the query value sent to the
                // service never has edge spaces.
                Set(() => SearchTypeValue, ref _searchTypeValue, value.Trim());
            }
        }

        /// <summary>
        /// 查询条件类型.
        /// </summary>
        public ObservableCollection<Json_NameBase> SearchTypeItems
        {
            get
            {
                return _searchTypeItems;
            }
            set
            {
                Set(() => SearchTypeItems, ref _searchTypeItems, value);
            }
        }


        /// <summary>
        /// 查询条件类型.
        /// </summary>
        public Json_NameBase SelectType
        {
            get
            {
                return _selectType;
            }
            set
            {
                Set(() => SelectType, ref _selectType, value);
            }
        }

        #region Icomand.
        /// <summary>
        /// Get or set Search command
        /// </summary>
        public ICommand SearchCommand { get; set; }

        /// <summary>
        /// 全选变更命令.
        /// </summary>
        public ICommand CheckedChangeCommand { get; set; }

        /// <summary>
        /// Get or set Pay command.
        /// </summary>
        public ICommand PayCommand { get; set; }

        #endregion

        #region Method.

        /// <summary>
        /// Method to initialize self properties.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            //Property initialize.
            _orderItems = new ObservableCollection<NotPayOrderInfoModel>();
            // These assignments go to the fields directly, so no change notification is raised
            // during initialization.
            _searchTypeItems = new ObservableCollection<Json_NameBase>();

            // Both ends of the range default to today; only the date part is sent, formatted as
            // yyyy-MM-dd.
            _startDate = DateTime.Now;
            _endDate = DateTime.Now;
            _orderNumber = string.Empty;

            //Icommad initialize.
            SearchCommand = new RelayCommand(Search);
            CheckedChangeCommand = new RelayCommand<bool>(CheckChanged);
            PayCommand = new RelayCommand<NotPayOrderInfoModel>(Pay);

            // Search and Pay both call this service, so it must be registered in the container
            // before Initialize runs.
            _orderService = SimpleIoc.Default.GetInstance<IOrderService>();

            // Runs last because it fills _searchTypeItems, which is created above.
            Load();
        }

        private async void Pay(NotPayOrderInfoModel orderInfo)
        {
            IsShowloadControl = true;
            // Fetched by the Id of the row the user clicked, not by its order number.
            NotPayOrderDetailInfo detailInfo = await _orderService.GetNotPayOrderDetailInfo(orderInfo.OrderInfo.Id);
            IsShowloadControl = false;

            // A null result means the detail query failed, and no payment message is sent.
            if (detailInfo == null)
            {
                ShowMessage("查询未付款订单信息失败。");
                return;
            }

            //构建缴费项信息.
            Json_CreatePayOrder orderInfo_Pay = new Json_CreatePayOrder();
            orderInfo_Pay.OrderDetailInfoVOList = new List<OrderDetailInfo>();
            OrderDetailInfo orderDetail;
            // Each detail line becomes one pay item; RealFeeAmt is carried over as PayAmt, with its ShouldAmt.
            foreach (RunningAccountDetailVo orderItem in detailInfo.DetailVoList)
            {
                orderDetail = new OrderDetailInfo();
                orderDetail.TermName = orderItem.PayTermName;
                orderDetail.SpecialtyName = orderItem.SpecialtyName;
                orderDetail.ItemName = orderItem.ItemName;
                orderDetail.PayAmt = orderItem.RealFeeAmt;
                orderDetail.ShouldAmt = orderItem.ShouldAmt;

                orderInfo_Pay.OrderDetailInfoVOList.Add(orderDetail);
            }

            orderInfo_Pay.StudentInfo = new StudentInfo
            {
                Name = detailInfo.PayUserName.Split('(', '（')[0],
                UserNum = detailInfo.UserNumber,
                AdminClass = detailInfo.AdminClassName,
                IdCard = detailInfo.IDNumber,
                Id = orderInfo.OrderInfo.PayUserId
            };

            //发送缴费消息.
            OpenPayResultInfo resultInfo = new OpenPayResultInfo()
            {
                Key = Key,
                CreationDateTime = detailInfo.CreateTime,
                OrderId = detailInfo.Id,
                OrderNumber = detailInfo.OrderNumber,
                CardNumber = detailInfo.CardNumber,
                OrderInfo = orderInfo_Pay,
                OpenViewType = 1 //打开页面状态为后付费
            };

            decimal total = 0;
            // If OrderTotal is null or does not parse, total stays 0; "125.50" gives 125.50 under
            // a culture using '.' as decimal separator.
            decimal.TryParse(detailInfo.OrderTotal, out total);
            resultInfo.PayMoney = total;

            // Sent as object, so only receivers registered for object with this same token get it.
            Messenger.Default.Send<object>(resultInfo, MessageTokenType.ChargesCheduleChanger);
            return;
        }

        /// <summary>
        /// Method to load initialized data.
        /// </summary>
        private void Load()
        {
            // Cleared first so a repeated Load does not duplicate the query types.
            _searchTypeItems.Clear();
            CommonDataHelper.QueryTypeList.ForEach(_searchTypeItems.Add);

            // Goes through the property so the view is notified; it stays null if the type list is
            // empty.
            SelectType = _searchTypeItems.FirstOrDefault();
        }

        /// <summary>
        /// Method to modify all orderinfo's selected state.
        /// </summary>
        /// <param name="isChecked">Is check all orderinfo.</param>
        private void CheckChanged(bool isChecked)
        {
            // Only the rows of the currently loaded page change state.
            foreach (var item in _orderItems)
            {
                item.IsChecked = isChecked;
            }
        }

        /// <summary>
        /// Criteria captured at the last explicit search; edits to the inputs afterwards do not
        /// affect paging until Search runs again.
        /// </summary>
        string orderNumber;
        string startTime;
        string endTime;
        string queryValue;
        string type;

        /// <summary>
        /// Method to search notpay order list.
        /// </summary>
        private void Search()
        {
            orderNumber = _orderNumber;
            startTime = _startDate.ToString("yyyy-MM-dd");
            endTime = _endDate.ToString("yyyy-MM-dd");
            // The Id of the chosen query type, which the service receives as its type argument.
            type = _selectType.Id;
            queryValue = _searchTypeValue;

            Search(0);
        }

        /// <summary>
        /// Rows requested per page for every query.
        /// </summary>
        int pageSize = 20;
        /// <summary>
        /// Method to query orderinfo by page.
        /// </summary>
        /// <param name="pageNumber">Will querying page.</param>
        private async void Search(int pageNumber)
        {
            IsShowloadControl = true;
            Json_NotPayOrderList_Result orderResultInfo = await _orderService.GetNotPayOrderInfo(orderNumber, startTime, endTime,
                queryValue, type, pageSize, pageNumber);
            IsShowloadControl = false;

            // The old rows are cleared before the result is checked, so a failed query leaves the
            // list empty.
            _orderItems.Clear();

            if (orderResultInfo == null || orderResultInfo.Content == null)
            {
                ShowMessage("查询未付款订单失败。");
                return;
            }

            //Load Pageinfo.
            LoadPageInfo(orderResultInfo);

            if (!orderResultInfo.Content.Any())
            {
                ShowMessage("没有查询到任何数据。");
                return;
            }

            // Numbering restarts for each page, e.g. page 2 also shows rows 1 to 20, not 21 to 40.
            int index = 1;
            orderResultInfo.Content.ForEach(item =>
            {
                _orderItems.Add(new NotPayOrderInfoModel(item) { Index = index++ });
            });
        }

        /// <summary>
        /// method to navigate other page.
        /// </summary>
        /// <param name="number"></param>
        protected override void Navigate(int number)
        {
            // Lets the base class update its paging state before the new page is fetched.
            base.Navigate(number);
            // The pager's page number counts from 1; the service, like the first search, counts
            // from 0. The stored criteria are reused.
            Search(number - 1);
        }

        public void OrderPaySuccess(OpenPayResultInfo resultInfo)
        {
            // Pay put the detail Id into OrderId, so this matches the row whose order was paid;
            // ToList iterates over a copy.
            NotPayOrderInfoModel model = _orderItems.ToList()
                .FirstOrDefault(m => m.OrderInfo.Id == resultInfo.OrderId);

            // If the paid order is not on the current page, neither the list nor the count
            // changes.
            if (model == null)
                return;

            _orderItems.Remove(model);
            // Keeps the displayed total in step with the removed row; the remaining rows keep
            // their old Index values.
            --TotalElements;
        }
        #endregion
    }
    #endregion
}
