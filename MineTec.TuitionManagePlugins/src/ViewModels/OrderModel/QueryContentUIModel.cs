/*
 * Wraps one order returned by a query (Json_QueryContent) for display as a list row, adding
 * selection state, a row number, a refund-eligibility flag and a combined student text. Assigning
 * JsonItem builds StudentInfoText from the item's fields, and assigning OrderStatus recomputes
 * CanTuiFei from the status and SingleRefund.
 */
using System;
using System.Linq;
using System.Text;
using GalaSoft.MvvmLight;
using MineTec.TuitionManagePlugins.Models.JsonData.Order;

namespace MineTec.TuitionManagePlugins.ViewModels.OrderModel
{
    /// <summary>
    ///  查询订单内容
    /// </summary>
    public class QueryContentUIModel:ViewModelBase
    {

        private bool _isselected = false;
        /// <summary>
        ///  选择状态
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return _isselected;
            }
            set 
            {
                this.Set(ref _isselected, value);
            }
        }

        /// <summary>
        /// The row number defaults to 1 until something assigns the row's position.
        /// </summary>
        private int _index = 1;
        /// <summary>
        /// 编号
        /// </summary>
        public int Index 
        {
            get
            {
                return _index;
            }
            set
            {
                Set(ref _index, value);
            }
        }

        private bool _canTuiFei = false;
        /// <summary>
        /// 可退费状态-单张票据
        /// </summary>
        public bool CanTuiFei 
        {
            get
            {
                return _canTuiFei;
            }
            set
            {
                Set(ref _canTuiFei, value);
            }
        }

        private string _orderStatus;
        /// <summary>
        /// 订单状态
        /// </summary>
        public string OrderStatus
        {
            get
            {
                return _orderStatus;
            }
            set
            {
                Set(ref _orderStatus, value);

                // CanTuiFei is true only when the status text equals "付款成功" exactly and
                // SingleRefund is not true; null and false both count as not true, so that status
                // with SingleRefund null gives true.
                CanTuiFei = _orderStatus == "付款成功" && SingleRefund != true;
            }
        }
        /// <summary>
        /// 是否为按单退费订单
        /// </summary>
        private bool? _SingleRefund;
        /// <summary>
        /// 是否为按单退费订单
        /// </summary>
        public bool? SingleRefund
        {
            get
            {
                return _SingleRefund;
            }
            set
            {
                // This setter raises the notification without comparing values and does not
                // recompute CanTuiFei, so SingleRefund must be assigned before OrderStatus for the
                // refund flag to take it into account.
                _SingleRefund = value;
                RaisePropertyChanged(() => SingleRefund);
            }
        }

        private string _studentInfoText = null;
        /// <summary>
        /// 学生信息——支持显示
        /// </summary>
        public string StudentInfoText 
        {
            get
            {
                return _studentInfoText;
            }
            set
            {
                Set(ref _studentInfoText, value);
            }
        }

        private Json_QueryContent _item;
        /// <summary>
        ///  查询返回的值
        /// </summary>
        public Json_QueryContent JsonItem 
        {
            get
            {
                return _item;
            }
            set
            {
                Set(ref _item, value);
                // For a null item, the previous StudentInfoText is kept rather than cleared.
                if (null != value)
                {
                    // 拼接学生信息
                    StringBuilder sb = new StringBuilder();
                    // Produces PayName(StuNumber,AdminClass,IdCard), leaving out an empty student
                    // number or class together with its comma; e.g. PayName "A", StuNumber "01",
                    // empty class and IdCard "X" give "A(01,X)". A null IdCard appends nothing,
                    // giving "A(01,)".
                    sb.Append(_item.PayName);
                    sb.Append("(");
                    if (!string.IsNullOrEmpty(_item.StuNumber))
                    {
                        sb.Append(_item.StuNumber);
                        sb.Append(",");
                    }
                    if (!string.IsNullOrEmpty(_item.AdminClass))
                    {
                        sb.Append(_item.AdminClass).Append(",");
                    }
                    sb.Append(_item.IdCard);
                    sb.Append(")");
                    StudentInfoText = sb.ToString();
                }
            }
        }

    }
}
