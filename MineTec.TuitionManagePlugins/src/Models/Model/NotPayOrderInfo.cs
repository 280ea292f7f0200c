using Newtonsoft.Json;
using System.Collections.Generic;

namespace MineTec.TuitionManagePlugins.Models.Model
{
    /// <summary>
    /// 待交学费
    /// </summary>
    public class NotPayOrderInfo
    {
        /// <summary>
        /// 学费订单ID
        /// </summary>
        [JsonProperty("id")]
        public string Id { get; set; }
        /// <summary>
        /// 学费订单号
        /// </summary>
        [JsonProperty("orderNumber")]
        public string OrderNumber { get; set; }
        /// <summary>
        /// 学费订单名称
        /// </summary>
        [JsonProperty("orderName")]
        public string OrderName { get; set; }
        /// <summary>
        /// 学生姓名
        /// </summary>
        [JsonProperty("payUserName")]
        public string PayUserName { get; set; }
        /// <summary>
        /// 下单时间
        /// </summary>
        [JsonProperty("createTime")]
        public string CreateTime { get; set; }
        /// <summary>
        /// 学费金额
        /// </summary>
        [JsonProperty("orderTotal")]
        public string OrderTotal { get; set; }
        /// <summary>
        /// 操作用户ID
        /// </summary>
        [JsonProperty("payUserId")]
        public string PayUserId { get; set; }
    }

    /// <summary>
    /// 待交学费详细
    /// </summary>
    public class NotPayOrderDetailInfo: NotPayOrderInfo
    {
        /// <summary>
        /// 订单状态（0：待支付，1：已支付，2：关账 ，3：已生成账单，4：取消 ）
        /// </summary>
        [JsonProperty("orderStatus")]
        public int OrderStatus { get; set; }
        /// <summary>
        /// 订单状态
        /// </summary>
        [JsonProperty("orderStatusName")]
        public string OrderStatusName { get; set; }
        /// <summary>
        /// 支付时间
        /// </summary>
        [JsonProperty("payTime")]
        public string PayTime { get; set; }
        /// <summary>
        /// 支付方式
        /// </summary>
        [JsonProperty("payWay")]
        public string PayWay { get; set; }
        /// <summary>
        /// 支付方式
        /// </summary>
        [JsonProperty("payWayName")]
        public string PayWayName { get; set; }
        /// <summary>
        /// 实收金额
        /// </summary>
        [JsonProperty("realFeeAmtTotal")]
        public string RealFeeAmtTotal { get; set; }
        /// <summary>
        /// 已缴金额
        /// </summary>
        [JsonProperty("realPayAmt")]
        public string RealPayAmt { get; set; }
        /// <summary>
        /// 校园卡号
        /// </summary>
        [JsonProperty("cardNumber")]
        public string CardNumber { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        [JsonProperty("remark")]
        public string Remark { get; set; }
        /// <summary>
        /// 学号
        /// </summary>
        [JsonProperty("userNumber")]
        public string UserNumber { get; set; }
        /// <summary>
        /// 班级
        /// </summary>
        [JsonProperty("adminClassName")]
        public string AdminClassName { get; set; }
        /// <summary>
        /// 身份证
        /// </summary>
        [JsonProperty("iDNumber")]
        public string IDNumber { get; set; }
        /// <summary>
        /// 账目详细列表
        /// </summary>
        [JsonProperty("detailVOList")]
        public List<RunningAccountDetailVo> DetailVoList { get; set; }
    }    
}
