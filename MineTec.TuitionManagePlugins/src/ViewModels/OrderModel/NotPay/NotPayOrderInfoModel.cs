/*
 * Wraps one NotPayOrderInfo for display in a list and adds a row Index and an IsChecked selection
 * flag. Each setter goes through Set, so bound views are notified when a value changes.
 */
using MineTec.TuitionManagePlugins.Models.Model;
using System;

namespace MineTec.TuitionManagePlugins.ViewModels.OrderModel.NotPay
{
    public class NotPayOrderInfoModel : CommonModelBase
    {


        private NotPayOrderInfo _orderInfo;
        public NotPayOrderInfo OrderInfo
        {
            get { return _orderInfo; }
            set { Set(() => OrderInfo, ref _orderInfo, value); }
        }

        private int _index;

        public int Index
        {
            get { return _index; }
            set { Set(() => Index, ref _index, value); }
        }

        /// <summary>
        /// The field is assigned directly, so no change notification fires for the initial order.
        /// </summary>
        public NotPayOrderInfoModel(NotPayOrderInfo orderInfo)
        {
            _orderInfo = orderInfo;
        }

        private bool _isChecked;
        public bool IsChecked
        {
            get { return _isChecked; }
            set { Set(() => IsChecked, ref _isChecked, value); }
        }


        protected override void RegisterEvent()
        {
            base.RegisterEvent();
        }
    }
}
