using MineTec.TuitionManagePlugins.Models.JsonData.TuitionManage;

namespace MineTec.TuitionManagePlugins.Models.Model.Params
{
    /// <summary>
    /// 订单生成或支付后，在收费界面间传递的订单信息
    /// </summary>
    public class OpenPayResultInfo
    {
        /// <summary>
        /// 收费界面的标识
        /// </summary>
        public string Key { get; set; }
        public string CardNumber { get; set; }
        public string CreationDateTime { get; set; }
        public string OrderId { get; set; }
        public string OrderNumber { get; set; }
        /// <summary>
        /// 订单内容
        /// </summary>
        public Json_CreatePayOrder OrderInfo { get; set; }
        /// <summary>
        /// 打开的界面：1 支付，2 打印票据
        /// </summary>
        public int OpenViewType { get; set; }
        /// <summary>
        /// 支付方式：1 现金，2 刷卡，3 支付宝，4 微信
        /// </summary>
        public int PayType { get; set; }
        public decimal PayMoney { get; set; }
    }
}
