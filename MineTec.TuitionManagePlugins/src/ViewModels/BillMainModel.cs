/*
 * Groups four bill-management child view models (template setting, cancellation, move, and
 * issued/cancelled statistics) under one parent, so a view can bind each section to its own
 * property. Initialize builds one new instance of each child. After that, the properties pass
 * replacement values through MvvmLight's Set, which raises change notification.
 */
using GalaSoft.MvvmLight;
using MineTec.TuitionManagePlugins.Models.Model;
using MineTec.TuitionManagePlugins.IServer;
using GalaSoft.MvvmLight.Ioc;
using MineTec.TuitionManagePlugins.Helper;
using GalaSoft.MvvmLight.Views;
using MineTec.TuitionManagePlugins.Models.Enum;
using GalaSoft.MvvmLight.Messaging;
using MineTec.TuitionManagePlugins.ViewModels.BillManage;
using MineTec.TuitionManagePlugins.ViewModels.BillManage.Order;

namespace MineTec.TuitionManagePlugins.ViewModels
{
    public class BillMainModel : CommonModelBase
    {
        /// <summary>
        /// Initialize fills these backing fields directly, so those first assignments bypass Set
        /// and raise no PropertyChanged.
        /// </summary>
        private BillTemplateSettingControlViewModel _billTemplateControlModel;
        private BillCancellationControlModel _billCancelControlModel;
        private BillMoveControlModel _billMoveControlModel;
        private OrderBillManageControlModel _orderBillManageControlModel;

        /// <summary>
        /// 票据模板设置
        /// </summary>
        public BillTemplateSettingControlViewModel BillTemplateSetControlModel
        {
            get => _billTemplateControlModel;
            set=> Set(ref _billTemplateControlModel,value);
        }
        /// <summary>
        /// 票据作废
        /// </summary>
        public BillCancellationControlModel BillCancellationControlModel
        {
            get => _billCancelControlModel;
            set => Set(ref _billCancelControlModel, value);
        }
        /// <summary>
        /// 票据移交
        /// </summary>
        public BillMoveControlModel BillMoveControlModel
        {
            get => _billMoveControlModel;
            set => Set(ref _billMoveControlModel,value);
        }
        /// <summary>
        /// 票据开出作废统计
        /// </summary>
        public OrderBillManageControlModel OrderBillManageControlModel
        {
            get => _orderBillManageControlModel;
            set => Set(ref _orderBillManageControlModel, value);
        }
        /// <summary>
        /// The base setup runs before the children are created, so every child exists once this
        /// returns. A child replaced later must go through its property to notify bindings.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            _billTemplateControlModel = new BillTemplateSettingControlViewModel();
            _billCancelControlModel = new BillCancellationControlModel();
            _billMoveControlModel = new BillMoveControlModel();
            _orderBillManageControlModel = new OrderBillManageControlModel();
        }
    }
}
