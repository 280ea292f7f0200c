/*
 * Maps each bill template to an installed printer. The constructor combines the templates, the
 * saved settings and the installed printer list into grid rows. Saving merges the rows that have a
 * printer back into the stored settings.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using MineTec.TuitionManagePlugins.Helper;
using MineTec.TuitionManagePlugins.Models.Model;
using MineTec.TuitionManagePlugins.Models.XML;

namespace MineTec.TuitionManagePlugins.Views.TuitionManage.Charge.PrintBill
{
    /// <summary>
    /// BillSettingWindow.xaml 的交互逻辑：票据模板（CommonDataHelper.BillTemplates）与本机打印机的对应，
    /// 保存到 AppConfig，收费打印票据时按模板预选
    /// </summary>
    public partial class BillSettingWindow : CustomControls.NormalWindow
    {
        /// <summary>
        /// 本机已安装的打印机
        /// </summary>
        public List<string> Printers { get; private set; }

        /// <summary>
        /// One row per template; these are the grid's items and are read back on save.
        /// </summary>
        private readonly List<PrinterItem> items;

        public BillSettingWindow()
        {
            Printers = PrinterHelper.GetPrinterList();
            var saved = AppConfig.GetSetupPrinterModels();
            // A saved printer is used only while it is still installed, so a template saved with a
            // removed printer gets a null name and shows blank. A null template list yields no
            // rows.
            items = (CommonDataHelper.BillTemplates ?? new List<BillTemplateModel>()).Select(M => new PrinterItem
            {
                TemplateID = M.Id,
                TemplateName = M.TemplateName,
                PrinterName = saved.Where(S => S.BillTemplateID == M.Id).Select(S => S.PrinterName).FirstOrDefault(P => Printers.Contains(P))
            }).ToList();

            // Rows are built before InitializeComponent, but ItemsSource is set after it because
            // the grid exists only then.
            InitializeComponent();
            grid.ItemsSource = items;
        }

        /// <summary>
        /// 返回要显示的窗体（即本窗体）
        /// </summary>
        public Window GetInstance()
        {
            return this;
        }

        /// <summary>
        /// 合并保存：本次设置的模板更新或加入，其余模板的设置保留
        /// </summary>
        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            var lst = AppConfig.GetSetupPrinterModels();
            // Rows without a printer are skipped, so blanking a row does not delete its stored
            // entry.
            foreach (var item in items.Where(M => !string.IsNullOrEmpty(M.PrinterName)))
            {
                var setup = lst.FirstOrDefault(M => M.BillTemplateID == item.TemplateID);
                if (setup == null)
                    lst.Add(new SetupPrinterModel { BillTemplateID = item.TemplateID, PrinterName = item.PrinterName });
                else
                    setup.PrinterName = item.PrinterName;
            }
            AppConfig.SaveSetupPrinter(lst);
            this.Close();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
