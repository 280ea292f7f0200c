/*
 * Container view model for the order management screen that owns two child page models, the order
 * query model and the not-paid order model, and exposes each through a property whose setter goes
 * through Set.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using MineTec.TuitionManagePlugins.Helper;

namespace MineTec.TuitionManagePlugins.ViewModels.OrderModel
{
    public class OrderManageControlModel : CommonModelBase
    {
        private OrderQueryViewModel _orderQueryViewModel;

        public OrderQueryViewModel OrderQueryViewModel
        {
            get { return _orderQueryViewModel; }
            set { Set("OrderQueryViewModel", ref _orderQueryViewModel, value); }
        }

        private NotPay.NotPayOrderManageControlModel _notPayOrderManageControlModel;

        public NotPay.NotPayOrderManageControlModel NotPayOrderManageControlModel
        {
            get { return _notPayOrderManageControlModel; }
            set { Set("NotPayOrderManageControlModel", ref _notPayOrderManageControlModel, value); }
        }

        public string TestName
        {
            get { return "abc"; }
        }

        /// <summary>
        /// The backing fields are written directly rather than through the setters, so creating the
        /// two children here raises no property change of its own.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            _orderQueryViewModel = new OrderQueryViewModel();
            _notPayOrderManageControlModel = new NotPay.NotPayOrderManageControlModel();
        }
    }
}
