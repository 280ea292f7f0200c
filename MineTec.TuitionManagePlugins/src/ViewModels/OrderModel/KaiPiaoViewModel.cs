/*
 * Builds bill rows for a chosen set of orders, numbers them from the selected bill books, saves
 * the numbering and previews the result. SetOrderSource stores the order ids, and RefreshModels
 * fetches their billing data from IPrintBillServer into _jsonQueryData. CombinDataSources then
 * groups the fee items into DataSource rows by the two requirement codes and calls
 * SetBillSelectedBillText to write a prefixed number onto each row. Saving takes two commands: the
 * save command runs CheckBillNo, which fills _saveRequest, and opens the confirm window, whose
 * ConfimSaveCommand posts that request. A successful save clears IsRequirementEnable, which
 * PreviewBill needs before it renders the rows and opens the batch print window.
 */
using AutoCompleteTextBox.Model;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Messaging;
using MineTec.TuitionManagePlugins.Helper;
using MineTec.TuitionManagePlugins.IServer;
using MineTec.TuitionManagePlugins.Models.Enum;
using MineTec.TuitionManagePlugins.Models.JsonData;
using MineTec.TuitionManagePlugins.Models.JsonData.Bill;
using MineTec.TuitionManagePlugins.Models.Model;
using MineTec.TuitionManagePlugins.Models.Model.Params;
using MineTec.TuitionManagePlugins.ViewModels.BillManage.Order;
using MineTec.TuitionManagePlugins.ViewModels.TuitionManage.Charge.PrintBill;
using PreviewImgsViewModel = MineTec.TuitionManagePlugins.ViewModels.TuitionManage.Charge.PrintBill.PreviewImgsViewModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows.Input;

namespace MineTec.TuitionManagePlugins.ViewModels.OrderModel
{
    /// <summary>
    /// Every regrouping replaces DataSource with new rows, so numbers written by
    /// SetBillSelectedBillText last only until the next CombinDataSources call, which renumbers the
    /// new rows at its end.
    /// </summary>
    public class KaiPiaoViewModel : PageModelBase
    {
        private IOrderService _service;

        /// <summary>
        /// Load gives both clerk lists the same entries, but they are separate collections, so each
        /// picker owns its own list.
        /// </summary>
        private ObservableCollection<AutoCompleteEntry> _chargePersions;

        private ObservableCollection<AutoCompleteEntry> _handlePersions;

        public ObservableCollection<AutoCompleteEntry> HandelPersions
        {
            get { return _handlePersions; }
            // The name string passed to Set must equal the property name, spelled HandelPersions
            // here, or bound views get no change notification.
            set { Set("HandelPersions", ref _handlePersions, value); }
        }

        public ObservableCollection<AutoCompleteEntry> ChargePersions
        {
            get { return _chargePersions; }
            set { Set("ChargePersions", ref _chargePersions, value); }
        }

        /// <summary>
        /// Load and Cleanup write this field directly, which skips the change notification that the
        /// property setter raises.
        /// </summary>
        private AutoCompleteEntry selectedChargePersion;

        public AutoCompleteEntry SelectedChargePersion
        {
            get
            {
                return selectedChargePersion;
            }

            set
            {
                Set("SelectedChargePersion", ref selectedChargePersion, value);
            }
        }

        private AutoCompleteEntry selectedHandlePersions;

        public AutoCompleteEntry SelectedHandlePersions
        {
            get
            {
                return selectedHandlePersions;
            }

            set
            {
                Set("SelectedHandlePersions", ref selectedHandlePersions, value);
            }
        }

        /// <summary>
        /// These are grouping codes. For _requiredOne, "1" keeps rows per order and "2" merges a
        /// student's orders by StuNumber. For _requiredTwo, "1" gives one row per template and "2"
        /// also splits by term. Both start at "1".
        /// </summary>
        private string _requiredOne = "1";

        private string _requiredTwo = "1";

        /// <summary>
        /// Stays true until a save succeeds. PreviewBill refuses to run while it is true, and
        /// CheckBillNo copies it into ConfimEnabled.
        /// </summary>
        private bool _isRequirementEnable = true;

        private ObservableCollection<PrintBillModel2> _dataSource;

        public KaiPiaoViewModel()
        {
            InitializeData();
        }

        /// <summary>
        /// One request object serves the whole lifetime of the view model: CheckBillNo overwrites
        /// its fields and SaveBillInfos sends it as it stands.
        /// </summary>
        private OpenSaveBillInfo _saveRequest = new OpenSaveBillInfo();

        public ObservableCollection<PrintBillModel2> DataSource
        {
            get { return _dataSource; }
            set
            {
                Set(ref _dataSource, value);
            }
        }

        /// <summary>
        /// The setter raises no change notification. RefreshModels passes the value through
        /// int.Parse, so it must hold integer text.
        /// </summary>
        public string RequiredOne
        {
            get { return _requiredOne; }
            set { _requiredOne = value; }
        }

        public string RequiredTwo
        {
            get { return _requiredTwo; }
            set { _requiredTwo = value; }
        }

        public bool IsRequirementEnable
        {
            get { return _isRequirementEnable; }
            set { Set(ref _isRequirementEnable, value); }
        }

        public ICommand PageLoadCommand { get; private set; }

        public ICommand PreviewBillCommand { get; set; }

        public ICommand SetRequirementCommand2 { get; set; }

        public ICommand SetRequirementCommand1 { get; set; }

        public ICommand SaveBillInfoCommand { get; set; }

        public ICommand SetBillCommand { get; set; }

        /// <summary>
        /// 开票保存
        /// </summary>
        private void OpenSaveBillInfe()
        {
            // CheckBillNo must run before the window opens, because it fills _saveRequest with the save
            // request that the window's confirm command later sends.
            if (null == DataSource) return;
            CheckBillNo();
            // The message carries this instance. After a successful save, SaveBillInfos sends a
            // bool on the same token, and MVVM Light delivers each message only to receivers
            // registered for that message type.
            Messenger.Default.Send<KaiPiaoViewModel>(this, MessageTokenType.OpenSaveBillInfoWindow);
        }



        /// <summary>
        /// Ids of the orders being billed. The field stays null until SetOrderSource runs, and
        /// while it is null RefreshModels returns at once.
        /// </summary>
        private List<string> _orderIds;

        public void SetOrderSource(List<QueryContentUIModel> source)
        {
            // Each call replaces the whole id list, taking the id from each item's JsonItem.Id.
            _orderIds = source.Select(c => c.JsonItem.Id).ToList();
            // RefreshModels is async void, so this call returns once the server request is
            // awaited. DataSource is rebuilt later, when the reply arrives.
            RefreshModels();
        }

        private PreviewImgsViewModel.SetBillTextViewModel _setBillVModel;

        /// <summary>
        /// Holds the book-selection view model used for numbering. OpenBillWindow replaces it on
        /// each call, while SetBillSelectedBillText creates one only when none exists.
        /// </summary>
        public PreviewImgsViewModel.SetBillTextViewModel SetBillVModel
        {
            get { return _setBillVModel; }
            set { _setBillVModel = value; }
        }



        /// <summary>
        /// 设置票据
        /// </summary>
        private void OpenBillWindow()
        {
            // Without a fetched reply there are no rows to number, so the window is not opened.
            if (null == _jsonQueryData) return;

            SetBillVModel = new PreviewImgsViewModel.SetBillTextViewModel(DataSource);

            // Messenger.Send runs every matching receiver before it returns, so the IsValid check
            // below sees whatever those receivers did with the view model.
            Messenger.Default.Send<PreviewImgsViewModel.SetBillTextViewModel>(SetBillVModel, MessageTokenType.OpenSetBillNumberText);

            // Passing openwin true skips searching the book list again, so the books chosen in the
            // window are used as they are.
            if (SetBillVModel.IsValid)
                SetBillSelectedBillText(true);
        }

        /// <summary>
        /// Numbers every row whose template has a selected book. It is called with openwin false
        /// after each regrouping and after a failed save, and with true after the window.
        /// </summary>
        private void SetBillSelectedBillText(bool openwin = false)
        {
            // Outside the window path, the view model is created on first use and its book list is
            // searched again for the current rows.
            if (!openwin)
            {
                if (null == SetBillVModel)
                    SetBillVModel = new PreviewImgsViewModel.SetBillTextViewModel(DataSource);

                SetBillVModel.SearchBillNumbers2(DataSource);
            }

            // Without a book list nothing can be numbered, so a message is shown and the rows keep
            // whatever numbers they had.
            if (SetBillVModel.AllBillNumbers == null)
            {
                ShowMessage("开票失败，请登录平台创建票据本。");
                return;
            }

            // Only books with a SelectedItem take part. If none have one, the rows are left
            // unchanged.
            List<BillNumberInfo> selectedNums = SetBillVModel.AllBillNumbers.Where(c => null != c.SelectedItem).ToList();

            if (null == selectedNums || selectedNums.Count < 1)
            {
                ShowMessage("开票失败，没有票据本。");
                return;
            }

            // A new helper is built for each pass and also kept in _billNoHelper, so numbers from
            // an earlier pass do not carry over.
            BillNoHelper billNoHelper = new BillNoHelper();
            _billNoHelper = billNoHelper;

            foreach (var item in selectedNums)
            {
                // Only entries whose NotNum is positive are registered with the helper through
                // SetAllBillNo, keyed by template id and note id.
                if (item.NotNum > 0)
                {
                    billNoHelper.SetAllBillNo(item.TemplateId, item.SelectedItem.NoteId, item.SelectedItem.Number);
                }
            }

            // Numbers are handed out per template, in the order in which the distinct template ids
            // first appear in DataSource.
            List<string> templateIds = DataSource.Select(c => c.TemplateId).Distinct().ToList();

            List<string> results = null;
            foreach (var tid in templateIds)
            {
                // The first selected book for the template is used. A template with no selected
                // book is skipped and its rows keep their current numbers.
                var selectTemplateNO = selectedNums.FirstOrDefault(c => c.TemplateId == tid);
                if (null == selectTemplateNO) continue;

                try
                {
                    // An empty result skips only this template; later templates are still
                    // numbered.
                    results = billNoHelper.GetBillNo(tid, selectTemplateNO.SelectedItem.NoteId, selectTemplateNO.InvoiceNum);

                    if (results.Count < 1) continue;
                }
                catch (Exception)
                {
                    // An exception from GetBillNo ends the whole pass. This template and all later
                    // ones keep their current numbers, and no message is shown.
                    break;
                }
                // The prefix becomes a format string. For example, prefix "A" and number text
                // "000123" give BillNumber "A000123".
                string prefix = selectTemplateNO.SelectedItem.Prefix + "{0}";

                var data = DataSource.Where(p => p.TemplateId == tid);
                int idx = 0;
                // results is indexed by each row's position among this template's rows, so it
                // needs at least as many entries as there are rows. BillText keeps the bare
                // number, which CheckBillNo later parses.
                foreach (var item in data)
                {
                    item.BillId = selectTemplateNO.SelectedItem.NoteId;
                    string billText = results[idx];
                    item.BillNumber = string.Format(prefix, billText);
                    item.BillTemplateName = selectTemplateNO.SelectedItem.NoteName;
                    item.BillText = billText;
                    item.BillPrefix = selectTemplateNO.SelectedItem.Prefix;
                    idx++;
                }
            }
        }

        /// <summary>
        /// All releases run inside one try. If any reference is still null, for example _orderIds
        /// before SetOrderSource has run, the exception ends the remaining steps and only a console
        /// line is written.
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();
            try
            {
                ChargePersions.Clear();
                HandelPersions.Clear();
                selectedChargePersion = null;
                selectedHandlePersions = null;
                DataSource.Clear();
                _orderIds.Clear();
                this.SetRequirementCommand2 = null;
                PreviewBillCommand = null;
                SetRequirementCommand1 = null;
                SetBillCommand = null;
                SaveBillInfoCommand = null;
                if (null != _jsonQueryData)
                {
                    _jsonQueryData.Result.Content.Clear();
                }
                _jsonQueryData = null;
            }
            catch (Exception)
            {
                Console.WriteLine("#KaiPiaoModel Clearup Exception#");
            }

        }

        /// <summary>
        /// The commands are created first. Load then fills the clerk lists and default selections,
        /// and only after that does Initialize run.
        /// </summary>
        private void InitializeData()
        {
            PreviewBillCommand = new RelayCommand(PreviewBill);

            _service = SimpleIoc.Default.GetInstance<IOrderService>();

            SetRequirementCommand2 = new RelayCommand<string>(SetRequirement2);
            SetRequirementCommand1 = new RelayCommand<string>(SetRequirement1);
            SaveBillInfoCommand = new RelayCommand(OpenSaveBillInfe);
            SetBillCommand = new RelayCommand(OpenBillWindow);
            // ConfimSaveCommand belongs to the confirm window that the save command opens; it
            // posts _saveRequest.
            ConfimSaveCommand = new RelayCommand(SaveBillInfos);
            Load();
            IsRequirementEnable = true;
            Initialize();
        }


        /// <summary>
        /// Public, so the clerk lists can be rebuilt; each call replaces both collections.
        /// </summary>
        public void Load()
        {
            ChargePersions = new ObservableCollection<AutoCompleteEntry>();
            HandelPersions = new ObservableCollection<AutoCompleteEntry>();

            // Each clerk appears in both lists, with NameAndUserNumber as the display text and Id
            // as the entry id.
            CommonDataHelper.ClerkList.ForEach(M =>
            {
                ChargePersions.Add(new AutoCompleteEntry(M.NameAndUserNumber, M.Id));
                HandelPersions.Add(new AutoCompleteEntry(M.NameAndUserNumber, M.Id));
            });
            // Both selections default to the clerk whose Id equals CommonConst.UserId, or stay
            // null if none matches. A null selection makes CombinDataSources throw when it reads
            // DisplayName, and its catch only logs the error.
            selectedChargePersion = ChargePersions.FirstOrDefault(M => M.Id.Equals(CommonConst.UserId));
            selectedHandlePersions = HandelPersions.FirstOrDefault(M => M.Id.Equals(CommonConst.UserId));

        }

        /// <summary>
        /// Sets the code from the command parameter and regroups the rows already fetched; nothing
        /// is requested from the server again.
        /// </summary>
        private void SetRequirement1(string obj)
        {
            _requiredOne = obj;
            CombinDataSources();
        }

        private void SetRequirement2(string obj)
        {
            _requiredTwo = obj;
            CombinDataSources();
        }

        /// <summary>
        /// Holds the last successful SearchBill reply. CombinDataSources reads it every time the
        /// codes change, and Cleanup clears its content.
        /// </summary>
        private Json_QueryPayBill _jsonQueryData;

        /// <summary>
        /// Fetches billing data for the stored order ids, passing both requirement codes parsed as
        /// integers, and then regroups.
        /// </summary>
        private async void RefreshModels()
        {
            if (null == _orderIds) return;
            var server = SimpleIoc.Default.GetInstance<IPrintBillServer>();
            var reply = await server.SearchBill(null
                  , _orderIds.ToArray()
                    , null
                    , int.Parse(_requiredOne)
                    , int.Parse(_requiredTwo)
                    , null);

            // A null reply or a Status below 1 counts as failure, and _jsonQueryData and
            // DataSource keep their previous values.
            if (null == reply || reply.Status < 1)
            {
                ShowMessage("获取开票信息失败！queryBillingList");
                return;
            }
            _jsonQueryData = reply;

            var items = reply.Result.Content;
            items.ToList();
            // 合并数据
            CombinDataSources();
        }

        /// <summary>
        /// Set to the helper built by the latest numbering pass.
        /// </summary>
        private BillNoHelper _billNoHelper;

        /// <summary>
        /// Rebuilds DataSource from _jsonQueryData according to the two codes, then renumbers the
        /// rows. Any exception, including one from a null _jsonQueryData, is caught and logged.
        /// </summary>
        private void CombinDataSources(List<BillNumberInfo> billinfos = null)
        {
            List<PrintBillModel2> tmpModelData = new List<PrintBillModel2>();


            try
            {
                #region 0
                // The grouping below works on this copy of the fetched orders.
                List<PayItemContent> items = _jsonQueryData.Result.Content.ToList();
                int idx = 0;
                string failmsg = "开票失败，【{0}】的订单有无效数据。";
                // Only the four exact pairs "1"/"1", "1"/"2", "2"/"1" and "2"/"2" build rows. Any
                // other pair leaves DataSource as an empty collection.
                if (_requiredOne == "1" && _requiredTwo == "1")
                {
                    // 必须二个都有，就需要组合；
                    foreach (var item in items)
                    {
                        // An order without billing items shows a message and ends the loop over
                        // orders. Later orders get no rows, but the rows already built are kept.
                        if (null == item.BillingItemVOList)
                        {
                            ShowMessage(string.Format(failmsg, item.PayName));
                            Log.SaveAs("无票据本，订单ID=" + item.Id + " , 缴费人=" + item.PayName);
                            break;
                        }
                        foreach (var sub in item.BillingItemVOList)
                        {
                            // A billing item without toll items ends only this order's inner loop,
                            // and the next order is still processed.
                            if (null == sub.TollItemList)
                            {
                                ShowMessage(string.Format(failmsg, item.PayName));
                                Log.SaveAs("无收费项目，订单ID=" + item.Id + " , 缴费人=" + item.PayName + ",TemplateNameId=" + sub.TemplateNameId + ",TemplateName=" + sub.TemplateName);
                                break;
                            }

                            IEnumerable<string> itemNames = sub.TollItemList?.Select(c => c.ItemName);

                            // Makes one row per order and billing item. Only this branch copies
                            // the server's bill id and text and sets Index, a 1-based count across
                            // all rows.
                            PrintBillModel2 md = new PrintBillModel2
                            {
                                BillId = sub.Id,
                                GroupKey = item.OrderNumber + "_" + sub.TemplateNameId,
                                TemplateName = sub.TemplateName.ToString(),
                                BillNumber = sub.BillText,
                                PayName = item.PayName,
                                OrderNo = item.OrderNumber,
                                Index = ++idx
                            };
                            // A missing BillList is replaced on the fetched item itself, so later
                            // regroupings see an empty list there.
                            if (sub.BillList == null)
                            {
                                sub.BillList = new List<BillList>();
                            }
                            md.Bills = sub.BillList.ToList();

                            md.BillName = string.Join("\n", itemNames);
                            md.OrderIds = new List<string>() { item.OrderId };
                            List<string> amount = sub.TollItemList.Select(c => c.PayAmt).ToList();

                            // The amount is the sum of the row's toll amounts, written with
                            // double.ToString in the current culture.
                            md.PayAmt = ConvertToTotalDouble(amount).ToString() ;


                            md.HandleName = selectedHandlePersions.DisplayName;
                            md.ChargeName = selectedChargePersion.DisplayName;
                            md.TemplateId = sub.TemplateNameId;
                            md.XfFeeOrderDetailIds = sub.TollItemList.Select(c => c.XfFeeOrderDetailId).ToList();
                            md.TollItems = sub.TollItemList.ToList();
                            md.BillInfo = item;
                            tmpModelData.Add(md);
                        }
                    }
                }
                else if (_requiredOne == "1" && _requiredTwo == "2")
                {
                    #region
                    // 订单号+学期+TemplateId
                    foreach (var item in items)
                    {
                        // Each order gets a fresh dictionary, and its toll items are grouped by
                        // term and template. For example, order "O1" with template "T" items in
                        // terms "A" and "B" gives keys "O1_A_T" and "O1_B_T", so two rows. A null
                        // BillingItemVOList or TollItemList throws here into the catch below.
                        Dictionary<string, KaiPiaoModel12> pairs = new Dictionary<string, KaiPiaoModel12>();
                        foreach (var sub in item.BillingItemVOList)
                        {
                            foreach (var toll in sub.TollItemList)
                            {
                                string key = item.OrderNumber + "_" + toll.TermId + "_" + sub.TemplateNameId;
                                if (pairs.ContainsKey(key))
                                {
                                    pairs[key].Toll.Add(toll);
                                }
                                else
                                {
                                    var receiptGroup = new KaiPiaoModel12()
                                    {
                                        TeamId = toll.TermId,
                                        Key = key,
                                        PayName = item.PayName,
                                        OrderId = item.Id,
                                        OrderNumber = item.OrderNumber,
                                        TemplateId = sub.TemplateNameId,
                                        TemplateName = sub.TemplateName
                                        ,
                                        Toll = new List<TollItemList>() { toll },
                                    };
                                    pairs.Add(key, receiptGroup);
                                }
                            }
                        }
                        // Each group becomes one row. Its item names are joined with line breaks,
                        // and its amount is the group's total.
                        foreach (var pair in pairs)
                        {
                            var value = pair.Value;
                            PrintBillModel2 md = new PrintBillModel2();
                            md.GroupKey = value.Key;
                            md.OrderNo = value.OrderNumber;
                            md.PayName = value.PayName;
                            md.TemplateName = value.TemplateName;
                            IEnumerable<string> itemNames = value.Toll.Select(c => c.ItemName);
                            md.BillName = String.Join("\n", itemNames);
                            List<string> amount = value.Toll.Select(c => c.PayAmt).ToList();
                            md.PayAmt = ConvertToTotalDouble(amount).ToString();
                            md.HandleName = selectedHandlePersions.DisplayName;
                            md.ChargeName = selectedChargePersion.DisplayName;
                            md.TemplateId = value.TemplateId;
                            md.BillInfo = item;
                            md.OrderIds = new List<string>() { item.OrderId };

                            md.XfFeeOrderDetailIds = value.Toll.Select(p => p.XfFeeOrderDetailId).ToList();

                            BillInfoItem binfo = new BillInfoItem();
                            binfo.TemplateNameId = value.TemplateId;
                            binfo.TemplateName = value.TemplateName;

                            binfo.TollItemList = value.Toll;
                            md.TollItems = value.Toll;

                            tmpModelData.Add(md);
                        }
                    }
                    #endregion
                }
                else if (_requiredOne == "2" && _requiredTwo == "1")
                {
                    #region
                    // 学号
                    var students = items.GroupBy(c => c.StuNumber);
                    // Orders are grouped by StuNumber, so each student's orders feed shared rows.
                    foreach (var student in students)
                    {
                        var orders = student.ToList();

                        Dictionary<string, KaiPiaoModel21> pairs = new Dictionary<string, KaiPiaoModel21>();
                        foreach (var sub in orders)
                        {
                            foreach (var toll in sub.BillingItemVOList)
                            {
                                // The key is the template only, so billing items of the same
                                // template across the student's orders pool their toll items in
                                // one group.
                                string key = toll.TemplateNameId;
                                if (pairs.ContainsKey(key))
                                {
                                    pairs[key].Toll.AddRange(toll.TollItemList);
                                }
                                else
                                {
                                    var receiptGroup = new KaiPiaoModel21()
                                    {
                                        PayName = sub.PayName,
                                        TemplateId = toll.TemplateNameId,
                                        TemplateName = toll.TemplateName
                                    };
                                    // When a new group has no Toll list yet, it starts from a copy
                                    // of this billing item's toll items, so the AddRange above
                                    // extends that copy.
                                    if (null == receiptGroup.Toll)
                                    {
                                        receiptGroup.Toll = toll.TollItemList.ToList();
                                    }
                                    pairs.Add(key, receiptGroup);
                                }
                            }
                        }
                        foreach (var pair in pairs)
                        {
                            PrintBillModel2 md = new PrintBillModel2();
                            IEnumerable<string> orderNumbers = orders.Select(c => c.OrderNumber);
                            // Every row of the student lists all of the student's order numbers,
                            // comma-joined, whether or not that order has this template.
                            // CheckBillNo later groups rows by this string.
                            md.OrderNo = string.Join(",", orderNumbers);
                            var value = pair.Value;
                            md.PayName = value.PayName;
                            md.GroupKey  = student.Key + "_" + value.TemplateId;
                            var val = value.Toll;
                            md.TemplateName = value.TemplateName;
                            var itemNames = val.Select(c => c.ItemName).ToList();
                            md.BillName = string.Join("\n", itemNames);
                            var amount = val.Select(c => c.PayAmt).ToList();

                            md.PayAmt = ConvertToTotalDouble(amount) ;
                            md.HandleName = selectedHandlePersions.DisplayName;
                            md.ChargeName = selectedChargePersion.DisplayName;
                            md.TemplateId = value.TemplateId;
                            // Student details come from the student's first order.
                            md.BillInfo = orders.FirstOrDefault();

                            BillInfoItem binfo = new BillInfoItem();
                            binfo.TemplateNameId = value.TemplateId;
                            binfo.TemplateName = value.TemplateName;

                            binfo.TollItemList = value.Toll;

                            // All of the student's order ids go onto the row, and from there into
                            // the save request's orderId.
                            md.OrderIds = orders.Select(c => c.OrderId).ToList();
                            md.XfFeeOrderDetailIds = value.Toll.Select(p => p.XfFeeOrderDetailId).ToList();
                            md.TollItems = value.Toll;
                            tmpModelData.Add(md);
                        }
                    }
                    #endregion
                }
                else if (_requiredOne == "2" && _requiredTwo == "2")
                {
                    #region
                    // 学号+学期+TemplateNameId
                    var students = items.GroupBy(c => c.StuNumber);
                    foreach (var student in students)
                    {
                        var orders = student.ToList();

                        Dictionary<string, KaiPiaoModel22> pairs = new Dictionary<string, KaiPiaoModel22>();
                        foreach (var sub in orders)
                        {
                            foreach (var toll in sub.BillingItemVOList)
                            {
                                foreach (var th in toll.TollItemList)
                                {
                                    // The key is student, term and template. For example, student
                                    // "S1" with template "T" items in terms "A" and "B" gives keys
                                    // "S1_A_T" and "S1_B_T".
                                    string key = student.Key + "_" + th.TermId + "_" + toll.TemplateNameId;
                                    if (pairs.ContainsKey(key))
                                    {
                                        pairs[key].Toll.Add(th);
                                    }
                                    else
                                    {
                                        var receiptGroup = new KaiPiaoModel22()
                                        {
                                            Key = key,
                                            TeamId = th.TermId,
                                            PayName = sub.PayName,
                                            TemplateName = toll.TemplateName,
                                            TemplateId = toll.TemplateNameId
                                        }; receiptGroup.Toll = new List<TollItemList>() { th };
                                        pairs.Add(key, receiptGroup);
                                    }


                                }
                            }
                        }
                        // Builds one row per key, each carrying all of the student's order numbers
                        // and order ids.
                        foreach (var pair in pairs)
                        {
                            PrintBillModel2 md = new PrintBillModel2();
                            IEnumerable<string> orderNumbers = orders.Select(c => c.OrderNumber);
                            md.OrderNo = string.Join(",", orderNumbers);

                            var value = pair.Value;
                            md.PayName = value.PayName;

                            var val = value.Toll;
                            md.TemplateName = value.TemplateName;
                            var itemNames = val.Select(c => c.ItemName).ToList();
                            md.BillName = string.Join("\n", itemNames);
                            var amount = val.Select(c => c.PayAmt).ToList();
                            md.PayAmt = ConvertToTotalDouble(amount);
                            md.GroupKey = value.Key;
                            md.TemplateId = value.TemplateId;
                            md.HandleName = selectedHandlePersions.DisplayName;
                            md.ChargeName = selectedChargePersion.DisplayName;
                            md.BillInfo = orders.FirstOrDefault();

                            BillInfoItem binfo = new BillInfoItem();
                            binfo.TemplateNameId = value.TemplateId;
                            binfo.TemplateName = value.TemplateName;

                            binfo.TollItemList = value.Toll;
                            md.TollItems = value.Toll;
                            md.OrderIds = orders.Select(c => c.OrderId).ToList();
                            md.XfFeeOrderDetailIds = value.Toll.Select(p => p.XfFeeOrderDetailId).ToList();

                            tmpModelData.Add(md);
                        }
                    }
                    #endregion
                }
                #endregion
                // The collection is replaced rather than edited, which raises one change
                // notification for DataSource.
                DataSource = new ObservableCollection<PrintBillModel2>(tmpModelData);
                // The new rows are numbered at once, replacing any bill text copied from the
                // server.
                SetBillSelectedBillText();
            }
            catch (Exception ex)
            {
                // An exception before the replacement leaves the old rows in place. One thrown
                // during numbering leaves the new rows partly numbered. Either way only a log
                // entry is written.
                Log.SaveAs("#开票数据有异常#" + ex.ToString());
            }
        }

        /// <summary>
        /// 金额转换；
        /// </summary>
        /// <param name="lst"></param>
        /// <returns></returns>
        private double ConvertToTotalDouble(IEnumerable<string> lst)
        {
            // Unparseable, null or empty amounts add 0, and an empty list gives 0.
            double results = 0;
            double tmp;
            foreach (var item in lst)
            {
                tmp = 0;
                // Parses with the invariant culture and allows thousands separators. For example,
                // "1,200.50", "abc" and "30" add up to 1230.5.
                double.TryParse(item, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out tmp);
                results += tmp;
            }
            return results;
        }

        /// <summary>
        /// 转换数据源
        /// </summary>
        /// <returns></returns>
        private List<PayItemContent> CombinDataSourceToJson()
        {
            // Builds one PayItemContent per row, in DataSource order, for rendering. An exception
            // is logged, and the items built so far are returned.
            List<PayItemContent> results = new List<PayItemContent>();
            try
            {
                foreach (var item in DataSource)
                {
                    PayItemContent json = new PayItemContent();
                    // Student fields come from the row's BillInfo: the source order, or the
                    // student's first order when orders were merged.
                    json.AdminClass = item.BillInfo.AdminClass;
                    json.AdmissionNum = item.BillInfo.AdmissionNum;
                    json.ChargeName = item.ChargeName;
                    json.HandleName = item.HandleName;
                    json.Enrollment = item.BillInfo.Enrollment;
                    json.EnrollmentName = item.BillInfo.EnrollmentName;
                    json.GradeName = item.BillInfo.GradeName;
                    json.Major = item.BillInfo.Major;
                    json.IdCard = item.BillInfo.IdCard;
                    json.OrderNumber = item.OrderNo;
                    // The row's order ids are comma-joined into one field.
                    json.OrderIds = string.Join(",", item.OrderIds);
                    json.PayName = item.PayName;
                    json.RegistrationNum = item.BillInfo.RegistrationNum;
                    json.StudentSex = item.BillInfo.StudentSex;
                    json.StuNumber = item.BillInfo.StuNumber;
                    List<BillInfoItem> infos = new List<BillInfoItem>();
                    BillInfoItem bifo = new BillInfoItem();
                    bifo.TemplateNameId = item.TemplateId;
                    bifo.TemplateName = item.TemplateName;
                    bifo.BillText = item.BillText;
                    bifo.BillTextPrefix = item.BillPrefix;
                    bifo.BillNum = item.BillNumber;
                    bifo.TollItemList = item.TollItems;
                    // Each item carries one billing entry holding the row's template, prefix, bare
                    // and full number, and toll items, with BillId as SelectedBillNumber.
                    bifo.SelectedBillNumber = item.BillId;
                    infos.Add(bifo);
                    json.BillingItemVOList = infos;
                    results.Add(json);
                }
            }
            catch (Exception ex)
            {
                Log.SaveAs(this.GetType(), "【方法异常】方法名称：CombinDataSourceToJson" + ex);

            }
            return results;
        }


        /// <summary>
        /// 预览票据
        /// </summary>
        private void PreviewBill()
        {
            try
            {
                // Preview needs a successful save first, since only that clears
                // _isRequirementEnable.
                if (_isRequirementEnable)
                {
                    ShowMessage("请先保存票据信息！");
                    return;
                }
                var printViewModel = new BatchPrintViewModel(true, true);

                // 预览票据-支持多个
                int idx = 1;
                var receipts = CombinDataSourceToJson();
                foreach (var item in receipts)
                {
                    // Each item is rendered on its own with the selected clerks' names, and the
                    // first value returned is used as the image file.
                    string file = ExcelHelper.AssemblyModelByObjOrSave(new List<PayItemContent>() { item }
                        , this.SelectedChargePersion.DisplayName, this.SelectedHandlePersions.DisplayName).First();
                    // Images are numbered from 1 in row order.
                    printViewModel.AddPhoto("", file, idx++, item);
                }
                Messenger.Default.Send(printViewModel, MessageTokenType.OpenBillBatchPrintWindow);
            }
            catch (Exception e)
            {
                // Any exception above is only logged, and the print window is not opened.
                Log.SaveAs(this.GetType(), "【方法异常】方法名称：PreviewBill" + e);
            }
        }


        public ICommand ConfimSaveCommand { get; set; }



        /// <summary>
        /// Starts true. CheckBillNo sets it false when there are no rows or a template lacks a
        /// positive numeric bill text, and a successful save also sets it false.
        /// </summary>
        private bool _confimEnabled = true;

        public bool ConfimEnabled
        {
            get { return _confimEnabled; }
            set { Set(ref _confimEnabled, value); }
        }

        /// <summary>
        /// 检查票据号并生成保存请求
        /// </summary>
        private void CheckBillNo()
        {
            // Without rows there is nothing to confirm.
            if (null == DataSource)
            {
                this.ConfimEnabled = false;
                return;
            }
            var server = SimpleIoc.Default.GetInstance<IPrintBillServer>();
            List<BillOrderVoItem> billOrderVOList = new List<BillOrderVoItem>();

            Dictionary<string, string> maxNos = new Dictionary<string, string>();
            // For each template, the largest numeric BillText is found, keeping its original text.
            var templateGroups = DataSource.GroupBy(p => p.TemplateId);
            foreach (var item in templateGroups)
            {
                var billTexts = item.ToList().Select(c => c.BillText).ToList();

                int maxNo = 0;
                string maxstr = "0";
                foreach (var billText in billTexts)
                {
                    int i;
                    int.TryParse(billText, out i);
                    // For example, texts "0007", "0012" and "abc" parse to 7, 12 and 0, so maxstr
                    // is "0012" with its leading zeros kept. Text that fails to parse or overflows
                    // int counts as 0.
                    if (i > maxNo) { maxNo = i; maxstr = billText; }
                }
                if (maxNo > 0)
                {
                    maxNos.Add(item.Key, maxstr);
                }

            }
            // Every template needs a positive number. Otherwise confirm is disabled, and
            // _saveRequest keeps whatever an earlier call put in it.
            if (maxNos.Count != templateGroups.Count())
            {
                this.ConfimEnabled = false;
                return;
            }

            // Makes one save entry per OrderNo. When orders were merged per student, that string
            // holds all of the student's order numbers, so each student gets a single entry.
            var orderGroups = DataSource.GroupBy(c => c.OrderNo);
            foreach (var item in orderGroups)
            {
                var rows = item.ToList();


                var bill = new BillOrderVoItem();
                // The entry's orderId is the first row's order ids, comma-joined.
                bill.orderId = string.Join(",", rows.FirstOrDefault().OrderIds);

                var templateAndBillNoteInfoVOLists = new List<templateAndBillNoteInfoVOItem>();
                foreach (var row in rows)
                {
                    // Rows without bill text are left out of the request.
                    if (string.IsNullOrEmpty(row.BillText)) continue;
                    // userId comes from the row's BillInfo.Id. When several rows qualify, the last
                    // one's value remains.
                    bill.userId = row.BillInfo.Id;
                    var templateBillObj = new templateAndBillNoteInfoVOItem();
                    templateBillObj.billNoteId = row.BillId;
                    templateBillObj.billNumber = row.BillText;
                    templateBillObj.prefix = row.BillPrefix;
                    // maxNumber is the largest number found for the row's template in the pass
                    // above.
                    if (maxNos.ContainsKey(row.TemplateId))
                    {
                        templateBillObj.maxNumber = maxNos[row.TemplateId];
                    }
                    else { continue; }
                    // specialtyItemIds is the row's XfFeeOrderDetailIds, comma-joined.
                    templateBillObj.specialtyItemIds = string.Join(",", row.XfFeeOrderDetailIds);
                    templateAndBillNoteInfoVOLists.Add(templateBillObj);
                }

                // Orders with no numbered rows are left out of the request.
                if (templateAndBillNoteInfoVOLists.Count > 0)
                {
                    bill.templateAndBillNoteInfoVOList = templateAndBillNoteInfoVOLists;
                    billOrderVOList.Add(bill);
                }
            }

            ///保存请求对象
            _saveRequest.billOrderVOList = billOrderVOList;
            // The clerk ids come from the current selections.
            _saveRequest.chargeId = SelectedChargePersion.Id;
            _saveRequest.handleId = SelectedHandlePersions.Id;
            // Every template is numbered, so confirm is enabled again, unless a save has already
            // succeeded.
            this.ConfimEnabled = _isRequirementEnable;




        }

        /// <summary>
        /// 保存开票信息——异步
        /// </summary>
        private async void SaveBillInfos()
        {
            // Sends _saveRequest exactly as CheckBillNo last built it; nothing is rebuilt before
            // sending.
            if (null == DataSource) return;
            var server = SimpleIoc.Default.GetInstance<IPrintBillServer>();
            var json = await server.SaveBillInfo(_saveRequest);


            // Only a Status of exactly 1 counts as success.
            if (null != json && json.Status == 1)
            {
                // After success, both confirming and the requirement controls are disabled, which
                // is also what lets PreviewBill run.
                ConfimEnabled = false;

                IsRequirementEnable = false;

                Messenger.Default.Send(false, MessageTokenType.OpenSaveBillInfoWindow);
            }
            else if (null != json)
            {
                ShowMessage("保存票据失败," + json.Message);
                Log.SaveAs($"#84#保存票据失败！ msg={json.Message} , result={json.Result}");
                // After a failed save, the books are fetched again, the rows renumbered and the
                // request rebuilt, so confirming again sends the new numbers.
                SetBillSelectedBillText();
                CheckBillNo();
            }
            else
            {
                // A null reply shows a general message without logging, then renumbers and
                // rebuilds the request in the same way as the failure above.
                ShowMessage("保存票据失败！");
                SetBillSelectedBillText();
                CheckBillNo();
            }
        }
    }
}
