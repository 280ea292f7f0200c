/*
 * Holds one show-or-hide flag per column of an order bill list, for a view to bind column
 * visibility to. Every flag starts false, so each column stays hidden until a caller sets its
 * flag. Each setter goes through MvvmLight's Set, which stores the value and raises
 * PropertyChanged only when the new value differs from the old one. Setting a flag to the value it
 * already has therefore sends no notification. The flags are independent: no setter touches
 * another flag.
 */
using GalaSoft.MvvmLight;
using MineTec.LogPlugin;
using MineTec.TuitionManagePlugins.Models;

namespace MineTec.TuitionManagePlugins.ViewModels.BillManage.Order
{
    public class OrderBillCloumnModle : ViewModelBase
    {
        /// <summary>
        /// 序号
        /// </summary>
        bool _indexVisible = false;
        public bool IndexVisible
        {
            get
            {
                return _indexVisible;
            }
            set
            {
                Set(ref _indexVisible, value);
            }
        }

        /// <summary>
        /// 订单类型
        /// </summary>
        bool _orderTypeVisible = false;
        public bool OrderTypeVisible
        {
            get
            {
                return _orderTypeVisible;
            }
            set
            {
                Set(ref _orderTypeVisible, value);
            }
        }

        /// <summary>
        /// 订单号
        /// </summary>
        bool _orderNoVisible = false;
        public bool OrderNoVisible
        {
            get
            {
                return _orderNoVisible;
            }
            set
            {
                Set(ref _orderNoVisible, value);
            }
        }

        /// <summary>
        /// 备注
        /// </summary>
        bool _remarkVisible = false;
        public bool RemarkVisible
        {
            get
            {
                return _remarkVisible;
            }
            set
            {
                Set(ref _remarkVisible, value);
            }
        }

        /// <summary>
        /// 取消时间
        /// </summary>
        bool _cancelTimeVisible = false;
        /// <summary>
        /// The property name differs from its backing field's name; bindings and change
        /// notifications use the property name, CancellationTimeVisible.
        /// </summary>
        public bool CancellationTimeVisible
        {
            get
            {
                return _cancelTimeVisible;
            }
            set
            {
                Set(ref _cancelTimeVisible, value);
            }
        }

        /// <summary>
        /// 操作
        /// </summary>
        bool _caozuoVisible = false;
        /// <summary>
        /// Likewise, bindings must use OperationVisible, since Set reports the calling property's
        /// name, not the field's.
        /// </summary>
        public bool OperationVisible
        {
            get
            {
                return _caozuoVisible;
            }
            set
            {
                Set(ref _caozuoVisible, value);
            }
        }
    }
}
