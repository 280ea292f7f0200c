/*
 * Drives a page for finding students whose fee standard can change and for confirming that change.
 * Initialize fills the filter lists and builds one shared search condition, and RegisterEvent
 * creates the paging settings and the commands. The filter commands and QueryTypeValue write into
 * that condition, so they depend on Initialize having run first. A search sends the condition and
 * the current page to the criterion change service, turns each returned student's fee items into
 * grid rows that share a per-student group key, and Navigate repeats the search for other pages.
 * Confirming a row gathers all of that student's rows, fetches the post-change data, and sends a
 * detail view model through the messenger, then searches again if that model reports an update.
 */
#region

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Messaging;
using MineTec.TuitionManagePlugins.Helper;
using MineTec.TuitionManagePlugins.IServer;
using MineTec.TuitionManagePlugins.Models.Enum;
using MineTec.TuitionManagePlugins.Models.JsonData;
using MineTec.TuitionManagePlugins.Models.JsonData.UserCriterionChange;
using MineTec.TuitionManagePlugins.Models.Model;
using MineTec.TuitionManagePlugins.Models.Model.Params;
using MineTec.TuitionManagePlugins.ViewModels.CommonControlModel;

#endregion

namespace MineTec.TuitionManagePlugins.ViewModels.UserCriterionChange
{
    /// <summary>
    ///     学生标准变更
    /// </summary>
    public class CriterionchangeViewModel : PageModelBase
    {
        /// <summary>
        ///     服务
        /// </summary>
        private readonly ICriterionChangeServer mCriterionChangeServer;

        /// <summary>
        /// Holds the page size and the zero-based page number that are sent with each search;
        /// RegisterEvent creates it with a size of 20.
        /// </summary>
        private PageInfo pageInfo;

        /// <summary>
        ///     查询条件
        /// </summary>
        private StudentCriterionSearchCondition searchCondition;

        /// <summary>
        ///     学期
        /// </summary>
        private ObservableCollection<ChargeTermInfo> termInfos;

        /// <summary>
        /// Query types for the free-text search; Initialize parses the Id of the first entry as an
        /// integer to set the default search type.
        /// </summary>
        private ObservableCollection<Json_NameBase> queryTypeList;

        private ObservableCollection<StudentClassAndMajor> studentClassList;

        private ObservableCollection<StudentClassAndMajor> studentMaiorList;

        private ObservableCollection<AdminclassVo> adminClassDims;

        /// <summary>
        /// Maps the key written to the search condition to its display text: "" for all, "0" for
        /// inconsistent, "1" for consistent.
        /// </summary>
        private Dictionary<string, string> maiorIsAccordanceList;

        private string queryTypeValue;

        /// <summary>
        ///     收费项目分解
        /// </summary>
        private ObservableCollection<StudentCriterionChange> viewStudentResult;

        /// <summary>
        /// Organisation tree drop-down; its selection supplies the organisation id for searches and
        /// the OrgNo for loading administrative classes.
        /// </summary>
        private ComboxTreeViewModel orgTreeObj;

        /// <summary>
        /// Class filter for searches; InitAdminClass resets it to the leading "全部" entry whenever
        /// it trims the class list.
        /// </summary>
        private AdminclassVo selectedAdminClass;

        /// <summary>
        /// Cleared at the start of every search.
        /// </summary>
        private Dictionary<string, int> indexs;

        private ChargeTermInfo _selectTerm;
        /// <summary>
        /// 当前选择的学期
        /// </summary>
        public ChargeTermInfo SelectTerm
        {
            get { return _selectTerm; }
            // Set raises PropertyChanged only when the value differs, unlike the other setters
            // here, which always raise it.
            set { Set<ChargeTermInfo>("SelectTerm", ref _selectTerm, value); }
        }

        /// <summary>
        ///     GroupKey值得索引
        /// </summary>
        public Dictionary<string, int> Indexs
        {
            get { return indexs; }
            set
            {
                indexs = value;
                RaisePropertyChanged(() => Indexs);
            }
        }

        public AdminclassVo SelectedAdminClass
        {
            get { return selectedAdminClass; }
            set
            {
                selectedAdminClass = value;
                RaisePropertyChanged(() => SelectedAdminClass);
            }
        }

        /// <summary>
        ///     学期
        /// </summary>
        public ObservableCollection<ChargeTermInfo> TermInfos
        {
            get { return termInfos; }
            set
            {
                termInfos = value;
                RaisePropertyChanged(() => TermInfos);
            }
        }

        /// <summary>
        ///     姓名、学号、身份证查询
        /// </summary>
        public ObservableCollection<Json_NameBase> QueryTypeList
        {
            get { return queryTypeList; }
            set
            {
                queryTypeList = value;
                RaisePropertyChanged(() => QueryTypeList);
            }
        }

        /// <summary>
        /// 学生年级
        /// </summary>
        public ObservableCollection<StudentClassAndMajor> StudentClass
        {
            get { return studentClassList; }
            set
            {
                studentClassList = value;
                RaisePropertyChanged(() => StudentClass);
            }
        }

        /// <summary>
        /// 学生专业
        /// </summary>
        public ObservableCollection<StudentClassAndMajor> StudentMaior
        {
            get { return studentMaiorList; }
            set
            {
                studentMaiorList = value;
                RaisePropertyChanged(() => StudentMaior);
            }
        }

        /// <summary>
        /// 学生行政班
        /// </summary>
        public ObservableCollection<AdminclassVo> AdminClass
        {
            get { return adminClassDims; }
            set
            {
                adminClassDims = value;
                RaisePropertyChanged(() => AdminClass);
            }
        }

        /// <summary>
        ///     查询条件值
        /// </summary>
        public string QueryTypeValue
        {
            get { return queryTypeValue; }
            set
            {
                // A null or empty input becomes "", so Trim never runs on null; for example, "
                // 2021001 " is stored as "2021001".
                if (string.IsNullOrEmpty(value))
                {
                    value = "";
                }
                queryTypeValue = value.Trim();
                // This mirrors the value into the search condition right away, so searchCondition
                // must already exist; otherwise this line throws.
                searchCondition.TypeValue = queryTypeValue;
                RaisePropertyChanged(() => QueryTypeValue);
            }
        }

        /// <summary>
        ///     专业是否与标准一致
        /// </summary>
        public Dictionary<string, string> MaiorIsAccordanceList
        {
            get { return maiorIsAccordanceList; }
            set
            {
                maiorIsAccordanceList = value;
                RaisePropertyChanged(() => MaiorIsAccordanceList);
            }
        }

        /// <summary>
        ///     分页参数
        /// </summary>
        public PageInfo PageInfo
        {
            get { return pageInfo; }
            set
            {
                pageInfo = value;
                RaisePropertyChanged(() => PageInfo);
            }
        }

        /// <summary>
        ///     学生变更变更查询结果
        /// </summary>
        public ObservableCollection<StudentCriterionChange> ViewStudentResult
        {
            get { return viewStudentResult; }
            set
            {
                viewStudentResult = value;
                RaisePropertyChanged(() => ViewStudentResult);
            }
        }

        public ComboxTreeViewModel OrgTreeObj
        {
            get { return orgTreeObj; }
            set
            {
                orgTreeObj = value;
                RaisePropertyChanged(() => OrgTreeObj);
            }
        }

        /// <summary>
        ///     查询命令
        /// </summary>
        public ICommand SearchDataByCondition { get; private set; }

        /// <summary>
        ///     学期
        /// </summary>
        public ICommand TermChangedCommand { get; private set; }

        /// <summary>
        /// 查询类型
        /// </summary>
        public ICommand QueryTypeChangedCommand { get; private set; }

        /// <summary>
        ///  学生年级
        /// </summary>
        public ICommand StudentClassChangedCommand { get; private set; }

        /// <summary>
        ///  学生专业
        /// </summary>
        public ICommand StudentMaiorChangedCommand { get; private set; }

        /// <summary>
        ///  是否与标准一致
        /// </summary>
        public ICommand MaiorIsAccordanceChangedCommand { get; private set; }

        /// <summary>
        /// 确认变更
        /// </summary>
        public ICommand VerifyStudentChangeCommand { get; private set; }

        /// <summary>
        /// 班级下拉框获得焦点事件
        /// </summary>
        public ICommand AdminClassMouseLeftButtonDownCommand { get; private set; }

        /// <summary>
        ///     构造
        /// </summary>
        public CriterionchangeViewModel()
        {
            // The service is resolved once from the MvvmLight container and reused by every search
            // and confirmation.
            mCriterionChangeServer = SimpleIoc.Default.GetInstance<ICriterionChangeServer>();
            Indexs = new Dictionary<string, int>();
        }

        /// <summary>
        ///     事件注册
        /// </summary>
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // The page size is fixed at 20 rows; the page number is set later by each search.
            PageInfo = new PageInfo {Size = 20};
            SearchDataByCondition = new RelayCommand(SearchDataByConditionCommand);
            TermChangedCommand = new RelayCommand<ChargeTermInfo>(TermSelectedCommand);
            QueryTypeChangedCommand = new RelayCommand<Json_NameBase>(QueryTypeSelectedCommand);
            StudentClassChangedCommand = new RelayCommand<StudentClassAndMajor>(StudentClassSelectedCommand);
            StudentMaiorChangedCommand = new RelayCommand<StudentClassAndMajor>(StudentMaiorSelectedCommand);
            MaiorIsAccordanceChangedCommand = new RelayCommand<KeyValuePair<string, string>>(MaiorIsAccordanceSelectedCommnad);
            VerifyStudentChangeCommand = new RelayCommand<object>(VerifyStudentChange);
            // This collection is replaced, not only cleared, by every search, so bindings receive
            // the new instance through PropertyChanged.
            ViewStudentResult = new ObservableCollection<StudentCriterionChange>();
            AdminClassMouseLeftButtonDownCommand = new RelayCommand(AdminSelectedChange);


        }

        /// <summary>
        /// 当行政班下拉框获得焦点时重新查询
        /// </summary>
        private async void AdminSelectedChange()
        {
            // Clicking the class drop-down reloads its entries from the server using the current
            // organisation, grade and major filters.
            LoadText = "获取教学行政班";
            IsShowloadControl = true;
            // The list is trimmed back to the "全部" entry before the new results are appended, so
            // opening the drop-down repeatedly does not pile up duplicates.
            InitAdminClass();
            var mTuitionServer = SimpleIoc.Default.GetInstance<ITuitionService>();
            // The OrgNo comes from the first selected tree item, or null if that item is null;
            // grade and major come from the search condition.
            Json_QueryAdminClass adminClass = await mTuitionServer.QueryAdminClassDims(
                OrgTreeObj.SelectedItems[0] != null ? OrgTreeObj.SelectedItems[0].OrgNo : null,
                searchCondition.SearchGradeId, searchCondition.SearchMaiorId);


            if (adminClass != null && adminClass.Result != null)
            {
                // Results are added after "全部", so index 0 stays the no-filter choice.
                adminClass.Result.ForEach(M => AdminClass.Add(M));
            }
            IsShowloadControl = false;
        }

        /// <summary>
        /// 执行确认变更
        /// </summary>
        private void VerifyStudentChange(object obj)
        {
            var model = obj as StudentCriterionChange;
            if (model != null)
            {
                // Without a target standard there is nothing to change, so the row's Content text
                // is shown instead.
                if (string.IsNullOrEmpty(model.info.ChangeFeeSpecialtyStandardId))
                {
                    ShowMessage(model.info.Content);
                    return;
                }
                // A target that equals the current standard is treated the same way, and the
                // Content text is shown.
                if (!string.IsNullOrEmpty(model.info.XfFeeSpecialtyStandardId) && !string.IsNullOrEmpty(model.info.ChangeFeeSpecialtyStandardId) && model.info.XfFeeSpecialtyStandardId.Equals(model.info.ChangeFeeSpecialtyStandardId))
                {
                    ShowMessage(model.info.Content);
                    return;
                }

                // At this point the target id is non-empty, so the else branch below is reached
                // only when the current standard id is empty.
                if (!string.IsNullOrEmpty(model.info.XfFeeSpecialtyStandardId) && !string.IsNullOrEmpty(model.info.ChangeFeeSpecialtyStandardId))
                {
                    // All rows with the clicked row's GroupKey are gathered, which means every fee
                    // item of that one student.
                    List<StudentCriterionChange> lists = ViewStudentResult.Where(M => M.GroupKey.Equals(model.GroupKey)).ToList();
                    VerifyStudentChange(lists);
                }
                else
                    Log.SaveAs(this.GetType(), "【数据异常】确认标准变更数据错误！！！");
            }
        }

        /// <summary>
        /// 执行确认变更
        /// </summary>
        private async void VerifyStudentChange(List<StudentCriterionChange> studentInfos)
        {
            // Only the first row is used for the student and target standard ids, because all rows
            // in the group come from the same student.
            Json_ChangeStuInfo jsonModel = await mCriterionChangeServer.SearchStudentCriterionVerifyByID(studentInfos.First().info.StuBaseInfoId, studentInfos.First().info.ChangeFeeSpecialtyStandardId);
            if (jsonModel != null && jsonModel.Result != null && jsonModel.Result.Count > 0)
            {
                //以选择的数据对象组成集合
                List<StudentCriterionChange> list = new List<StudentCriterionChange>();
                // The detail model's StudentInfos is built from Clone results, while StudentInfo
                // below refers to the first original row.
                studentInfos.ForEach(M => list.Add(M.Clone()));

                CriterionchangeInfoViewModel model = new CriterionchangeInfoViewModel();
                {
                    model.SearchList = jsonModel;
                    model.StudentInfos = new ObservableCollection<StudentCriterionChange>(list);
                    model.StudentInfo = studentInfos[0];
                    model.VerifyStudentChange();

                    // MvvmLight's Send calls registered recipients synchronously, so IsUpdateData
                    // is read only after they have handled the model.
                    Messenger.Default.Send(model, MessageTokenType.OpenStudentChangeView);
                    if (model.IsUpdateData)
                        SearchDataByConditionCommand();
                }
            }
            else
                Log.SaveAs(this.GetType(), "【数据异常】获取变更后的数据为空！");
        }

        /// <summary>
        ///  专业是否与标准一致
        /// </summary>
        private void MaiorIsAccordanceSelectedCommnad(KeyValuePair<string, string> obj)
        {
            // The key ("", "0" or "1") is stored as is; the display text is not used.
            searchCondition.SearchMaiorIsAccordance = obj.Key;
        }

        /// <summary>
        ///  学生专业
        /// </summary>
        private void StudentMaiorSelectedCommand(StudentClassAndMajor obj)
        {
            // The "全部" entries inserted by Initialize have no Id assigned, so choosing one writes
            // that entry's default Id; the class list is trimmed because it depended on the
            // previous major.
            searchCondition.SearchMaiorId = obj.Id;
            InitAdminClass();
        }
       
        /// <summary>
        ///  学生年级
        /// </summary>
        private void StudentClassSelectedCommand(StudentClassAndMajor obj)
        {
            // The grade works the same way as the major: the Id is stored and the stale class list
            // is reset.
            searchCondition.SearchGradeId = obj.Id;
            InitAdminClass();
        }

        /// <summary>
        ///  查询类型
        /// </summary>
        private void QueryTypeSelectedCommand(Json_NameBase obj)
        {
            // The Id is parsed as an integer, so a non-numeric Id throws FormatException here.
            searchCondition.SearchStuType = int.Parse(obj.Id.ToString());
        }

        /// <summary>
        ///  学期
        /// </summary>
        private void TermSelectedCommand(ChargeTermInfo obj)
        {
            searchCondition.SearchTrem = obj.Id;
        }

        /// <summary>
        ///     执行条件查询命令
        /// </summary>
        private async void SearchDataByConditionCommand()
        {
            // InitPage is called before the search, and SearchDataByPara runs with its default
            // page number 0, so a new search always starts from the first page.
            InitPage();
            IsShowloadControl = true;
            await SearchDataByPara();
        }

        /// <summary>
        ///     查询处理
        /// </summary>
        private async Task<Json_StudentCriterionChange> SearchDataByPara(int pageNum = 0)
        {
            Json_StudentCriterionChange model = null;
            try
            {
                // Clearing before the call means a failed or empty query leaves the grid empty
                // rather than showing the previous results.
                ViewStudentResult.Clear();
                Indexs.Clear();
                // Each search reads the organisation selection fresh from the tree instead of
                // keeping it in a command handler.
                searchCondition.SearchOrgId = orgTreeObj.GetSelectTreeId();
                // SelectedAdminClass is only assigned when a class is picked or InitAdminClass
                // trims a list of more than one entry; until then no class filter is sent, as for
                // "All".
                searchCondition.SearchAdminClassId = SelectedAdminClass?.Id;
                // Number is zero-based here; Navigate converts the pager's one-based number before
                // calling this method.
                PageInfo.Number = pageNum;
                model = await mCriterionChangeServer.SearchStudentCriterionChange(searchCondition, PageInfo);
                if (model != null && model.Result != null)
                {
                    var rows = new List<StudentCriterionChange>();
                    var i = 0; //序号
                    // Each student becomes one row per fee item. For example, students with 3 and
                    // 2 items give 5 rows with Index 1,1,1,2,2 and two distinct GroupKeys.
                    model.Result.Content.ToList().ForEach(M =>
                    {
                        var groupkey = Guid.NewGuid().ToString();   //每个学生生成一个唯一标示
                        i++;    //根据学生个数生成序号
                        var index = i;  //用一个新变量赋值，否则该值一直会随着i的改变而改变
                        foreach (StudentCriterionSpecialty item in M.StuFeeSpecialtyItemVOList)
                        {
                            // The amount fields pass through decimal.Parse, so a non-numeric
                            // amount or a CanChange value other than true or false throws, and the
                            // catch below handles it. An empty ExemptSureAmt becomes 0.
                            var row = new StudentCriterionChange()
                            {
                                info = M,
                                ItemCode = item.ItemCode != null && !string.IsNullOrEmpty(item.ItemCode) ? item.ItemCode : "",
                                GroupKey = groupkey,
                                ChargeMoney = !string.IsNullOrEmpty(item.FeeAmt) ? decimal.Parse(item.FeeAmt).ToString() : "",
                                ChargeName = item.ItemName,
                                ExemptAmt = !string.IsNullOrEmpty(item.ExemptAmt) ? decimal.Parse(item.ExemptAmt).ToString() : "",
                                ExemptSureAmt = !string.IsNullOrEmpty(item.ExemptSureAmt) ? decimal.Parse(item.ExemptSureAmt) : decimal.Parse("0.00"),
                                RealityAmt = item.RealityAmt != null && !string.IsNullOrEmpty(item.RealityAmt) ? item.RealityAmt : "",
                                AdminClassName = M.AdminClassName,
                                IsUseName = M.IsUseName,
                                ChangeSpecialtyName = M.ChangeSpecialtyName,
                                RealityCollectAmt = item.RealityCollectAmt != null && !string.IsNullOrEmpty(item.RealityCollectAmt) ? decimal.Parse(item.RealityCollectAmt).ToString() : "",                  //实缴金额
                                SysTermName = item.SysTermName,
                                StuIsChange = M.CanChange != null && !string.IsNullOrEmpty(M.CanChange) ? bool.Parse(M.CanChange) : false,
                                id = item.Id,
                                Index = index,
                            };
                            rows.Add(row);

                        }

                    });
                    // OrderBy is a stable sort, so within one student the item rows keep the order
                    // in which the server returned them.
                    ViewStudentResult = new ObservableCollection<StudentCriterionChange>(rows.OrderBy(M => M.Index));
                    //分页 
                    LoadPageInfo(model.Result);
                }
                else
                {
                    // Paging information is not updated when the query returns no result.
                    ShowMessage("没有查询到任何数据.");
                }

                //根据GroupKey排序,以免分页的时候两个人组成在一个人员
                ViewStudentResult = new ObservableCollection<StudentCriterionChange>(ViewStudentResult.OrderBy(M => M.GroupKey));

                IsShowloadControl = false;
            }
            catch (Exception ex)
            {
                Log.SaveAs(GetType(), "学生变更变更查询出错！，【异常信息】：" + ex.Message);
                // The error is shown rather than rethrown into the async void callers, and the
                // loading indicator is hidden here because the line that hides it was skipped.
                ShowMessage("学生标准变更查询失败！");
                IsShowloadControl = false;
            }

            // Returns null when the call throws; the callers shown here ignore the returned value.
            return model;
        }

        /// <summary>
        ///     分页
        /// </summary>
        protected override async void Navigate(int number)
        {


            // The loading indicator is set both here and inside SearchDataByPara, so it is hidden
            // on both success and failure.
            IsShowloadControl = true;
            base.Navigate(number);
            // The pager is one-based and the service is zero-based; for example, page 3 becomes
            // Number 2.
            PageInfo.Number = number - 1;
            await SearchDataByPara(PageInfo.Number);
            IsShowloadControl = false;
        }

        /// <summary>
        ///     初始化
        /// </summary>
        protected override void Initialize()
        {
            // Every filter command writes into this object, so it must be created before any of
            // them runs.
            searchCondition = new StudentCriterionSearchCondition();
            // The ObservableCollection constructor copies the shared helper lists, so the "全部"
            // inserts below do not change CommonDataHelper's lists.
            TermInfos = new ObservableCollection<ChargeTermInfo>(CommonDataHelper.UseableTerms);
            QueryTypeList = new ObservableCollection<Json_NameBase>(CommonDataHelper.QueryTypeList);
            StudentClass = new ObservableCollection<StudentClassAndMajor>(CommonDataHelper.StudentClass);
            StudentMaior = new ObservableCollection<StudentClassAndMajor>(CommonDataHelper.StudentMajor);

            AdminClass = new ObservableCollection<AdminclassVo>();

            OrgTreeObj = new ComboxTreeViewModel(false);

            MaiorIsAccordanceList = new Dictionary<string, string>();

            // Each "全部" entry sits at index 0, and InitAdminClass relies on that position when it
            // trims the class list.
            StudentClass.Insert(0, new StudentClassAndMajor() { Name = "全部" });
            StudentMaior.Insert(0, new StudentClassAndMajor() { Name = "全部" });
            AdminClass.Insert(0, new AdminclassVo() { Name = "全部" });
            MaiorIsAccordanceList.Add("", "全部");
            MaiorIsAccordanceList.Add("0", "在读专业与标准的不一致");
            MaiorIsAccordanceList.Add("1", "在读专业与标准的一致");



            if (TermInfos.Count > 0)
            {
                // The first term flagged IsLifeTerm is chosen; if none is flagged, the first
                // available term is used instead.
                var term = TermInfos.FirstOrDefault(c => c.IsLifeTerm);
                //如果没有生活费学期，则以第一个学期为当前学期
                SelectTerm = term ?? TermInfos.First();
                searchCondition.SearchTrem = SelectTerm.Id;
            }


            // The default query type is the first list entry's Id parsed as an integer, or 1 when
            // the list is empty.
            searchCondition.SearchStuType = QueryTypeList.Count > 0
                ? int.Parse(QueryTypeList[0].Id)
                : 1;

            // Changing the organisation also clears the administrative classes, because they are
            // loaded per organisation.
            OrgTreeObj.OrgSelectedItemChange = new RelayCommand(InitAdminClass);
        }


        /// <summary>
        /// 初始化行政班
        /// </summary>
        private void InitAdminClass()
        {
            // The list is trimmed only when it holds more than just "全部". For example, 5 entries
            // give RemoveRange(1, 4), leaving 1, and the selection is then reset to that entry.
            if (AdminClass.Count > 1)
            {
                var list = AdminClass.ToList();
                list.RemoveRange(1, AdminClass.Count - 1);
                // A new collection is assigned rather than removing items in place, so the binding
                // is refreshed through PropertyChanged.
                AdminClass = new ObservableCollection<AdminclassVo>(list);
                SelectedAdminClass = AdminClass[0];
            }
        }

        public void QueryAdminClass()
        {
        }
    }
}
