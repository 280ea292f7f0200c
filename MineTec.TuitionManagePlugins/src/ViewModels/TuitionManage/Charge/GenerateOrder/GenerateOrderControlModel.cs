/*
 * Coordinates a student search model and a charge display model, then turns the selected student
 * and the charge items into a payment order request. Initialize creates both child models and
 * subscribes to their events. The search and charge-query events switch the busy indicator and its
 * text on or off. A completed search hands the student to the charge model. Each of these handlers
 * is posted through syncContext, so bound properties change on the captured context. The
 * ShowPayOrderView command checks the selection and sends a Json_CreatePayOrder through the MVVM
 * Light messenger under the OpenPayOrderView token.
 */
using System.Linq;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using MineTec.TuitionManagePlugins.Models.Enum;
using MineTec.TuitionManagePlugins.Models.JsonData.TuitionManage;
using MineTec.TuitionManagePlugins.Models.Model;

namespace MineTec.TuitionManagePlugins.ViewModels.TuitionManage.Charge.GenerateOrder
{
    /// <summary>
    /// 生成应缴单视图
    /// </summary>
    public class GenerateOrderControlModel : CommonModelBase
    {
        #region 私有字段
        private SearchStudentControlModel _searchStudentControlModel;

        private DisplayChargeControlModel _displayChargeControlModel;
        #endregion

        #region 公共属性

        /// <summary>
        /// 显示收费支付订单命令
        /// </summary>
        public System.Windows.Input.ICommand ShowPayOrderView { get; private set; }

        /// <summary>
        /// 订单key
        /// </summary>
        public string Key { get; set; }
        
        #endregion
        /// <summary>
        /// Exposes the child models for binding; assigning a new instance through a setter raises a
        /// change notification via Set.
        /// </summary>
        public DisplayChargeControlModel DisplayChargeControlModel
        {
            get { return _displayChargeControlModel; }
            set
            {
                Set(() => DisplayChargeControlModel, ref _displayChargeControlModel, value);
            }
        }
        public SearchStudentControlModel SearchStudentControlModel
        {
            get { return _searchStudentControlModel; }
            set
            {
                Set(() => SearchStudentControlModel, ref _searchStudentControlModel, value);
            }
        }

        /// <summary>
        /// 设置初始化
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            // The backing fields are assigned directly, so no property change notification is
            // raised here, and the new instances are the ones whose events get subscribed below.
            _searchStudentControlModel = new SearchStudentControlModel();
            _displayChargeControlModel = new DisplayChargeControlModel();
            // The search model raises SelectStudent with true or false to show or hide the busy
            // indicator, and raises SelectStudentCompleted with the chosen student.
            _searchStudentControlModel.SelectStudentCompleted += SelectStudentCompleted;
            _searchStudentControlModel.SelectStudent += SelectStudent;
            _displayChargeControlModel.SearchCharge += DisplayChargeControlModelOnSearchCharge;
        }

        /// <summary>
        /// 查询应缴订单
        /// </summary>
        /// <param name="isSearch"></param>
        private void DisplayChargeControlModelOnSearchCharge(bool isSearch)
        {
            // 异步调用UI程序展示UI信息
            syncContext.Post(state =>
            {
                // 等待条提示文字
                LoadText = "正在学生缴费信息...";
                // 是否显示等待条
                IsShowloadControl = isSearch;
            }, null);
        }

        /// <summary>
        ///  搜索学生
        /// </summary>
        /// <param name="isSearch"></param>
        private void SelectStudent(bool isSearch)
        {
            // 异步调用UI程序展示UI信息
            syncContext.Post(state =>
            {
                // 等待条提示文字
                LoadText = "正在查询缴费学生...";
                // 是否显示等待条
                IsShowloadControl = isSearch;
            }, null);
        }

        /// <summary>
        /// 搜索学生完成并查询缴费信息
        /// </summary>
        /// <param name="studentInfo"></param>
        private void SelectStudentCompleted(StudentInfo studentInfo)
        {
            // 异步调用UI程序展示UI信息
            syncContext.Post(state =>
            {
                // Passes the selected student to the charge model so that it can load that
                // student's items.
                _displayChargeControlModel.LoadStudentInfo(studentInfo);
            }, null);
        }

        /// <summary>
        /// 注册事件
        /// </summary>
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // The command is created here rather than in Initialize, so ShowPayOrderView stays
            // null until RegisterEvent has run.
            ShowPayOrderView = new RelayCommand(ShowPayOrderViewCommand);
        }

        /// <summary>
        /// 给缴费打开缴费界面
        /// </summary>
        public void ShowPayOrderViewCommand()
        {
            // A null search model, or a search model with no selected StudentInfoModel, blocks the
            // order and shows a prompt instead.
            if (_searchStudentControlModel == null || _searchStudentControlModel.StudentInfoModel == null ||
                _displayChargeControlModel.GetPayOrder().ToList() == null)
            {
                ShowMessage("请选择待收费的学生。");
            }
            else
            {
                //打开缴费界面
                Json_CreatePayOrder json = new Json_CreatePayOrder();
                // 缴费主键
                json.Key = Key;
                // 学生信息
                json.StudentInfo = _searchStudentControlModel.StudentInfoModel.StudentInfo;
                // 订单信息
                json.OrderDetailInfoVOList = _displayChargeControlModel.GetPayOrder().ToList();
                // 支付金额
                json.PayAmt = json.OrderDetailInfoVOList.Sum(m => m.PayAmt);

                // The total is the sum of every item's PayAmt. For items of 100 and 0 the total is
                // 100 and the order is sent; if all items are 0 the total is 0 and the message is
                // shown.
                if (json.PayAmt <= 0)
                {
                    ShowMessage("至少要选择输入一个本次收费金额大于0的项目！");
                }
                else
                    Messenger.Default.Send(json, MessageTokenType.OpenPayOrderView);
            }
        }

        /// <summary>
        /// Resets both child models, so Initialize must have created them first.
        /// </summary>
        public void ClearData()
        {
            _displayChargeControlModel.ClearData();
            _searchStudentControlModel.ClearData();
        }
    }
}
