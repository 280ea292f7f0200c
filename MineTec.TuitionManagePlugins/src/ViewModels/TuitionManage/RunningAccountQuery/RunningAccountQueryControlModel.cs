/*
 * Backs a paged query screen for running-account records. Initialize fills the filter drop-downs
 * through Load. Search() copies the current selections into a fresh QueryRunningAccountParamInfo,
 * and Search(int) sends it to ITuitionService.GetQueryRunningAccounnt twenty rows at a time and
 * refills RunningAccountItems. Paging through Navigate reuses the stored parameter object, so
 * filters edited after a search take effect only on the next Search(). The administrative-class
 * list is cut back to its leading "全部" entry when the org tree, grade or major selection changes,
 * and is refilled from QueryAdminClassDims when the admin-class box is clicked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using MineTec.TuitionManagePlugins.Helper;
using MineTec.TuitionManagePlugins.IServer;
using MineTec.TuitionManagePlugins.Models.JsonData;
using MineTec.TuitionManagePlugins.Models.JsonData.TuitionManage;
using MineTec.TuitionManagePlugins.Models.Model;
using MineTec.TuitionManagePlugins.Models.Model.Params;
using MineTec.TuitionManagePlugins.ViewModels.CommonModel;
using GalaSoft.MvvmLight.Ioc;
using MineTec.TuitionManagePlugins.ViewModels.CommonControlModel;

namespace MineTec.TuitionManagePlugins.ViewModels.TuitionManage.RunningAccountQuery
{
    public class RunningAccountQueryControlModel:PageModelBase
    {
        #region 字段

        /// <summary>
        /// Resolved from SimpleIoc in Initialize and used by Search(int); AdminSelectedChange
        /// resolves its own instance instead.
        /// </summary>
        private ITuitionService _tuitionService;

        private ObservableCollection<ChargeTermInfo> _chargeTermItems;
        private ObservableCollection<Json_NameBase> _searchTypeItems;
        private ObservableCollection<Json_NameBase> _operateTypeItems;
        private Json_NameBase _selectType;
        private Json_NameBase _selectOperateType;
        
        private DateTime _startDate;
        private DateTime _endDate;

        private ObservableCollection<StudentClassAndMajor> _majorItems;
        private StudentClassAndMajor _selectMajor;

        private ObservableCollection<StudentClassAndMajor> _classItems;
        private StudentClassAndMajor _selectClass;

        private ObservableCollection<AdminclassVo> _adminClassItems;
        private AdminclassVo _selectAdminClass;

        private ObservableCollection<PayTypeVo> _payTypeTtems;
        private PayTypeVo _selectPayType;

        private ChargeTermInfo _selectChargeTerm;

        private ObservableCollection<RunningAccountInfoModel> _runningAccountItems;

        /// <summary>
        /// Holds the filter of the last Search(). Navigate pages with it, and Search() replaces it
        /// with a new object each time, so no filter from an earlier query carries over.
        /// </summary>
        private QueryRunningAccountParamInfo _searchParam;
        #endregion

        #region 属性
        public ComboxTreeViewModel OrgTreeModel
        {
            get { return _orgTreeModel; }
            set { this.Set(() => OrgTreeModel, ref _orgTreeModel, value); }
        }
        public string SearchTypeValue
        {
            get { return _searchTypeValue; }
            set { this.Set(() => SearchTypeValue, ref _searchTypeValue, value); }
        }
        public ObservableCollection<RunningAccountInfoModel> RunningAccountItems
        {
            get { return _runningAccountItems; }
            set { this.Set(() => RunningAccountItems, ref _runningAccountItems, value); }
        }
        public ChargeTermInfo SelectChargeTerm
        {
            get { return _selectChargeTerm; }
            set { this.Set(() => SelectChargeTerm, ref _selectChargeTerm, value); }
        }
        public PayTypeVo SelectPayType
        {
            get { return _selectPayType; }
            set { this.Set(() => SelectPayType, ref _selectPayType, value); }
        }
        public ObservableCollection<PayTypeVo> PayTypeItems
        {
            get { return _payTypeTtems; }
            set { this.Set(() => PayTypeItems, ref _payTypeTtems, value); }
        }
        public AdminclassVo SelectAdminClass
        {
            get { return _selectAdminClass; }
            set { this.Set(() => SelectAdminClass, ref _selectAdminClass, value); }
        }
        public ObservableCollection<AdminclassVo> AdminclassItems
        {
            get { return _adminClassItems; }
            set { this.Set(() => AdminclassItems, ref _adminClassItems, value); }
        }
        public StudentClassAndMajor SelectClass
        {
            get { return _selectClass; }
            set { this.Set(() => SelectClass, ref _selectClass, value); }
        }
        public ObservableCollection<StudentClassAndMajor> ClassItems
        {
            get { return _classItems; }
            set { this.Set(() => ClassItems, ref _classItems, value); }
        }
        public StudentClassAndMajor SelectMajor
        {
            get { return _selectMajor; }
            set { this.Set(() => SelectMajor, ref _selectMajor, value); }
        }
        public ObservableCollection<StudentClassAndMajor> MajorItems
        {
            get { return _majorItems; }
            set { this.Set(() => MajorItems, ref _majorItems, value); }
        }
        public string BillNo
        {
            get { return _billNo; }
            set { this.Set(() => BillNo, ref _billNo, value); }
        }
        public DateTime EndDate
        {
            get { return _endDate; }
            set { this.Set(() => EndDate, ref _endDate, value); }
        }
        public DateTime StartDate
        {
            get { return _startDate; }
            set { this.Set(() => StartDate, ref _startDate, value); }
        }
        public Json_NameBase SelectOperateType
        {
            get { return _selectOperateType; }
            set { this.Set(() => SelectOperateType, ref _selectOperateType, value); }
        }
        public Json_NameBase SelectType
        {
            get { return _selectType; }
            set { this.Set(() => SelectType, ref _selectType, value); }
        }
        public ObservableCollection<Json_NameBase> OperateTypeItems
        {
            get { return _operateTypeItems; }
            set { this.Set(() => OperateTypeItems, ref _operateTypeItems, value); }
        }
        public ObservableCollection<Json_NameBase> SearchTypeItems
        {
            get { return _searchTypeItems; }
            set { this.Set(() => SearchTypeItems, ref _searchTypeItems, value); }
        }
        public ObservableCollection<ChargeTermInfo> ChargeTermItems
        {
            get { return _chargeTermItems; }
            set { this.Set(() => ChargeTermItems, ref _chargeTermItems, value); }
        }
        #endregion

        /// <summary>
        /// Assigns backing fields directly, so no change notification is raised for these initial
        /// values. The collections must exist before Load runs, because Load clears and fills them.
        /// The org tree's selection change is wired to InitAdminClass, so picking another
        /// organisation drops the admin classes loaded for the previous one.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            _chargeTermItems = new ObservableCollection<ChargeTermInfo>();
            _searchTypeItems = new ObservableCollection<Json_NameBase>();
            _operateTypeItems = new ObservableCollection<Json_NameBase>();
            _majorItems = new ObservableCollection<StudentClassAndMajor>();
            _classItems = new ObservableCollection<StudentClassAndMajor>();
            _adminClassItems = new ObservableCollection<AdminclassVo>();
            _payTypeTtems = new ObservableCollection<PayTypeVo>();
            _runningAccountItems = new ObservableCollection<RunningAccountInfoModel>();
            _searchParam = new QueryRunningAccountParamInfo();
            _tuitionService = GalaSoft.MvvmLight.Ioc.SimpleIoc.Default.GetInstance<ITuitionService>();
            // Both dates default to the current moment, and Search sends only the date part, so
            // the default range covers today alone.
            _startDate = DateTime.Now;
            _endDate = DateTime.Now;
            _orgTreeModel = new ComboxTreeViewModel(true);
            _orgTreeModel.OrgSelectedItemChange = new RelayCommand(InitAdminClass);
            Load();
        }
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            SearchCommand = new RelayCommand(Search);
            CheckedChangeCommand = new RelayCommand<bool>(CheckedChange);
            AdminClassMouseLeftButtonDownCommand = new RelayCommand(AdminSelectedChange);
            StudentClassChangedCommand = new RelayCommand<StudentClassAndMajor>(StudentClassSelectedCommand);
            StudentMaiorChangedCommand = new RelayCommand<StudentClassAndMajor>(StudentMaiorSelectedCommand);
        }

        /// <summary>
        /// Applies the given check state to every row currently listed, which is only the page
        /// loaded last.
        /// </summary>
        private void CheckedChange(bool isChecked)
        {
            foreach (RunningAccountInfoModel model in _runningAccountItems)
            {
                model.IsChecked = isChecked;
            }
        }

        /// <summary>
        /// A null selection leaves its parameter unset. The "全部" entries added by Load are not
        /// null, so choosing one sends its empty-string Id instead. Text inputs are trimmed, and
        /// blank text leaves the parameter unset.
        /// </summary>
        private void Search()
        {
            _searchParam = new QueryRunningAccountParamInfo();
            if (null != SelectChargeTerm)
            {
                _searchParam.TermId = SelectChargeTerm.Id;
            }
            if (null != _selectType)
            {
                _searchParam.StuSelType = _selectType.Id;
            }
            if (!string.IsNullOrEmpty(_searchTypeValue))
            {
                _searchParam.StuSelValue = _searchTypeValue.Trim();
            }
            if (null != _selectClass)
            {
                _searchParam.GradeId = _selectClass.Id;
            }
            if (null != _selectMajor)
            {
                _searchParam.SpecialtyId = _selectMajor.Id;
            }
            if (null != _selectAdminClass)
            {
                _searchParam.AdminClassId = _selectAdminClass.Id;
            }
            if (null != _selectOperateType)
            {
                _searchParam.FeeType = _selectOperateType.Id;
            }
            // IsPrint is always false, and OperationUserName and SystemId are always empty,
            // whatever the screen shows.
            _searchParam.IsPrint = false;
            // Time of day is dropped, so picking the same day for both bounds yields identical
            // begin and end strings.
            _searchParam.BeginOperationDate = _startDate.ToString("yyyy-MM-dd");
            _searchParam.EndOperationDate = _endDate.ToString("yyyy-MM-dd");
            if (!string.IsNullOrEmpty(_billNo))
            {
                _searchParam.PaperNumber = _billNo.Trim();
            }
            _searchParam.OperationUserName = string.Empty;
            _searchParam.SystemId = "";
            _searchParam.LoginUserId = CommonConst.UserId;
            if (null != _selectPayType)
            {
                _searchParam.PayWay = _selectPayType.Id;
            }
            if (null != _orgTreeModel)
            {
                _searchParam.OrgId = _orgTreeModel.GetSelectTreeId();
            }
            // Each new filter starts again from page 1.
            InitPage();
            Search(1);
        }

        /// <summary>
        /// This is async void, so callers such as Navigate do not wait for it and get no exception
        /// back from the service call. It requests a fixed page size of 20. A null result or a
        /// Status below 1 shows a failure message and leaves the previous rows in place, because
        /// the list is cleared only after that check.
        /// </summary>
        private async void Search(int pageNumber)
        {
            IsShowloadControl = true;
            Json_QueryRunningAccounnt result = await _tuitionService.GetQueryRunningAccounnt(pageNumber, 20, CommonConst.UsePluginNumber,
                _searchParam);
            if (null == result || result.Status < 1)
            {
                IsShowloadControl = false;
                ShowMessage("收支流水查询失败。");
                return;
            }
            var contents = result.Result;
            // Page info is loaded before the content checks, so it is updated even when the page
            // turns out empty.
            LoadPageInfo(contents);
            _runningAccountItems.Clear();
            // A null Result or Content leaves the list empty with no message. An empty Content
            // list shows the no-data message.
            if (null != contents && null != contents.Content)
            {
                if (contents.Content.Count < 1)
                {
                    IsShowloadControl = false;
                    ShowMessage("没有查询到任何数据。");
                    return;
                }
                // Index restarts at 1 for each page fetched. For example, the first row of page 2
                // is also numbered 1.
                int index = 1;
                contents.Content.ForEach(item =>
                {
                    _runningAccountItems.Add(new RunningAccountInfoModel(item) {Index = index++});
                });
            }
            IsShowloadControl = false;
        }

        /// <summary>
        /// Pages with the stored _searchParam, not the current screen selections.
        /// </summary>
        protected override void Navigate(int number)
        {
            Search(number);
        }

        /// <summary>
        /// Every list except the search types gets a leading "全部" entry with an empty Id, and each
        /// selection defaults to its first entry. Calling it again rebuilds the lists from
        /// CommonDataHelper, since each list is cleared first.
        /// </summary>
        public void Load()
        {
            _chargeTermItems.Clear();
            _chargeTermItems.Add(new ChargeTermInfo() { Id = string.Empty, Name = "全部", TermName = "全部" });
            CommonDataHelper.UseableTerms.ForEach(item => _chargeTermItems.Add(item));
            // The sentinel makes the count at least 1, so this branch always runs. A term flagged
            // IsLifeTerm wins; otherwise the "全部" sentinel is selected.
            if (_chargeTermItems.Count > 0)
            {
                var lifeTerm = _chargeTermItems.FirstOrDefault(c => c.IsLifeTerm);
                SelectChargeTerm = lifeTerm??_chargeTermItems.FirstOrDefault();
            }
            _searchTypeItems.Clear();
            // This list gets no sentinel, so SelectType is null when QueryTypeList is empty, and
            // Search then leaves StuSelType unset.
            CommonDataHelper.QueryTypeList.ForEach(_searchTypeItems.Add);
            SelectType = _searchTypeItems.FirstOrDefault();

            _classItems.Clear();
            _classItems.Add(new StudentClassAndMajor() { Id = string.Empty, Name = "全部" });
            CommonDataHelper.StudentClass.ForEach(_classItems.Add);
            SelectClass = _classItems.FirstOrDefault();
            _majorItems.Clear();
            _majorItems.Add(new StudentClassAndMajor() { Id = string.Empty, Name = "全部" });
            CommonDataHelper.StudentMajor.ForEach(_majorItems.Add);
            SelectMajor = _majorItems.FirstOrDefault();
            _adminClassItems.Clear();
            _adminClassItems.Add(new AdminclassVo() { Id = string.Empty, Name = "全部" });
            CommonDataHelper.AdminClass.ForEach(_adminClassItems.Add);
            SelectAdminClass = _adminClassItems.FirstOrDefault();
            _operateTypeItems.Clear();
            _operateTypeItems.Add(new Json_NameBase() { Id = string.Empty, Name = "全部" });
            // Operation types are fixed: Id "1" (charge) or "2" (refund) is sent as FeeType, and
            // an empty Id is sent for "全部".
            _operateTypeItems.Add(new Json_NameBase() { Id = "1", Name = "收费" });
            _operateTypeItems.Add(new Json_NameBase() { Id = "2", Name = "退费" });
            SelectOperateType = _operateTypeItems.FirstOrDefault();
            _payTypeTtems.Clear();
            _payTypeTtems.Add(new PayTypeVo() { Id = string.Empty, Name = "全部" });
            CommonDataHelper.PayTypes.ForEach(_payTypeTtems.Add);
            SelectPayType = _payTypeTtems.FirstOrDefault();
        }
        /// <summary>
        /// 当专业变更
        /// </summary>
        /// <param name="obj"></param>
        private void StudentMaiorSelectedCommand(MineTec.TuitionManagePlugins.Models.Model.StudentClassAndMajor obj)
        {
            // The chosen major is ignored. Only the admin-class list is reset, so classes loaded
            // for an older major are not kept.
            InitAdminClass();
        }
        /// <summary>
        /// 当年级变更
        /// </summary>
        /// <param name="obj"></param>
        private void StudentClassSelectedCommand(MineTec.TuitionManagePlugins.Models.Model.StudentClassAndMajor obj)
        {
            // The chosen grade is ignored, as with the major handler; the admin-class list is
            // reset for the same reason.
            InitAdminClass();
        }

        /// <summary>
        /// Resets the list first so repeated clicks don't stack results, then appends the service's
        /// admin classes after the sentinel. The query passes the first selected org item's OrgNo,
        /// or null when that item is null, plus the selected grade and major Ids, which are empty
        /// for "全部". When the result or its list is null, the list stays at just the sentinel and
        /// no message is shown.
        /// </summary>
        private async void AdminSelectedChange()
        {
            base.LoadText = "正在查询...";
            IsShowloadControl = true;
            InitAdminClass();
            var server = SimpleIoc.Default.GetInstance<ITuitionService>();
            Json_QueryAdminClass result = await server.QueryAdminClassDims(_orgTreeModel.SelectedItems[0] != null ? _orgTreeModel.SelectedItems[0].OrgNo : null,_selectClass.Id, _selectMajor.Id);
            if (null != result && null != result.Result)
            {
                result.Result.ForEach(M =>
                {
                    _adminClassItems.Add(M);
                });
            }
            IsShowloadControl = false;
        }

        /// <summary>
        /// Keeps only the first entry, which Load makes the "全部" sentinel, and selects it. For
        /// example, with 5 entries RemoveRange(1, 4) leaves 1. With one entry or none, nothing
        /// changes, including the current selection.
        /// </summary>
        private void InitAdminClass()
        {
            if (_adminClassItems.Count > 1)
            {
                // The list is rebuilt from a copy rather than trimmed in place, so Clear raises a
                // single reset notification before the kept entry is re-added.
                List<AdminclassVo> kept = _adminClassItems.ToList();
                kept.RemoveRange(1,
                    _adminClassItems.Count - 1);
                _adminClassItems.Clear();
                kept.ForEach(_adminClassItems.Add);
                SelectAdminClass = _adminClassItems.FirstOrDefault();
            }
        }

        #region Command
        /// <summary>
        /// Starts empty rather than null; Search skips the bill number while it is blank.
        /// </summary>
        private string _billNo=string.Empty;

        /// <summary>
        /// Created in Initialize. Search reads its selected tree Id, and AdminSelectedChange reads
        /// its first selected item.
        /// </summary>
        private ComboxTreeViewModel _orgTreeModel;

        /// <summary>
        /// Free-text value for the chosen search type; Search trims it and sends it as StuSelValue
        /// only when it is not blank.
        /// </summary>
        private string _searchTypeValue;

        public ICommand SearchCommand { get; set; }
        public ICommand CheckedChangeCommand { get;  set; }

        public ICommand AdminClassMouseLeftButtonDownCommand { get; private set; }
        public ICommand StudentClassChangedCommand { get; private set; }
        public ICommand StudentMaiorChangedCommand { get; private set; }
        #endregion
    }
}
