/*
 * Runs the bill-printing stage that follows a payment. InitModel takes in the payment result, and
 * PrintPageNavigate switches between the pay-list, pay-result and print views; entering the print
 * view loads this order's bills through IPrintBillServer. After that query, the bill books are
 * fetched and one book is picked per template, preferring the book remembered in AppConfig.
 * Consecutive numbers from each book are then handed to the bills, which are flattened into Items
 * with one row per charge item. Printing first awaits the save and then prints each template group
 * off the UI thread. RutLists, the latest query result, is the state that nearly every step reads
 * or changes.
 */
using AutoCompleteTextBox.Model;
using CommonHelper.Json;

using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using MineTec.TuitionManagePlugins.Helper;
using MineTec.TuitionManagePlugins.IServer;
using MineTec.TuitionManagePlugins.Models.Enum;
using MineTec.TuitionManagePlugins.Models.JsonData.Bill;
using MineTec.TuitionManagePlugins.Models.JsonData.TuitionManage;
using MineTec.TuitionManagePlugins.Models.Model;
using MineTec.TuitionManagePlugins.Models.Model.Params;
using MineTec.TuitionManagePlugins.Models.Model.TemplateModel;
using MineTec.TuitionManagePlugins.Models.XML;
using MineTec.TuitionManagePlugins.ViewModels.CommonModel;
using MineTec.TuitionManagePlugins.ViewModels.TuitionManage.Charge.PrintBill.PreviewImgsViewModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace MineTec.TuitionManagePlugins.ViewModels.TuitionManage.Charge.PrintBill
{
    /// <summary>
    /// Overrides Initialize and RegisterEvent from CommonModelBase, and uses its ShowMessage, its
    /// loading overlay properties (LoadText, IsShowloadControl) and syncContext to post work back
    /// to the captured context.
    /// </summary>
    public class PrintBillControlModel : CommonModelBase
    {
        /// <summary>
        /// Resolved from SimpleIoc in Initialize; every query, save and print record goes through
        /// it.
        /// </summary>
        IPrintBillServer mPrintBillServer;

        /// <summary>
        /// Grouping mode passed to SearchBill; GroupChangedCommand replaces it with the parsed
        /// command argument.
        /// </summary>
        private int termGroup = 1; 
        /// <summary>
        /// Cleared when a save starts and left false after a successful save; PrintBillCommand
        /// reads it after awaiting the save to decide whether to print.
        /// </summary>
        private bool isEnabled = true; 
        /// <summary>
        /// Ids returned by a successful SaveBillInfo. While the list is non-empty, SaveInfoCommand
        /// returns early, so one payment's bills are not saved twice. ClearData and
        /// PrintBillCommand empty it.
        /// </summary>
        List<string> resultIds = new List<string>(); 
        private decimal payMoney = 0.00M; 
        /// <summary>
        /// These three flags pick the visible view; each case in PrintPageNavigate sets exactly one
        /// of them to true.
        /// </summary>
        private bool isShowPrintView = false; 
        private bool isShowPayResult = true; 
        private bool isShowPayListInfo = false; 
        /// <summary>
        /// Payment result set by InitModel; supplies the order id for the query, the save and the
        /// print records, and the Key sent when printing ends.
        /// </summary>
        OpenPayResultInfo PayInfo;
        private BillTemplateSetControlModel _billTemplateSetControlModel;
        private BillPrintSetControlModel _billPrintSetControlModel;
        private StudentInfoModel _studentInfoModel;
        private ObservableCollection<AutoCompleteEntry> _chargePersions;
        private ObservableCollection<AutoCompleteEntry> _handlePersions;
         
        /// <summary>
        /// The payee and signer default to the clerk whose id matches the current user; their Id
        /// goes into the save and their DisplayName onto printed and previewed bills.
        /// </summary>
        private AutoCompleteEntry selectedChargePersion;
        
        private AutoCompleteEntry selectedHandlePersions;
        
        private ObservableCollection<PrintBillModel> items;
        
        /// <summary>
        /// Placeholder inserted at the top of AllPrinters; a PrinterItem holding this name counts
        /// as having no printer chosen.
        /// </summary>
        private string PrintInitName = "请选择打印机";
        private object locked = new object();

        PageInfo page;


        /// <summary>
        /// Latest SearchBill result. Content[0] is this order's bill content, and its
        /// BillingItemVOList receives the chosen book ids, prefixes and numbers that save, print
        /// and preview read.
        /// </summary>
        Json_QueryPayBill RutLists;

        /// <summary>
        /// One entry per bill template in the current result, each pairing the template with a
        /// printer name.
        /// </summary>
        ObservableCollection<PrinterItem> printers;

        ObservableCollection<string> allPrinters;
        
        /// <summary>
        /// Holds AllBillNumbers: per template, its bill books, the selected book and the expanded
        /// number list drawn from it.
        /// </summary>
        SetBillTextViewModel setBillVModel;
       
        private int _chargeStatus;

        /// <summary>
        /// Its OpenPrintView event is wired in InitializeData to drive view switching.
        /// </summary>
        private PayResultInfoViewModel payResultInfo;
       
        public override void Cleanup()
        {
            base.Cleanup();
        }

        /// <summary>
        /// Resets per-payment state; emptying resultIds lets the next payment's save go through.
        /// </summary>
        public void ClearData()
        {
            PayInfo = null;
            resultIds.Clear();
            Items.Clear();
        }

        /// <summary>
        /// 签收人列表
        /// </summary>
        public ObservableCollection<AutoCompleteEntry> HandelPersions
        {
            get { return _handlePersions; }
            set { Set("HandelPersions", ref _handlePersions, value); }
        }
        /// <summary>
        /// 收款人列表
        /// </summary>
        public ObservableCollection<AutoCompleteEntry> ChargePersions
        {
            get { return _chargePersions; }
            set { Set("ChargePersions", ref _chargePersions, value); }
        }
        public StudentInfoModel StudentInfoModel
        {
            get { return _studentInfoModel; }
            set { Set("StudentInfoModel", ref _studentInfoModel, value); }
        }
        public AutoCompleteEntry SelectedChargePersion
        {
            get { return selectedChargePersion; }
            set { selectedChargePersion = value; RaisePropertyChanged(() => SelectedChargePersion); }
        }

        public AutoCompleteEntry SelectedHandlePersions
        {
            get { return selectedHandlePersions; }
            set { selectedHandlePersions = value; RaisePropertyChanged(() => SelectedHandlePersions); }
        }

        public BillPrintSetControlModel BillPrintSetControlModel
        {
            get { return _billPrintSetControlModel; }
            set { Set("BillPrintSetControlModel", ref _billPrintSetControlModel, value); }
        }

        public BillTemplateSetControlModel BillTemplateSetControlModel
        {
            get { return _billTemplateSetControlModel; }
            set { Set("BillTemplateSetControlModel", ref _billTemplateSetControlModel, value); }
        }

        /// <summary>
        /// 票据列表
        /// </summary>
        public ObservableCollection<PrintBillModel> Items
        {
            get { return items; }
            set { items = value; RaisePropertyChanged(() => Items); }
        }

        public PageInfo ViewPageInfo
        {
            get { return page; }
            set { page = value; RaisePropertyChanged(() => ViewPageInfo); }
        }

        /// <summary>
        /// 打印机配置集合
        /// </summary>
        public ObservableCollection<PrinterItem> Printers
        {
            get { return printers; }
            set { printers = value; RaisePropertyChanged(() => Printers); }
        }
        /// <summary>
        /// 所有已安装的打印机
        /// </summary>
        public ObservableCollection<string> AllPrinters
        {
            get { return allPrinters; }
            set { allPrinters = value; RaisePropertyChanged(() => AllPrinters); }
        }


        public SetBillTextViewModel SetBillVModel
        {
            get { return setBillVModel; }
            set { setBillVModel = value; }
        }
        /// <summary>
        /// 是否允许打印
        /// </summary>
        public bool IsEnabled
        {
            get { return isEnabled; }
            set { isEnabled = value; RaisePropertyChanged(() => IsEnabled); }
        }

        /// <summary>
        /// 缴费状态
        /// </summary>
        public int ChargeStatus
        {
            get { return _chargeStatus; }
            set { Set("ChargeStatus", ref _chargeStatus, value); }
        }
        
        public ICommand ItemBillChanged { get; private set; }
        public ICommand GroupChanged { get; private set; }
        /// <summary>
        /// 预览票据命令
        /// </summary>
        public ICommand PreviewBillCommand { get; set; }
        /// <summary>
        /// 设置票据模板和票据号命令
        /// </summary>
        public ICommand OpenSetBillTextViewCommand { get; set; }
        /// <summary>
        /// 保存票据命令
        /// </summary>
        public ICommand SaveBillCommand { get; set; }
        public ICommand SaveAndPrintCommand { get; set; }
        public ICommand ComboxSelectedChangedCommand { get; private set; }
        public ICommand SelectedViewChangeCommand { get; private set; }


        /// <summary>
        /// 需付
        /// </summary>
        public decimal PayMoney
        {
            get { return payMoney; }
            set { payMoney = value; RaisePropertyChanged(() => PayMoney); }
        }

        public bool IsShowPrintView
        {
            get { return isShowPrintView; }
            set { isShowPrintView = value; RaisePropertyChanged(() => IsShowPrintView); }
        }

        public bool IsShowPayResult
        {
            get { return isShowPayResult; }
            set { isShowPayResult = value; RaisePropertyChanged(() => IsShowPayResult); }
        }

        public PayResultInfoViewModel PayResultInfo
        {
            get { return payResultInfo; }
            set { payResultInfo = value; RaisePropertyChanged(() => PayResultInfo); }
        }

        public bool IsShowPayListInfo
        {
            get { return isShowPayListInfo; }
            set { isShowPayListInfo = value; RaisePropertyChanged(() => IsShowPayListInfo); }
        }
       
        
        /// <summary>
        /// Resolves the print service before building the collections and clerk lists.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            mPrintBillServer = GalaSoft.MvvmLight.Ioc.SimpleIoc.Default.GetInstance<IPrintBillServer>();
            InitializeData();
        }

        /// <summary>
        /// Needs PayResultInfo, which InitializeData creates. It only copies the payment and
        /// student data; bills are loaded later, when the print view is opened (case 1).
        /// </summary>
        public void InitModel(OpenPayResultInfo para)
        {
            IsEnabled = true;
            PayInfo = para;
            PayMoney = PayInfo.PayMoney; 
            PayResultInfo.PayRutInfo = PayInfo;  
            StudentInfoModel = new StudentInfoModel(PayInfo.OrderInfo.StudentInfo);
        }


        private void InitializeData()
        {
            // Both lists are filled from CommonDataHelper.ClerkList with the same entries, each
            // shown as NameAndUserNumber and keyed by Id.
            ChargePersions = new ObservableCollection<AutoCompleteEntry>();
            HandelPersions = new ObservableCollection<AutoCompleteEntry>();
            Items = new ObservableCollection<PrintBillModel>();
            ViewPageInfo = new PageInfo();
            AllPrinters = new ObservableCollection<string>();
            Printers = new ObservableCollection<PrinterItem>();

            CommonDataHelper.ClerkList.ForEach(M => {
                ChargePersions.Add(new AutoCompleteEntry(M.NameAndUserNumber, M.Id));
                HandelPersions.Add(new AutoCompleteEntry(M.NameAndUserNumber, M.Id));
            });

            // When the current user is not in the clerk list, the selection stays null and
            // SaveInfoCommand refuses to save.
            SelectedChargePersion = ChargePersions.FirstOrDefault(M => M.Id.Equals(CommonConst.UserId));
            SelectedHandlePersions = HandelPersions.FirstOrDefault(M => M.Id.Equals(CommonConst.UserId));

            // Fills AllPrinters before any query, so SearchPrinterSet can check saved printers
            // against it.
            GetAllPrinter();

            // The view model starts without payment data; InitModel fills in PayRutInfo later.
            PayResultInfo = new PayResultInfoViewModel(null);
            // Events from the pay-result view are routed through OpenPrintView, which posts to
            // PrintPageNavigate.
            PayResultInfo.OpenPrintView += OpenPrintView;
        }

        protected override void RegisterEvent()
        {

            GroupChanged = new RelayCommand<object>(GroupChangedCommand); 
            ItemBillChanged = new RelayCommand<object>(BillChangedCommnad); 
            // The lambda awaits the Task-returning save so that the command itself needs no return
            // value.
            SaveBillCommand = new RelayCommand(async () => await SaveInfoCommand()); 
            PreviewBillCommand = new RelayCommand(PreviewBill); 
            OpenSetBillTextViewCommand = new RelayCommand(OpenBillSetViewCommand); 
            // Save-and-print goes to PrintBillCommand, which performs the save itself before
            // printing.
            SaveAndPrintCommand = new RelayCommand(PrintBillCommand); 
            ComboxSelectedChangedCommand = new RelayCommand<object>(ComboxSelectedChanged); 
            SelectedViewChangeCommand = new RelayCommand<object>(PrintPageNavigate); 
            // 票据模板与打印机设置窗体由 ViewModelLocator 打开
            OpenTemplateSetCommand = new RelayCommand(() => Messenger.Default.Send(string.Empty, MessageTokenType.OpenTemplateSetWindow));
        }

        /// <summary>
        /// 打开票据模板与打印机设置
        /// </summary>
        public ICommand OpenTemplateSetCommand { get; set; }

        /// <summary>
        /// 打印票据
        /// </summary>
        private async void PrintBillCommand()
        {

            // Taking Content[0] inside the try means a missing query result or empty content lands
            // in the catch, which asks the user to set up bill books.
            PayItemContent content = null;
            bool flag;
            try
            {
                content = this.RutLists.Result.Content[0];

                flag = this.CheckDatasValid();
                if (!flag)
                {
                    this.ShowMessage("请检查票据号是否设置完成！");
                    return;
                }

                // Printing is blocked if any template still has an empty printer name or the
                // placeholder.
                flag = this.Printers.FirstOrDefault<PrinterItem>(M => string.IsNullOrEmpty(M.PrinterName) || M.PrinterName.Equals(this.PrintInitName)) != null;
                if (flag)
                {
                    this.ShowMessage("请检查打印机是否设置完成！");
                    return;
                }
            }
            catch (Exception ex)
            {
                this.ShowMessage("请设置票据本。");
                Log.SaveAs("#433打印前数据异常#", ex);
                return;
            }

            #region 保存发票
            if (null == content)
                return;
            // The save is awaited. It leaves IsEnabled false only when the bills were saved (or
            // were already saved); if IsEnabled is true here, the save was refused or failed, so
            // printing stops.
            await SaveInfoCommand();
            if (IsEnabled)
                return;

            // The ids are cleared once the save has finished, before printing begins.
            this.resultIds.Clear();
            // Stores the current printer choices before printing, so the next query restores them.
            SavePrinterSetup();
            // Bills are grouped by template name, and each group is printed as one batch.
            var group = content.BillingItemVOList.GroupBy(M => M.TemplateName);
            this.LoadText = "正在打印...";
            this.IsShowloadControl = true;
            // Printing runs off the UI thread; afterwards the overlay is hidden and the
            // print-result view (case 2) is opened by posting back through syncContext.
            _ = Task.Factory.StartNew(() =>
            {
                foreach (var item in group)
                {
                    StartThreadPrint(this.RutLists.Result.Content[0], item.ToList());
                }
                    
                syncContext.Post((state) => {
                    this.IsShowloadControl = false;
                    //跳转到支付信息页面
                    this.PrintPageNavigate(2);
                }, null);

            });
            #endregion
        }


        /// <summary>
        /// Returns false without a message when the query failed or returned no content. It shows
        /// its own message when the bill list is empty or any bill lacks a BillText; for example,
        /// bills with texts "001" and "" fail on the second one.
        /// </summary>
        private bool CheckDatasValid()
        {
            if (RutLists == null || RutLists.Status < 1)
                return false;
            if (RutLists.Result.Content == null || RutLists.Result.Content.Count < 1)
                return false;

            var payitem = RutLists.Result.Content[0];
            var billNumbers = payitem.BillingItemVOList.Select(c => c.BillText);
       
            // The count test catches an order whose bill list is empty.
            if (billNumbers == null || billNumbers.Count() < 1)
            {
                ShowMessage("请设置票据本。");
                return false;
            }
            foreach (var billNumber in billNumbers)
            {
                if (string.IsNullOrEmpty(billNumber))
                {
                    ShowMessage("请选择可用的票据本。");
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// 开启线程打印
        /// </summary>
        private async void StartThreadPrint(PayItemContent content, List<BillInfoItem> billItems)
        {

            // For each bill in one template group, finds that template's printer, prints through
            // ExcelHelper and collects a record of order id, book id and full number (prefix plus
            // text). The first missing printer or failed print ends the loop, but records already
            // collected are still saved; with three bills and a failure on the second, one record
            // is sent.
            try
            {
                //保存发票
                content.CreateTime = DateTime.Now.ToString("yyyy-MM-dd");
                var param = new OpenSavePrintInfos();
                param.orderAndBillList = new List<OpenSavePrintInfo>();
                foreach (var item in billItems)
                {
                    // Matches by template name and skips a printer left on the placeholder.
                    var printer = this.Printers.ToList().FirstOrDefault(M => M.TemplateName.Equals(item.TemplateName) && !M.PrinterName.Equals(this.PrintInitName));
                    if (printer == null)
                    {
                        ShowMessage("请设置打印机");
                        break;
                    }
                    var flag = ExcelHelper.GetPrintExcelByBillModel(content, item, SelectedChargePersion.DisplayName,
                            SelectedHandlePersions.DisplayName, printer.PrinterName, false);

                    if (!flag)
                    {
                        Log.SaveAs(this.GetType(), "【异常处理】异常方法：StartThreadPrint打印失败");
                        break;
                    }
                    var pInfo = new OpenSavePrintInfo()
                    {
                        orderId = this.PayInfo.OrderId,
                        billNoteId = item.SelectedBillNumber,
                        billNumber = item.BillTextPrefix + item.BillText
                    };
                    param.orderAndBillList.Add(pInfo);
                }

                //保存打印记录，便于回填票据号使用
                if (param.orderAndBillList.Count > 0)
                {
                    await mPrintBillServer.SavePrintInfo(param);
                    param.orderAndBillList.Clear();
                }

            }
            catch (Exception ex)
            {
                Log.SaveAs(this.GetType(), "【异常处理】异常方法：StartThreadPrint#559打印异常", ex);
            }
        }

        private void PreviewBill()
        {
            GetBillClassByBillID();
        }

        /// <summary>
        /// 保存发票
        /// </summary>
        private async Task SaveInfoCommand()
        {
            // Builds one BillOrderVoItem for this order, with one entry per numbered bill, and
            // sends it with the payee and signer ids. On success the returned ids go into
            // resultIds; on failure the flag is set back to true and, after a server error, the
            // bills are reloaded.
            var flag = this.CheckDatasValid();
            if (!flag)
            {
                this.ShowMessage("保存失败，请检查票据号/打印机是否设置完成！");
                return;
            }
            // The payee and the signer are sent by id, so both must be chosen.
            if (null == SelectedChargePersion || null == SelectedHandlePersions)
            {
                ShowMessage("经收人/收费人，不能为空！");
                return;
            }
            // A non-empty list means this payment's bills are already saved.
            if (resultIds.Count > 0)
                return;

            // Cleared before the request so that it stays false on success; both failure branches
            // below set it back to true.
            IsEnabled = false;
            var param = new OpenSaveBillInfo();
            param.billOrderVOList = new List<BillOrderVoItem>();
            var reqParam = new List<BillOrderVoItem>();
            var billDetail = new BillOrderVoItem();
            billDetail.orderId = this.PayInfo.OrderId;
            billDetail.userId = this.PayInfo.OrderInfo.StudentInfo.Id;
            billDetail.templateAndBillNoteInfoVOList = new List<templateAndBillNoteInfoVOItem>();

            var itemContent = RutLists.Result.Content[0];

            // Only bills that already carry a number are sent.
            var reqBillItemList = itemContent.BillingItemVOList.Where(M => !string.IsNullOrEmpty(M.BillText)).ToList();
           
            if (reqBillItemList != null && reqBillItemList.Count() > 0)
            {
                foreach (var item in reqBillItemList)
                {
                    var itemParam = new templateAndBillNoteInfoVOItem();
                    itemParam.billNoteId = item.SelectedBillNumber;
                    itemParam.maxNumber = item.MaxBillNumber;
                    itemParam.billNumber = item.BillText;
                    // A missing prefix is sent as an empty string.
                    itemParam.prefix = string.IsNullOrEmpty(item.BillTextPrefix) ? "" : item.BillTextPrefix;
                    List<string> detailIds = new List<string>();
                    foreach (var tollItem in item.TollItemList)
                    {
                        detailIds.Add(tollItem.XfFeeOrderDetailId);
                    }
                    // The bill's fee-detail ids are joined with commas, so "d1" and "d2" become
                    // "d1,d2".
                    itemParam.specialtyItemIds = string.Join(",", detailIds);

                    billDetail.templateAndBillNoteInfoVOList.Add(itemParam);
                }
                reqParam.Add(billDetail);

                param.billOrderVOList.AddRange(reqParam);
                param.chargeId = this.SelectedChargePersion.Id;
                param.handleId = this.SelectedHandlePersions.Id;
                param.ids = new List<string>();
                // resultIds is always empty at this point, because a non-empty list returns early
                // above.
                param.ids = this.resultIds;
                var result = await mPrintBillServer.SaveBillInfo(param);
                if (result != null && result.Status == 1)
                {
                    // Keeping the returned ids makes later calls to SaveInfoCommand return early.
                    resultIds = result.Result;
                    IsEnabled = false;
                }
                else
                {
                    if (result != null)
                        ShowMessage("保存票据失败," + result.Message);
                    else
                        ShowMessage("保存票据失败！");
                    IsEnabled = true;
                    // Reloads the bills, which also redraws numbers from the bill books.
                    SearchInitializeData();
                }
            }
            else
            {
                ShowMessage("请选择模板票据号！");
                IsEnabled = true;
            }
        }

        /// <summary>
        /// Copies the row's chosen item onto the bill whose Id equals the row's BillId.
        /// </summary>
        private void BillChangedCommnad(object obj)
        {
            var item = obj as PrintBillModel;
            if (obj != null)
            {
                var billingItems = RutLists.Result.Content[0].BillingItemVOList;
                var itemInfo = billingItems.FirstOrDefault(M => M.Id == item.BillId);
                itemInfo.SelectedItem = item.SelectedItem;
            }
        }

        private void GroupChangedCommand(object obj)
        {

            // The argument is parsed as an integer, for example "2" gives mode 2; non-numeric text
            // throws here.
            termGroup = int.Parse(obj.ToString());
            Items.Clear();
            
            SearchInitializeData();
        }


        /// <summary>
        /// Queries this order's bills and, on success, rebuilds the bill-number model, starts the
        /// bill-book lookup, copies the paging fields and rebuilds the printer list. The overlay is
        /// hidden in the finally block, even after a failure.
        /// </summary>
        private async Task SearchInitializeData()
        {
            try
            {
                LoadText = "加载数据...";
                IsShowloadControl = true;
                try
                {
                    Items.Clear();
                    // The query takes only this order's id, and termGroup selects the grouping
                    // mode.
                    RutLists =await mPrintBillServer.SearchBill(null, new string[] {PayInfo.OrderId }, "1", 1, termGroup, ViewPageInfo);
                    // Any status other than 1 is treated as a failed query.
                    if (RutLists == null || RutLists.Status != 1)
                    {
                        ShowMessage("查询订单失败");
                    }
                    else
                    {
                        // A fresh SetBillTextViewModel per query means the bill-book lists are
                        // rebuilt from the new result.
                        SetBillVModel = new SetBillTextViewModel(RutLists);
                        SearchBillNumbers();
                        #region "移除分页查询"  
                        // The paging values from the result are copied field by field into the
                        // bound ViewPageInfo.
                        ViewPageInfo.First = RutLists.Result.First;
                        ViewPageInfo.FirstPage = RutLists.Result.FirstPage;
                        ViewPageInfo.Last = RutLists.Result.Last;
                        ViewPageInfo.LastPage = RutLists.Result.LastPage;
                        ViewPageInfo.Number = RutLists.Result.Number;
                        ViewPageInfo.NumberOfElements = RutLists.Result.NumberOfElements;
                        ViewPageInfo.Size = RutLists.Result.Size;
                        ViewPageInfo.TotalElements = RutLists.Result.TotalElements;
                        ViewPageInfo.TotalPages = RutLists.Result.TotalPages;
                        #endregion 
                        // Has to run after RutLists is set, because it groups Content[0]'s bills
                        // by template.
                        SearchPrinterSet();
                    }
                }
                catch (Exception ex)
                {
                    Log.SaveAs("#751获取发票数据#" + ex.ToString());
                }
            }
            finally
            {
                IsShowloadControl = false;
            }
        }


        /// <summary>
        /// Needs both people's display names. The CreateImgs folder is emptied before images are
        /// generated, every content gets today's date ("yyyy-MM-dd"), and the returned image paths
        /// are sorted as strings in descending order. They are numbered from 1 and sent to the
        /// preview window through Messenger.
        /// </summary>
        private void GetBillClassByBillID()
        {
            try
            {
                if (!string.IsNullOrEmpty(SelectedChargePersion.DisplayName) && !string.IsNullOrEmpty(SelectedHandlePersions.DisplayName))
                {
                    var dirs = Path.Combine(ExcelHelper.GetFileUrl(), "CreateImgs");
                    if (Directory.Exists(dirs))
                    {
                        Directory.Delete(dirs, true);
                    }
                    Directory.CreateDirectory(dirs);
                    RutLists.Result.Content.ToList().ForEach(M => M.CreateTime = DateTime.Now.ToString("yyyy-MM-dd"));

                    var imgsUrls = ExcelHelper.AssemblyModelByObjOrSave(RutLists.Result.Content, SelectedChargePersion.DisplayName, SelectedHandlePersions.DisplayName);
                    imgsUrls = imgsUrls.OrderByDescending(M => M).ToList();

                    PreviewImagesViewModel msg = new PreviewImagesViewModel();
                    int i = 0;
                    foreach (var item in imgsUrls)
                    {
                        i++;
                        msg.AddPhoto("", item, i);
                    }
                    Messenger.Default.Send<PreviewImagesViewModel>(msg, MessageTokenType.OpenPreviewImagesView);
                }
                else
                {
                    ShowMessage("经收人/收费人，不能为空！");
                }
            }
            catch (Exception ex)
            {
                ShowMessage("预览模板文件异常！");
                Log.SaveAs(this.GetType(), "【程序异常】方法名：GetBillClassByBillID" + ex.Message);
            }
        }

        /// <summary>
        /// Adds each installed printer once, then puts the placeholder at index 0. If no printers
        /// are found, the placeholder is not added either.
        /// </summary>
        private void GetAllPrinter()
        {
            List<string> prints = PrinterHelper.GetPrinterList();
            if (prints != null && prints.Count > 0)
            {
                foreach (var item in prints)
                {
                    if (AllPrinters.FirstOrDefault(M => M.Equals(item)) == null)
                    {
                        AllPrinters.Add(item);
                    }
                }
                AllPrinters.Insert(0, PrintInitName);

            }
        }

        /// <summary>
        /// Builds one PrinterItem per template id in the current bills. A saved printer is restored
        /// only if it is still installed; for example, a saved "P1" that is missing from
        /// AllPrinters leaves the placeholder.
        /// </summary>
        private void SearchPrinterSet()
        {
            var lst = AppConfig.GetSetupPrinterModels();
            Printers.Clear();
            var templateGroups = RutLists.Result.Content[0].BillingItemVOList.GroupBy(M=>M.TemplateNameId);
            foreach (var item in templateGroups)
            {
                string printerName = PrintInitName;
                var savedSetup = lst.FirstOrDefault(M => M.BillTemplateID.Equals(item.First().TemplateNameId.ToString()));
                if (savedSetup != null)
                {
                    if (AllPrinters.FirstOrDefault(M => M.Equals(savedSetup.PrinterName)) != null)
                        printerName = savedSetup.PrinterName;
                }

                Printers.Add(new PrinterItem()
                {
                    TemplateName = item.First().TemplateName.ToString(),
                    TemplateID = item.First().TemplateNameId.ToString()
                    ,
                    PrinterName = printerName
                });
            }
        }

        /// <summary>
        /// Ignores the placeholder and re-selection of the same printer (FormerlySetPrintName). If
        /// another template already uses the chosen printer, this one is reset to the placeholder
        /// with a warning; otherwise the choice is remembered.
        /// </summary>
        private void ComboxSelectedChanged(object obj)
        {

            var model = obj as PrinterItem;
            if (model != null && !model.PrinterName.Equals(PrintInitName) && model.PrinterName != model.FormerlySetPrintName)
            {
                var duplicate = Printers.FirstOrDefault(M => M.PrinterName.Equals(model.PrinterName) && M != model);
                if (duplicate != null)
                {
                    model.PrinterName = PrintInitName;
                    ShowMessage("一个打印机只能对应一个打印模板，请重新选择!");
                    return;
                }
                else
                    model.FormerlySetPrintName = model.PrinterName;
            }
        }

        /// <summary>
        /// Messenger delivers synchronously, so IsValid is read after the setting window's handler
        /// has run; only a valid result is applied to the bills.
        /// </summary>
        private void OpenBillSetViewCommand()
        {
            SetBillVModel =new SetBillTextViewModel(RutLists);
            Messenger.Default.Send<SetBillTextViewModel>(SetBillVModel, MessageTokenType.OpenSetBillNumberText);
            if (SetBillVModel.IsValid)
                SetBillSelectedBillText();
        }

        /// <summary>
        /// Refills AllBillNumbers with each template's bill books, using an empty list when a
        /// template has none. It then picks books and numbers and assigns them to the bills; errors
        /// from either step are logged and reported here.
        /// </summary>
        private async void SearchBillNumbers()
        {
            try
            {
                SetBillVModel.AllBillNumbers.Clear();
                var result = await mPrintBillServer.SeaechBillNumbers();
                if (result != null && result.Result != null)
                {
                    foreach (var item in result.Result)
                    {
                        var model = new BillNumberInfo();
                        model.BillBooks = item.BillNumberInfoVOList == null ? new List<BillNumberInfoVOList>() : item.BillNumberInfoVOList.ToList();
                        model.TemplateName = item.Name;
                        model.TemplateId = item.Id;
                        SetBillVModel.AllBillNumbers.Add(model);
                    }
                }
                SetBillText();
                SetBillSelectedBillText();
            }
            catch (Exception ex)
            {
                Log.SaveAs(this.GetType(), "【程序异常】方法名：SearchBillNumbers" + ex.Message);
                ShowMessage("查询票据号失败！");
            }
        }


        /// <summary>
        /// For each template, picks the remembered book (its NoteId equals the stored BillTextID
        /// for this template id), otherwise the first book. The chosen book's numbers are expanded
        /// and counted into NotNum, which is 0 when no book is selected.
        /// </summary>
        private void SetBillText()
        {
            try
            {
                var template = AppConfig.GetTemplateBillTexts();
                foreach (var item in SetBillVModel.AllBillNumbers)
                {
                    var searchObj = template.FirstOrDefault(M => M.TempLateID.Equals(item.TemplateId));
                    BillNumberInfoVOList remembered;
                    if (searchObj != null)
                    {
                        remembered = item.BillBooks.FirstOrDefault(M => M.NoteId.Equals(searchObj.BillTextID));
                        item.SelectedItem = remembered == null ? item.BillBooks.FirstOrDefault() : remembered;
                    }
                    else
                        item.SelectedItem = item.BillBooks.FirstOrDefault();
                    if (item.SelectedItem != null)
                    {
                        // The expanded numbers are sorted with default string ordering, and bills
                        // later take them in that order.
                        item.BillNumber = MineTec.TuitionManagePlugins.Helper.ExportHelper.ConvertBillNumbersByList(item.SelectedItem.Number.ToList()).OrderBy(M => M).ToList();
                    }
                    item.NotNum = item.BillNumber == null ? 0 : item.BillNumber.Count;
                }

            }
            catch (Exception ex)
            {
                Log.SaveAs(this.GetType(), "【方法异常】方法名称：SetBillText,异常信息：" + ex);
                throw ex;
            }
        }

        /// <summary>
        /// Works in four passes: it gives each template's bills the selected book id and prefix,
        /// stores the selections as JSON, hands out numbers book by book, and rebuilds Items.
        /// </summary>
        public void SetBillSelectedBillText()
        {
            try
            {
                var content = RutLists.Result.Content[0];
                var groups = content.BillingItemVOList.GroupBy(M => M.TemplateNameId);
                foreach (var items in groups)
                {
                    var templateBooks = SetBillVModel.AllBillNumbers.FirstOrDefault(M => M.TemplateId.Equals(items.First().TemplateNameId));

                    if (templateBooks != null && templateBooks.SelectedItem != null)
                    {
                        foreach (var billItem in items.ToList())
                        {
                            billItem.SelectedBillNumber = templateBooks.SelectedItem.NoteId;
                            billItem.BillTextPrefix = templateBooks.SelectedItem.Prefix;
                        }
                    }
                }
                var selectedResult = new List<BillTextConfigModel>();
                SetBillVModel.AllBillNumbers.ToList().ForEach(M =>
                 {
                     if (M.SelectedItem != null)
                     {
                         selectedResult.Add(new BillTextConfigModel()
                         {
                             BillTextID = M.SelectedItem.NoteId,
                             BillTextName = M.SelectedItem.NoteName,
                             TempLateID = M.TemplateId
                         });
                     }
                 });

                AppConfig.SaveSelectedBillText(Json.ToJson(selectedResult));

                // Regrouped by book id, so each book's number list is spread across all bills that
                // use it.
                groups = content.BillingItemVOList.GroupBy(M=>M.SelectedBillNumber);

                foreach (var items in groups)
                {
                    var search = SetBillVModel.AllBillNumbers.FirstOrDefault(M => M.SelectedItem != null && M.SelectedItem.NoteId.Equals(items.First().SelectedBillNumber));
                    if (search != null)
                    {
                        var Numbers = search.BillNumber;
                        // Numbers are assigned only if the book has enough of them. With
                        // ["0101","0102","0103"] and two bills, the bills get 0101 and 0102, and
                        // both get MaxBillNumber 0102; four bills against three numbers get
                        // nothing.
                        if (items.Count() <= Numbers.Count)
                        {
                            int i = 0;
                            foreach (var billItem in items.ToList())
                            {
                                billItem.BillText = Numbers[i];
                                billItem.MaxBillNumber = Numbers[items.Count() - 1];
                                i++;
                            }
                        }
                    }
                }
                // One row per charge item, so a bill with three items shows three rows that share
                // its BillId; bills with no item list are skipped.
                var rows = new List<PrintBillModel>();
                RutLists.Result.Content.ToList().ForEach(M =>
                {
                    foreach (var item in M.BillingItemVOList)
                    {
                        if (null == item.TollItemList)
                        {
                            Console.WriteLine("#PrintBillControlModel #885# exception:" + item.TemplateName + ",无收费项目！");
                            continue;
                        }
                        foreach (var itemNotes in item.TollItemList)
                        {
                            rows.Add(new PrintBillModel()
                            {
                                BillId = item.Id,
                                GroupKey = item.Id,
                                BillName = itemNotes.ItemName.ToString(),
                                TemplateName = item.TemplateName.ToString(),
                                BillNumber = item.BillTextPrefix + item.BillText,
                                Bills = item.BillList == null ? new List<BillList>() : item.BillList.ToList()
                            });
                        }

                    }
                });
                Items = new ObservableCollection<PrintBillModel>(rows.OrderBy(M => M.BillId).ToList());
            }
            catch (Exception ex)
            {
                Log.SaveAs(this.GetType(), "【方法异常】方法名称：SetBillSelectedBillText" + ex);
                ShowMessage("设置票据号失败！");
            }
        }


        /// <summary>
        /// Merges by template id: known templates get their printer name updated, new ones are
        /// added, and saved entries for other templates are kept.
        /// </summary>
        public void SavePrinterSetup()
        {

            var lst = AppConfig.GetSetupPrinterModels();
            Printers.ToList().ForEach(M =>
            {
                var searchObj = lst.FirstOrDefault(O => O.BillTemplateID.Equals(M.TemplateID));
                if (searchObj == null)
                    lst.Add(new SetupPrinterModel()
                    {
                        BillTemplateID = M.TemplateID,
                        PrinterName = M.PrinterName
                    });
                else
                    searchObj.PrinterName = M.PrinterName;
            });

            AppConfig.SaveSetupPrinter(lst);
        }

        /// <summary>
        /// Posts through syncContext so the view switch runs on the captured context.
        /// </summary>
        private void OpenPrintView(object type)
        {
            syncContext.Post(PrintPageNavigate, type);
        }

        private void PrintPageNavigate(object type)
        {
            // Convert.ToInt32 accepts either the int passed after printing or the value sent by
            // the pay-result view; values other than 0 to 2 do nothing.
            switch (Convert.ToInt32(type))
            { 
                case 0://支付结果页面
                    {
                        IsShowPayListInfo = true;
                        IsShowPayResult = false;
                        IsShowPrintView = false;
                        break;
                    }
                case 1://发票管理页面
                    {
                        try
                        {
                            // Starts the bill reload without awaiting it, then checks that each
                            // distinct item code of the order that has a template also has a
                            // MiddleId. The first code missing one shows the message and returns
                            // before the print view is shown; codes with no template are skipped.
                            SearchInitializeData();
                            var itcodes = payResultInfo.PayRutInfo.OrderInfo.OrderDetailInfoVOList.Select(c => c.ItemCode).Distinct();
                            foreach (var itcode in itcodes)
                            {
                                var templateModel = CommonDataHelper.BillTemplateAndCharges.FirstOrDefault(c => c.ItemCode == itcode);
                                if (null == templateModel)
                                    continue;
                                if (string.IsNullOrEmpty(templateModel.MiddleId))
                                {
                                    ShowMessage("收费项目与收费模板还未建立关系，若需要打票请先至“票据管理”——“收费项目的票据模板设置”中进行操作。");
                                    return;
                                }
                            } 

                            
                        }
                        catch (Exception ex)
                        {
                            Log.SaveAs("#判定收费项目关系87#" + ex.ToString());
                        }
                        IsShowPayListInfo = false;
                        IsShowPayResult = false;
                        IsShowPrintView = true;

                        break;
                    }
                case 2://打印结果反馈
                    {
                        // Sends the payment's Key so that other views can update their charge
                        // schedule once printing ends.
                        Messenger.Default.Send<object>(PayInfo.Key, MessageTokenType.ChargesCheduleChanger);
                        IsShowPayListInfo = false;
                        IsShowPayResult = true;
                        IsShowPrintView = false;
                        break;
                    }
                default:
                    break;
            }
        }
         
    }
}
