/*
 * Shows the detail of one running-account entry, identified by the id passed to the constructor.
 * Nothing is fetched at construction. Load runs through LoadCommand, which the RegisterEvent
 * override creates. The Initialize override must already have created _detailVoItems, because Load
 * clears that collection. Load fetches the detail from ITuitionService, sets DetailInfo, derives
 * FeeTypeName and refills the existing collection in place.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Ioc;
using MineTec.TuitionManagePlugins.IServer;
using MineTec.TuitionManagePlugins.Models.Model;

namespace MineTec.TuitionManagePlugins.ViewModels.TuitionManage.RunningAccountQuery
{
    public class RunningAccountDetailViewModel : CommonModelBase
    {

        #region 构造参数

        public RunningAccountDetailViewModel(string id)
        {
            _id = id;
        }
        #endregion


        #region 定义字段
        private string _id;

        private RunningAccountDetailInfo _detailInfo;

        private ObservableCollection<RunningAccountDetailVo> _detailVoItems;

        private ICommand _loadCommand;
        private string _FeeTypeName;

        #endregion

        #region 定义属性
        /// <summary>
        /// 详情Vo属性值
        /// </summary>
        public ObservableCollection<RunningAccountDetailVo> DetailVoItems
        {
            get { return _detailVoItems; }
            set { Set("DetailVoItems",ref _detailVoItems, value); }
        }

        /// <summary>
        /// 流水账详情属性值
        /// </summary>
        public RunningAccountDetailInfo DetailInfo
        {
            get { return _detailInfo; }
            set { Set("DetailInfo",ref _detailInfo, value); }
        }

        public string FeeTypeName
        {
            get { return _FeeTypeName; }
            set { Set("FeeTypeName", ref _FeeTypeName, value); }
        }

        public ICommand LoadCommand
        {
            get { return _loadCommand; }
            // The setter raises no change notification, so bindings see the command only if they
            // read it after RegisterEvent assigns it.
            set { _loadCommand = value; }
        }

        #endregion

        #region 重写方法 注册消息
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            LoadCommand = new RelayCommand(Load);
        }

        protected override void Initialize()
        {
            base.Initialize();
            // These writes go to the fields directly, bypassing Set, so no PropertyChanged is
            // raised for them.
            _detailVoItems = new ObservableCollection<RunningAccountDetailVo>();
            _detailInfo=new RunningAccountDetailInfo();
        }
        #endregion

        async void Load()
        {
            var service = SimpleIoc.Default.GetInstance<ITuitionService>();
            var query = await service.GetQueryRunningAccountDetail(_id);
            // DetailInfo is assigned even when the service returns null.
            DetailInfo = query;
            // A FeeType of "1" gives the payment label. Any other value, or a null DetailInfo,
            // gives the refund label.
            FeeTypeName = DetailInfo != null && DetailInfo.FeeType == "1" ? "缴费" : "退费";
                   
            // The same collection instance is cleared and refilled, so repeated loads do not
            // duplicate rows, and bound views update through collection change events.
            _detailVoItems.Clear();
            // A null query or a null DetailVoList leaves the collection empty.
            if (query != null && query.DetailVoList!=null)
            {
                foreach (var detail in query.DetailVoList)
                {
                    _detailVoItems.Add(detail);
                }
            }
        }

    }
}
