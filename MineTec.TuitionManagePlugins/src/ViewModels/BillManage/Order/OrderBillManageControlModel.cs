/*
 * A WPF view model, built on MVVM Light, for the page that searches and prints the bills of charge
 * orders. Load fills the filter lists, and Search copies the current filter values into
 * _dictSearch. Paged queries through IOrderService then replace the rows in OrderBillItems. Rows
 * the user checks feed two print paths, both ending in OpenPrintView. It renders each bill to an
 * image on a background task and sends the finished BatchPrintViewModel through Messenger. A
 * bill-cancel message reloads the page last queried, stored in _number.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Messaging;
using MineTec.TuitionManagePlugins.Helper;
using MineTec.TuitionManagePlugins.IServer;
using MineTec.TuitionManagePlugins.Models.Enum;
using MineTec.TuitionManagePlugins.Models.JsonData;
using MineTec.TuitionManagePlugins.Models.JsonData.Bill;
using MineTec.TuitionManagePlugins.Models.JsonData.Order;
using MineTec.TuitionManagePlugins.Models.Model;
using MineTec.TuitionManagePlugins.Views.BillManage.Order;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace MineTec.TuitionManagePlugins.ViewModels.BillManage.Order
{
    /// <summary>
    /// 收费-票据管理
    /// </summary>
    public class OrderBillManageControlModel : PageModelBase
    {
        #region Field
        /// <summary>
        /// Bill-number filter; BillNo trims it, and Initialize resets it to empty.
        /// </summary>
        private string _billNo = string.Empty;
        /// <summary>
        /// Fixed page size passed to every paged query.
        /// </summary>
        private int _pageSize = 20;
        /// <summary>
        /// Snapshot of the filter values taken by Search(). Paging and the bill-cancel refresh
        /// reuse it, so filter edits made after a search take effect only when Search runs again.
        /// </summary>
        private Dictionary<string, string> _dictSearch = new Dictionary<string, string>();
        #endregion
        #region Method

        /// <summary>
        /// Empties the bound lists. Only _orderBillItems is null-checked; if Initialize never ran,
        /// the catch below absorbs the exception from the others.
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();
            try
            {
                if (null != _orderBillItems)
                {
                    _orderBillItems.Clear();
                }
                _searchTypeItems.Clear();
                _billTemplateItems.Clear();
                _orderTypeItems.Clear();
                _printStatusItems.Clear();
                _printStatusItems.Clear();
                _billStatusItems.Clear();
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Creates the collections before Load runs, because Load fills them. Both dates start at
        /// today. Load is async void and is not awaited, so this returns before the order types
        /// arrive.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            _searchTypeItems = new ObservableCollection<Json_NameBase>();
            _startDate = DateTime.Now;
            _endDate = DateTime.Now;
            _billNo = string.Empty;
            _billTemplateItems = new ObservableCollection<BillTemplateModel>();
            _orderTypeItems = new ObservableCollection<OrderTypeInfo>();
            // The order service is resolved from the MVVM Light container, so it must be
            // registered there first.
            _orderService = SimpleIoc.Default.GetInstance<IOrderService>();
            _printStatusItems = new ObservableCollection<Json_NameBase>();
            _billStatusItems = new ObservableCollection<Json_NameBase>();
            _orderBillItems = new ObservableCollection<OrderBillInfoModel>();
            CloumnModle = new OrderBillCloumnModle();
            // Runs synchronously up to its first await: the search types and bill templates, and
            // their default selections, are set before this call returns.
            Load();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // Each command is created here rather than at declaration, so the bindings see them
            // only after this runs.
            SearchCommand = new RelayCommand(Search);
            BatchCoverPrintCommand = new RelayCommand(BatchCoverPrint);
            BatchRepairPrintCommand = new RelayCommand(BatchRepairPrint);
            // The bool is the header checkbox state, applied to every row by CheckChanged.
            CheckedChangeCommand = new RelayCommand<bool>(CheckChanged);
        }
        protected override void RegisterMessenger()
        {
            base.RegisterMessenger();
            // Listens for the bill-cancel message under its token; the bool payload is ignored.
            Messenger.Default.Register<bool>(this, MessageTokenType.BillCancelSuccess, BillCancelSuccess);
        }
        private void BillCancelSuccess(bool obj)
        {
            // Reruns the last page with the stored criteria, so a cancelled bill shows its new
            // state without going back to page 1.
            Search(_number);
        }

        /// <summary>
        /// 设置是否全选
        /// </summary>
        /// <param name="isChecked"></param>
        private void CheckChanged(bool isChecked)
        {
            // Affects only the rows on the current page, as those are all _orderBillItems holds.
            foreach (OrderBillInfoModel item in _orderBillItems)
            {
                item.IsChecked = isChecked;
            }
        }

        /// <summary>
        /// 补打发票
        /// </summary>
        private void BatchRepairPrint()
        {
            // Reprinting takes every checked row, without the BillTypeValid test that
            // BatchCoverPrint applies.
            List<OrderBillInfoModel> checkList = _orderBillItems.Where(item => item.IsChecked).ToList();
            if (!checkList.Any())
            {
                ShowMessage("请至少勾选一条票据记录。");
                return;
            }
            OpenPrintView(checkList, false);
        }

        /// <summary>
        /// 批量发票
        /// </summary>
        private void BatchCoverPrint()
        {
            // printList gathers checked, valid rows that GetPrintCount reports as printed before,
            // so the user can be warned.
            List<OrderBillInfoModel> checkList, printList = new List<OrderBillInfoModel>();
            // The predicate adds to printList as a side effect. ToList enumerates it once, so each
            // row is added at most once.
            checkList = _orderBillItems.Where(item =>
            {
                bool result = item.IsChecked && item.BillTypeValid;
                if (result && item.GetPrintCount() > 0)
                {
                    printList.Add(item);
                }
                return result;
            }).ToList();
            // A check that passes while every checked row fails BillTypeValid still gets this
            // message.
            if (!checkList.Any())
            {
                ShowMessage("请至少勾选一条票据记录。");
                return;
            }
            if (printList.Count > 0)
            {
                // Names at most two printed bills; with three printed bills A, B and C the message
                // lists "A,B,...".
                List<string> printedBillNos = printList.Take(2).Select(item => item.OrderBillInfo.BillNo).ToList();
                if (printList.Count > 2)
                {
                    printedBillNos.Add("...");
                }
                string viewMsg = string.Format("所选票据中票据号{0}已经打印过，是否继续打印？", string.Join(",", printedBillNos));
                // A false answer from the confirmation cancels the whole batch.
                if (!CommonModelBase.ShowTipMessage(viewMsg))
                {
                    return;
                }
            }
            // Prints all checked valid rows, the already-printed ones included, once the user
            // confirms.
            OpenPrintView(checkList, true);
        }

        /// <summary>
        /// 显示打印预览界面
        /// </summary>
        /// <param name="items">要打印预览的数据集合</param>
        /// <param name="isCover">是否是批量打印</param>
        private async void OpenPrintView(List<OrderBillInfoModel> items, bool isCover)
        {
            try
            {
                // The image folder is deleted and recreated, so images from an earlier preview
                // never get mixed into this batch.
                string ImgTempPath = Path.Combine(ExcelHelper.GetFileUrl(), "CreateImgs");
                if (Directory.Exists(ImgTempPath))
                {
                    Directory.Delete(ImgTempPath, true);
                }
                Directory.CreateDirectory(ImgTempPath);

                // The loading overlay stays up while the bills are rendered one after another;
                // every exit path below hides it again.
                LoadText = "正在生成打印预览...";
                IsShowloadControl = true;
                // isCover is false for reprints and true for batch printing.
                BatchPrintViewModel model = new BatchPrintViewModel(isCover, true);
                int number = 1;
                foreach (OrderBillInfoModel item in items)
                {
                    // The content is converted on the calling thread; only the image rendering
                    // runs on the background task.
                    PayItemContent payItem = item.ConvertContent();
                    // Bills are awaited one at a time, so the images are added in the same order
                    // as the checked rows.
                    string picPath = await Task.Factory.StartNew(() =>
                    {
                        try
                        {
                            // One bill is rendered per call, so only the first returned path is
                            // used.
                            return ExcelHelper.AssemblyModelByObjOrSave(new List<PayItemContent> { payItem }, item.OrderBillInfo.ChargeName, item.OrderBillInfo.HandleName).First();
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine(ex);
                            Log.SaveAs("#338票据管理，预览时出错#" + ex.ToString());
                            // A render error is logged here and turned into null, which ends the
                            // batch below.
                            return null;
                        }
                    });
                    // One failed bill aborts the whole preview; no partial batch is sent.
                    if (null == picPath)
                    {
                        IsShowloadControl = false;
                        ShowMessage("批量打印发票失败！");
                        return;
                    }

                    // number numbers the images in order, starting at 1.
                    model.AddPhoto("", picPath, number++, payItem);
                }
                IsShowloadControl = false;
                // The preview window is opened only through this message; nothing here waits for
                // it.
                Messenger.Default.Send<BatchPrintViewModel>(model, MessageTokenType.OpenBillBatchPrintWindow);
            }
            catch (Exception ex)
            {
                IsShowloadControl = false;
                ShowMessage("批量打印发票异常！异常信息" + ex);
            }
        }

        /// <summary>
        /// 搜索
        /// </summary>
        private void Search()
        {
            // Cleared first so no key from an earlier search survives.
            _dictSearch.Clear();
            // _selectType and _selectBillTemplate are dereferenced directly, so a search type and
            // a template must already be selected, which Load arranges.
            _dictSearch["theSearchWay"] = _selectType.Id;
            _dictSearch["theSearchValue"] = _searchTypeValue;
            // Only the day is sent, in yyyy-MM-dd form; any time of day in the dates is dropped.
            _dictSearch["startTime"] = _startDate.ToString("yyyy-MM-dd");
            _dictSearch["endTime"] = _endDate.ToString("yyyy-MM-dd");
            _dictSearch["billNumber"] = _billNo;
            // The "全部" template has an empty Id, so the default selection sends an empty
            // billTemplateId.
            _dictSearch["billTemplateId"] = _selectBillTemplate.Id;
            // Until Load has the order types, the order type, bill and print status are not chosen
            // yet and go out empty, as "全部" does.
            _dictSearch["orderType"] = _selectOrderType?.DictCode;
            _dictSearch["billHolderName"] = _billHolderName;
            _dictSearch["billSendName"] = _billSendName;
            _dictSearch["billType"] = _selectBillStatus?.Id;
            _dictSearch["isPrint"] = _selectPrintStatus?.Id;
            _dictSearch["chargeName"] = _chargeName;
            _dictSearch["handleName"] = _handleName;
            // A new search starts again at page 1.
            InitPage();
            Search(1);
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="pageNumber">页码</param>
        private async void Search(int pageNumber)
        {
            // Stored before the query so BillCancelSuccess can reload this page later.
            _number = pageNumber;
            IsShowloadControl = true;
            // async void: the caller does not wait, and exceptions from the service are not caught
            // here.
            Json_QueryOrderBill model = await _orderService.GetOrderBillInfo(_dictSearch, _pageSize, pageNumber);
            // A null reply or a Status below 1 counts as failure, and the current rows are left as
            // they are.
            if (model == null || model.Status < 1)
            {
                ShowMessage("收费订单的票据查询失败。");
                IsShowloadControl = false;
                return;
            }
            // Paging info is loaded before the rows are replaced.
            Json_QueryOrderBill_Result result = model.Result;
            LoadPageInfo(result);//获取分页信息
            _orderBillItems.Clear();
            // With a null Content the rows are cleared and no message appears; an empty list shows
            // the "no data" message.
            if (result.Content != null)
            {
                if (result.Content.Count > 0)
                {
                    // Index counts from 1 on every page, so it is the row's position within the
                    // page.
                    int index = 1;
                    foreach (var item in result.Content)
                    {
                        _orderBillItems.Add(new OrderBillInfoModel(item)
                        {
                            Index = index++
                        });
                    }
                }
                else
                {
                    ShowMessage("没有查询到任何数据。");
                }
            }
            IsShowloadControl = false;
        }

        /// <summary>
        /// 分页
        /// </summary>
        /// <param name="number"></param>
        protected override void Navigate(int number)
        {
            base.Navigate(number);
            Search(number);
        }

        /// <summary>
        /// Fills the filter lists, each with its first entry selected. The "全部" entries carry empty
        /// Ids, so the default search puts no limit on that field.
        /// </summary>
        private async void Load()
        {
            _searchTypeItems.Clear();
            CommonDataHelper.QueryTypeList.ForEach(_searchTypeItems.Add);
            SelectType = _searchTypeItems.FirstOrDefault();//选第一个
            _billTemplateItems.Clear();
            _billTemplateItems.Add(new BillTemplateModel() { Id = string.Empty, TemplateName = "全部" });
            CommonDataHelper.BillTemplates.ForEach(item => _billTemplateItems.Add(item));
            SelectBillTemplate = _billTemplateItems.FirstOrDefault();
            _orderTypeItems.Clear();
            _orderTypeItems.Add(new OrderTypeInfo() { DictCode = string.Empty, DictName = "全部" });
            // Work after this await, including the print and bill status lists, runs only once the
            // order types arrive.
            List<OrderTypeInfo> orderTypeInfos = await _orderService.GetOrderType();
            orderTypeInfos.ForEach(_orderTypeItems.Add);
            SelectOrderType = _orderTypeItems.FirstOrDefault();
            _printStatusItems.Clear();
            _printStatusItems.Add(new Json_NameBase() { Id = "", Name = "全部" });
            // Print status Ids sent as isPrint: "1" means printed and "2" not printed.
            _printStatusItems.Add(new Json_NameBase() { Id = "1", Name = "已打印" });
            _printStatusItems.Add(new Json_NameBase() { Id = "2", Name = "未打印" });
            SelectPrintStatus = _printStatusItems.FirstOrDefault();

            _billStatusItems.Clear();
            _billStatusItems.Add(new Json_NameBase() { Id = "", Name = "全部" });
            // Bill status Ids sent as billType: "0" means valid and "1" means voided.
            _billStatusItems.Add(new Json_NameBase() { Id = "0", Name = "有效" });
            _billStatusItems.Add(new Json_NameBase() { Id = "1", Name = "已作废" });
            SelectBillStatus = _billStatusItems.FirstOrDefault();
        }
        #endregion
        #region Constructor
        /// <summary>
        /// Does no setup itself; the fields are filled in Initialize and the commands in
        /// RegisterEvent.
        /// </summary>
        public OrderBillManageControlModel()
        {

        }
        #endregion
        #region Properties
        private OrderBillCloumnModle _cloumnMode;
        public OrderBillCloumnModle CloumnModle
        {
            get { return _cloumnMode; }
            set
            {
                Set(ref _cloumnMode, value);
            }
        }
        private ObservableCollection<OrderBillInfoModel> _orderBillItems;
        public ObservableCollection<OrderBillInfoModel> OrderBillItems
        {
            get { return _orderBillItems; }
            set
            {
                Set(() => OrderBillItems, ref _orderBillItems, value);
            }
        }
        private string _handleName;
        /// <summary>
        /// 开票人
        /// </summary>
        public string HandleName
        {
            get { return _handleName; }
            set
            {
                // Null or empty input is stored as "" and the rest is trimmed, so "  A01 " becomes
                // "A01" and whitespace alone becomes "". The other text filters below work the
                // same way.
                if (string.IsNullOrEmpty(value))
                {
                    value = "";
                }
                Set(() => HandleName, ref _handleName, value.Trim());
            }
        }
        private string _chargeName;
        /// <summary>
        /// 收款人
        /// </summary>
        public string ChargeName
        {
            get { return _chargeName; }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    value = "";
                }
                Set(() => ChargeName, ref _chargeName, value.Trim());
            }
        }
        private Json_NameBase _selectBillStatus;
        /// <summary>
        /// 选中票据状态
        /// </summary>
        public Json_NameBase SelectBillStatus
        {
            get { return _selectBillStatus; }
            set
            {
                Set(() => SelectBillStatus, ref _selectBillStatus, value);
            }
        }
        private ObservableCollection<Json_NameBase> _billStatusItems;
        /// <summary>
        /// 票据状态
        /// </summary>
        public ObservableCollection<Json_NameBase> BillStatusItems
        {
            get { return _billStatusItems; }
            set
            {
                Set(() => BillStatusItems, ref _billStatusItems, value);
            }
        }
        private Json_NameBase _selectPrintStatus;
        /// <summary>
        /// 打印状态
        /// </summary>
        public Json_NameBase SelectPrintStatus
        {
            get { return _selectPrintStatus; }
            set
            {
                Set(() => SelectPrintStatus, ref _selectPrintStatus, value);
            }
        }
        private ObservableCollection<Json_NameBase> _printStatusItems;
        /// <summary>
        /// 打印状态
        /// </summary>
        public ObservableCollection<Json_NameBase> PrintStatusItems
        {
            get { return _printStatusItems; }
            set
            {
                Set(() => PrintStatusItems, ref _printStatusItems, value);
            }
        }

        private string _billHolderName;
        /// <summary>
        /// 领用人
        /// </summary>
        public string BillHolderName
        {
            get { return _billHolderName; }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    value = "";
                }
                Set(() => BillHolderName, ref _billHolderName, value.Trim());
            }
        }
        private string _billSendName;
        /// <summary>
        /// 发票发放者
        /// </summary>
        public string BillSendName
        {
            get { return _billSendName; }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    value = "";
                }
                Set(() => BillSendName, ref _billSendName, value.Trim());
            }
        }
        private OrderTypeInfo _selectOrderType;
        /// <summary>
        /// 选中收费类型
        /// </summary>
        public OrderTypeInfo SelectOrderType
        {
            get { return _selectOrderType; }
            set
            {
                Set(() => SelectOrderType, ref _selectOrderType, value);
            }
        }
        private ObservableCollection<OrderTypeInfo> _orderTypeItems;
        /// <summary>
        /// 收费类型
        /// </summary>
        public ObservableCollection<OrderTypeInfo> OrderTypeItems
        {
            get { return _orderTypeItems; }
            set
            {
                Set(() => OrderTypeItems, ref _orderTypeItems, value);
            }
        }
        private BillTemplateModel _selectBillTemplate;
        /// <summary>
        /// 选中票据模板
        /// </summary>
        public BillTemplateModel SelectBillTemplate
        {
            get { return _selectBillTemplate; }
            set
            {
                Set(() => SelectBillTemplate, ref _selectBillTemplate, value);
            }
        }
        private ObservableCollection<BillTemplateModel> _billTemplateItems;
        /// <summary>
        /// 票据模板
        /// </summary>
        public ObservableCollection<BillTemplateModel> BillTemplateItems
        {
            get { return _billTemplateItems; }
            set
            {
                Set(() => BillTemplateItems, ref _billTemplateItems, value);
            }
        }
        
        /// <summary>
        /// 票据号
        /// </summary>
        public string BillNo
        {
            get { return _billNo; }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    value = "";
                }
                Set(() => BillNo, ref _billNo, value.Trim());
            }
        }
        /// <summary>
        /// Sent as endTime with the time of day dropped.
        /// </summary>
        private DateTime _endDate;
        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime EndDate
        {
            get { return _endDate; }
            set
            {
                Set(() => EndDate, ref _endDate, value);
            }
        }
        /// <summary>
        /// Sent as startTime with the time of day dropped.
        /// </summary>
        private DateTime _startDate;
        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime StartDate
        {
            get { return _startDate; }
            set
            {
                Set(() => StartDate, ref _startDate, value);
            }
        }
        private string _searchTypeValue;
        /// <summary>
        /// 搜索类型值
        /// </summary>
        public string SearchTypeValue
        {
            get { return _searchTypeValue; }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    value = "";
                }
                Set(() => SearchTypeValue, ref _searchTypeValue, value.Trim());
            }
        }
        /// <summary>
        /// 搜索类型
        /// </summary>
        private ObservableCollection<Json_NameBase> _searchTypeItems;
        public ObservableCollection<Json_NameBase> SearchTypeItems
        {
            get { return _searchTypeItems; }
            set
            {
                Set(() => SearchTypeItems, ref _searchTypeItems, value);
            }
        }
        /// <summary>
        /// 选中搜索类型
        /// </summary>
        private Json_NameBase _selectType;
        /// <summary>
        /// Its Id is sent as theSearchWay; Load selects the first entry of the query type list.
        /// </summary>
        public Json_NameBase SelectType
        {
            get { return _selectType; }
            set
            {
                Set(() => SelectType, ref _selectType, value);
            }
        }

        /// <summary>
        /// 搜索命令
        /// </summary>
        public ICommand SearchCommand { get; set; }
        /// <summary>
        /// 批量打印命令
        /// </summary>
        public ICommand BatchCoverPrintCommand { get; set; }
        /// <summary>
        /// 补打命令
        /// </summary>
        public ICommand BatchRepairPrintCommand { get; set; }
        /// <summary>
        /// 是否全选
        /// </summary>
        public ICommand CheckedChangeCommand { get; set; }
        /// <summary>
        /// Set in Initialize; used for the order types and for the bill queries.
        /// </summary>
        private IOrderService _orderService;
        /// <summary>
        /// The page last requested by Search(int), reused by the bill-cancel refresh.
        /// </summary>
        private int _number;
        #endregion
    }
}
