/*
 * Collects order-query filter values as bindable strings, with every setter going through
 * ViewModelBase.Set so the view is notified only on a real change. The free-text fields (search
 * value, order number, creator name, bill holder name, bill number) are normalized: null becomes
 * an empty string and surrounding whitespace is trimmed before storing. The other fields,
 * including the payment time range, which is kept as text rather than parsed dates, store whatever
 * is assigned, null included. Fields start as either null or empty depending on the field, so a
 * reader of this model can see either one for an unset value.
 */
using GalaSoft.MvvmLight;
using System;

namespace MineTec.TuitionManagePlugins.ViewModels.OrderModel
{
    /// <summary>
    /// 查询订单条件model
    /// </summary>
    public class OrderRequestModel : ViewModelBase
    {
        /// <summary>
        /// Starts null and accepts null later, unlike the trimmed fields below.
        /// </summary>
        private string _theSearchWay = null;
        /// <summary>
        /// 查询方式
        /// </summary>
        public string SearchWay 
        {
            get
            {
                return _theSearchWay;
            }
            set
            {
                this.Set(ref _theSearchWay, value);
            }
        }

        string _theSearchValue = null;
        /// <summary>
        /// 查询参数
        /// </summary>
        public string SearchValue 
        {
            get
            {
                return _theSearchValue; ;
            }
            set
            {
                // Null is mapped to empty before Trim, since calling Trim on null would throw;
                // e.g. "  A001  " is stored as "A001", and a value of only spaces becomes "".
                if (null == value)
                    value = "";

                // Set compares the trimmed value, so assigning " x" while "x" is stored raises no
                // change notification.
                this.Set(ref _theSearchValue, value.Trim());
            }
        }

        string _payTimeType = null;
        /// <summary>
        /// 收费时间类型
        /// </summary>
        public string PayTimeType 
        {
            get
            {
                return _payTimeType;
            }
            set
            {
                this.Set(ref _payTimeType, value);
            }
        }

        /// <summary>
        /// The start time is held as plain text; this model checks neither its format nor its order
        /// against PayEndTime.
        /// </summary>
        string _starttime = null;
        /// <summary>
        /// 收费开始时间
        /// </summary>
        public string PayStartTime 
        {
            get
            {
                return _starttime;
            }
            set
            {
                this.Set(ref _starttime, value);
            }
        }

        string _endtime = null;
        /// <summary>
        /// 收费结束时间
        /// </summary>
        public string PayEndTime 
        {
            get
            {
                return _endtime;
            }
            set
            {
                this.Set(ref _endtime, value);
            }
        }

        string _orderNumber = null;
        /// <summary>
        /// 订单号
        /// </summary>
        public string OrderNumber 
        {
            get
            {
                return _orderNumber;
            }
            set
            {
                // Same null-to-empty and trim rule as SearchValue: OrderNumber starts null but is
                // never null after its first assignment.
                if (null == value)
                    value = "";

                this.Set(ref _orderNumber, value.Trim());
            }
        }


        string _orderType = null;
        /// <summary>
        /// 订单类型
        /// </summary>
        public string OrderType 
        {
            get
            {
                return _orderType;
            }
            set
            {
                this.Set(ref _orderType, value);
            }
        }

        string _payType = null;
        /// <summary>
        /// 支付类型
        /// </summary>
        public string PayType 
        {
            get
            {
                return _payType;
            }
            set
            {
                this.Set(ref _payType, value);
            }
        }


        private string _createName = null;
        /// <summary>
        /// 应用名称
        /// </summary>
        public string CreateName 
        {
            get
            {
                return _createName;
            }
            set
            {
                if (null == value)
                    value = "";

                this.Set(ref _createName, value.Trim());
            }
        }

        /// <summary>
        /// Unlike most fields here, this one starts as an empty string rather than null, and with
        /// the setter's normalization it is never null.
        /// </summary>
        private string _billHolderName = "";
        /// <summary>
        /// 票据分支机构名称
        /// </summary>
        public string BillHolderName 
        {
            get
            {
                return _billHolderName;
            }
            set
            {
                if (null == value)
                    value = "";

                this.Set(ref _billHolderName, value.Trim());
            }
        }

        /// <summary>
        /// Starts empty but, unlike the trimmed fields, accepts null unchanged, so this flag text
        /// can become null after an assignment.
        /// </summary>
        private string _isCreateBill = "";
        /// <summary>
        /// 是否生成票据
        /// </summary>
        public string IsCreateBill 
        {
            get
            {
                return _isCreateBill;
            }
            set
            {
                this.Set(ref _isCreateBill, value);
            }
        }

        /// <summary>
        /// Same rule as IsCreateBill: starts empty and stores any assigned value, null included.
        /// </summary>
        private string _isPrint = "";
        /// <summary>
        /// 是否打印票据
        /// </summary>
        public string IsPrint 
        {
            get
            {
                return _isPrint;
            }
            set
            {
                this.Set(ref _isPrint, value);
            }
        }

        /// <summary>
        /// 票据号
        /// </summary>
        private string _billNumber = null;
        /// <summary>
        /// 票据号
        /// </summary>
        public string BillNumber 
        {
            get
            {
                return _billNumber;
            }
            set
            {
                // Leading and trailing spaces typed around the bill number are dropped before the
                // value is compared and stored; null is stored as "".
                if (null == value)
                    value = "";

                this.Set(ref _billNumber, value.Trim());
            }
        }

    }
}
