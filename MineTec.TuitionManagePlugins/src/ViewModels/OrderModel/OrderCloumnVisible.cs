/*
 * Holds one show-or-hide flag per order-list column, and each setter goes through
 * ViewModelBase.Set so bound column visibility updates when a flag changes. The remark,
 * ticket-pickup and refund columns start hidden; the bill number and order number columns start
 * shown.
 */
using GalaSoft.MvvmLight;

namespace MineTec.TuitionManagePlugins.ViewModels.OrderModel
{
    public class OrderCloumnVisible:ViewModelBase
    {
        
        private bool _remarkVisible = false;

        /// <summary>
        /// 备注列
        /// </summary>
        public bool RemarkVisible
        {
            get { return _remarkVisible; }
            set
            {
                // Set compares against the stored value and raises PropertyChanged only when it
                // differs; the other four setters follow the same pattern for their own flags.
                Set(ref _remarkVisible, value);
            }
        }

        private bool _billnoVisible = true;

        /// <summary>
        /// 票据列
        /// </summary>
        public bool BillNoVisible
        {
            get { return _billnoVisible; }
            set
            {
                Set(ref _billnoVisible, value);
            }
        }

        private bool _orderNumberVisible = true;
        /// <summary>
        /// 订单编号
        /// </summary>
        public bool OrderNumberVisible
        {
            get { return _orderNumberVisible; }
            set
            {
                Set(ref _orderNumberVisible, value);
            }
        }

        private bool _LinPiaoVisible = false;

        /// <summary>
        /// 领票列
        /// </summary>
        public bool LinPiaoVisible
        {
            get { return _LinPiaoVisible; }
            set
            {
                Set(ref _LinPiaoVisible, value);
            }
        }

        private bool _tuiFeiVisible = false;

        /// <summary>
        /// 退费列
        /// </summary>
        public bool TuiFeiVisible
        {
            get { return _tuiFeiVisible; }
            set
            {
                Set(ref _tuiFeiVisible, value);
            }
        }

    }
}
