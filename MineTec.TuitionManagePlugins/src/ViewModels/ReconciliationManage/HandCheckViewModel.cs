/*
 * Runs a manual reconciliation screen that matches orders against third-party POS records for one
 * payment method and a range of payment dates. Query asks the service for a summary and, on
 * success, enables the start action. StartAutoCheck then loads the detail rows into a master list,
 * and QueryByOrderNo copies the rows that pass the status checkboxes and an optional order-number
 * filter into the bound grid, sorted by status. SelecteThird fetches the POS records for one row
 * and sends a selection view model by messenger; the chosen records come back through the handler
 * set up in RegisterMessenger and replace that row's linked list. BatchConfim posts the selected
 * rows with their linked record ids as JSON and reloads the details on success. Initialize creates
 * the commands, option lists, service and grid collection, so every command depends on it having
 * run.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using MineTec.TuitionManagePlugins.ViewModels;
using MineTec.TuitionManagePlugins.Models.JsonData;
using MineTec.TuitionManagePlugins.Helper;
using MineTec.TuitionManagePlugins.Models.JsonData.Reconciliation;
using MineTec.TuitionManagePlugins.Models.Enum;
using GalaSoft.MvvmLight.Messaging;
using System.Windows.Media;
using CommonHelper.Json;
using GalaSoft.MvvmLight.Ioc;
using MineTec.TuitionManagePlugins.IServer;
using MineTec.Models.Model;
using System.Windows;
namespace MineTec.TuitionManagePlugins.ViewModels.ReconciliationManage
{
    public class HandCheckViewModel: CommonModelBase
    {
        /// <summary>
        /// 手工对账的服务
        /// </summary>
        IReconciliationServer _service;
        /// <summary>
        /// 手工对账查询回来的结果数据（查询前为空列表）
        /// </summary>
        private List<HandCheckUIModel> _allhandDatas = new List<HandCheckUIModel>();
        /// <summary>
        /// 当前正在选择平台POS信息的订单
        /// </summary>
        private HandCheckUIModel _nowCheckModel;
        /// <summary>
        /// 付款方式列表
        /// </summary>
        private ObservableCollection<PayTypeVo> _payTypeItems;
        /// <summary>
        /// 获取或者设置 付款方式列表
        /// </summary>
        public ObservableCollection<PayTypeVo> PayTypeItems
        {
            get { return _payTypeItems; }
            set { Set(() => PayTypeItems, ref _payTypeItems, value); }
        }
        
        /// <summary>
        /// 用于存储选中的付款方式对象
        /// </summary>
        private PayTypeVo _selectPayType;
        /// <summary>
        /// 付款方式列表的选中项，默认为POS
        /// </summary>
        public PayTypeVo SelectPayType
        {
            get { return _selectPayType; }
            set { Set(() => SelectPayType, ref _selectPayType, value); }
        }

        /// <summary>
        /// 用于存储是否可以开始自动核对
        /// </summary>
        private bool _isEnableAutoCheck;
        /// <summary>
        /// 启用或者禁用自动核对
        /// </summary>
        public bool IsEnableAutoCheck
        {
            get { return _isEnableAutoCheck; }
            set { Set<bool>(() => this.IsEnableAutoCheck, ref _isEnableAutoCheck, value); }
        }
        /// <summary>
        /// 开始支付时间
        /// </summary>
        private string _starttime;
        /// <summary>
        /// 获取或者设置 开始支付时间
        /// </summary>
        public string PayStartTime
        {
            get { return _starttime; }
            set { Set(ref _starttime, value); }
        }
        /// <summary>
        /// 结束支付时间
        /// </summary>
        private string _endtime;
        /// <summary>
        /// 获取或者设置 结束支付时间
        /// </summary>
        public string PayEndTime
        {
            get { return _endtime; }
            set { Set(ref _endtime, value); }
        }
        /// <summary>
        ///用于存储 允许时间差
        /// </summary>
        private string _differTime = "5";
        /// <summary>
        /// 获取或者设置 允许时间差
        /// </summary>
        public string DifferTime
        {
            get { return _differTime; }
            set { Set(ref _differTime, value); }
        }
        /// <summary>
        /// 用于存储时间类型
        /// </summary>
        private string _timetype = "1";
        /// <summary>
        /// 获取或者设置 时间类型
        /// </summary>
        public string TimeType
        {
            get { return _timetype; }
            set { Set(ref _timetype, value); }
        }
        /// <summary>
        /// 时间类型下拉框的数据，在 Initialize 中填入 Id 为 "1" 和 "2" 的两项。
        /// </summary>
        private List<Json_NameBase> _lstTimetypes;
        /// <summary>
        /// 获取或者设置 时间类型
        /// </summary>
        public List<Json_NameBase> TimeTypeDatas
        {
            get { return _lstTimetypes; }
            set { Set(ref _lstTimetypes, value); }
        }
        /// <summary>
        /// 查找自动对账统计信息
        /// </summary>
        public ICommand QueryCommand { get; set; }
        /// <summary>
        /// 开始自动对账的命令
        /// </summary>
        public ICommand StartCommand { get; set; }
        /// <summary>
        /// 全选CheckBox选Flag更改时
        /// </summary>
        public ICommand AllCheckChangedCommand { get; set; }
        /// <summary>
        /// 查询统计的方法
        /// </summary>
        private async void Query()
        {
            // Resetting first keeps the start action disabled and the detail area hidden if this
            // query fails or is rejected.
            IsEnableAutoCheck = false;
            CheckUIVisiblity = System.Windows.Visibility.Collapsed;
            DateTime dtstart;
            DateTime dtend;
            bool startValid = DateTime.TryParse(this._starttime, out dtstart);
            bool endValid = DateTime.TryParse(this._endtime, out dtend);
            if (startValid && endValid)
            {
                //此处做开始日期和终止日期的判断 2016-11-20  基础知识平台接口不能进行查询
                TimeSpan ts = dtend - dtstart;
                // Days counts whole days only, so a span of 31 days and some hours gives 31 and is
                // accepted, while 32 full days is rejected.
                if (ts.Days > 31)
                {
                    ShowMessage("付款时间的范围大于31天，请缩小查询时间范围！");
                }
                else
                {
                    this.LoadText = "正在查询中...";
                    this.IsShowloadControl = true;
                    Json_QueryDetailForAutoRequest request = new Json_QueryDetailForAutoRequest();
                    request.payWay = GetSelectPayTypeId();
                    request.payStartTime = DateConveter(this._starttime);
                    request.payEndTime = DateConveter(this._endtime);
                    request.differTime = _differTime;
                    request.type = _timetype;
                    // Trim is called on CreatePersion, which starts as string.Empty and is not
                    // null unless a caller sets it to null.
                    request.CreateUser = CreatePersion.Trim();
                    var result = await _service.QuerySummary(request);
                    this.IsShowloadControl = false;
                    // A failure status comes with no summary, as a null reply does.
                    if (result != null && result.Status >= 1)
                    {
                        this.IsEnableAutoCheck = true;
                        this.SummaryData = result.Result;
                        // The summary's Red flag chooses a red brush for the total label;
                        // otherwise the label is black.
                        this.SummaryFontColor = this.SummaryData.Red ? new System.Windows.Media.SolidColorBrush(Colors.Red) : new System.Windows.Media.SolidColorBrush(Colors.Black);
                    }
                    else
                    {
                        ShowMessage("查询失败");
                        this.SummaryData = null;
                    }
                }
            }
            else
            {
                ShowMessage("请选择付款时间范围！");
            }
        }
        /// <summary>
        /// Text that parses as a date is sent without its time part in the yyyy-MM-dd form. For
        /// example, the yyyy/MM/dd text that Initialize writes comes out with dashes instead of
        /// slashes. Text that does not parse is passed on unchanged.
        /// </summary>
        private string DateConveter(string vdata)
        {
            DateTime dtstemp;
            if (DateTime.TryParse(vdata, out dtstemp))
            {
                return dtstemp.ToString("yyyy-MM-dd");
            }
            else
            {
                return vdata;
            }
        }
        /// <summary>
        /// 统计的查询结果
        /// </summary>
        private Json_QuerySummaryResponse _summaryData;
        /// <summary>
        /// 合计
        /// </summary>
        public Json_QuerySummaryResponse SummaryData
        {
            get { return _summaryData; }
            set { Set(ref _summaryData, value); }
        }

        /// <summary>
        /// 统计合计的金额标签的字体颜色
        /// </summary>
        private SolidColorBrush _summaryFontColor;
        /// <summary>
        /// 获取或者设置 统计合计的金额标签的字体颜色
        /// </summary>
        public SolidColorBrush SummaryFontColor
        {
            get { return _summaryFontColor; }
            set { Set(ref _summaryFontColor, value); }
        }

        /// <summary>
        /// 订单状态的数据，默认是选中 已对平 订单金额不一致 缺少对账信息 缺少定单信息的
        /// </summary>
        private ObservableCollection<Json_NameBase> _checkStatusDatas;
        /// <summary>
        /// 获取或者设置 订单状态的数据
        /// </summary>
        public ObservableCollection<Json_NameBase> CheckStatusDatas
        {
            get { return _checkStatusDatas; }
            set { Set(ref _checkStatusDatas, value); }
        }
        /// <summary>
        /// 统计单据表格的数据
        /// </summary>
        private ObservableCollection<HandCheckUIModel> _dataSource;
        /// <summary>
        /// 获取或者设置 统计单据表格的数据
        /// </summary>
        public ObservableCollection<HandCheckUIModel> DataSource
        {
            get { return _dataSource; }
            set { Set(ref _dataSource, value); }
        }
        /// <summary>
        /// 点击订单状态的checkbox时的命令
        /// </summary>
        public ICommand CheckStatusSelChangeCommand { get; set; }

        /// <summary>
        /// 按订单号过滤表格的命令，参数为订单号文本，空值表示不按订单号过滤。
        /// </summary>
        public ICommand QueryByOrderNoCommand { get; set; }
        /// <summary>
        /// 手工对账核对丌上时候，批量确认的命令
        /// </summary>
        public ICommand BatchConfimCommand { get; set; }

        /// <summary>
        /// 为某一行订单选择平台POS信息的命令，参数为该行的 HandCheckUIModel。
        /// </summary>
        public ICommand SelecteThirdCommand { get; set; }
        /// <summary>
        /// 全选CheckbBox的改变事件
        /// </summary>
        /// <param name="check"></param>
        private void AllCheckChanged(bool check)
        {
            // Only rows whose IsNormal is true follow the select-all checkbox; the selection of
            // every other row is left as it was.
            if (DataSource == null) return;
            foreach (HandCheckUIModel item in DataSource)
            {
                if (item.IsNormal)
                {
                    item.IsSelected = check;
                }
            }
        }
        /// <summary>
        /// 开始自动对账方法
        /// </summary>
        private async void StartAutoCheck()
        {
            // Returns silently, with no message, when either date or the pay type id is empty.
            // Unlike Query, the 31-day limit is not checked here.
            if (string.IsNullOrEmpty(this._starttime) || string.IsNullOrEmpty(this._endtime) || string.IsNullOrEmpty(GetSelectPayTypeId()))
                return;
            CheckUIVisiblity = System.Windows.Visibility.Visible;           
            Json_QueryDetailForAutoRequest request = new Json_QueryDetailForAutoRequest();
            request.payWay = GetSelectPayTypeId();
            request.payStartTime = DateConveter(this._starttime);
            request.payEndTime = DateConveter(this._endtime);
            request.differTime = _differTime;
            request.type = _timetype;
            request.CreateUser = CreatePersion.Trim();
            var data = await this._service.QueryDetailForManual(request);
            if (data != null && data.Status >= 1)
            {
                List<HandCheckUIModel> rows = new List<HandCheckUIModel>();
                // Each detail record becomes one grid row. CheckStautsName and
                // ReconciliationStatus are both copied from the same status text; the status
                // filter reads the first and the sort reads the second.
                foreach (var item in data.Result)
                {
                    decimal orderamt = new decimal(0);
                    // A null amount is read as "0". An amount that does not parse also ends up as
                    // 0, because decimal.TryParse sets its out value to zero when it fails.
                    decimal.TryParse(item.OrderAmount ?? "0", out orderamt); 
                    HandCheckUIModel itm = new HandCheckUIModel()
                    {
                        Id=item.Id,
                        OrderNo = item.OrderNo,
                        OrderAmount =orderamt,
                        OrderType = item.OrderType,
                        PayAccount = item.PayAccount,
                        PayTime = item.PayTime,
                        CheckStautsName = item.ReconciliationStatus
                    };
                    itm.ReconciliationStatus = item.ReconciliationStatus;
                    itm.ThridReconciliationVOList = item.ThridReconciliationVOList;
                    rows.Add(itm);
                }
                // The master list is replaced as a whole and then filtered into the grid by the
                // status checkboxes only, with no order-number filter.
                _allhandDatas = rows;
                QueryByOrderNo(null);
            }
            else
            {
                ShowMessage("POS对账信息查询失败！");
            }
        }
        /// <summary>
        /// 注册通知消息
        /// </summary>
        protected override void RegisterMessenger()
        {
            base.RegisterMessenger();
            //接收选中的平台POS信息
            Messenger.Default.Register<List<HandThridReconciliationVO>>(this, MessageTokenType.SelectedThirdPosInfo, param =>
            {
                _nowCheckModel.ThridReconciliationVOList = param;
            });
        }

        protected override void Initialize()
        {
            base.Initialize();
            List<Json_NameBase> lst = new List<Json_NameBase>();
            lst.Add(new Json_NameBase() { Id = "1", Name = "分钟" });
            lst.Add(new Json_NameBase() { Id = "2", Name = "小时" });
            TimeTypeDatas = lst;
           
            // The backing fields are set directly here, before the view binds to them, so no
            // change notification is raised for these lists.
            _payTypeItems = new ObservableCollection<PayTypeVo>();
            CommonDataHelper.PayTypes.ForEach(item =>
            {
                // The name is lowercased, so any pay type whose name contains "pos" in any letter
                // case is listed. When several match, the last one becomes the selected pay type.
                if (item.Name.ToLower().Contains("pos"))
                {
                    _payTypeItems.Add(item);
                    _selectPayType = item;
                }
            });
            // Both ends of the range start as today, so an immediate Query covers a single day.
            this.PayEndTime = DateTime.Now.ToString("yyyy/MM/dd");
            this.PayStartTime = this.PayEndTime;
            this.QueryCommand = new RelayCommand(Query);
             StartCommand = new RelayCommand(StartAutoCheck);
             AllCheckChangedCommand = new RelayCommand<bool>(AllCheckChanged);
            QueryByOrderNoCommand = new RelayCommand<string>(QueryByOrderNo);
            BatchConfimCommand = new RelayCommand(BatchConfim);
            SelecteThirdCommand = new RelayCommand<HandCheckUIModel>(SelecteThird);
            // The service is taken from the SimpleIoc container; every server call in this class
            // goes through this reference.
            _service =SimpleIoc.Default.GetInstance<IReconciliationServer>();
            List<Json_NameBase> orderStatus = new List<Json_NameBase>();
            // All four statuses start selected. QueryByOrderNo and GetCheckStatusId depend on
            // these names and numeric Ids: the names drive the filter and the Ids set the sort
            // order.
            orderStatus.Add(new Json_NameBase() { Name = "已对平", Id = "1", IsSelected = true });
            orderStatus.Add(new Json_NameBase() { Name = "订单金额不一致", Id = "2", IsSelected = true });
            orderStatus.Add(new Json_NameBase() { Name = "缺少对账信息", Id = "3", IsSelected = true });
            orderStatus.Add(new Json_NameBase() { Name = "缺少订单信息", Id = "4", IsSelected = true });
            CheckStatusDatas = new ObservableCollection<Json_NameBase>(orderStatus);
            CheckStatusSelChangeCommand = new RelayCommand(CheckStatusSelChange);
            _dataSource = new ObservableCollection<HandCheckUIModel>();
            
        }
        /// <summary>
        /// 获取选中的付款方式
        /// </summary>
        /// <returns></returns>
        private string GetSelectPayTypeId()
        {
            if (_selectPayType == null)
                return string.Empty;
            return _selectPayType.Id ?? string.Empty;
        }
        /// <summary>
        /// 用于 存储当前选中的订单状态列信息
        /// </summary>
        private string _selStatusText = "全部";
        /// <summary>
        /// 获取或者设置 当前选中的订单状态列信息
        /// </summary>
        public string SelStatusText
        {
            get { return _selStatusText; }
            set { Set(ref _selStatusText, value); }
        }
        /// <summary>
        /// 状态checkbox选择状态变换时唤起的方法
        /// </summary>
        private void CheckStatusSelChange()
        {
            
            // datas is a lazy query, so each Count call walks the list again.
            var datas = CheckStatusDatas.Where(c => c.IsSelected);
            // Selecting none and selecting all both show "全部". Selecting only 1 and 3 shows
            // "已对平,缺少对账信息".
            if (datas.Count() < 1 || datas.Count() == CheckStatusDatas.Count())
            {
                SelStatusText = "全部";
            }
            else
            {
                SelStatusText = string.Join(",", datas.Select(c => c.Name));
            }
        }
        /// <summary>
        /// 查选对应订单信息的平台POS信息
        /// </summary>
        private async void SelecteThird(HandCheckUIModel obj)
        {
            _nowCheckModel = obj;
            Json_QueryDetailForAutoRequest request = new Json_QueryDetailForAutoRequest();
            request.payWay = GetSelectPayTypeId();
            request.payStartTime = DateConveter(this._starttime);
            request.payEndTime = DateConveter(this._endtime);
            // Left unset when empty, so the request keeps whatever default value its differTime
            // has.
            if (!string.IsNullOrEmpty(_differTime))
            {
                request.differTime = _differTime.Trim();
            }
            request.type = _timetype;
            request.orderNumber = obj.OrderNo;
            request.payAccount = obj.PayAccount;

            request.CreateUser = CreatePersion.Trim();
            var result = await this._service.QueryThirdByAccount(request);
            // This call succeeds only when Status is exactly 1, while the other service calls
            // accept any Status of 1 or more.
            if (result != null && result.Status == 1)
            {
                if (obj.ThridReconciliationVOList != null)
                {
                    // Each returned record whose SerialNumber is already in the row's linked list
                    // is marked selected, so the selection view opens with the current links
                    // ticked.
                    foreach (var itm in result.Result)
                    {
                        var linked = obj.ThridReconciliationVOList.FirstOrDefault(c => c.SerialNumber.Equals(itm.SerialNumber));
                        if (null != linked)
                        {
                            itm.IsSelected = true;
                        }
                    }
                }
                var vm = new SelectPosInfoViewModel();
                vm.SetAllData(result.Result);
                // The view model goes out by messenger so that the view layer can open the
                // selection window; the user's choice comes back through the SelectedThirdPosInfo
                // registration.
                Messenger.Default.Send(vm, MessageTokenType.OpenSelectPosInfoView);
            }
            else
            {
                ShowMessage("获取POS对账信息失败");
            }
        }
        /// <summary>
        /// 手工对账核对丌上时候，批量确认的方法
        /// </summary>
        private async void BatchConfim()
        {
            // Only rows with IsSelected set are taken, so with none selected the method shows a
            // message and stops before calling the service.
            IEnumerable<HandCheckUIModel> datas = this._dataSource.Where(c => c.IsSelected);
            if (datas.Count() < 1)
            {
                ShowMessage("请至少选择一条“已对平”的订单。");
                return;

            }
            string param = null;
            var confirmItems = new List<BatchConfirmItemParam>();
            foreach (var item in datas)
            {
                var confirmItem = new BatchConfirmItemParam() { id = item.Id };
                // A selected row with no linked third-party records is left out of the payload.
                // When every selected row lacks links, an empty JSON array is sent.
                if (item.ThridReconciliationVOList != null && item.ThridReconciliationVOList.Count > 0)
                {
                    confirmItem.thirdID = item.ThridReconciliationVOList.Select(c => c.Id).ToList();
                    confirmItems.Add(confirmItem);
                }

            }
            // The payload is a JSON array of objects, each holding a row id and the list of its
            // linked third-party record ids.
            param = Json.ToJson(confirmItems);
            var prompt = new PromptMessageModel();
            var result = await this._service.BatchConfirmForManual(param);
            if (result == null || result.Status < 1)
            {
                prompt.Message = "批量确认对账操作失败。";
            }
            else
            {
                prompt.Message = "批量确认对账成功。";
                //重新执行查询操作
                StartAutoCheck();
            }
            // The prompt is sent on both success and failure; only its message text differs.
            Messenger.Default.Send(prompt, MineTec.Models.Enum.MessengerTokenEnum.ShowSuccessMessageBox);

        }

        private void QueryByOrderNo(string orderid)
        {
            try
            {
                // The bound collection is cleared and refilled in place rather than replaced, so
                // the grid keeps its binding to the same instance. Until StartAutoCheck fills
                // _allhandDatas it is empty, so the grid stays empty.
                _dataSource.Clear();
                // An empty selection is treated the same as selecting every status, so unticking
                // all boxes still shows rows.
                var status = CheckStatusDatas.Where(c => c.IsSelected).Select(a => a.Name).ToList();
                if (status.Count == 0)
                {
                    status = CheckStatusDatas.Select(a => a.Name).ToList();
                }
                List<HandCheckUIModel> newdatas = null;
                if (!string.IsNullOrEmpty(orderid))
                {

                    orderid = orderid.Trim();
                    // Matching is a case-sensitive substring search on the trimmed input, combined
                    // with the status filter. Rows with an empty order number never match.
                    newdatas = _allhandDatas.Where(c => !string.IsNullOrEmpty(c.OrderNo) && c.OrderNo.Contains(orderid) && status.Contains(c.CheckStautsName)).ToList();
                }
                else
                {
                    newdatas = _allhandDatas.Where(c => status.Contains(c.CheckStautsName)).ToList();
                }
                // Rows are ordered by the numeric status Id: 已对平 first, then 2, 3 and 4, and any
                // status not in the list last. List.Sort is not stable, so rows that share a
                // status may change order.
                newdatas.Sort((a, b) =>GetCheckStatusId( a.ReconciliationStatus ).CompareTo( GetCheckStatusId( b.ReconciliationStatus)));
                foreach (var item in newdatas)
                {
                    _dataSource.Add(item);
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and then rethrown, so callers still see the failure.
                Log.SaveAs(this.GetType(), "【方法异常】方法名称：QueryByOrderNo" + ex.Message);
                throw;
            }
        }
        /// <summary>
        /// 通过名称返回状态ID
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        private int GetCheckStatusId(string name)
        {
            // 99 sorts unknown status names after all four known Ids. A matching entry whose Id
            // does not parse yields 0, because TryParse sets its out value to zero when it fails.
            int rv = 99;
            var m = CheckStatusDatas.FirstOrDefault(c => c.Name == name);
            if (m != null)
            {
                int.TryParse(m.Id, out rv);
            }
            return rv;
        }
        /// <summary>
        /// 用于存储是否启用订单状态的checkbox
        /// </summary>
        private bool _checkenable = false;
        /// <summary>
        /// 获取或者设置 是否启用订单状态的checkbox
        /// </summary>
        public bool CanCheckedEnable
        {
            get { return _checkenable; }
            set { Set(ref _checkenable, value); }
        }

        /// <summary>
        /// 手工核对明细区域的可见性；StartAutoCheck 时显示，Query 时隐藏。
        /// </summary>
        private Visibility _checkUIVisible = Visibility.Collapsed;
        public Visibility CheckUIVisiblity
        {
            get { return _checkUIVisible; }
            set { Set(ref _checkUIVisible, value); }
        }
        /// <summary>
        /// 创建用户的名称
        /// </summary>
        private string _createPersion = string.Empty;
        /// <summary>
        /// 获取或者设置  创建用户的名称
        /// </summary>
        public string CreatePersion
        {
            get { return _createPersion; }
            set { Set(ref _createPersion, value); }
        }
        public override void Cleanup()
        {
            base.Cleanup();
            // Both the master list and the bound grid collection are emptied, so no rows stay
            // referenced after cleanup.
            if (null != _allhandDatas)
            {
                _allhandDatas.Clear();
            }
            if (null != _dataSource)
            {
                _dataSource.Clear();
            }
            
        }
    }
}
