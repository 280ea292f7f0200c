/*
 * Backs an automatic reconciliation screen: Initialize resolves the reconciliation service, wires
 * the commands and builds four status filters, all of them selected. Query checks that the payment
 * date range parses and spans no more than 31 days, then loads one summary record into
 * SummaryDatas. StartAutoCheck loads the detail rows, tags each category with a CheckStatusEnum
 * through CreateDetailVo, and keeps them in _allAutoDatas. QueryByOrderNo derives the visible
 * DataSource from those rows, and BatchConfim sends the selected visible rows to the service as
 * JSON. Prompts go through Messenger to the MainWindow token.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using MineTec.Models.Enum;
using MineTec.Models.Model;
using MineTec.TuitionManagePlugins.Helper;
using MineTec.TuitionManagePlugins.IServer;
using MineTec.TuitionManagePlugins.Models.Enum;
using MineTec.TuitionManagePlugins.Models.JsonData;
using MineTec.TuitionManagePlugins.Models.JsonData.Reconciliation;
using System;
using CommonHelper.Json;
using GalaSoft.MvvmLight.Ioc;

namespace MineTec.TuitionManagePlugins.ViewModels.ReconciliationManage
{
    /// <summary>
    /// 自动对账ViewModel
    /// </summary>
    public class AutoCheckViewModel : CommonModelBase
    {
        #region Private Fields

        /// <summary>
        /// 服务接口
        /// </summary>
        private IReconciliationServer _service;

        /// <summary>
        /// 数据明细列表
        /// </summary>
        private ObservableCollection<AutoCheckUIModel> _autoDataSource;

        /// <summary>
        /// 所有数据
        /// </summary>
        private IList<AutoCheckUIModel> _allAutoDatas;

        /// <summary>
        /// 当前选择的
        /// </summary>
        private List<AutoCheckUIModel> _selectedDatas;

        /// <summary>
        /// Status filter entries; the filter in QueryByOrderNo compares their Name text, not their
        /// Id, against each row's CheckStautsName.
        /// </summary>
        private ObservableCollection<Json_NameBase> _checkStatusDatas;

        private string _starttime;

        private string _endtime;

        /// <summary>
        /// Holds at most one element, the single summary returned by Query, wrapped in a list for
        /// binding.
        /// </summary>
        private List<Json_QuerySummaryResponse> _summaryDatas;

        private List<PayTypeVo> _paytypeData;

        /// <summary>
        /// Passed unchanged as payWay in both requests; StartAutoCheck refuses to run while it is
        /// empty, but Query does not check it.
        /// </summary>
        private string _paywayID;

        #endregion

        #region Public Properties

        /// <summary>
        /// 订单状态数据
        /// </summary>
        public ObservableCollection<Json_NameBase> CheckStatusDatas
        {
            get { return _checkStatusDatas; }
            set { Set(ref _checkStatusDatas, value); }
        }

        public ObservableCollection<AutoCheckUIModel> DataSource
        {
            get { return _autoDataSource; }
            set { Set(ref _autoDataSource, value); }
        }

        public string PayStartTime
        {
            get { return _starttime; }
            set { Set(ref _starttime, value); }
        }

        public string PayEndTime
        {
            get { return _endtime; }
            set { Set(ref _endtime, value); }
        }

        public List<Json_QuerySummaryResponse> SummaryDatas
        {
            get { return _summaryDatas; }
            set { Set(ref _summaryDatas, value); }
        }

        /// <summary>
        /// 支付方式
        /// </summary>
        public List<PayTypeVo> PayTypeData
        {
            get { return _paytypeData; }
            set { Set(ref _paytypeData, value); }
        }

        /// <summary>
        /// 选择的支付方式
        /// </summary>
        public string SelPayWay
        {
            get { return _paywayID; }
            set { Set(ref _paywayID, value); }
        }

        #endregion

        #region Command

        /// <summary>
        /// 查询命令
        /// </summary>
        public ICommand QueryCommand { get; set; }

        /// <summary>
        /// 自动对账
        /// </summary>
        public ICommand StartCommand { get; set; }

        public ICommand QueryByOrderNoCommand { get; set; }

        public ICommand BatchConfimCommand { get; set; }

        #endregion

        #region Initialize

        /// <summary>
        /// 初始化
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            // Only the end date gets a default (today); the start date stays null, so neither
            // query runs until the user fills it in.
            PayEndTime = DateTime.Now.ToString("yyyy/MM/dd");
            //支付方式
            PayTypeData = CommonDataHelper.PayTypes;

            QueryCommand = new RelayCommand(Query);
            StartCommand = new RelayCommand(StartAutoCheck);
            QueryByOrderNoCommand = new RelayCommand<string>(QueryByOrderNo);
            BatchConfimCommand = new RelayCommand(BatchConfim);
            // The service is resolved here rather than in a constructor, so every command depends
            // on Initialize having run first.
            _service = SimpleIoc.Default.GetInstance<IReconciliationServer>();

            var cstatus = new List<Json_NameBase>();
            cstatus.Add(new Json_NameBase()
            {
                Name = "已对平",
                Id = "1",
                IsSelected = true
            });
            cstatus.Add(new Json_NameBase()
            {
                Name = "订单金额不一致",
                Id = "2",
                IsSelected = true
            });
            cstatus.Add(new Json_NameBase()
            {
                Name = "缺少对账信息",
                Id = "3",
                IsSelected = true
            });
            cstatus.Add(new Json_NameBase()
            {
                Name = "缺少订单信息",
                Id = "4",
                IsSelected = true
            });

            // All four entries start selected, so an order-number search initially matches rows of
            // any status.
            CheckStatusDatas = new ObservableCollection<Json_NameBase>(cstatus);
        }
        #endregion

        /// <summary>
        /// 选择的补录项
        /// </summary>
        void SelecteNormalItem(AutoCheckUIModel item)
        {
        }

        /// <summary>
        /// 批
        /// </summary>
        async void BatchConfim()
        {
            // Only rows in the currently shown DataSource are considered, so an order-number
            // filter also narrows the batch; rows hidden by the filter are never sent even if
            // selected earlier. Before any data is loaded there is nothing to select.
            var checklst= (_autoDataSource ?? new ObservableCollection<AutoCheckUIModel>()).Where(c => c.IsSelected);
            // checklst is a deferred query, so it is evaluated once for this count and again by
            // the foreach below.
            if (checklst.Count()<1)
            {
                MineTec.Models.Model.PromptMessageModel msg = new MineTec.Models.Model.PromptMessageModel();
                msg.Message = "请至少选择一条“已对平”的订单。";
                Messenger.Default.Send<MineTec.Models.Model.PromptMessageModel>(msg, MessengerTokenEnum.MainWindow);
                return;
            }
            string param = null;

            var lst=new List<BatchConfirmItemParam>();
            // Each selected row is sent as its order number plus third-party id; its check status
            // is not looked at here.
            foreach (var itemc in checklst)
            {
               lst.Add(new BatchConfirmItemParam()
                {
                    id=itemc.OrderNo,
                    tID=itemc.ThridID
                });
            }

            param = Json.ToJson(lst);
            var result = new PromptMessageModel();

            // A null reply is treated as failure; any other reply has its server message shown,
            // whatever its status.
            var data = await _service.BatchConfirmForManual(param);
            if (null == data)
            {
                result.Message = "批量确认对账操作失败。";
            }
            else
            {
                result.Message = string.Format("批量确认对账操作：{0}", data.Message);
            }
            Messenger.Default.Send(result, MessengerTokenEnum.MainWindow);
        }

        void QueryByOrderNo(string orderid)
        {
            // Read before the null check on loaded data, so it relies on Initialize having filled
            // _checkStatusDatas.
            var status = _checkStatusDatas.Where(c => c.IsSelected).Select(a => a.Name).ToList();

            // Filtering runs over all loaded rows, so each new order number is looked up afresh;
            // rows without an order (missing order) never match. An empty order number restores
            // the full list.
            if(null!=_allAutoDatas)
            {
                if (!string.IsNullOrEmpty(orderid))
                {
                    // Matching is a substring test, so searching with the digits 12 matches every
                    // order number that contains 12; the row must also carry the name of a
                    // selected status.
                    List<AutoCheckUIModel> lst = _allAutoDatas.Where(
                        c => c.OrderNo != null && c.OrderNo.Contains(orderid) && status.Contains(c.CheckStautsName)).ToList();
                    DataSource = new ObservableCollection<AutoCheckUIModel>(lst);
                    return;
                }
            }
            // This fallback ignores the status filter, so unchecked statuses still show when no
            // order number is given.
            DataSource = new ObservableCollection<AutoCheckUIModel>(_allAutoDatas ?? new List<AutoCheckUIModel>());
        }

        /// <summary>
        /// 查询
        /// </summary>
        async void Query()
        {
            DateTime stime;
            DateTime etime;

            // Both strings must parse as dates; otherwise nothing is sent and a prompt asks for
            // the start and end time.
            var startValid = DateTime.TryParse(_starttime, out stime);
            var endValid = DateTime.TryParse(_endtime, out etime);
            if (startValid && endValid)
            {
                var span = etime - stime;

                // TimeSpan.Days drops the partial day, so a range of 31 days and some hours still
                // passes, while 32 whole days are rejected.
                if (span.Days > 31)
                {
                    MineTec.Models.Model.PromptMessageModel Msg = new MineTec.Models.Model.PromptMessageModel();
                    Msg.Message = "付款时间的范围大于31天，请缩小查询时间范围！";
                    Messenger.Default.Send<MineTec.Models.Model.PromptMessageModel>(Msg, MessengerTokenEnum.MainWindow);
                    return;
                }

                var reqeustModel = new Json_QueryDetailForAutoRequest();

                // Dates are normalized to yyyy-MM-dd before sending, and the raw strings are used
                // only for validation.
                reqeustModel.payWay = _paywayID;
                reqeustModel.payStartTime = DateConveter(_starttime);
                reqeustModel.payEndTime = DateConveter(_endtime);

                var data = await _service.QuerySummary(reqeustModel);
                // A failure status comes with no summary, as a null reply does.
                if (null != data && data.Status >= 1)
                {
                    var lst = new List<Json_QuerySummaryResponse>();
                    lst.Add(data.Result);
                    SummaryDatas = lst;
                }
                else
                {
                    ShowMessage("查询失败");
                    // Clearing the summary on failure keeps an earlier result from staying on
                    // screen next to the failure prompt.
                    SummaryDatas = new List<Json_QuerySummaryResponse>();
                }
            }
            else
            {
                ShowMessage("请输入查询的开始时间/结束时间！");
            }
        }

        /// <summary>
        /// 时间转换 yyyy-mm-dd
        /// </summary>
        string  DateConveter(string vdata)
        {
            DateTime temp;

            // Parsing follows the current culture, so a slash-separated date with a single-digit
            // month and day comes out zero-padded with hyphens.
            if(DateTime.TryParse(vdata,out temp))
            {
                return temp.ToString("yyyy-MM-dd");
            }
            // Text that does not parse is returned unchanged. StartAutoCheck relies on this, since
            // it checks only that its strings are non-empty.
            return vdata;
        }

        async void StartAutoCheck()
        {
            // Unlike Query, this checks only for presence, not for valid dates or the 31-day
            // limit, and it also requires a pay way.
            if (!string.IsNullOrEmpty(_starttime) && !string.IsNullOrEmpty(_endtime)
                && !string.IsNullOrEmpty(_paywayID))
            {


                var reqeustModel = new Json_QueryDetailForAutoRequest();

                reqeustModel.payWay = _paywayID;
                reqeustModel.payStartTime = DateConveter(_starttime);
                reqeustModel.payEndTime = DateConveter(_endtime);
                var data = await _service.QueryDetailForAuto(reqeustModel);

                if (null != data && data.Status >= 1)
                {
                    var datas = data.Result;
                    //对平
                    var normall = CreateDetailVo(datas.SmoothVOs, CheckStatusEnum.Normal);
                    //订单金额不一致
                    var moneynotsame = CreateDetailVo(datas.AmountNotSame, CheckStatusEnum.MoneyNotSame);
                    //缺少订单
                    var missorder = CreateDetailVo(datas.MissOrder, CheckStatusEnum.UnknowOrder);
                    //缺少对账
                    var misssummary = CreateDetailVo(datas.MissSummary, CheckStatusEnum.UnknowThird);

                    // The categories are appended in a fixed order (matched, amount mismatch,
                    // missing order, missing summary), and the grid shows rows in that order.
                    var lst = new List<AutoCheckUIModel>();

                    lst.AddRange(normall);
                    lst.AddRange(moneynotsame);
                    lst.AddRange(missorder);
                    lst.AddRange(misssummary);

                    // The whole list is replaced and not merged, so rows from an earlier run never
                    // remain.
                    _allAutoDatas = lst;

                    // Passing null shows the full list, so any order-number text already typed is
                    // not reapplied to the new data.
                    QueryByOrderNo(null);
                }
                else
                {
                    // A failed detail query (a null reply or a failure status) is silent and keeps
                    // the previous rows on screen.
                    return;
                }
            }
            else
                ShowMessage("请指定所有的查询条件后，再进行检索！");
        }

        /// <summary>
        /// 转为界面上数据,并判断状态
        /// </summary>
        List<AutoCheckUIModel> CreateDetailVo(IList<Json_DetailForAutoVo> lst, CheckStatusEnum type)
        {
            var lstresults = new List<AutoCheckUIModel>();
            // A null or empty category yields an empty list, so AddRange in StartAutoCheck never
            // receives null.
            if(null==lst||lst.Count<1)
            {
                return lstresults;
            }
            foreach (var itemk in lst)
            {
                // Copies every field one-to-one; the only value added is the status that the
                // caller chooses from the category the row came from.
                var itemui = new AutoCheckUIModel()
                {
                    Id = itemk.Id,
                    TenantsOrderNum = itemk.TenantsOrderNum,
                    OrderAmount = itemk.OrderAmount,
                    OrderNo = itemk.OrderNo,
                    OrderSame = itemk.OrderSame,
                    OrderType = itemk.OrderType,
                    PayAccount = itemk.PayAccount,
                    PayTime = itemk.PayTime,
                    RecedeAmount = itemk.RecedeAmount,
                    SerialNumber = itemk.SerialNumber,
                    RecedeSame = itemk.RecedeSame,
                    ThirdOrderAmount = itemk.ThirdOrderAmount,
                    ThirdOrderNo = itemk.ThirdOrderNo,
                    ThirdPayAccount = itemk.ThirdPayAccount,
                    ThirdPayTime = itemk.ThirdPayTime,
                    ThridID = itemk.ThridID,
                    ThirdRecedeAmount = itemk.ThirdRecedeAmount
                };
                itemui.CheckStauts = type;
                lstresults.Add(itemui);
            }
            return lstresults;
        }
    }
}
