namespace MineTec.TuitionManagePlugins.Models.Model.Params
{
    /// <summary>
    /// 打开作废票据窗体的参数
    /// </summary>
    public class OpenBillCancelViewParam
    {
        public OrderBillInfo OrderBillInfo { get; set; }
        /// <summary>
        /// 票据预览图片
        /// </summary>
        public string Url { get; set; }
        /// <summary>
        /// 是否作废
        /// </summary>
        public bool IsCancel { get; set; }
    }
}
