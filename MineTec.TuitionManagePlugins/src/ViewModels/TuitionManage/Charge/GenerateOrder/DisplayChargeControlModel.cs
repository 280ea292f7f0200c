/*
 * Fetches a student's pending charge items for a selected term and exposes them as bindable rows
 * for a WPF view. Initialize resolves the tuition service, creates the collections and commands,
 * then fills the term list from shared cached data and preselects the current term. Once a student
 * is supplied through LoadStudentInfo, or the term command fires, the service is queried and each
 * returned fee becomes a ChargeFeelInfoModel row. The SearchCharge event wraps the query, raised
 * with true before it and false after it, and GetPayOrder later collects order details from the
 * rows.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Ioc;
using MineTec.TuitionManagePlugins.Helper;
using MineTec.TuitionManagePlugins.IServer;
using MineTec.TuitionManagePlugins.Models.JsonData.TuitionManage;
using MineTec.TuitionManagePlugins.Models.Model;
using MineTec.TuitionManagePlugins.ViewModels.CommonModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MineTec.TuitionManagePlugins.ViewModels.TuitionManage.Charge.GenerateOrder
{
    public class DisplayChargeControlModel : CommonModelBase
    {

        private string _hint;
        private ChargeTermInfoModel _selectTerm;
        private System.ComponentModel.BindingList<ChargeTermInfoModel> _termItems;
        private ITuitionService _tuitionService;
        private StudentInfo _studentInfo;
        private System.Collections.ObjectModel.ObservableCollection<ChargeFeelInfoModel> _chargeFeelItems;
        /// <summary>
        /// Raised with true before the service query starts and with false once it returns; it is
        /// not raised when the search is skipped for a missing term or student.
        /// </summary>
        public event SearchChargeHandel SearchCharge;

        /// <summary>
        /// A new GUID per instance, used as the prefix of messenger tokens and passed to each row,
        /// so tokens built from it differ between instances.
        /// </summary>
        public string VModelMesKey {
            get;
            private set;
        }

        /// <summary>
        /// HintText and HintVisible carry the service message, shown only when a search result has
        /// status 5.
        /// </summary>
        private string _hintText= string.Empty;

        private bool _hintVisible=false;

        public DisplayChargeControlModel()
        {
            VModelMesKey = System.Guid.NewGuid().ToString();
        }
       

        public System.Collections.ObjectModel.ObservableCollection<ChargeFeelInfoModel> ChargeFeelItems {
            get { return _chargeFeelItems; }
            set { Set("ChargeFeelItems", ref _chargeFeelItems, value); }
        }

        public System.ComponentModel.BindingList<ChargeTermInfoModel> TermItems {
            get { return _termItems; }
            set { Set("TermItems", ref _termItems, value); }
        }

        public string HintText {
            get { return _hintText; }
            set {
                Set("HintText", ref _hintText, value);
            }
        }

        public ChargeTermInfoModel SelectTerm {
            get { return _selectTerm; }
            set {
                Set("SelectTerm", ref _selectTerm, value);
            }
        }

        public bool HintVisible {
            get { return _hintVisible; }
            set {
                Set("HintVisible", ref _hintVisible, value);
            }
        }

        public System.Windows.Input.ICommand TermChangedCommand {
            get;
            set;
        }

        /// <summary>
        /// 全部缴费
        /// </summary>
        public System.Windows.Input.ICommand ChargeAllCommand {
            get;
            set;
        }

        protected override void Initialize()
        {
            base.Initialize();
            // Resolved from the MVVM Light container before Load runs, since every search goes
            // through this service.
            _tuitionService = SimpleIoc.Default.GetInstance<ITuitionService>();

            this._termItems = new System.ComponentModel.BindingList<ChargeTermInfoModel>();


            this._chargeFeelItems = new System.Collections.ObjectModel.ObservableCollection<ChargeFeelInfoModel>();

            this.TermChangedCommand = new GalaSoft.MvvmLight.CommandWpf.RelayCommand(() => this.TermChanged());
           

            this.ChargeAllCommand = new GalaSoft.MvvmLight.CommandWpf.RelayCommand(() => this.ChargeAll());

            // Must come after _termItems is created, because LoadTerm appends to it.
            this.Load();
        }

        private void ChargeAll()
        {
            // Each row applies its own full-payment logic first; then one message on the key plus
            // "DisplayUpdateTotalSummary" is sent for the totals.
            foreach (var item in this._chargeFeelItems)
            {
                item.ChargeAll();
            }

            GalaSoft.MvvmLight.Messaging.Messenger.Default.Send<bool>(true, this.VModelMesKey + "DisplayUpdateTotalSummary");
        }

        public void Load()
        {
            LoadTerm();
        }



        private void LoadTerm()
        {
            try
            {
                // If the shared cache is null, no terms are loaded and no term is selected. The
                // first term flagged IsCurryTerm becomes the selection; if none is flagged,
                // FirstOrDefault gives null and searches return early until a term is chosen.
                if (CommonDataHelper.TermItems != null)
                {
                    var selectValue = CommonDataHelper.TermItems.FirstOrDefault(item => item.ChargeTermInfo.IsCurryTerm == true);
                    CommonDataHelper.TermItems.ForEach(M => {
                        this._termItems.Add(M);
                    });
                    this._selectTerm = selectValue;
                }
            }
            catch (Exception) {

                throw;
            }
        }

        private void TermChanged()
        {
            lock (loadLock)
            {
                this.SearchChargeItems();
            }
        }

        public void LoadStudentInfo(StudentInfo info)
        {
            _studentInfo = info;
            lock (loadLock) {
                this.SearchChargeItems();
            }
        }

        /// <summary>
        /// Static, so one lock object is shared by every instance of this view model.
        /// </summary>
        private static object loadLock = new object();

        /// <summary>
        /// Needs both a selected term and a student; otherwise it returns at once.
        /// </summary>
        private async System.Threading.Tasks.Task SearchChargeItems(){
            if (this._selectTerm == null||this._studentInfo==null)
                return;
            this.OnSearchCharge(true);
            var result = await this._tuitionService.SearchChargeItems2(this._studentInfo.Id
                , this._studentInfo.SpecialtyId, this._studentInfo.GradeId
                , this._studentInfo.EnrollType, this._selectTerm.ChargeTermInfo.Id);
            this.OnSearchCharge(false);
            // Cleared after the await and before the status check, so a failed query leaves the
            // list empty instead of keeping the previous items.
            this._chargeFeelItems.Clear();
            // A null result or a status below 1 counts as failure and shows an error message;
            // status 5 still goes on to build rows after setting the hint.
            if (result == null||result.Status<1) {
                this.ShowMessage("查询学生待缴费项目失败！");
                return;
            }

            if (result.Status == 5)
            {
                HintText = result.Message;
                HintVisible = true;
            }
            else {
                HintVisible = false;
            }
            var items = result.Result;
            List<ChargeFeelInfoModel> viewItems = new List<ChargeFeelInfoModel>();
            // Flattens terms into one row list: a result with two terms of three fees each yields
            // six rows, each given its term name, exemption amount, and the student's room type,
            // selected term id and student id.
            if (items != null) {
                if (items.Count > 0) {
                    foreach (var term in items)
                    {
                        foreach (var feelItem in term.FeeInfoList)
                        {
                            ChargeFeelInfoModel model = new ChargeFeelInfoModel(feelItem,term.TermName,feelItem.ExemptAmt,this.VModelMesKey);
                            model.SetCurDormitory(this._studentInfo.RoomTypeId, this._selectTerm.ChargeTermInfo.Id,this._studentInfo.Id);
                            viewItems.Add(model);
                        }
                    }
                    viewItems.ForEach(this._chargeFeelItems.Add);
                }
            }
            
        }

        private void OnSearchCharge(bool isSearch) {
            if (this.SearchCharge != null)
                this.SearchCharge(isSearch);
        }

        /// <summary>
        /// Runs only when enumerated; it then snapshots the rows with ToList, so changes to the
        /// collection during enumeration do not affect it, and skips rows whose GetOrderDetailInfo
        /// returns null.
        /// </summary>
        public IEnumerable<OrderDetailInfo> GetPayOrder(){
            var items = this._chargeFeelItems.ToList();
            foreach (var item in items)
            {
                var orderDetail = item.GetOrderDetailInfo();
                if (orderDetail != null)
                    yield return orderDetail;
            }
        }

        /// <summary>
        /// Empties only the fee rows; the term list, selected term and student stay as they are.
        /// </summary>
        public void ClearData() {
            this._chargeFeelItems.Clear();
        }

        public override void Cleanup()
        {

            base.Cleanup();
        }
    }
}
