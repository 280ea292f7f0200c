using GalaSoft.MvvmLight;
using MineTec.TuitionManagePlugins.Models.Enum;

namespace MineTec.TuitionManagePlugins.ViewModels.ReconciliationManage
{
    /// <summary>
    /// 自动对账的一行
    /// </summary>
    public class AutoCheckUIModel : ViewModelBase
    {
        /// <summary>
        /// 订单Id
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 商户订单号
        /// </summary>
        public string TenantsOrderNum { get; set; }

        /// <summary>
        /// 订单金额
        /// </summary>
        public string OrderAmount { get; set; }

        /// <summary>
        /// 订单号
        /// </summary>
        public string OrderNo { get; set; }

        /// <summary>
        /// 订单金额是否一致
        /// </summary>
        public string OrderSame { get; set; }

        /// <summary>
        /// 订单类型
        /// </summary>
        public string OrderType { get; set; }

        /// <summary>
        /// 付款账号
        /// </summary>
        public string PayAccount { get; set; }

        /// <summary>
        /// 付款时间
        /// </summary>
        public string PayTime { get; set; }

        /// <summary>
        /// 退款金额
        /// </summary>
        public string RecedeAmount { get; set; }

        /// <summary>
        /// 流水号
        /// </summary>
        public string SerialNumber { get; set; }

        /// <summary>
        /// 退款金额是否一致
        /// </summary>
        public string RecedeSame { get; set; }

        /// <summary>
        /// 第三方订单金额
        /// </summary>
        public string ThirdOrderAmount { get; set; }

        /// <summary>
        /// 第三方订单号
        /// </summary>
        public string ThirdOrderNo { get; set; }

        /// <summary>
        /// 第三方付款账号
        /// </summary>
        public string ThirdPayAccount { get; set; }

        /// <summary>
        /// 第三方付款时间
        /// </summary>
        public string ThirdPayTime { get; set; }

        /// <summary>
        /// 第三方记录Id
        /// </summary>
        public string ThridID { get; set; }

        /// <summary>
        /// 第三方退款金额
        /// </summary>
        public string ThirdRecedeAmount { get; set; }

        /// <summary>
        /// 对账状态
        /// </summary>
        public CheckStatusEnum CheckStauts { get; set; }

        /// <summary>
        /// 对账状态名称：与对账状态筛选列表中的名称一致
        /// </summary>
        public string CheckStautsName
        {
            get
            {
                switch (CheckStauts)
                {
                    case CheckStatusEnum.Normal:
                        return "已对平";
                    case CheckStatusEnum.MoneyNotSame:
                        return "订单金额不一致";
                    case CheckStatusEnum.UnknowThird:
                        return "缺少对账信息";
                    default:
                        return "缺少订单信息";
                }
            }
        }

        private bool isSelected;
        /// <summary>
        /// 是否勾选
        /// </summary>
        public bool IsSelected
        {
            get { return isSelected; }
            set { Set(ref isSelected, value); }
        }
    }
}
