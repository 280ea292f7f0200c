/*
 * Builds the per-template list of bill books used to set bill numbers before printing. Each
 * constructor fills AllBillNumbers by a different path: from a queried pay-bill result through the
 * asynchronous SearchBillNumbers followed by SetBillText, or from printable models through the
 * synchronous SearchBillNumbers2. Both paths count how many items use each template, drop
 * templates no item uses and attach that template's books. A selection change recomputes the
 * chosen book's numbers, and ConfirmCommand sets IsValid and sends the close message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using MineTec.TuitionManagePlugins.Helper;
using MineTec.TuitionManagePlugins.IServer;
using MineTec.TuitionManagePlugins.Models.Model;
using MineTec.TuitionManagePlugins.Models.JsonData.Bill;
using System.Windows.Controls;
using MineTec.TuitionManagePlugins.Models.Enum;
using System.Collections.ObjectModel;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;

namespace MineTec.TuitionManagePlugins.ViewModels.TuitionManage.Charge.PrintBill.PreviewImgsViewModel
{
    public class SetBillTextViewModel : CommonModelBase
    {
        private ObservableCollection<BillNumberInfo> allBillNumbers;
        /// <summary>
        /// Bound list holding one BillNumberInfo per template; the setter raises change
        /// notification so replacing the whole collection refreshes the view.
        /// </summary>
        public ObservableCollection<BillNumberInfo> AllBillNumbers
        {
            get
            {
                return this.allBillNumbers;
            }
            set
            {
                this.allBillNumbers = value;
                this.RaisePropertyChanged(() => AllBillNumbers);
            }
        }
        /// <summary>
        /// Resolved from the SimpleIoc container in both constructors and used for the bill-book
        /// query.
        /// </summary>
        IPrintBillServer mPrintBillServer;
        #region 属性

        /// <summary>
        /// Source pay bills for the first constructor's path; when null, SearchBillNumbers returns
        /// without clearing AllBillNumbers or calling SetBillText.
        /// </summary>
        Json_QueryPayBill billList;
        Json_QueryPayBill BillList
        {
            get
            {
                return billList;
            }
            set
            {
                this.billList = value;
            }
        }
        /// <summary>
        /// Set to false by both constructors and to true only in ConfirmSelectedCommand, so it
        /// records whether the user confirmed.
        /// </summary>
        public bool IsValid
        {
            get;
            set;
        }
        #endregion
        #region 命令
        public ICommand ConfirmCommand
        {
            get;
            private set;
        }
        /// <summary>
        /// 选择事件
        /// </summary>
        public ICommand SelectionChanged
        {
            get;
            private set;
        }
        #endregion
        public SetBillTextViewModel(Json_QueryPayBill billList)
        {
            this.mPrintBillServer = GalaSoft.MvvmLight.Ioc.SimpleIoc.Default.GetInstance<IPrintBillServer>();
            this.AllBillNumbers = new ObservableCollection<BillNumberInfo>();
            this.BillList = billList;
            IsValid = false;
            // InitializeData is started without being awaited, so the constructor returns before
            // the query finishes and AllBillNumbers fills in afterwards.
            this.InitializeData();
        }
        public SetBillTextViewModel(IEnumerable<PrintBillModel> dataSource)
        {
            this.mPrintBillServer = GalaSoft.MvvmLight.Ioc.SimpleIoc.Default.GetInstance<IPrintBillServer>();
            this.AllBillNumbers = new ObservableCollection<BillNumberInfo>();
            IsValid = false;
            // This path queries synchronously, so AllBillNumbers is complete when the constructor
            // returns; BillList stays null here.
            this.SearchBillNumbers2(dataSource);
        }
        /// <summary>
        /// Both commands are assigned only in this override, not in the constructors.
        /// </summary>
        protected override void RegisterEvent()
        {
            ConfirmCommand = new RelayCommand(ConfirmSelectedCommand);
            SelectionChanged = new RelayCommand<object>(SelecteChanedCommand);
        }
        #region 事件处理函数
        /// <summary>
        /// Handles a book choice; the parameter must be a BillNumberInfo with SelectedItem set.
        /// NotNum becomes the count of the expanded, sorted number list, not the book's
        /// NotUseNumber.
        /// </summary>
        private void SelecteChanedCommand(object obj)
        {
            BillNumberInfo item=obj as BillNumberInfo;
            item.BillNumber = ExportHelper.ConvertBillNumbersByList(item.SelectedItem.Number.ToList()).OrderBy(M=>M).ToList();
            item.NotNum = item.BillNumber == null ? 0 : item.BillNumber.Count;
        }
        private void ConfirmSelectedCommand()
        {
            this.IsValid = true;
            // IsValid is set before the message goes out, so a listener that reacts to it can
            // already read the confirmed state.
            Messenger.Default.Send<bool>(false, MessageTokenType.ClosedSetBillNumberText);
        }
        private void SelectedChanged(object obj)
        {
            BillNumberInfo item = obj as BillNumberInfo;
            
        }
        #endregion
        #region 操作数据
        private async Task InitializeData()
        {   
            await this.SearchBillNumbers();
        }
        public async Task SearchBillNumbers()
        {
            //缴费单的模板集合
            List<BillInfoItem> payInfo = new List<BillInfoItem>();
            if (null != this.BillList)
            {
                // Flattens the billing items of every pay bill so each template's use can be
                // counted; for example, three items whose TemplateNameId is A give template A an
                // InvoiceNum of 3.
                this.BillList.Result.Content.ToList().ForEach(M => payInfo.AddRange(M.BillingItemVOList));
                //清除之前的查询
                this.AllBillNumbers.Clear();
                //查询票据
                Json_QueryBillInfo billJson = await this.mPrintBillServer.SeaechBillNumbers();
                foreach (var items in billJson.Result)
                {
                    BillNumberInfo billInfoMod = new BillNumberInfo();
                    billInfoMod.InvoiceNum = payInfo.Where(M => M.TemplateNameId.Equals(items.Id)).Count();
                    if (billInfoMod.InvoiceNum < 1)
                    {
                        continue;
                    }
                    // A missing book list becomes empty, which SetBillText then marks invalid.
                    billInfoMod.BillBooks = items.BillNumberInfoVOList == null ? new List<BillNumberInfoVOList>() : items.BillNumberInfoVOList.ToList();
                    billInfoMod.TemplateName = items.Name;
                    billInfoMod.TemplateId = items.Id;
                    this.AllBillNumbers.Add(billInfoMod);

                }
            }
            else
            {

                return;
            }
            this.SetBillText();
        }
        public void SearchBillNumbers2(IEnumerable<PrintBillModel> datasource)
        {
            if (null == datasource)
            {
                return;
            }
            if (datasource.Count() < 1)
            {
                return;
            }
            // Grouping by TemplateId turns each group's size into the number of bills needed from
            // that template.
            var billsByTemplate = datasource.GroupBy(p => p.TemplateId);
           
            //查询票据
            Json_QueryBillInfo billJson = this.mPrintBillServer.SearchBillNumbers2();
            // A null result or a Status below 1 stops here with a message and leaves the existing
            // list untouched.
            if (null == billJson || billJson.Status<1)
            {
                this.ShowMessage("查询票据号失败，请确保有票据本并有足够的票据号。");
                return;
            }
            this.AllBillNumbers.Clear();
            foreach (var items in billJson.Result)
            {
                //保存票据
                if (null == items.BillNumberInfoVOList)
                {
                    items.BillNumberInfoVOList = new List<BillNumberInfoVOList>();
                }
                BillNumberInfo billInfoMod = new BillNumberInfo();
                billInfoMod.BillBooks = items.BillNumberInfoVOList.ToList();
                billInfoMod.TemplateName = items.Name;
                billInfoMod.TemplateId = items.Id;
                
                //判断此票据是否被使用
                var info = billsByTemplate.FirstOrDefault(c => c.Key == items.Id);
                // Templates that no model references are left out of the list entirely.
                if (null == info) { continue; }
                billInfoMod.InvoiceNum = info.ToList().Count;
                if (billInfoMod.InvoiceNum < 1)
                {
                    continue;
                }
                // Picks the first book with enough unused numbers for this print, so NotUseNumber
                // must be numeric. Example: three models use template A and its books report "2"
                // and "10"; 2 >= 3 fails, the second book is chosen and NotNum becomes 10.
                var billJsonInfo = billInfoMod.BillBooks.FirstOrDefault(p=>int.Parse(p.NotUseNumber)>= billInfoMod.InvoiceNum);
                
                //判断此票据号是否符合本次打印的数量
                if (null == billJsonInfo)
                {
                    // The template is still added below, flagged invalid and with no SelectedItem,
                    // so the view can show it.
                    billInfoMod.IsValid = false;
                }
                else
                {
                    billInfoMod.SelectedItem = billJsonInfo;
                    int unusedCount = 0;
                    int.TryParse(billJsonInfo.NotUseNumber, out unusedCount);
                    billInfoMod.NotNum = unusedCount;
                }
                //将票据添加给界面显示
                this.AllBillNumbers.Add(billInfoMod);
            }
        }
        /// <summary>
        /// Runs only after SearchBillNumbers has built the list, choosing a book and deriving its
        /// numbers for each template.
        /// </summary>
        private void SetBillText()
        {
            foreach(var items in this.AllBillNumbers)
            {
                // Always selects the first book. A template with no books left keeps no
                // SelectedItem and is marked invalid, as in SearchBillNumbers2.
                items.SelectedItem = items.BillBooks.FirstOrDefault();
                if (null == items.SelectedItem) { items.IsValid = false; continue; }
                items.BillNumber = ExportHelper.ConvertBillNumbersByList(items.SelectedItem.Number.ToList()).OrderBy(M => M).ToList();
                // NotNum here counts the expanded numbers of the chosen book, rather than parsing
                // NotUseNumber as SearchBillNumbers2 does.
                items.NotNum = items.BillNumber.Count;
            }
        }
        #endregion
    }
}
