namespace MineTec.TuitionManagePlugins.Models.Enum
{
    /// <summary>
    /// 扫码支付方式，值与缴费方式编号一致（3 支付宝，4 微信）
    /// </summary>
    public enum PayWayType
    {
        /// <summary>
        /// 支付宝
        /// </summary>
        AliInteraction = 3,

        /// <summary>
        /// 微信
        /// </summary>
        WeChatInteraction = 4
    }
}
