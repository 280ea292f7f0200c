/*
 * Runs a tuition refund page. A search by term, query type, value and admin class fills a paged
 * student list, a flagged row becomes SelectedStudent, and Commit saves a refund for that student.
 * Selection drives a chain of server calls: setting SelectedStudent loads the student's fee
 * standards for the selected term, choosing a standard through SelXfStandardID loads the
 * refundable detail rows, and Commit reads those rows back. The selected term and student are
 * shared by every query. The service they all use is resolved in RegisterEvent, so that override
 * must run before any command fires, while Initialize fills the lists the filters bind to.
 */
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Messaging;
using MineTec.TuitionManagePlugins.Helper;
using MineTec.TuitionManagePlugins.IServer;
using MineTec.TuitionManagePlugins.Models;
using MineTec.TuitionManagePlugins.Models.Enum;
using MineTec.TuitionManagePlugins.Models.JsonData;
using MineTec.TuitionManagePlugins.Models.JsonData.TuitionManage;
using MineTec.TuitionManagePlugins.Models.Model;
using MineTec.TuitionManagePlugins.ViewModels.TuitionManage.Charge;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace MineTec.TuitionManagePlugins.ViewModels.TuitionManage.ChargeStuSelValue
{
    /// <summary>
    /// Paging reaches this class through the Navigate override, and Search is the only place the
    /// student list is reloaded.
    /// </summary>
    public class RefundControlModel : PageModelBase
    {
        /// <summary>
        /// Rows of the current result page; stays null until the first search returns data, after
        /// which the same collection is cleared and refilled.
        /// </summary>
        private ObservableCollection<StudentRefundInfo> _datasource;
        private ObservableCollection<PayTypeVo> _paytypes = new ObservableCollection<PayTypeVo>();
        private ObservableCollection<ChargeTermInfo> _termItems;
        private ChargeTermInfo _selectTerm;
        private ObservableCollection<AdminclassVo> _adminclasslst;
        private IRefundServer _service;
        private StudentRefundInfo _student;
        private string _reason;
        private string _remark;
        private string _date;
        private string _way;
        private string _stuSelValue;
        private string _stuSelType;
        private List<Json_NameBase> _dataStuType;
        private string _selAdminClass;
        /// <summary>
        /// Null until the first student is chosen, then cleared and refilled for each student;
        /// after a successful load it holds a "全部" entry with an empty TypeId at index 0.
        /// </summary>
        private ObservableCollection<XFStandardVo> _xfStandard = null;
        private string _selXfStandardId;
        /// <summary>
        /// Detail rows for the chosen standard; Commit reads the refund amounts typed into them and
        /// checks each against its paid amount.
        /// </summary>
        private ObservableCollection<RefundDetailVo> _detaildatas = new ObservableCollection<RefundDetailVo>();
        /// <summary>
        /// Assigned directly in RegisterEvent rather than through Set, so no change notification is
        /// raised for it there.
        /// </summary>
        private RefundDataGridClounmVisible _cloumnVisibleMD;
        /// <summary>
        /// Cleared just before the save is built and restored in the finally block, so a second
        /// Commit while the save awaits is ignored, while an early return or an exception still
        /// re-enables it.
        /// </summary>
        bool _canSubmit = true;     //防止重复提交

        public ObservableCollection<StudentRefundInfo> DataSource
        {
            get { return _datasource; }
            set { Set(ref _datasource, value); }
        }
        public List<Json_NameBase> StuTypeDatas
        {
            get { return _dataStuType; }
            set { Set(ref _dataStuType, value); }
        }
        public StudentRefundInfo SelectedStudent
        {
            get { return _student; }
            set
            {
                // The equality check keeps StudentChanged from reloading standards when the same
                // row is assigned again; assigning null still runs StudentChanged, which returns
                // at once.
                if (_student != value)
                {
                    Set(ref _student, value);
                    StudentChanged();
                }
            }
        }
        public string StuSelType
        {
            get { return _stuSelType; }
            set { Set(ref _stuSelType, value); }
        }
        public string StuSelValue
        {
            get { return _stuSelValue; }
            // Null becomes "" and other input is trimmed, so "  1001 " is sent to the query as
            // "1001".
            set { Set(ref _stuSelValue, string.IsNullOrEmpty(value) ? "" : value.Trim()); }
        }
        public string SelAdminClass
        {
            get { return _selAdminClass; }
            set { Set(ref _selAdminClass, value); }
        }
        public string Reason
        {
            get { return _reason; }
            set { Set(ref _reason, value); }
        }
        public string Remark
        {
            get { return _remark; }
            set { Set(ref _remark, value); }
        }
        public string RefundDate
        {
            get { return _date; }
            set { Set(ref _date, value); }
        }
        public string RefundSelectedWay
        {
            get { return _way; }
            set { Set(ref _way, value); }
        }

        public ObservableCollection<PayTypeVo> PayTypeDatas
        {
            get { return _paytypes; }
            set { Set(ref _paytypes, value); }
        }
        public ObservableCollection<ChargeTermInfo> TermItems
        {
            get { return _termItems; }
            set { Set(ref _termItems, value); }
        }
        public ChargeTermInfo SelectTerm
        {
            get { return _selectTerm; }
            set { Set(ref _selectTerm, value); }
        }
        public ObservableCollection<AdminclassVo> AddminClassDatas
        {
            get { return _adminclasslst; }
            set { Set(ref _adminclasslst, value); }
        }
        public ObservableCollection<XFStandardVo> XFStandardDatas
        {
            get { return _xfStandard; }
            set { Set(ref _xfStandard, value); }
        }

        public string SelXfStandardID
        {
            get { return _selXfStandardId; }
            set
            {
                // XFStandardChange runs on every assignment, even when the id is unchanged, so
                // each assignment reloads the detail rows; StudentChanged relies on this to fill
                // them after picking a default standard.
                Set(ref _selXfStandardId, value);
                XFStandardChange();
            }
        }

        public ObservableCollection<RefundDetailVo> RefunDetaiDatas
        {
            get { return _detaildatas; }
            set { Set(ref _detaildatas, value); }
        }

        public RefundDataGridClounmVisible CloumnModle
        {
            get { return _cloumnVisibleMD; }
            set { Set(ref _cloumnVisibleMD, value); }
        }

        public ICommand QueryRefundXStudentByConditionCommand { get; set; }
        public ICommand CommitCommand { get; set; }
        public ICommand StudentSelCommand { get; set; }
        public ICommand OpenHistoryWinCommand { get; set; }

        protected override void RegisterEvent()
        {
            // The base registration runs first; the service resolved here is used by every query
            // and by Commit, so the commands below must not fire before this has run.
            base.RegisterEvent();
            _cloumnVisibleMD = new RefundDataGridClounmVisible();
            this._service = SimpleIoc.Default.GetInstance<IRefundServer>();
            this.StudentSelCommand = new GalaSoft.MvvmLight.Command.RelayCommand(this.SelectStudentChange);
            this.QueryRefundXStudentByConditionCommand = new GalaSoft.MvvmLight.Command.RelayCommand(this.QueryRefundXStudentByCondition);
            this.CommitCommand = new GalaSoft.MvvmLight.Command.RelayCommand(this.Commit);             //保存命令
            OpenHistoryWinCommand = new GalaSoft.MvvmLight.Command.RelayCommand(this.OpenHistoryWin);
        }

        /// <summary>
        /// 打开退费历史窗口
        /// </summary>
        private void OpenHistoryWin()
        {
            // A selected student is required; the history view model is then published on the
            // messenger under the OpenRefundHistoryWindow token for whatever listener opens the
            // window.
            if (null == SelectedStudent)
            {
                base.ShowMessage("请选择一条记录。");
                return;
            }
            // The history window receives the selected student together with the currently
            // selected term id; with no term selected, an empty term id is sent, as in Search.
            RefundHistoryViewModel viewModel = new RefundHistoryViewModel(this.SelectedStudent, null != SelectTerm ? SelectTerm.Id : "");
            Messenger.Default.Send(viewModel, MessageTokenType.OpenRefundHistoryWindow);
        }

        protected override void Initialize()
        {
            // The refund date starts as today in "yyyy/MM/dd", the same text Commit parses back
            // before sending.
            RefundDate = DateTime.Now.ToString("yyyy/MM/dd");
            List<PayTypeVo> source = new List<PayTypeVo>();
            // The placeholder has an empty Id and starts selected; combined with RefundSelectedWay
            // starting as "", Commit refuses to save until a real pay type is chosen.
            PayTypeVo placeholder = new PayTypeVo
            {
                Name = "请选择",
                IsSelected = true,
                Id = ""
            };
            source.Add(placeholder);

            source.Add(new PayTypeVo
            {
                Id = "01",

                Name = "现金"
            });

            source.Add(new PayTypeVo

            {

                Id = "02",

                Name = "POS机刷卡"
            });

            source.Add(new PayTypeVo
            {
                Id = "03",

                Name = "汇款"
            });

            source.Add(new PayTypeVo
            {
                Id = "04",

                Name = "银行代收"
            });

            source.Add(new PayTypeVo
            {
                Id = "05",

                Name = "贷款"
            });

            source.Add(new PayTypeVo
            {
                Id = "06",

                Name = "其它"
            });
            // Pay type Ids "01" to "06" are what Commit sends as PeferenceId once one is chosen.
            PayTypeDatas = new ObservableCollection<PayTypeVo>(source);
            //添加学期
            TermItems = new ObservableCollection<ChargeTermInfo>(CommonDataHelper.UseableTerms.ToList<ChargeTermInfo>());

            // Only a term flagged IsLifeTerm is preselected; when none is flagged SelectTerm stays
            // null, queries send an empty term id, and XFStandardChange loads nothing.
            if (TermItems.Count > 0)
            {
                SelectTerm = TermItems.FirstOrDefault<ChargeTermInfo>(item => item.IsLifeTerm);
            }
            List<AdminclassVo> sourceAdminClass = CommonDataHelper.AdminClass.ToList<AdminclassVo>();
            // An entry with an empty Id is put first so the admin class filter has a default row
            // to bind to.
            sourceAdminClass.Insert(0, new AdminclassVo
            {
                Id = "",
                Name = "全部"
            });
            AddminClassDatas = new ObservableCollection<AdminclassVo>(sourceAdminClass);

            //查询项目
            StuTypeDatas = CommonDataHelper.QueryTypeList;
            // Filters start on that empty admin class entry and on query type "1", and the pay
            // type starts on the placeholder.
            SelAdminClass = "";
            StuSelType = "1";
            RefundSelectedWay = "";
        }

        private void QueryRefundXStudentByCondition()
        {
            // Every new search starts at page 1, which Search turns into 0 before calling the
            // server.
            Navigate(1);
        }

        /// <summary>
        /// 保存学生退费
        /// </summary>
        private async void Commit()
        {
            // Checks run in this order before anything is sent: a student, a reason, then a pay
            // type; each failure shows a message and returns before _canSubmit is touched.
            if (null == SelectedStudent)
            {
                base.ShowMessage("请选择待退费的成员。");
                return;
            }

            if (string.IsNullOrEmpty(_reason))
            {
                base.ShowMessage("请输入退费原因。");
                return;
            }
            if (string.IsNullOrEmpty(RefundSelectedWay))
            {
                ShowMessage("请选择付款方式");
                return;
            }

            if (!_canSubmit) return;
            _canSubmit = false;

            try
            {
                // The header record copies the student's identity fields together with the reason,
                // remark and chosen standard id.
                Models.JsonData.TuitionManage.Json_SaveRefundXFStufeeRecord item = new Json_SaveRefundXFStufeeRecord();
                item.xfCollectStufeeRecordVO = new Json_XfCollectStufeeRecordVO();
                item.xfCollectStufeeRecordVO.stuId = _student.Id;
                item.xfCollectStufeeRecordVO.StuName = _student.Name;
                item.xfCollectStufeeRecordVO.Reason = _reason;
                item.xfCollectStufeeRecordVO.StuNumber = _student.StuNmuber;
                item.xfCollectStufeeRecordVO.RegNumber = _student.RegNumber;
                item.xfCollectStufeeRecordVO.CredentialNumber = _student.CredentialNumber;
                item.xfCollectStufeeRecordVO.CredentialType = _student.CredentialType;
                item.xfCollectStufeeRecordVO.Remark = _remark;
                item.xfCollectStufeeRecordVO.XfFeeSpecialtyStandardId = _selXfStandardId;
                // RefundDate holds the "yyyy/MM/dd" text set in Initialize. It is parsed back here
                // and sent as "yyyy-MM-dd", for example "2024/03/05" becomes "2024-03-05"; no date,
                // or one the current culture cannot parse, stops the submit.
                DateTime feeDate;
                if (!DateTime.TryParse(_date, out feeDate))
                {
                    ShowMessage("请选择退费日期。");
                    return;
                }
                item.xfCollectStufeeRecordVO.FeeDate = feeDate.ToString("yyyy-MM-dd");
                // With no term selected the term id is sent empty; PeferenceId carries the chosen
                // pay type Id.
                item.xfCollectStufeeRecordVO.XfFeeSysTermId = null != _selectTerm ? _selectTerm.Id : "";
                item.xfCollectStufeeRecordVO.PeferenceId = RefundSelectedWay;
                item.VoList = new List<Json_XFDetailVo>();
                //退费明细
                int count = RefunDetaiDatas.Count;
                for (int i = 0; i < count; i++)
                {
                    RefundDetailVo vo = RefunDetaiDatas.ElementAt(i);
                    double currentPayAmt = 0.0f;
                    double.TryParse(vo.CurrentPayAmt, out currentPayAmt);
                    if (currentPayAmt <= 0)
                    {
                        continue;
                    }
                    double payAmt = 0.0f;
                    double.TryParse(vo.PayAmt, out payAmt);
                    if (currentPayAmt > payAmt)
                    {
                        ShowMessage(vo.ItemName + " , 退费金额大于了可退金额，请修正后继续操作。");
                        return;
                    }
                    // FeeAmt is filled from the row's paid amount, not from its fee amount.
                    item.VoList.Add(new Json_XFDetailVo
                    {
                        FeeAmt = vo.PayAmt,
                        ItemId = vo.Id,
                        CurrentPayAmt = vo.CurrentPayAmt,
                        XfFeeSpecialtyStandardId = vo.XFFeeSpecialtyStandardId
                    });
                }
                // If every row was skipped nothing is sent, since the refund total would be 0.
                if (item.VoList.Count < 1)
                {
                    ShowMessage(_student.Name + "，退费总金额为0，不允许退费。");
                    return;
                }

                CommonHelper.Json.Json_ResposeResultBase obj = await _service.SaveRefundXFStufeeRecord(item);
                // A null reply or a Status below 1 (a refused refund is 0) is a failure, as in the
                // queries below.
                if (null == obj || obj.Status < 1)
                    ShowMessage(_student.Name + "，退费失败。");
                else
                {
                    // After a successful save the detail rows are reloaded for the same standard,
                    // so the refundable amounts shown reflect the refund just made.
                    XFStandardChange();
                    ShowMessage(_student.Name + ",退费成功。");
                }
            }
            finally
            {
                _canSubmit = true;
            }
        }

        /// <summary>
        /// 学生改变
        /// </summary>
        private async void StudentChanged()
        {
            // Nothing is loaded once the selection is cleared, which Search does before each new
            // query.
            if (null == _student) return;

            // With no term selected, an empty term id is sent, as in Search.
            string termId = null != _selectTerm ? _selectTerm.Id : "";
            string stuId = _student.Id;
            // The previous student's standards and detail rows are dropped first, so a failed or
            // empty query cannot leave them to be submitted for this student.
            if (null != _xfStandard) _xfStandard.Clear();
            RefunDetaiDatas.Clear();
            // The "全部" entry is built up front but is inserted only after a successful load, so a
            // failed or empty query leaves the standard list empty.
            XFStandardVo allEntry = new XFStandardVo();
            allEntry.TypeName = "全部";
            allEntry.TypeId = "";
            Json_GetXFFeeSpecialtyByTermAndStuId obj = await _service.GetXFFeeSpecialtyByTermAndStuId(termId, stuId, "", "", "");
            // Status and result are checked separately so a failed call and a successful but empty
            // answer show different messages.
            if (null == obj || obj.Status < 1)
            {
                ShowMessage("查询学生收费标准失败。");
                return;
            }
            if (null == obj.Result || obj.Result.Count < 1)
            {
                ShowMessage("没有查询到任何数据。");
                return;
            }

            if (null != _xfStandard)
            {
                _xfStandard.Clear();
                foreach (XFStandardVo xfVo in obj.Result)
                {
                    XFStandardDatas.Add(xfVo);
                }
            }
            else
            {
                XFStandardDatas = new ObservableCollection<XFStandardVo>(obj.Result);
            }

            // The default is the first standard flagged CurrentStandard, otherwise the first
            // returned; assigning SelXfStandardID then loads its detail rows.
            if (XFStandardDatas.Count > 0)
            {
                XFStandardVo selXF = XFStandardDatas.FirstOrDefault(c => c.CurrentStandard);
                if (null == selXF) selXF = XFStandardDatas.FirstOrDefault();
                SelXfStandardID = selXF.TypeId;
            }

            // The "全部" entry goes to index 0 only after the default is chosen, so it is never
            // picked automatically.
            XFStandardDatas.Insert(0, allEntry);
        }

        /// <summary>
        /// 查询数据
        /// </summary>
        /// <param name="number">序号</param>
        private async Task Search(int number)
        {
            // The current page, the standards and the detail rows are cleared and the selected
            // student dropped first, so nothing from the previous query can be submitted against
            // the new results.
            if (null != DataSource)
            {
                DataSource.Clear();
            }

            // Pages arrive 1-based and are sent 0-based: page 1 requests 0, page 3 requests 2.
            number--;
            if (null != XFStandardDatas)
            {
                XFStandardDatas.Clear();
            }
            if (null != RefunDetaiDatas)
            {
                RefunDetaiDatas.Clear();
            }
            SelectedStudent = null;

            string termId = "";
            if (null != _selectTerm)
            {
                termId = _selectTerm.Id;
            }

            var data = await _service.QueryRefundXStudentByCondition(termId, StuSelType, StuSelValue, _selAdminClass, number);
            // A null reply or result counts as a failure; LoadPageInfo runs before the empty
            // check, so paging info is updated even when the page has no rows.
            if (null == data || null == data.Result)
            {
                ShowMessage("查询退费学生失败");
                return;
            }

            LoadPageInfo(data.Result);
            if (data.Result.Content.Count < 1)
            {
                ShowMessage("没有查询到任何数据。");
                return;
            }
            // Reusing the existing collection keeps the grid bound to the same instance; only the
            // first successful search creates it.
            if (null != DataSource)
            {
                foreach (var student in data.Result.Content)
                {
                    DataSource.Add(student);
                }
            }
            else
            {
                DataSource = new ObservableCollection<StudentRefundInfo>(data.Result.Content);
            }
        }

        /// <summary>
        /// 加载指定页的数据
        /// </summary>
        /// <param name="number">页码</param>
        protected override async void Navigate(int number)
        {
            // The loading indicator covers the whole search; Search reports its own failures with
            // messages and returns normally, so the indicator is hidden on those paths too.
            IsShowloadControl = true;
            await Search(number);
            IsShowloadControl = false;
        }

        /// <summary>
        /// 选中某一项
        /// </summary>
        private void SelectStudentChange()
        {
            // The row is taken from the IsSelected flag on the data rows, not from the grid
            // selection. Submitting is re-enabled only when a pending save returns.
            SelectedStudent = DataSource.FirstOrDefault(M => M.IsSelected);
        }
        /// <summary>
        /// 标准发生变化
        /// </summary>
        private async void XFStandardChange()
        {
            // Needs both a term and a student, otherwise the current detail rows are left as they
            // are; the standard id is passed exactly as selected.
            if (null == _selectTerm || null == _student) return;
            var res = await _service.QueryRefundXFStufeeItemInfo(_selXfStandardId, _selectTerm.Id, _student.Id);

            if (null == res || res.Status < 1)
            {
                ShowMessage("查询可退金额失败。");
                return;
            }
            // Reusing the existing collection keeps the detail grid bound to the same instance
            // while its rows are replaced.
            if (null != RefunDetaiDatas)
            {
                RefunDetaiDatas.Clear();
                foreach (var detail in res.Result)
                {
                    //排空
                    detail.FeeAmt = detail.FeeAmt == null ? "0" : detail.FeeAmt;
                    detail.ExemptAmt = detail.ExemptAmt == null ? "0" : detail.ExemptAmt;
                    detail.ShouldAmt = detail.ShouldAmt == null ? "0" : detail.ShouldAmt;
                    detail.PayAmt = detail.PayAmt == null ? "0" : detail.PayAmt;
                    detail.CurrentPayAmt = detail.CurrentPayAmt == null ? "0" : detail.CurrentPayAmt;
                    RefunDetaiDatas.Add(detail);
                }
            }
            else
            {
                RefunDetaiDatas = new ObservableCollection<RefundDetailVo>(res.Result);
            }
        }
    }
}
