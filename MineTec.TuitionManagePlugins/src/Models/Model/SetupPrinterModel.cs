namespace MineTec.TuitionManagePlugins.Models.Model
{
    /// <summary>
    /// 本地保存的票据模板与打印机的对应
    /// </summary>
    public class SetupPrinterModel
    {
        /// <summary>
        /// 票据模板编号
        /// </summary>
        public string BillTemplateID { get; set; }

        /// <summary>
        /// 打印机名称
        /// </summary>
        public string PrinterName { get; set; }
    }
}
