/*
 * Lets the user find one student to charge, using one of four SearchStudentType values with a
 * typed value and/or a name. Choosing the IdCard type starts the card reader. A completed read
 * puts the card number into TypeName and runs the search through syncContext. A search with
 * exactly one hit sets StudentInfoModel and raises SelectStudentCompleted. More hits are sent by
 * messenger to open a picker, and the picked student comes back on the
 * OpenSelectStudentViewCompleted token and takes the same path. The chosen type is saved to
 * AppConfig and restored by LoadType and ClearData.
 */
using CommonHelper;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Messaging;
using MineTec.TuitionManagePlugins.IServer;
using MineTec.TuitionManagePlugins.Models.Enum;
using MineTec.TuitionManagePlugins.Models.Model;
using MineTec.TuitionManagePlugins.Models.Model.Params;
using MineTec.TuitionManagePlugins.Models.XML;
using MineTec.TuitionManagePlugins.ViewModels.CommonModel;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace MineTec.TuitionManagePlugins.ViewModels.TuitionManage.Charge.GenerateOrder
{
    /// <summary>
    /// Signature used to report the found student once a search or the picker settles on one
    /// student.
    /// </summary>
    public delegate void SelectStudentCompletedHandel(StudentInfo info);

    /// <summary>
    /// Signature used to report that the search service call has started (true) and has returned
    /// (false).
    /// </summary>
    public delegate void SelectStudentHandel(bool isSelect);

    public delegate void SearchChargeHandel(bool isSearch);


    public class SearchStudentControlModel : CommonModelBase
    {
        private string _name = "";

        private IdCardReadHelper _idCardReadHelper = null;

        /// <summary>
        /// Kept in step with IsShowStudent by that property's setter.
        /// </summary>
        private Visibility _confimButtonVisible = Visibility.Collapsed;

        /// <summary>
        /// A public delegate field rather than an event; OnSelectStudentCompleted only shows the
        /// student when something is attached here.
        /// </summary>
        public SelectStudentCompletedHandel SelectStudentCompleted;

        public SelectStudentHandel SelectStudent;

        private ITuitionService _tuitionService;

        private StudentInfoModel _studentInfoModel;

        /// <summary>
        /// The setter switches ConfimButtonVisible to Visible for true and Collapsed for false
        /// before raising its own change notification.
        /// </summary>
        public bool IsShowStudent
        {
            get
            {
                return _isShowStudent;
            }
            set
            {
                if (value)
                {
                    ConfimButtonVisible = Visibility.Visible;
                }
                else
                {
                    ConfimButtonVisible = Visibility.Collapsed;
                }
                Set(() => IsShowStudent, ref _isShowStudent, value);
            }
        }

        public ObservableCollection<SearchStudentTypeModel> TypeItems
        {
            get
            {
                return _typeItems;
            }
            set
            {
                Set(() => TypeItems, ref _typeItems, value);
            }
        }

        /// <summary>
        /// The value must not be null, because its TypeName is read; setting it saves that name to
        /// AppConfig and starts or stops the card reader for the new type.
        /// </summary>
        public SearchStudentTypeModel SelectType
        {
            get
            {
                return _selectType;
            }
            set
            {
                Set(() => SelectType, ref _selectType, value);

                // GetPaySelectedType reads this saved name back on the next load or clear.
                AppConfig.SaveSearchFeesType(value.TypeName);

                SelectTypeChanged(value);
            }
        }

        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                Set(() => Name, ref _name, value);
            }
        }

        public StudentInfoModel StudentInfoModel
        {
            get
            {
                return _studentInfoModel;
            }
            set
            {
                Set(() => StudentInfoModel, ref _studentInfoModel, value);
            }
        }

        private ObservableCollection<SearchStudentTypeModel> _typeItems;

        private bool _isShowStudent;

        private SearchStudentTypeModel _selectType;

        /// <summary>
        /// Holds the search value for the chosen type, not the type's name; a completed card read
        /// writes the card number here.
        /// </summary>
        private string _typeName;

        public string TypeName
        {
            get
            {
                return _typeName;
            }
            set
            {
                Set(() => TypeName, ref _typeName, value);
            }
        }

        public Visibility ConfimButtonVisible
        {
            get
            {
                return _confimButtonVisible;
            }
            set
            {
                Set(ref _confimButtonVisible, value);
            }
        }

        #region -Command-

        public ICommand SearchCommand { get; set; }

        public ICommand ClearSearchValueCommand { get; set; }

        #endregion

        /// <summary>
        /// The reader, its handler, the service and the empty collection must exist before Load,
        /// because LoadType adds to _typeItems and setting SelectType calls the reader.
        /// CheckReadIdCard then applies the reader state for the restored type a second time.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();

            _idCardReadHelper = new IdCardReadHelper();

            _idCardReadHelper.ReadCardCompleted += IdCardReadHelperOnReadCardCompleted;

            _tuitionService = SimpleIoc.Default.GetInstance<ITuitionService>();

            _typeItems = new ObservableCollection<SearchStudentTypeModel>();

            Load();

            CheckReadIdCard();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();

            SearchCommand = new RelayCommand(Search);

            ClearSearchValueCommand = new RelayCommand(ClearSearchValue);
        }

        protected override void RegisterMessenger()
        {
            base.RegisterMessenger();

            // Receives the student that SelectStudentViewModel's Confirm sends on this token.
            Messenger.Default.Register<StudentInfoModel>(
                this,
                MessageTokenType.OpenSelectStudentViewCompleted,
                OpenSelectStudentViewCompleted);
        }

        /// <summary>
        /// Only reapplies the reader state for the current type; TypeName and Name are left as they
        /// are.
        /// </summary>
        private void ClearSearchValue()
        {
            CheckReadIdCard();
        }

        public void CheckReadIdCard()
        {
            SelectTypeChanged(_selectType);
        }

        /// <summary>
        /// Every completed read first ends reading. The search runs only if IdCard is still the
        /// selected type at that moment. Post queues the TypeName update and the search on
        /// syncContext instead of running them inside the reader callback.
        /// </summary>
        private void IdCardReadHelperOnReadCardCompleted(IDCardData idCard)
        {
            EndReadIdCard();

            if (_selectType.StudentType == SearchStudentType.IdCard)
            {
                syncContext.Post(st =>
                {
                    TypeName = idCard.IDCardNo;

                    Search();
                }, null);
            }
        }

        /// <summary>
        /// A null model is treated like any non-card type and ends reading.
        /// </summary>
        private void SelectTypeChanged(SearchStudentTypeModel model)
        {
            if (model != null && model.StudentType == SearchStudentType.IdCard)
            {
                _idCardReadHelper.Read();
            }
            else
            {
                EndReadIdCard();
            }
        }

        public void EndReadIdCard()
        {
            _idCardReadHelper.EndRead();
        }

        /// <summary>
        /// Needs TypeName or Name to be non-empty. A value of spaces only passes this check but is
        /// then trimmed to an empty string before it is sent.
        /// </summary>
        private async void Search()
        {
            if (!string.IsNullOrEmpty(TypeName) || !string.IsNullOrEmpty(Name))
            {
                var type = _selectType.TypeId;

                var typeName = string.Empty;

                if (!string.IsNullOrEmpty(_typeName))
                {
                    typeName = _typeName.Trim();
                }

                var name = string.Empty;

                if (!string.IsNullOrEmpty(_name))
                {
                    name = _name.Trim();
                }
                OnSelectStudent(true);
                // Always requests page 1; SelectStudentViewModel fetches later pages with the same
                // criteria.
                var jsonchargeResult = await _tuitionService.SearchChargeStudentInfo(type, typeName, name,1);
                OnSelectStudent(false);

                // A null result and a zero total both show the no-data message. The counts use
                // TotalElements, the total over all pages, not the length of Content.
                if (jsonchargeResult == null || jsonchargeResult.TotalElements == 0)
                {
                    ShowMessage("没有查询到任何数据。");
                    return;
                }

                // With exactly one hit, the first item of Content is used directly and the picker
                // is skipped.
                if (jsonchargeResult.TotalElements == 1)
                {
                    StudentInfoModel = new StudentInfoModel(jsonchargeResult.Content.First());

                    OnSelectStudentCompleted(StudentInfoModel.StudentInfo);
                }
                else
                {
                    // With two or more hits, the first page and the trimmed criteria go to the
                    // picker so it can page through the same search.
                    var param = new OpenSelectStudentViewParam()
                    {
                        JsonStudentChargeResult = jsonchargeResult,

                        Name = name,

                        Type = type,

                        TypeName = typeName
                    };

                    Messenger.Default.Send(param, MessageTokenType.OpenSelectStudentView);
                }
            }
            else
            {
                ShowMessage("请输入查询条件！");
            }
        }

        /// <summary>
        /// Wraps the picked model's StudentInfo in a new StudentInfoModel, then follows the same
        /// path as a single hit.
        /// </summary>
        private void OpenSelectStudentViewCompleted(StudentInfoModel model)
        {
            StudentInfoModel = new StudentInfoModel(model.StudentInfo);

            OnSelectStudentCompleted(StudentInfoModel.StudentInfo);
        }

        /// <summary>
        /// With no handler attached, nothing changes: the student and the confirm button stay
        /// hidden.
        /// </summary>
        private void OnSelectStudentCompleted(StudentInfo info)
        {
            if (SelectStudentCompleted != null)
            {
                IsShowStudent = true;

                SelectStudentCompleted(info);
            }
        }

        private void OnSelectStudent(bool isSelect)
        {
            if (SelectStudent != null)
            {
                SelectStudent(isSelect);
            }
        }

        /// <summary>
        /// Writes the backing field directly, so this raises no change notification and leaves the
        /// button visibility untouched.
        /// </summary>
        public void Load()
        {
            _isShowStudent = false;

            LoadType();
        }

        /// <summary>
        /// Adds the four types on every call, so calling Load a second time appends them again. The
        /// saved selection is then restored, which also starts or stops the reader.
        /// </summary>
        private void LoadType()
        {
            _typeItems.Add(new SearchStudentTypeModel()
            {
                StudentType = SearchStudentType.IdCard
            });

            _typeItems.Add(new SearchStudentTypeModel()
            {
                StudentType = SearchStudentType.UseNum
            });

            _typeItems.Add(new SearchStudentTypeModel()
            {
                StudentType = SearchStudentType.RegistrationNum
            });

            _typeItems.Add(new SearchStudentTypeModel()
            {
                StudentType = SearchStudentType.AdmissionNum
            });

            SelectType = GetPaySelectedType();
        }

        /// <summary>
        /// Restores the saved type, which restarts or ends the reader, clears both inputs, hides
        /// the student and the confirm button, and drops the current student.
        /// </summary>
        public void ClearData()
        {
            SelectType = GetPaySelectedType();

            TypeName = string.Empty;
            Name = string.Empty;
            IsShowStudent = false;
            StudentInfoModel = null;
        }

        public override void Cleanup()
        {
            base.Cleanup();
        }

        /// <summary>
        /// Compares each item's TypeName with the saved name. When none matches, it falls back to
        /// the first item, the IdCard entry. First needs LoadType to have filled the list already.
        /// </summary>
        private SearchStudentTypeModel GetPaySelectedType()
        {
            var type = _typeItems.FirstOrDefault(M => M.TypeName.Equals(Models.XML.AppConfig.GetSearchFeesType()));

            if (type == null)
            {
                type = _typeItems.First();
            }

            return type;
        }
    }
}
