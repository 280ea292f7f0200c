/*
 * Prints a batch of bills on one chosen printer from a preview window. Each preview added through
 * AddPhoto carries the bill data it shows. Print goes through those entries in the order they were
 * added and prints every bill of every entry off the UI thread, stopping at the first failure. The
 * bills that did print are then reported to the server in one call, even when a later bill failed.
 * The window is told to close only when every bill printed.
 */
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Messaging;
using MineTec.TuitionManagePlugins.Helper;
using MineTec.TuitionManagePlugins.IServer;
using MineTec.TuitionManagePlugins.Models.JsonData.Bill;
using MineTec.TuitionManagePlugins.Models.Model.Params;
using MineTec.TuitionManagePlugins.ViewModels.TuitionManage.Charge.PrintBill.PreviewImgsViewModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace MineTec.TuitionManagePlugins.ViewModels.BillManage.Order
{
    /// <summary>
    /// 批量打印票据：预览各张票据，在选定的打印机上依次打印（套打或补打）
    /// </summary>
    public class BatchPrintViewModel : PreviewImagesViewModel
    {
        /// <summary>
        /// Kept in the same order as the previews added through AddPhoto; the base class holds the
        /// images and this list holds the matching data.
        /// </summary>
        private readonly List<PayItemContent> contents = new List<PayItemContent>();

        /// <param name="isCover">套打（true）或补打（false）</param>
        /// <param name="isBatch">是否多张票据一起打印</param>
        public BatchPrintViewModel(bool isCover, bool isBatch)
        {
            IsCover = isCover;
            Printers = new ObservableCollection<string>(PrinterHelper.GetPrinterList());
            // Defaults to the first printer, or null when there are none, in which case Print
            // stops with a message.
            SelectedPrinter = Printers.FirstOrDefault();
            PrintCommand = new RelayCommand(Print);
        }

        /// <summary>
        /// 套打（true）或补打（false）
        /// </summary>
        public bool IsCover { get; private set; }

        /// <summary>
        /// 本机的打印机
        /// </summary>
        public ObservableCollection<string> Printers { get; private set; }

        private string selectedPrinter;
        /// <summary>
        /// 选定的打印机
        /// </summary>
        public string SelectedPrinter
        {
            get { return selectedPrinter; }
            set { Set(ref selectedPrinter, value); }
        }

        private bool isCloseView = true;
        /// <summary>
        /// 打印中为 false，窗体不能关闭
        /// </summary>
        public bool IsCloseView
        {
            get { return isCloseView; }
            set { Set(ref isCloseView, value); }
        }

        /// <summary>
        /// 打印
        /// </summary>
        public ICommand PrintCommand { get; private set; }

        /// <summary>
        /// 加入一张票据：预览图片与其开票数据
        /// </summary>
        public void AddPhoto(string name, string path, int index, PayItemContent content)
        {
            AddPhoto(name, path, index);
            contents.Add(content);
        }

        private async void Print()
        {
            if (string.IsNullOrEmpty(SelectedPrinter))
            {
                ShowMessage("请选择打印机。");
                return;
            }
            IsCloseView = false;
            IsShowloadControl = true;
            LoadText = "正在打印...";
            // Copied to a local so the background work prints on the printer chosen at click time,
            // even if the selection changes meanwhile.
            string printer = SelectedPrinter;
            // 记下打印成功的票据，如收费界面打印后一样
            var param = new OpenSavePrintInfos { orderAndBillList = new List<OpenSavePrintInfo>() };
            // All stops at the first false, so bills after a failed one are neither printed nor
            // recorded, and an empty contents list counts as success. The list adds happen inside
            // one sequential task, so they do not overlap.
            bool printed = await Task.Run(() => contents.All(c => c.BillingItemVOList.All(bill =>
            {
                if (!ExcelHelper.GetPrintExcelByBillModel(c, bill, c.ChargeName, c.HandleName, printer, !IsCover)) return false;
                // The recorded bill number is prefix plus text, so prefix "A" and text "0012" give
                // "A0012".
                param.orderAndBillList.Add(new OpenSavePrintInfo { orderId = c.OrderIds, billNoteId = bill.SelectedBillNumber, billNumber = bill.BillTextPrefix + bill.BillText });
                return true;
            })));
            // Sent only when at least one bill printed; SavePrintInfo's result is ignored, so a
            // failed save shows no message.
            if (param.orderAndBillList.Count > 0)
            {
                await SimpleIoc.Default.GetInstance<IPrintBillServer>().SavePrintInfo(param);
            }
            IsShowloadControl = false;
            IsCloseView = true;
            ShowMessage(printed ? "打印完成。" : "打印失败，请检查打印机。");
            if (printed)
            {
                // Sent on the BatchPrintViewClose token only after full success, so after a
                // failure the window stays open for another try.
                Messenger.Default.Send(true, "BatchPrintViewClose");
            }
        }
    }
}
