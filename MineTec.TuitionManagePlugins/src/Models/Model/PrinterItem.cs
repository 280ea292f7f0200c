using GalaSoft.MvvmLight;

namespace MineTec.TuitionManagePlugins.Models.Model
{
    /// <summary>
    /// 可选的打印机
    /// </summary>
    public class PrinterItem : ViewModelBase
    {
        /// <summary>
        /// 票据模板名称
        /// </summary>
        public string TemplateName { get; set; }

        /// <summary>
        /// 票据模板编号
        /// </summary>
        public string TemplateID { get; set; }

        private string printerName;

        /// <summary>
        /// 该模板使用的打印机
        /// </summary>
        public string PrinterName
        {
            get { return printerName; }
            set { Set(() => PrinterName, ref printerName, value); }
        }

        /// <summary>
        /// 上次确认的打印机
        /// </summary>
        public string FormerlySetPrintName { get; set; }
    }
}
