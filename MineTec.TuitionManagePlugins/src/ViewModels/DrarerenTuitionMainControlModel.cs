/*
 * Builds the state of the charging module's main screen. The constructor fills four fixed menu
 * lists (charging, orders, bills, reconciliation) and wires two commands. Initialize then loads
 * reference data into the shared CommonDataHelper fields, calling the bill, tuition, refund and
 * criterion-change services one after another. Menus and tabs talk through the Messenger: choosing
 * a menu entry, and a successful load, each send a KeyValueEntity under
 * MessageTokenType.TabNewAdd. Returning to the main page sends close messages, removes this type's
 * SimpleIoc registration and calls Cleanup.
 */
using CommonHelper.Json;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Messaging;
using MineTec.Models.Enum;
using MineTec.TuitionManagePlugins.Helper;
using MineTec.TuitionManagePlugins.IServer;
using MineTec.TuitionManagePlugins.Models;
using MineTec.TuitionManagePlugins.Models.Enum;
using MineTec.TuitionManagePlugins.Models.JsonData;
using MineTec.TuitionManagePlugins.Models.JsonData.Bill;
using MineTec.TuitionManagePlugins.Models.Model;
using MineTec.TuitionManagePlugins.Models.XML;
using MineTec.TuitionManagePlugins.Server;
using MineTec.TuitionManagePlugins.ViewModels.CommonControlModel;
using MineTec.TuitionManagePlugins.ViewModels.CommonModel;
using MineTec.TuitionManagePlugins.ViewModels.OrderModel;
using MineTec.TuitionManagePlugins.ViewModels.TuitionManage;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Collections.ObjectModel;

namespace MineTec.TuitionManagePlugins.ViewModels
{
    /// <summary>
    /// 主界面ViewModel
    /// </summary>
    public class DrarerenTuitionMainControlModel : CommonModelBase
    {
        /// <summary>
        /// Child view models for the embedded screens; this class only exposes them through
        /// change-notifying properties and never assigns them itself.
        /// </summary>
        private TuitionManageControlModel _tuitionManageControlModel;
        private BillMainModel _billMainModel;
        private MenusViewModel menuControl;
        /// <summary>
        /// One fixed list per menu group, built once in InitializeBaseData; each entry holds the
        /// display text, a KeyId that counts only within its own group, and a MessageTokenType in
        /// ViewEnumType.
        /// </summary>
        private ObservableCollection<KeyValueEntity> tuitionMenuSource;
        private ObservableCollection<KeyValueEntity> orderMenuSource;
        private ObservableCollection<KeyValueEntity> billMenuSource;
        private ObservableCollection<KeyValueEntity> accountMenuSource;
        /// <summary>
        /// The menu entry bound as the current selection; TabItemSelectedCommand reads it when the
        /// tab command runs.
        /// </summary>
        private KeyValueEntity selectedTabItem;
        private ReconciliationMainModel _reconciliationMainModel;
        private OrderManageControlModel _orderManageControlModel;
        /// <summary>
        /// Both commands are created in RegisterEvent, which the constructor calls, so they are set
        /// once construction ends.
        /// </summary>
        public ICommand TabSelecteCommand { get; private set; }
        public ICommand ReturnMain { get; private set; }
        public DrarerenTuitionMainControlModel()
        {
            // InitializeBaseData overwrites this text on the next line with its own loading
            // message.
            LoadText = "加载基础数据";
            InitializeBaseData();
            RegisterEvent();
        }
        #region 公共属性
        /// <summary>
        /// 票据显示
        /// </summary>
        public BillMainModel BillMainModel
        {
            get { return _billMainModel; }
            // Set compares the old and new values and raises PropertyChanged only on a change,
            // unlike the menu properties below, which raise it on every assignment.
            set { this.Set("BillMainModel", ref _billMainModel, value); }
        }
        /// <summary>
        /// 收费主界面
        /// </summary>
        public TuitionManageControlModel TuitionManageControlModel
        {
            get { return _tuitionManageControlModel; }
            set { this.Set("TuitionManageControlModel", ref _tuitionManageControlModel, value); }
        }
        /// <summary>
        /// 银企对账
        /// </summary>
        public ReconciliationMainModel ReconciliationMainModel
        {
            get { return _reconciliationMainModel; }
            set { this.Set("ReconciliationMainModel", ref _reconciliationMainModel, value); }
        }
        /// <summary>
        /// 收费订单管理
        /// </summary>
        public OrderManageControlModel OrderManageControlModel
        {
            get { return _orderManageControlModel; }
            set { this.Set("OrderManageControlModel", ref _orderManageControlModel, value); }
        }
        #endregion

        #region 界面公共属性
        /// <summary>
        /// 菜单栏数据源
        /// </summary>
        public MenusViewModel MenuControl
        {
            get { return menuControl; }
            set
            {
                menuControl = value;
                this.RaisePropertyChanged(() => MenuControl);
            }
        }
        /// <summary>
        /// 菜单栏数据源
        /// </summary>
        public ObservableCollection<KeyValueEntity> TuitionMenuSource
        {
            get { return tuitionMenuSource; }
            set
            {
                tuitionMenuSource = value;
                this.RaisePropertyChanged(() => TuitionMenuSource);
            }
        }

        /// <summary>
        /// 缴费订单管理
        /// </summary>
        public ObservableCollection<KeyValueEntity> OrderMenuSource
        {
            get { return orderMenuSource; }
            set
            {
                orderMenuSource = value;
                this.RaisePropertyChanged(() => OrderMenuSource);
            }
        }

        /// <summary>
        /// 票据管理
        /// </summary>
        public ObservableCollection<KeyValueEntity> BillMenuSource
        {
            get { return billMenuSource; }
            set
            {
                billMenuSource = value;
                this.RaisePropertyChanged(() => BillMenuSource);
            }
        }

        /// <summary>
        /// 对账管理
        /// </summary>
        public ObservableCollection<KeyValueEntity> AccountMenuSource
        {
            get { return accountMenuSource; }
            set
            {
                accountMenuSource = value;
                this.RaisePropertyChanged(() => AccountMenuSource);
            }
        }
        /// <summary>
        /// Raises change notification on every assignment, even when the same entry is assigned
        /// again.
        /// </summary>
        public KeyValueEntity SelectedTabItem
        {
            get { return selectedTabItem; }
            set
            {
                selectedTabItem = value;
                this.RaisePropertyChanged(() => SelectedTabItem);
            }
        }
        #endregion 


        /// <summary>
        /// 注册全局事件
        /// </summary>
        protected override void RegisterEvent()
        {
            // RelayCommand built without a CanExecute predicate, so both commands are always
            // enabled.
            TabSelecteCommand = new RelayCommand(TabItemSelectedCommand);
            ReturnMain = new RelayCommand(ReturnMainCommand);
        }
        /// <summary>
        /// 收费主界面
        /// </summary>
        private void ReturnMainCommand()
        {
            // Nothing happens unless the user answers Yes; then both notifications go out first,
            // the SimpleIoc registration is removed next, and Cleanup runs last.
            if (ShowMessage("返回主页前，会关闭当前收费业务下的所有窗口。是否确定返回？", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                Messenger.Default.Send<bool>(true, MessengerTokenEnum.ReusltReportMainControl);
                // 主控件关闭：ViewModelLocator 取消它对各对话框消息的订阅
                Messenger.Default.Send<bool>(true, MessengerTokenEnum.CloseAccountWindow);
                // Removes the container registration for this type, so a later SimpleIoc request
                // for DrarerenTuitionMainControlModel does not hand back this instance.
                SimpleIoc.Default.Unregister<DrarerenTuitionMainControlModel>();
                Cleanup();
            }
        }
        /// <summary>
        /// 初始化基础数据
        /// </summary>
        private void InitializeBaseData()
        {
            LoadText = "加载菜单项";
            // The loading overlay switched on here stays visible until Initialize turns it off,
            // either after a successful load or in its catch block.
            IsShowloadControl = true;
            MenuControl = new MenusViewModel();
            TuitionMenuSource = new ObservableCollection<KeyValueEntity>();
            // Entries appear in insertion order; KeyId numbers them within the group, and
            // ViewEnumType is the token that travels with the entry when it is selected.
            TuitionMenuSource.Add(new KeyValueEntity() { DisplayName = "收费", KeyId = "1", ViewEnumType = MessageTokenType.OpenChargeView });
            TuitionMenuSource.Add(new KeyValueEntity() { DisplayName = "个人退费", KeyId = "2", ViewEnumType = MessageTokenType.TuiFeiControlView });
            TuitionMenuSource.Add(new KeyValueEntity() { DisplayName = "学生标准变更", KeyId = "3", ViewEnumType = MessageTokenType.StuCriterionChange });
            TuitionMenuSource.Add(new KeyValueEntity() { DisplayName = "收支流水账", KeyId = "4", ViewEnumType = MessageTokenType.RunningAccountQueryControl });
            // This entry sets no ViewEnumType, so it keeps the property's default value when sent
            // as the selected tab.
            TuitionMenuSource.Add(new KeyValueEntity() { DisplayName = "每日收费统计", KeyId = "5" });
            OrderMenuSource = new ObservableCollection<KeyValueEntity>();
            OrderMenuSource.Add(new KeyValueEntity() { DisplayName = "收费订单管理", KeyId = "1", ViewEnumType = MessageTokenType.OrderQueryControlView });
            OrderMenuSource.Add(new KeyValueEntity() { DisplayName = "未付款订单处理", KeyId = "2", ViewEnumType = MessageTokenType.OrderUnPayView });

            BillMenuSource = new ObservableCollection<KeyValueEntity>();
            BillMenuSource.Add(new KeyValueEntity() { DisplayName = "收费订单票据", KeyId = "1", ViewEnumType = MessageTokenType.OrderBillView });
            BillMenuSource.Add(new KeyValueEntity() { DisplayName = "票据模板设置", KeyId = "2", ViewEnumType = MessageTokenType.BillTemplateSetView });
            BillMenuSource.Add(new KeyValueEntity() { DisplayName = "票据移交/退回", KeyId = "3", ViewEnumType = MessageTokenType.BillMoveView });
            BillMenuSource.Add(new KeyValueEntity() { DisplayName = "已领用票据作废", KeyId = "4", ViewEnumType = MessageTokenType.BillCancelView });

            AccountMenuSource = new ObservableCollection<KeyValueEntity>();
            AccountMenuSource.Add(new KeyValueEntity() { DisplayName = "手动对账", KeyId = "2", ViewEnumType = MessageTokenType.HandlerCheckView });
            AccountMenuSource.Add(new KeyValueEntity() { DisplayName = "已对账信息查看", KeyId = "3", ViewEnumType = MessageTokenType.CheckedShowControl });

        }
        /// <summary>
        /// 注册Messenger
        /// </summary>
        protected override void RegisterMessenger()
        {
            // Adds no registrations of its own; only the base class's messenger setup applies.
            base.RegisterMessenger();
        }

        /// <summary>
        /// 初始化
        /// </summary>
        protected override async void Initialize()
        {
            // The shell busy indicator is raised here and cleared after the try/catch, so it is
            // cleared whether loading succeeds or an exception is caught inside this async void
            // method.
            Messenger.Default.Send(true, MessengerTokenEnum.ShellBusyIndicatorIsBusyMessage);
            try
            {

                BillMangeServer billServer = new BillMangeServer();
                // BillMangeServer is created directly, while the other three services come from
                // SimpleIoc, which needs their interfaces registered before Initialize runs.
                ITuitionService tuitionService = SimpleIoc.Default.GetInstance<ITuitionService>();
                IRefundServer refundServer = SimpleIoc.Default.GetInstance<IRefundServer>();
                ICriterionChangeServer changeServer = SimpleIoc.Default.GetInstance<ICriterionChangeServer>();
                //获取票据类型
                var billTypes = await billServer.QueryDictionaryByKey();
                // Each call is awaited in turn, so a slow endpoint delays all later ones; a null
                // reply writes only a log line and leaves the earlier shared value in place.
                if (null != billTypes) CommonDataHelper.BillTypes = billTypes.Result;
                else Log.SaveAs(GetType(), "【加载异常】票据类型，接口获取为空！");
                var templates = await billServer.QueryListForTemples();
                if (null != templates) CommonDataHelper.BillTemplates = templates.Result;
                else Log.SaveAs(GetType(), "【加载异常】票据模板，接口获取为空！");
                //收费项目与票据模板对应项
                var templateCharges = await billServer.QueryItemList();
                if (null != templateCharges) CommonDataHelper.BillTemplateAndCharges = templateCharges.Result;
                else Log.SaveAs(GetType(), "【加载异常】收费项目与票据模板对应项，接口获取为空！");
                //缴费学期列表
                CommonDataHelper.TermItems = new List<ChargeTermInfoModel>();
                var terms = await tuitionService.SearchChargeTermInfo();
                if (null != terms) terms.ToList().ForEach(item =>
                {
                    CommonDataHelper.TermItems.Add(new ChargeTermInfoModel(item));
                });
                else Log.SaveAs(GetType(), "【加载异常】缴费学期列表，接口获取为空！");
                //付款方式
                var payTypes = await refundServer.QueryPayType();
                if (null != payTypes) CommonDataHelper.PayTypes = payTypes.Result;
                else
                {
                    Log.SaveAs(GetType(), "【加载异常】付款方式，接口获取为空！");
                }
                // Covers both a null reply and a reply whose Result is null, so PayTypes is
                // non-null after this step.
                if (CommonDataHelper.PayTypes == null)
                {
                    CommonDataHelper.PayTypes = new List<Models.JsonData.PayTypeVo>();
                }
                //行政班
                var adminClasses = await refundServer.QueryAdminClass();
                if (null != adminClasses) CommonDataHelper.AdminClass = adminClasses.Result;
                else Log.SaveAs(GetType(), "【加载异常】行政班，接口获取为空！");
                // The search-by options are fixed locally: ids 1 to 4 stand for name, student
                // number, ID number and registration number.
                CommonDataHelper.QueryTypeList = new List<Json_NameBase>();
                CommonDataHelper.QueryTypeList.Add(new Json_NameBase() { Id = "1", Name = "姓名" });
                CommonDataHelper.QueryTypeList.Add(new Json_NameBase() { Id = "2", Name = "学号" });
                CommonDataHelper.QueryTypeList.Add(new Json_NameBase() { Id = "3", Name = "证件号" });
                CommonDataHelper.QueryTypeList.Add(new Json_NameBase() { Id = "4", Name = "报名号" });
                //年级
                var classAndMajor = await changeServer.SearchClass();
                if (null != classAndMajor) CommonDataHelper.StudentClass = classAndMajor.result;
                else Log.SaveAs(GetType(), "【加载异常】年级，接口获取为空！");
                //专业
                classAndMajor = await changeServer.SearchMajor();
                if (null != classAndMajor) CommonDataHelper.StudentMajor = classAndMajor.result;
                else
                {
                    // Unlike the grade list, the major list falls back to an empty list on a null
                    // reply.
                    CommonDataHelper.StudentMajor = new List<StudentClassAndMajor>();
                    Log.SaveAs(GetType(), "【加载异常】专业，接口获取为空！");
                }
                var clerks = await billServer.SearchUser();
                if (null != clerks) CommonDataHelper.ClerkList = clerks.Result;
                else Log.SaveAs(GetType(), "【加载异常】教职工集合，接口获取为空！");
                var result = await tuitionService.SearchCommonTerms();
                //学期集合
                if (null != result)
                {
                    // ToList stores the returned sequence as a new list in the shared field.
                    CommonDataHelper.UseableTerms = result.ToList();
                }
                else
                {
                    Log.SaveAs(GetType(), "【加载异常】学期集合，接口获取为空！");
                }
                //下载模板文件
                foreach (var item in CommonDataHelper.BillTemplates)
                {
                    billServer.DownloadBillTemplateFiles(item);
                }
                // The same template list is serialized to JSON and stored through AppConfig right
                // after the download calls are issued.
                var resultStr = CommonHelper.Json.Json.ToJson(CommonDataHelper.BillTemplates);
                AppConfig.Instance.SaveTemplate(resultStr);
                //管理机构
                var orgTree = await tuitionService.QueryOrgTree();
                if (null != orgTree) CommonDataHelper.OrgTrees = orgTree.Result.ToList();
                else Log.SaveAs(GetType(), "【数据异常】获取组织机构异常");
                //管理域
                orgTree = await tuitionService.QueryOrgDims();
                if (null != orgTree) CommonDataHelper.OrgTreeDims = orgTree.Result.ToList();
                else Log.SaveAs(GetType(), "【数据异常】获取管理域组织机构异常");
                LoadText = "准备界面";
                // Start-up tab entity: it carries the same charge view token as the first menu
                // entry but also sets IsOpenRep and IsInitLoad, which the menu entries leave
                // unset.
                var entity = new KeyValueEntity() { DisplayName = "收费", IsOpenRep = true, IsInitLoad = true, ViewEnumType = MessageTokenType.OpenChargeView, };
                // base.Initialize runs only after every reference list above has been loaded, and
                // before the default tab is requested.
                base.Initialize();
                //界面进来默认打开收费界面
                Messenger.Default.Send<KeyValueEntity>(entity, MessageTokenType.TabNewAdd);
                IsShowloadControl = false;
            }
            catch (Exception ex)
            {
                // Any exception during loading is logged and shown, and the loading overlay is
                // hidden so the menus stay usable. The steps after the failing call are skipped,
                // including base.Initialize and opening the default charge tab.
                Log.SaveAs(this.GetType(), "【加载基础数据异常】", ex);
                IsShowloadControl = false;
                ShowMessage("加载基础数据失败！");
            }
            Messenger.Default.Send(false, MessengerTokenEnum.ShellBusyIndicatorIsBusyMessage);
        }
        private void TabItemSelectedCommand()
        {
            // A null selection is ignored; otherwise the selected entry object itself is sent
            // under TabNewAdd, the same token Initialize uses for the default charge tab.
            if (null != SelectedTabItem)
            {
                Messenger.Default.Send<KeyValueEntity>(SelectedTabItem, MessageTokenType.TabNewAdd);
            }
        }
    }
}
