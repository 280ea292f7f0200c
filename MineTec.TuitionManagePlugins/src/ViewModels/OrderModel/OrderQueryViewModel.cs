/*
 * Drives the order query page. Initialize wires the commands, fills the fixed filter option lists,
 * resolves IOrderService from SimpleIoc and seeds ReqModel with defaults. Every query goes through
 * Navigate, which maps ReqModel and the checked order types into a Json_QueryListRequest, fetches
 * one page from the service and rebuilds DataSource from the returned records. Row actions
 * (details, refund, invoicing) hand a model to Messenger.Default and read it back once Send
 * returns, because MvvmLight delivers to registered recipients synchronously. Navigate raises
 * IsShowloadControl at its start and lowers it on each path that returns normally.
 */
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Messaging;
using Newtonsoft.Json;
using MineTec.TuitionManagePlugins.Helper;
using MineTec.TuitionManagePlugins.IServer;
using MineTec.TuitionManagePlugins.Models;
using MineTec.TuitionManagePlugins.Models.Enum;
using MineTec.TuitionManagePlugins.Models.JsonData;
using MineTec.TuitionManagePlugins.Models.JsonData.Order;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace MineTec.TuitionManagePlugins.ViewModels.OrderModel
{
    public class OrderQueryViewModel : PageModelBase
    {
        /// <summary>
        /// Resolved in Initialize; Navigate calls it without a null check, so Initialize must run
        /// before any query.
        /// </summary>
        private IOrderService _service = null;

        private OrderCloumnVisible _cloumnVisible = null;

        /// <summary>
        /// Null until a query first returns rows; Navigate clears it at the start of each query and
        /// replaces it with a new collection only when the page has records.
        /// </summary>
        private ObservableCollection<QueryContentUIModel> _datasource;

        public ObservableCollection<QueryContentUIModel> DataSource
        {
            get { return _datasource; }
            set
            {
                Set(ref _datasource, value);
            }
        }

        /// <summary>
        /// Holds the filter inputs; Navigate reads them through this field and copies them into the
        /// service request.
        /// </summary>
        private OrderRequestModel _reqModel = null;

        public OrderRequestModel ReqModel
        {
            get { return _reqModel; }
            set
            {
                Set(ref _reqModel, value);
            }
        }

        public OrderCloumnVisible CloumnModle
        {
            get { return _cloumnVisible; }
            set
            {
                Set(ref _cloumnVisible, value);
            }
        }

        

        private List<Json_NameBase> _theSearchWayConditions = null;

        public List<Json_NameBase> SearchWayConditions
        {
            get { return _theSearchWayConditions; }
            set
            {
                Set(ref _theSearchWayConditions, value);
            }
        }

        private List<Json_NameBase> _payTimeTypeConditions;

        public List<Json_NameBase> PayTimeTypeConditions
        {
            get { return _payTimeTypeConditions; }
            set
            {
                Set(ref _payTimeTypeConditions, value);
            }
        }

        private List<PayTypeVo> _paytypes;
        /// <summary>
        /// 付款方式列表
        /// </summary>
        public List<PayTypeVo> PayTypeConditions
        {
            get { return _paytypes; }
            set
            {
                Set(ref _paytypes, value);
            }
        }

        private List<Json_NameBase> _ordertypes;
        /// <summary>
        /// 订单类型
        /// </summary>
        public List<Json_NameBase> OrderTypeConditions
        {
            get { return _ordertypes; }
            set
            {
                Set(ref _ordertypes, value);
            }
        }

        /// <summary>
        /// Display summary of the checked order types, recomputed by OrderSelChange; Navigate reads
        /// the IsSelected flags instead of this text.
        /// </summary>
        string _selOrderTypesText;

        public string SelOrderTypesText
        {
            get { return _selOrderTypesText; }
            set
            {
                Set(ref _selOrderTypesText, value);
            }
        }

        public ICommand OrderSelChangeCommand { get; set; }

        private List<Json_NameBase> _createdOrderTypes;
        /// <summary>
        /// 是否已开票
        /// </summary>
        public List<Json_NameBase> CreatedOrderConditions
        {
            get { return _createdOrderTypes; }
            set
            {
                Set(ref _createdOrderTypes, value);
            }
        }

        List<Json_NameBase> _printbillTypes;
        /// <summary>
        /// 是否已打印
        /// </summary>
        public List<Json_NameBase> PrintBillConditions
        {
            get { return _printbillTypes; }
            set
            {
                Set(ref _printbillTypes, value);
            }
        }

        public ICommand QueryListCommand { get; set; }

        public ICommand ShowOrderInfoCommand { get; set; }

        public ICommand OpenTuiFeiWinCommand { get; set; }

        public ICommand KaiPiaoCommand { get; set; }

        public ICommand AllCheckChangedCommand { get; set; }

        protected override void Initialize()
        {
            base.Initialize();
            OrderSelChangeCommand = new RelayCommand(OrderSelChange);
            QueryListCommand = new RelayCommand(QueryList);
            // Row commands receive the clicked QueryContentUIModel as their parameter.
            ShowOrderInfoCommand = new RelayCommand<QueryContentUIModel>(ShowOrderInfo);
            OpenTuiFeiWinCommand = new RelayCommand<QueryContentUIModel>(OpenTuiFeiWin);
            KaiPiaoCommand = new RelayCommand(KaiPiao);

            // RelayCommand<bool> expects the binding to pass the header checkbox state as a bool.
            AllCheckChangedCommand = new RelayCommand<bool>(AllCheckChanged);

            CloumnModle = new OrderCloumnVisible();

            SearchWayConditions = CommonDataHelper.QueryTypeList;
            PayTimeTypeConditions = new List<Json_NameBase>();
            // These Ids are what ReqModel.PayTimeType carries; the default "1" picks the first
            // entry.
            PayTimeTypeConditions.Add(new Json_NameBase(){Id = "1",Name = "付款日期"});
            PayTimeTypeConditions.Add(new Json_NameBase() { Id = "2", Name = "创建日期" });
            PayTypeConditions = new List<PayTypeVo>();
            // The empty Id on the 全部 entry matches the default ReqModel.PayType of "", so that
            // entry starts selected.
            PayTypeConditions.Add(new PayTypeVo(){Id = "",Name = "全部"});
            PayTypeConditions.Add(new PayTypeVo() { Id = "01", Name = "现金" });
            PayTypeConditions.Add(new PayTypeVo() { Id = "02", Name = "POS机刷卡" });
            PayTypeConditions.Add(new PayTypeVo() { Id = "07", Name = "支付宝" });
            PayTypeConditions.Add(new PayTypeVo() { Id = "08", Name = "微信" });

            // Only Id "3" starts checked, which is why SelOrderTypesText starts as 付款成功. Ids are
            // not in list order; Navigate joins the checked Ids with commas, so checking 付款成功 and
            // 退款中 sends "3,4".
            OrderTypeConditions = new List<Json_NameBase>
            {
                new Json_NameBase() {Id = "3", Name = "付款成功",IsSelected =true},
                new Json_NameBase() {Id = "4", Name = "退款中"},
                new Json_NameBase() {Id = "5", Name = "退款成功"},
                new Json_NameBase() {Id = "6", Name = "退款失败"},
                new Json_NameBase() {Id = "1", Name = "已取消"},
                new Json_NameBase() {Id = "7", Name = "付款中"}
            };
            // As with the pay types, the 全部 entry carries an empty Id.
            CreatedOrderConditions = new List<Json_NameBase>()
            {
                new Json_NameBase(){Id = "",Name = "全部"},
                new Json_NameBase() {Id = "1", Name = "是"},
                new Json_NameBase() {Id = "2", Name = "否"}
            };
            PrintBillConditions = new List<Json_NameBase>()
            {
                new Json_NameBase(){Id = "",Name = "全部"},
                new Json_NameBase() {Id = "1", Name = "已打印"},
                new Json_NameBase() {Id = "2", Name = "未打印"}
            };

            _service = SimpleIoc.Default.GetInstance<IOrderService>();
            ReqModel = new OrderRequestModel();
            // Both dates default to today in "yyyy/MM/dd". Navigate reparses them with
            // DateTime.TryParse and refuses to query with text the current culture cannot parse.
            ReqModel.PayEndTime = DateTime.Now.ToString("yyyy/MM/dd");
            ReqModel.PayStartTime = ReqModel.PayEndTime;
            ReqModel.SearchWay = "1";
            ReqModel.PayTimeType = "1";
            ReqModel.PayType = "";
            SelOrderTypesText = "付款成功";
        }

        /// <summary>
        /// Sets IsSelected on every current row to the header checkbox state; does nothing before
        /// the first rows exist.
        /// </summary>
        private void AllCheckChanged(bool isChecked)
        {
            if(null==DataSource)return;
            foreach (var m in _datasource)
            {
                m.IsSelected = isChecked;
            }
        }

        /// <summary>
        /// Empties the rows but keeps the same collection instance in DataSource.
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();
            if (null != DataSource)
            {
                DataSource.Clear();
            }
        }

        /// <summary>
        /// With none or all six types checked the text is 全部; otherwise it lists the checked names,
        /// e.g. two checked gives "付款成功,退款中".
        /// </summary>
        private void OrderSelChange()
        {
            var selitems = (from c in OrderTypeConditions where c.IsSelected select c);
            if (selitems.Count() < 1 || selitems.Count()==OrderTypeConditions.Count)
            {
                SelOrderTypesText  = "全部";
            }
            else
            {
                SelOrderTypesText = string.Join(",", selitems.Select(c => c.Name));
            }
        }

        /// <summary>
        /// A new search always restarts at page 1.
        /// </summary>
        async private void QueryList()
        {
            Navigate(1);
        }

        /// <summary>
        /// Invoices the checked rows: it needs at least one selection, keeps only rows whose
        /// PermissionNote is "1", and hands them to the invoicing window through the messenger.
        /// </summary>
        private void KaiPiao()
        {
            if (null != DataSource)
            {
                KaiPiaoViewModel vm = new KaiPiaoViewModel();
                var requestContent = (from c in DataSource where c.IsSelected select c).ToList();
                if (requestContent.Count < 1)
                {
                    ShowMessage("请至少选择一条记录。");
                }
                else
                {
                    // Example: three rows checked and one has PermissionNote "1", so the tip
                    // appears and, if accepted, only that one row goes to the window.
                    var invoiceable = (from item in requestContent where item.JsonItem.PermissionNote == "1" select item).ToList();
                    if (invoiceable.Count < requestContent.Count)
                    {
                        // A false answer abandons the whole action.
                        var goOn = ShowTipMessage("勾选记录中有订单已经开过票且票据都未作废，不能再开票！");
                        if (!goOn)
                            return;
                    }
                    // Reached when every checked row was filtered out, whatever the answer to the
                    // tip.
                    if (invoiceable.Count == 0) return;
                    vm.SetOrderSource(invoiceable);
                    // Send returns only after the recipient has handled vm, so the flag checked
                    // next reflects what the window set.
                    Messenger.Default.Send(vm, MessageTokenType.OpenKaiPiaoWindow);
                    // When the flag is left false, page 1 is requested again through GoToPage.
                    if (!vm.IsRequirementEnable)
                    {
                        GoToPage("1");
                    }
                }
            }
        }

        /// <summary>
        /// Opens the refund window for one row; if the model reports invalid afterwards, the row is
        /// marked 退款成功 and refund is disabled locally, without a new query.
        /// </summary>
        private void OpenTuiFeiWin(QueryContentUIModel row)
        {
            TuiFeiUIModel tuifeiModel = new TuiFeiUIModel();
            tuifeiModel.Content = row;
            Messenger.Default.Send(tuifeiModel, MessageTokenType.OpenOrderTuiFeiWindow);

            if (!tuifeiModel.IsValid())
            {
                row.OrderStatus = "退款成功";
                row.CanTuiFei = false;
            }
        }

        /// <summary>
        /// Forwards the row itself as the message to the details window.
        /// </summary>
        private void ShowOrderInfo(QueryContentUIModel row)
        {
            Messenger.Default.Send(row, MessageTokenType.OpenOrderItemInfoWindow);
        }

        /// <summary>
        /// number arrives 1-based from callers and is decremented, so page 1 goes to the service as
        /// 0.
        /// </summary>
        async protected override void Navigate(int number)
        {
            --number;
            // Cleared first, so old rows are gone even when validation or the service call fails.
            if (null != DataSource)
            {
                DataSource.Clear();
            }
            IsShowloadControl = true;
            Json_QueryListRequest request = new Json_QueryListRequest();
            request.billHolderName = _reqModel.BillHolderName;
            request.billNumber = _reqModel.BillNumber;
            request.createName = _reqModel.CreateName;
            request.isCreateBill = _reqModel.IsCreateBill;
            request.orderNumber = _reqModel.OrderNumber;

            // With no type checked, orderType is left unassigned on the request.
            var types = OrderTypeConditions.Where(c => c.IsSelected).ToList();
            if (types != null && types.Count > 0)
            {
                request.orderType = string.Join(",", types.Select(type => type.Id));
            }
            // A date the current culture cannot parse stops the query with a message.
            DateTime payEnd = DateTime.MinValue, payStart = DateTime.MinValue;
            if ((!string.IsNullOrEmpty(_reqModel.PayEndTime) && !DateTime.TryParse(_reqModel.PayEndTime, out payEnd))
                || (!string.IsNullOrEmpty(_reqModel.PayStartTime) && !DateTime.TryParse(_reqModel.PayStartTime, out payStart)))
            {
                ShowMessage("请输入正确的付款时间！");
                IsShowloadControl = false;
                return;
            }
            // An end date alone is not sent: when PayStartTime is empty the else branch below
            // blanks both fields.
            if (!string.IsNullOrEmpty(_reqModel.PayEndTime))
            {
                // Reformats the parsed date with dashes, so a "yyyy/MM/dd" input becomes
                // "yyyy-MM-dd" in the request.
                request.payTimeEnd = payEnd.ToString("yyyy-MM-dd");
            }
            if (!string.IsNullOrEmpty(_reqModel.PayStartTime))
            {
                request.payTimeStar = payStart.ToString("yyyy-MM-dd");
            }
            else
            {
                // Example: start empty and end set to today gives payTimeStar "" and payTimeEnd
                // "". With a start and no end, payTimeEnd is left unassigned.
                request.payTimeStar = "";request.payTimeEnd = "";
            }
            request.payTimeType = _reqModel.PayTimeType;
            request.payType = _reqModel.PayType;
            request.theSearchValue = _reqModel.SearchValue;
            request.theSearchWay = _reqModel.SearchWay;
            request.isPrint = _reqModel.IsPrint;
            // Passes 20 together with the zero-based page index.
            var result = await _service.Manage_QueryList(request, 20, number);
            // A null result or a Status below 1 counts as failure; DataSource stays cleared.
            if (null == result || result.Status < 1)
            {
                ShowMessage("收费订单管理查询失败！");
                IsShowloadControl = false;
                return;
            }
            // Paging state is loaded from the result before the rows are built.
            LoadPageInfo(result.Result);
            var records = result.Result.Content;
            // An empty page leaves DataSource cleared and does not replace it.
            if (null != records && records.Count > 0)
            {
                var newList = new List<QueryContentUIModel>();
                // Index numbers rows in the order the service returned them, starting at 1.
                int i = 1;
                foreach (var r in records)
                {
                    QueryContentUIModel row = new QueryContentUIModel()
                    {
                        JsonItem = r,
                        SingleRefund = r.SingleRefund,
                        OrderStatus = r.OrderStatus,

                        Index = i++,

                    };
                    newList.Add(row);
                }
                // Sorting runs after numbering, so Index can appear out of order: rows returned as
                // order numbers A then B (A lower) get Index 1 and 2, and are displayed as B(2),
                // A(1).
                newList = newList.OrderByDescending(row => row.JsonItem.OrderNumber).ToList();
                DataSource = new ObservableCollection<QueryContentUIModel>(newList);
            }
            // Lowered only on this successful path; the early returns above lower it themselves.
            IsShowloadControl = false;
        }
    }
}
