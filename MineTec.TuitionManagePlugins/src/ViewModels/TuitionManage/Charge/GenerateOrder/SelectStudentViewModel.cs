/*
 * Shows the several students a charge search found, as a paged list, and returns the chosen one.
 * The first page arrives in OpenSelectStudentViewParam. LoadCommand shows that page and preselects
 * its first row, and Navigate fetches other pages with the same type, value and name. Confirm
 * sends the selection to SearchStudentControlModel on the OpenSelectStudentViewCompleted token,
 * then closes the view the same way Cancel does.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Messaging;
using MineTec.TuitionManagePlugins.IServer;
using MineTec.TuitionManagePlugins.Models.Enum;
using MineTec.TuitionManagePlugins.Models.Model.Params;
using MineTec.TuitionManagePlugins.ViewModels.CommonModel;
using System.Windows.Input;

namespace MineTec.TuitionManagePlugins.ViewModels.TuitionManage.Charge.GenerateOrder
{
    public class SelectStudentViewModel : PageModelBase
    {
        private ITuitionService _tuitionService;

        private OpenSelectStudentViewParam _param;

        private ObservableCollection<StudentInfoModel> _studentInfoItems;

        private StudentInfoModel _selectStudentInfoModel;

        /// <summary>
        /// JsonStudentChargeResult in param must not be null, because LoadData reads its Content
        /// without a check.
        /// </summary>
        public SelectStudentViewModel(OpenSelectStudentViewParam param)
        {
            _param = param;
        }

        public StudentInfoModel SelectStudentInfoModel
        {
            get
            {
                return _selectStudentInfoModel;
            }
            set
            {
                Set(() => SelectStudentInfoModel, ref _selectStudentInfoModel, value);
            }
        }

        public ObservableCollection<StudentInfoModel> StudentInfoItems
        {
            get
            {
                return _studentInfoItems;
            }
            set
            {
                Set(() => StudentInfoItems, ref _studentInfoItems, value);
            }
        }

        public ICommand ConfirmCommand { get; set; }

        public ICommand CancelCommand { get; set; }

        public ICommand LoadCommand { get; set; }

        protected override void Initialize()
        {
            base.Initialize();

            _tuitionService = SimpleIoc.Default.GetInstance<ITuitionService>();

            _studentInfoItems = new ObservableCollection<StudentInfoModel>();

            // Text for the base class's loading control while a page is being fetched.
            LoadText = "正在查找缴费学生...";
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();

            LoadCommand = new RelayCommand(Load);

            ConfirmCommand = new RelayCommand(Confirm);

            CancelCommand = new RelayCommand(Cancel);
        }

        /// <summary>
        /// 取消事件。
        /// </summary>
        private void Cancel()
        {
            // Confirm also ends here, so this close message is sent whether the user confirms or
            // cancels.
            Messenger.Default.Send(false, MessageTokenType.CloseSelectStudentView);

            Cleanup();
        }

        /// <summary>
        /// Does nothing when no row is selected.
        /// </summary>
        private void Confirm()
        {
            if (_selectStudentInfoModel != null)
            {
                Messenger.Default.Send(_selectStudentInfoModel, MessageTokenType.OpenSelectStudentViewCompleted);

                Cancel();
            }
        }

        private void Load()
        {
            LoadData();
        }

        private void LoadData()
        {
            // Clearing first means running LoadCommand again does not add the rows twice.
            _studentInfoItems.Clear();

            LoadPageInfo(_param.JsonStudentChargeResult);

            var contentItmes = _param.JsonStudentChargeResult.Content;

            if (contentItmes != null)
            {
                if (contentItmes.Any())
                {
                    // Row numbers start at 1 on each page; SearchStudentInfo numbers later pages
                    // the same way.
                    var index = 1;

                    contentItmes.ToList().ForEach(item =>
                    {
                        _studentInfoItems.Add(new StudentInfoModel(item)
                        {
                            Index = index++
                        });
                    }
                    );
                }
            }

            // Preselects the first row, or null for an empty page, in which case Confirm does
            // nothing.
            SelectStudentInfoModel = _studentInfoItems.FirstOrDefault();
        }

        /// <summary>
        /// The base navigation runs first; number then goes straight to the service as the page
        /// argument.
        /// </summary>
        protected override void Navigate(int number)
        {
            base.Navigate(number);

            SearchStudentInfo(number);
        }

        /// <summary>
        /// On a null result the loading control is hidden, a failure message is shown and the
        /// current rows stay. On success the rows are replaced and the page info is taken from the
        /// new result, while SelectStudentInfoModel keeps its previous value.
        /// </summary>
        private async void SearchStudentInfo(int number)
        {
            IsShowloadControl = true;

            var result = await _tuitionService.SearchChargeStudentInfo(_param.Type, _param.TypeName, _param.Name, number);

            if (null == result)
            {
                IsShowloadControl = false;

                ShowMessage("查询失败。");

                return;
            }

            _studentInfoItems.Clear();

            var index = 1;

            // A page without a content list leaves no rows, as in LoadData.
            result.Content?.ToList().ForEach(item =>
            {
                _studentInfoItems.Add(new StudentInfoModel(item)
                {
                    Index = index++
                });
            });

            LoadPageInfo(result);

            IsShowloadControl = false;
        }
    }
}
