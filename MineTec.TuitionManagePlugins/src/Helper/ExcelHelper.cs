/*
 * Fills Excel bill templates with a student's payment data and turns them into printed bills or
 * preview images, using Aspose.Cells smart markers. A TemplateBase is built in two steps:
 * AssemblyContent copies the payer fields, and AssemblyBillItem converts the fee lines, splitting
 * every amount into per-digit and uppercase Chinese forms through GetCnString and MoneyToUpper,
 * with ValuationData computing the totals. ReplaceExcelValueAndSave binds that model to the
 * template named by the bill and saves a new xlsx under the plugin folder.
 * GetPrintExcelByBillModel then either prints that sheet directly or, for a reprint, prints the
 * image CreateImages makes by laying the rendered text over the sheet's background picture.
 * Printing runs under the shared PrintLock and waits on the printer status before it returns.
 */
using Aspose.Cells;
using Aspose.Cells.Rendering;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Win32;
using MineTec.Models;
using MineTec.Models.Enum;
using MineTec.Models.Model;
using MineTec.TuitionManagePlugins.Helper;
using MineTec.TuitionManagePlugins.Models;
using MineTec.TuitionManagePlugins.Models.Enum;
using MineTec.TuitionManagePlugins.Models.JsonData.Bill;
using MineTec.TuitionManagePlugins.Models.Model;
using MineTec.TuitionManagePlugins.Models.Model.TemplateModel;
using TemplateModel = MineTec.TuitionManagePlugins.Models.Model.TemplateModel;
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Printing;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace MineTec.TuitionManagePlugins.Helper
{
    /// <summary>
    /// Every member is static; the class keeps no state besides PrintLock, and the output folders
    /// are worked out from the application base directory on each call.
    /// </summary>
    public class ExcelHelper
    {
        /// <summary>
        /// Lock object taken by GetPrintExcelByBillModel so that only one print job at a time is
        /// built, sent and polled; it is public, so any other code locking it also waits for a
        /// running print.
        /// </summary>
        public static object PrintLock = new object();

        #region 得到模板类型
        /// <summary>
        /// 得到模板类型
        /// </summary>
        /// <param name="tid"></param>
        /// <returns></returns>
        public static object GetTemplateClass(string tid)
        {
            // Template ids are matched exactly against the cached template list; an unknown id
            // gives null without reading any file.
            var bill = CommonDataHelper.BillTemplates.FirstOrDefault(M => M.Id == tid);
            if (bill == null)
            {
                return null;
            }
            // The template file is opened from its local path and its second sheet is reduced to
            // one key/value pair, whose value then picks the model type.
            return GetModelByValue(ExcelToKeyValue(bill.LocalFilePath.ToString()));
        }

        /// <summary>
        /// 创建模板Model对象
        /// </summary>
        /// <param name="keyValue"></param>
        /// <returns></returns>
        private static object GetModelByValue(Dictionary<string, string> keyValue)
        {
            object modelClass = null;
            // Only the first value in the dictionary picks the model type; ExcelToKeyValue adds at most
            // one entry.
            string val = keyValue.Values.FirstOrDefault();
            if (val != null)
                switch (val)
                {
                    // This is the only value mapped to a model; any other value, or an empty
                    // dictionary from a failed read, leaves the result null.
                    case "Drareren001":
                        modelClass = new TemplateExtend();
                        break;
                }
            return modelClass;
        }
        #endregion

        #region 得到模板类型键值

        /// <summary>
        /// Excel模板转成键值对
        /// </summary>
        /// <param name="FileURl"></param>
        /// <returns></returns>
        private static Dictionary<string, string> ExcelToKeyValue(string FileURl)
        {
            // Receives at most one pair; callers get an empty dictionary when the sheet cannot be
            // read.
            Dictionary<string, string> keyValue = new Dictionary<string, string>();
            try
            {
                Workbook workbook = new Workbook(FileURl);
                // Index 1 is the second worksheet; the first sheet holds the printable bill, and
                // this one is read only for the marker pair.
                Worksheet worksheet = workbook.Worksheets[1];
                var cells = worksheet.Cells;
                // The loop has no end condition of its own: it walks down column A from the top,
                // and only the break at the first empty cell or an exception ends it.
                for (int i = 0; ; i++)
                {
                    string checkRow = cells[i, 0].StringValue.Trim();
                    if (string.IsNullOrEmpty(checkRow))
                    {
                        // The pair comes from the row just above the first empty cell, the last
                        // filled row: with rows 0 and 1 filled and row 2 empty, row 1's column A
                        // becomes the key and its column B the value.
                        keyValue.Add(cells[i - 1, 0].StringValue.Trim(), cells[i - 1, 1].StringValue.Trim());
                        break;
                    }
                }
            }
            catch (Exception)
            {
                // Any failure, such as a missing file or no second sheet, is swallowed and the
                // dictionary is returned as built so far.
                return keyValue;
            }
            return keyValue;
        }

        #endregion

        #region 打印方法 对象转换
        /// <summary>
        /// 正式打印处理方法
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static bool GetPrintExcelByBillModel(PayItemContent model, BillInfoItem billItem, string ChargePersion, string HandlePersions, string PrintName, bool IsReplenish = false)
        {
            // Stays false unless the status poll after sending the job reports the printer free or
            // stopped.
            bool printed = false;

            // Building the model, writing the xlsx and polling the printer all happen inside the
            // lock, so concurrent callers print strictly one after another.
            lock (PrintLock)
            {
                try
                {
                    Console.WriteLine("进入打印方法11111111111111111111");
                    // The payer fields must be filled first; AssemblyBillItem then replaces
                    // ExtendModel and sets the bill number on that same object.
                    TemplateBase baseModel = AssemblyContent(model, ChargePersion, HandlePersions);
                    AssemblyBillItem(billItem, ref baseModel);
                    // Target folder for the filled xlsx; it is passed by ref, but
                    // ReplaceExcelValueAndSave does not change it.
                    string fileurl = Path.Combine(GetFileUrl(), "CreateExcel");
                    var status = PrinterHelper.GetStatus(PrintName);

                    // Reprints go through a rendered image printed with WPF; normal prints send
                    // the filled sheet itself to the printer through Aspose.
                    if (IsReplenish)
                    {
                        // WPF printing and the Image element need the UI thread; Invoke is
                        // synchronous, so printed is set before the lock is released and the value
                        // returned.
                        Application.Current.Dispatcher.Invoke(delegate ()
                        {
                            // Fills the template and merges text and background into one PNG; if
                            // that fails the path is empty, and building an absolute Uri from it
                            // below throws into the outer catch.
                            string imgUrl = GetReprintImages(billItem, baseModel);

                            #region 手动转换打印
                            System.Windows.Controls.PrintDialog printDialog = new System.Windows.Controls.PrintDialog();
                            LocalPrintServer printServer = new LocalPrintServer();
                            PrintQueueCollection localPrintQueues = printServer.GetPrintQueues();

                            // The target queue is the local print queue whose name equals
                            // PrintName exactly.
                            PrintQueue pq = localPrintQueues.FirstOrDefault((p) => p.Name == PrintName);
                            printDialog.PrintQueue = pq;
                            Image im = new Image();
                            ImageBrush brush = new ImageBrush();
                            //读取图片使用image。Source   
                            BitmapImage bi = new BitmapImage(new Uri(imgUrl, UriKind.Absolute));
                            // The bitmap's size in device-independent units becomes the layout
                            // size, so the printed visual has the same size as the image.
                            var width = bi.Width;
                            var height = bi.Height;
                            brush.ImageSource = bi;
                            im.Source = new BitmapImage(new Uri(imgUrl, UriKind.Absolute));

                            Size sizes = new Size(width, height);
                            // An Image that is not inside a window has no layout; Measure and
                            // Arrange give it a size and position so PrintVisual has something to
                            // draw.
                            im.Measure(sizes);
                            im.Arrange(new Rect(new Point(0, 0), sizes));

                            // The string is the job description shown in the print queue.
                            printDialog.PrintVisual(im, "票据补打");
                            // Blocks the UI thread while polling, until the printer leaves its
                            // busy states.
                            printed = GetPrintState(PrintName);
                            #endregion
                        });
                    }
                    else
                    {
                        // Returns an empty string on a caught failure and null when the template
                        // file is missing; either way printing is skipped and printed stays false.
                        string path = ReplaceExcelValueAndSave(billItem, baseModel, ref fileurl);
                        //使用Aspose对象直接打印，只会打印第一页
                        if (!string.IsNullOrEmpty(path))
                        {
                            // Reopens the file just saved, so the rendered sheet shows the values
                            // the designer filled in.
                            Workbook workbook = new Workbook(path);
                            ImageOrPrintOptions imgOption = new ImageOrPrintOptions();
                            // Only the first worksheet is rendered; the second sheet holds the
                            // template pair read by ExcelToKeyValue.
                            Worksheet sheet = workbook.Worksheets[0];
                            SheetRender sr = new SheetRender(sheet, imgOption);
                            // PrintName is the Windows printer name passed through from the
                            // caller, the same name the status poll uses.
                            sr.ToPrinter(PrintName);
                            printed = GetPrintState(PrintName);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The message is logged and the exception rethrown, so callers see the failure
                    // and no result is returned.
                    Log.SaveAs(typeof(ExcelHelper), "【打印异常】异常信息：" + (ex.Message), null);
                    throw (ex);
                }
            }
            // True only when a job was sent and the printer then reported free or stop.
            return printed;
        }

        /// <summary>
        /// 检查打印机状态
        /// </summary>
        /// <param name="PrintName"></param>
        /// <returns></returns>
        private static bool GetPrintState(string PrintName)
        {
            // Polls PrinterHelper until a status decides the outcome; there is no timeout, so a
            // printer that stays busy keeps the caller waiting.
            bool state = false;
            bool isRun = true;
            while (isRun)
            {
                // Each round waits 500 ms before reading, plus 50 ms more after a busy status, so
                // a busy printer is checked about every 550 ms.
                Thread.Sleep(500);
                switch (PrinterHelper.GetStatus(PrintName))
                {
                    // Busy states keep the loop going without changing the result.
                    case PrinterSysStatus.print:
                    case PrinterSysStatus.warmup:
                    case PrinterSysStatus.printing:
                        Thread.Sleep(50);
                        break;
                    // These end the wait with false, so the job counts as not printed.
                    case PrinterSysStatus.other:
                    case PrinterSysStatus.unknown:
                    case PrinterSysStatus.offline:
                        state = false;
                        isRun = false;
                        break;
                    // Free or stopped ends the wait with true, so the job counts as printed.
                    case PrinterSysStatus.free:
                    case PrinterSysStatus.stop:
                        state = true;
                        isRun = false;
                        break;
                }
            }

            return state;
        }

        /// <summary>
        /// 处理票据模板Model对象
        /// </summary>
        /// <param name="itemCtn"></param>
        /// <returns></returns>
        public static TemplateBase AssemblyContent(PayItemContent itemCtn, string ChargePersion, string HandlePersions)
        {
            // A new object on each call; every field is copied from the payment record or the
            // arguments, except the school name from CommonConst, and BillSendName and ChargeName
            // both take ChargePersion.
            TemplateBase rutModel = new TemplateBase();
            rutModel.AdminClass = itemCtn.AdminClass;
            rutModel.BillSendName = ChargePersion;
            rutModel.ChargeCompanyName = CommonConst.SchoolName;
            rutModel.ChargeName = ChargePersion;
            rutModel.HandleName = HandlePersions;
            rutModel.Name = itemCtn.PayName;
            rutModel.UserNum = itemCtn.StuNumber;
            rutModel.GradeName = itemCtn.GradeName;
            rutModel.EnrollType = itemCtn.EnrollmentName;
            rutModel.SpecialtyName = itemCtn.Major;
            rutModel.RegistrationNum = itemCtn.RegistrationNum;
            rutModel.IdCard = itemCtn.IdCard;
            // A null CreateTime falls back to the current time; otherwise Convert.ToDateTime
            // converts the value, using the current culture when it is a string.
            rutModel.CreateTime = itemCtn.CreateTime == null ? DateTime.Now : Convert.ToDateTime(itemCtn.CreateTime);
            rutModel.AdmissionNum = itemCtn.AdmissionNum;
            rutModel.StudentSex = itemCtn.StudentSex;
            rutModel.OrderNumber = itemCtn.OrderNumber;
            rutModel.SpecialtyName = itemCtn.Major;
            return rutModel;
        }

        /// <summary>
        /// 处理票据Item
        /// </summary>
        /// <param name="bitem"></param>
        /// <param name="rutModel"></param>
        public static void AssemblyBillItem(BillInfoItem bitem, ref TemplateBase rutModel)
        {
            // A fresh ExtendModel is made on every call, so a TemplateBase reused across bills
            // never keeps lists or totals from an earlier bill.
            rutModel.ExtendModel = new TemplateModel.TemplateExtend();
            // Prefix and text are concatenated, e.g. prefix "A" and text "0012" give bill number
            // "A0012".
            rutModel.BillNum = bitem.BillTextPrefix + bitem.BillText;
            List<TemplateModel.TemplateInfoItem> lst = new List<TemplateModel.TemplateInfoItem>();
            // With no fee lines the model keeps an empty ExtendModel and only the bill number is
            // set; no totals are computed.
            if (null == bitem.TollItemList)
                return;

            //处理缴费组合项目
            var itemGroups = bitem.TollItemList.GroupBy(M => M.ItemCode);
            // Lines sharing an ItemCode become one grouped line: two lines of code "X" paying 100
            // and 50 give one line paying 150, whose name and type fields come from the first line
            // of the group.
            foreach (var group in itemGroups)
            {
                // Amounts are turned into strings and parsed with the invariant culture, so each
                // value must use '.' as its decimal point.
                var ShouldFeeAmt = group.ToList().Sum(M => decimal.Parse(M.ShouldFeeAmt.ToString(), CultureInfo.InvariantCulture));
                var PayAmt = group.ToList().Sum(M => decimal.Parse(M.PayAmt.ToString(), CultureInfo.InvariantCulture));
                TemplateInfoItem item = new TemplateInfoItem();
                // Each amount is kept three ways: the per-digit fields from GetCnString, the plain
                // number and its uppercase Chinese text.
                item.PayAmtObj = ExcelHelper.GetCnString(PayAmt);
                if (item.PayAmtObj != null)
                {
                    // A negative sum, such as a refund item, is kept as its number too, because
                    // ValuationData parses this string with decimal.Parse to make the totals.
                    item.PayAmtObj.DoubleMoeny = PayAmt.ToString();
                    item.PayAmtObj.StringMoeny = ExcelHelper.MoneyToUpper(PayAmt);
                }
                item.ShouldAmtObj = ExcelHelper.GetCnString(ShouldFeeAmt);
                if (item.ShouldAmtObj != null)
                {
                    item.ShouldAmtObj.DoubleMoeny = ShouldFeeAmt.ToString();
                    item.ShouldAmtObj.StringMoeny = ExcelHelper.MoneyToUpper(ShouldFeeAmt);
                }
                item.Name = group.First().Name.ToString();
                item.ItemType = int.Parse(group.First().ItemType.ToString());
                item.ItemTypeName = group.First().ItemTypeName.ToString();
                item.MajorName = group.First().MajorName;
                item.ItemName = group.First().ItemName.ToString();
                item.ItemId = group.First().ItemId.ToString();
                // The term ids of the group are joined into TermId.
                item.TermId = string.Join(",", group.Select(c => c.TermId).ToList());
                item.TermName = string.Join(",", group.Select(c => c.TermName).ToList());
                item.ItemCode = group.First().ItemCode.ToString();
                lst.Add(item);
            }
            // The grouped pass fills only Groups and the Group* totals.
            ValuationData(lst, ref rutModel, true);

            //处理缴费未分组项目
            List<TemplateModel.TemplateInfoItem> lstFZ = new List<TemplateModel.TemplateInfoItem>();
            // Every raw line is also converted on its own, ungrouped, for CommonList and the split
            // by item type.
            foreach (var item in bitem.TollItemList)
            {
                lstFZ.Add(GetBillItem(item));
            }
            // Runs after the grouped pass; the two passes write to different ExtendModel fields,
            // so neither overwrites the other.
            ValuationData(lstFZ, ref rutModel, false);

        }

        /// <summary>
        /// Model构造协助方法
        /// </summary>
        /// <param name="bitems"></param>
        public static List<string> AssemblyModelByObjOrSave(IList<PayItemContent> Contents, string ChargePersion, string HandlePersions)
        {
            // Holds one image path per bill, in the order of the payment records and of the bills
            // within each record.
            List<string> lstImgs = new List<string>();//返回值
            // The variable is reassigned for each payment record, and each bill rebuilds its
            // ExtendModel, so one bill's image never carries another bill's lines.
            TemplateBase rutModel = new TemplateBase();//票据基础模板实体
            //1，循环缴费项目列表
            foreach (var itemCtn in Contents)
            {
                //2.解析报名基本信息
                rutModel = AssemblyContent(itemCtn, ChargePersion, HandlePersions);

                //3，循环票据列表
                foreach (var bitem in itemCtn.BillingItemVOList)
                {
                    //处理票据明细记录
                    AssemblyBillItem(bitem, ref rutModel);
                    //获取重打图片
                    lstImgs.Add(GetReprintImages(bitem, rutModel));
                }
            }
            // An entry is an empty string when filling or rendering that bill failed.
            return lstImgs;
        }

        /// <summary>
        /// 处理票据费用,收费分组转换及收费方式的处理
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        private static void ValuationData(List<TemplateModel.TemplateInfoItem> groups, ref TemplateBase rut, bool IsGroup = false)
        {

            // Holds at most the first six items of a list; the "Total" fields sum only these,
            // while the "AllTotal" fields sum the whole list.
            List<TemplateModel.TemplateInfoItem> lst = new List<TemplateModel.TemplateInfoItem>();
            // The flag picks which ExtendModel fields are written: grouped lines fill Groups and
            // the Group* totals, otherwise CommonList and the XZF and FXZF fields are filled.
            if (IsGroup)
            {
                rut.ExtendModel.Groups = new List<TemplateModel.TemplateInfoItem>();
                for (int i = 0; i < groups.Count; i++)
                {
                    rut.ExtendModel.Groups.Add(groups[i]);
                    // The check comes before the add, so items are taken while the count is 0 to
                    // 5: a list of 8 items gives lst 6 items, and the last two count only in the
                    // AllTotal sums.
                    if (lst.Count > 5)
                        continue;
                    lst.Add(groups[i]);
                }
                // These sums parse the stored display strings of the items, which always hold a
                // number.
                var PayAmt = lst.Sum(M => decimal.Parse(M.PayAmtObj.DoubleMoeny));
                // For example, six lines paying 100 each and a seventh paying 50 give a Total of
                // 600 here and an AllTotal of 650 below.
                rut.ExtendModel.GroupItemTotalPayAmtObj = ExcelHelper.GetCnString(PayAmt);
                if (rut.ExtendModel.GroupItemTotalPayAmtObj != null)
                {
                    rut.ExtendModel.GroupItemTotalPayAmtObj.StringMoeny = MoneyToUpper(PayAmt);
                    // A negative total keeps its uppercase text but gets an empty plain number,
                    // and GetCnString has already reduced it to a zero hundreds digit.
                    rut.ExtendModel.GroupItemTotalPayAmtObj.DoubleMoeny = PayAmt < 0 ? "" : PayAmt.ToString();
                }
                // Sums every grouped line, not only the first six.
                var AllPayAmt = rut.ExtendModel.Groups.Sum(M => decimal.Parse(M.PayAmtObj.DoubleMoeny));
                rut.ExtendModel.GroupAllItemTotalPayAmtObj = ExcelHelper.GetCnString(AllPayAmt);
                if (rut.ExtendModel.GroupAllItemTotalPayAmtObj != null)
                {
                    rut.ExtendModel.GroupAllItemTotalPayAmtObj.StringMoeny = MoneyToUpper(AllPayAmt);
                    rut.ExtendModel.GroupAllItemTotalPayAmtObj.DoubleMoeny = AllPayAmt < 0 ? "" : AllPayAmt.ToString();
                }

                var ShouldAmt = lst.Sum(M => decimal.Parse(M.ShouldAmtObj.DoubleMoeny));
                rut.ExtendModel.GroupItemTotalShouldAmtObj = ExcelHelper.GetCnString(ShouldAmt);
                if (rut.ExtendModel.GroupItemTotalShouldAmtObj != null)
                {
                    rut.ExtendModel.GroupItemTotalShouldAmtObj.StringMoeny = MoneyToUpper(ShouldAmt);
                    rut.ExtendModel.GroupItemTotalShouldAmtObj.DoubleMoeny = ShouldAmt < 0 ? "" : ShouldAmt.ToString();
                }
                var ShouldAllAmt = rut.ExtendModel.Groups.Sum(M => decimal.Parse(M.ShouldAmtObj.DoubleMoeny));
                rut.ExtendModel.GroupAllItemTotalShouldAmtObj = ExcelHelper.GetCnString(ShouldAllAmt);
                if (rut.ExtendModel.GroupAllItemTotalShouldAmtObj != null)
                {
                    rut.ExtendModel.GroupAllItemTotalShouldAmtObj.StringMoeny = MoneyToUpper(ShouldAllAmt);
                    rut.ExtendModel.GroupAllItemTotalShouldAmtObj.DoubleMoeny = ShouldAllAmt < 0 ? "" : ShouldAllAmt.ToString();
                }
            }
            else
            {
                // CommonList holds every line in its original order, and its totals follow the
                // same six-item rule as the grouped path.
                rut.ExtendModel.CommonList = new List<TemplateModel.TemplateInfoItem>();
                for (int i = 0; i < groups.Count; i++)
                {
                    rut.ExtendModel.CommonList.Add(groups[i]);
                    if (lst.Count > 5)
                        continue;
                    lst.Add(groups[i]);
                }
                var PayAmt = lst.Sum(M => decimal.Parse(M.PayAmtObj.DoubleMoeny));
                rut.ExtendModel.ItemTotalPayAmtObj = ExcelHelper.GetCnString(PayAmt);
                if (rut.ExtendModel.ItemTotalPayAmtObj != null)
                {
                    rut.ExtendModel.ItemTotalPayAmtObj.StringMoeny = MoneyToUpper(PayAmt);
                    rut.ExtendModel.ItemTotalPayAmtObj.DoubleMoeny = PayAmt < 0 ? "" : PayAmt.ToString();
                }

                var AllPayAmt = rut.ExtendModel.CommonList.Sum(M => decimal.Parse(M.PayAmtObj.DoubleMoeny));
                rut.ExtendModel.ItemAllTotalPayAmtObj = ExcelHelper.GetCnString(AllPayAmt);
                if (rut.ExtendModel.ItemAllTotalPayAmtObj != null)
                {
                    rut.ExtendModel.ItemAllTotalPayAmtObj.StringMoeny = MoneyToUpper(AllPayAmt);
                    rut.ExtendModel.ItemAllTotalPayAmtObj.DoubleMoeny = AllPayAmt < 0 ? "" : AllPayAmt.ToString();
                }

                var ShouldAmt = lst.Sum(M => decimal.Parse(M.ShouldAmtObj.DoubleMoeny));
                rut.ExtendModel.ItemTotalShouldAmtObj = ExcelHelper.GetCnString(ShouldAmt);
                if (rut.ExtendModel.ItemTotalShouldAmtObj != null)
                {
                    rut.ExtendModel.ItemTotalShouldAmtObj.StringMoeny = MoneyToUpper(ShouldAmt);
                    rut.ExtendModel.ItemTotalShouldAmtObj.DoubleMoeny = ShouldAmt < 0 ? "" : ShouldAmt.ToString();
                }
                var AllShouldAmt = rut.ExtendModel.CommonList.Sum(M => decimal.Parse(M.ShouldAmtObj.DoubleMoeny));
                rut.ExtendModel.ItemAllTotalShouldAmtObj = ExcelHelper.GetCnString(AllShouldAmt);
                if (rut.ExtendModel.ItemAllTotalShouldAmtObj != null)
                {
                    rut.ExtendModel.ItemAllTotalShouldAmtObj.StringMoeny = MoneyToUpper(AllShouldAmt);
                    rut.ExtendModel.ItemAllTotalShouldAmtObj.DoubleMoeny = AllShouldAmt < 0 ? "" : AllShouldAmt.ToString();
                }



                //处理先缴费
                var XZFList = groups.Where(M => M.ItemType == 1).ToList();
                // Lines with ItemType 1 get their own list and totals; when there are none,
                // XZFList stays null and its totals are never set, which ReplaceExcelValueAndSave
                // checks before binding.
                if (XZFList.Count > 0)
                {
                    // A new lst is started so the XZF Totals count only the first six type-1
                    // lines, not the lines gathered for CommonList.
                    lst = new List<TemplateModel.TemplateInfoItem>();
                    rut.ExtendModel.XZFList = new List<TemplateModel.TemplateInfoItem>();
                    for (int i = 0; i < XZFList.Count; i++)
                    {
                        rut.ExtendModel.XZFList.Add(XZFList[i]);
                        if (lst.Count > 5)
                            continue;
                        lst.Add(XZFList[i]);
                    }
                    var PayAmtXZFTotal = lst.Sum(M => decimal.Parse(M.PayAmtObj.DoubleMoeny));
                    rut.ExtendModel.XZFTotalPayAmtObj = ExcelHelper.GetCnString(PayAmtXZFTotal);
                    if (rut.ExtendModel.XZFTotalPayAmtObj != null)
                    {
                        rut.ExtendModel.XZFTotalPayAmtObj.StringMoeny = MoneyToUpper(PayAmtXZFTotal);
                        rut.ExtendModel.XZFTotalPayAmtObj.DoubleMoeny = PayAmtXZFTotal < 0 ? "" : PayAmtXZFTotal.ToString();
                    }

                    var PayAmtXZFAllTotal = rut.ExtendModel.XZFList.Sum(M => decimal.Parse(M.PayAmtObj.DoubleMoeny));
                    rut.ExtendModel.XZFAllTotalPayAmtObj = ExcelHelper.GetCnString(PayAmtXZFAllTotal);
                    if (rut.ExtendModel.XZFAllTotalPayAmtObj != null)
                    {
                        rut.ExtendModel.XZFAllTotalPayAmtObj.StringMoeny = MoneyToUpper(PayAmtXZFAllTotal);
                        rut.ExtendModel.XZFAllTotalPayAmtObj.DoubleMoeny = PayAmtXZFAllTotal < 0 ? "" : PayAmtXZFAllTotal.ToString();
                    }

                    var ShouldAmtXZFTotal = lst.Sum(M => decimal.Parse(M.ShouldAmtObj.DoubleMoeny));
                    rut.ExtendModel.XZFTotalShouldAmtObj = ExcelHelper.GetCnString(ShouldAmtXZFTotal);
                    if (rut.ExtendModel.XZFTotalShouldAmtObj != null)
                    {
                        rut.ExtendModel.XZFTotalShouldAmtObj.StringMoeny = MoneyToUpper(ShouldAmtXZFTotal);
                        rut.ExtendModel.XZFTotalShouldAmtObj.DoubleMoeny = ShouldAmtXZFTotal < 0 ? "" : ShouldAmtXZFTotal.ToString();
                    }
                    var ShouldXZFAllTotal = rut.ExtendModel.XZFList.Sum(M => decimal.Parse(M.ShouldAmtObj.DoubleMoeny));
                    rut.ExtendModel.XZFAllTotalShouldAmtObj = ExcelHelper.GetCnString(ShouldXZFAllTotal);
                    if (rut.ExtendModel.XZFAllTotalShouldAmtObj != null)
                    {
                        rut.ExtendModel.XZFAllTotalShouldAmtObj.StringMoeny = MoneyToUpper(ShouldXZFAllTotal);
                        rut.ExtendModel.XZFAllTotalShouldAmtObj.DoubleMoeny = ShouldXZFAllTotal < 0 ? "" : ShouldXZFAllTotal.ToString();
                    }
                }






                //处理后缴费
                var FXZFList = groups.Where(M => M.ItemType == 2).ToList();
                // Same split for ItemType 2; lines of any other type appear only in CommonList.
                if (FXZFList.Count > 0)
                {
                    rut.ExtendModel.FXZFList = new List<TemplateModel.TemplateInfoItem>();
                    lst = new List<TemplateModel.TemplateInfoItem>();
                    for (int i = 0; i < FXZFList.Count; i++)
                    {
                        rut.ExtendModel.FXZFList.Add(FXZFList[i]);
                        if (lst.Count > 5)
                            continue;
                        lst.Add(FXZFList[i]);
                    }

                    var PayAmtFXZFTotal = lst.Sum(M => decimal.Parse(M.PayAmtObj.DoubleMoeny));
                    rut.ExtendModel.FXZFTotalPayAmtObj = ExcelHelper.GetCnString(PayAmtFXZFTotal);
                    if (rut.ExtendModel.FXZFTotalPayAmtObj != null)
                    {
                        rut.ExtendModel.FXZFTotalPayAmtObj.StringMoeny = MoneyToUpper(PayAmtFXZFTotal);
                        rut.ExtendModel.FXZFTotalPayAmtObj.DoubleMoeny = PayAmtFXZFTotal < 0 ? "" : PayAmtFXZFTotal.ToString();
                    }
                    var PayAmtFXZFAllTotal = rut.ExtendModel.FXZFList.Sum(M => decimal.Parse(M.PayAmtObj.DoubleMoeny));
                    rut.ExtendModel.FXZFAllTotalPayAmtObj = ExcelHelper.GetCnString(PayAmtFXZFAllTotal);
                    if (rut.ExtendModel.FXZFAllTotalPayAmtObj != null)
                    {
                        rut.ExtendModel.FXZFAllTotalPayAmtObj.StringMoeny = MoneyToUpper(PayAmtFXZFAllTotal);
                        rut.ExtendModel.FXZFAllTotalPayAmtObj.DoubleMoeny = PayAmtFXZFAllTotal < 0 ? "" : PayAmtFXZFAllTotal.ToString();
                    }

                    var ShouldAmtFXZFTotal = lst.Sum(M => decimal.Parse(M.ShouldAmtObj.DoubleMoeny));
                    rut.ExtendModel.FXZFTotalShouldAmtObj = ExcelHelper.GetCnString(ShouldAmtFXZFTotal);
                    if (rut.ExtendModel.FXZFTotalShouldAmtObj != null)
                    {
                        rut.ExtendModel.FXZFTotalShouldAmtObj.StringMoeny = MoneyToUpper(ShouldAmtFXZFTotal);
                        rut.ExtendModel.FXZFTotalShouldAmtObj.DoubleMoeny = ShouldAmtFXZFTotal < 0 ? "" : ShouldAmtFXZFTotal.ToString();
                    }
                    var ShouldFXZFAllTotal = rut.ExtendModel.FXZFList.Sum(M => decimal.Parse(M.ShouldAmtObj.DoubleMoeny));
                    rut.ExtendModel.FXZFAllTotalShouldAmtObj = ExcelHelper.GetCnString(ShouldFXZFAllTotal);
                    if (rut.ExtendModel.FXZFAllTotalShouldAmtObj != null)
                    {
                        rut.ExtendModel.FXZFAllTotalShouldAmtObj.StringMoeny = MoneyToUpper(ShouldFXZFAllTotal);
                        rut.ExtendModel.FXZFAllTotalShouldAmtObj.DoubleMoeny = ShouldFXZFAllTotal < 0 ? "" : ShouldFXZFAllTotal.ToString();
                    }
                }


            }
        }

        /// <summary>
        /// 对象处理方法
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private static TemplateModel.TemplateInfoItem GetBillItem(TollItemList item)
        {
            // Converts one raw fee line without grouping; its amounts are re-formatted to two
            // decimals before the money fields are filled.
            TemplateInfoItem rutItem = new TemplateInfoItem();
            string PayAmt = string.Empty;
            // The amount is read with the invariant culture and written with two decimals, so
            // "12.5" is stored as "12.50" and "80" as "80.00".
            if (!item.PayAmt.Equals("."))
                PayAmt = double.Parse(item.PayAmt, CultureInfo.InvariantCulture).ToString("f2");
            else
                PayAmt = item.PayAmt;

            // The normalised string is parsed again for the digit split and uppercase text, while
            // DoubleMoeny keeps the string itself.
            rutItem.PayAmtObj = ExcelHelper.GetCnString(decimal.Parse(PayAmt));
            if (rutItem.PayAmtObj != null)
            {
                rutItem.PayAmtObj.DoubleMoeny = PayAmt;
                rutItem.PayAmtObj.StringMoeny = ExcelHelper.MoneyToUpper(decimal.Parse(PayAmt));
            }
            string ShouldFeeAmt = string.Empty;
            if (!item.ShouldFeeAmt.Equals("."))
                ShouldFeeAmt = double.Parse(item.ShouldFeeAmt, CultureInfo.InvariantCulture).ToString("f2");
            else
                ShouldFeeAmt = item.ShouldFeeAmt;
            rutItem.ShouldAmtObj = ExcelHelper.GetCnString(decimal.Parse(ShouldFeeAmt));
            if (rutItem.ShouldAmtObj != null)
            {
                rutItem.ShouldAmtObj.DoubleMoeny = ShouldFeeAmt;
                rutItem.ShouldAmtObj.StringMoeny = ExcelHelper.MoneyToUpper(decimal.Parse(ShouldFeeAmt));
            }
            rutItem.Name = item.Name.ToString();
            // ItemType is stored as an int because ValuationData filters lines by ItemType 1 and
            // 2.
            rutItem.ItemType = int.Parse(item.ItemType.ToString());
            rutItem.ItemName = item.ItemName.ToString();
            // Unlike a grouped line, TermId and TermName here belong to this single line, with no
            // joining.
            rutItem.TermId = item.TermId.ToString();
            rutItem.ItemId = item.ItemId.ToString();
            rutItem.MajorName = item.MajorName;
            rutItem.TermName = item.TermName.ToString();
            rutItem.ItemTypeName = item.ItemTypeName.ToString();
            rutItem.ItemCode = item.ItemCode.ToString();
            return rutItem;
        }

        #region 大写数字

        /// <summary>
        /// 大写数字
        /// </summary>
        /// <param name="Digital"></param>
        /// <returns></returns>
        /// 
        public static string MoneyToUpper(decimal Digital)
        {
            // The format puts a digit placeholder before each letter, so every digit is followed
            // by a letter for its place, down to two decimals after the point.
            string source = Digital.ToString("#L#E#D#C#K#E#D#C#J#E#D#C#I#E#D#C#H#E#D#C#G#E#D#C#F#E#D#C#.0B0A", CultureInfo.InvariantCulture);

            // Drops everything before the first nonzero digit and collapses each run of zeros with
            // its place letters to one zero, keeping a group letter where that group still holds
            // digits.
            string result = System.Text.RegularExpressions.Regex.Replace(source,
                 @"((?<=-|^)[^1-9]*)|((?'z'0)[0A-E]*((?=[1-9])|(?'-z'(?=[F-L\.]|$))))|((?'b'[F-L])(?'z'0)[0A-L]*((?=[1-9])|(?'-z'(?=[\.]|$))))",
                 "${b}${z}");
            // Each remaining character is replaced by the table character at offset (char - '-'),
            // so digits, place letters, the point and the minus sign each become one Chinese
            // character.
            return System.Text.RegularExpressions.Regex.Replace(result, ".", m => "负元空零壹贰叁肆伍陆柒捌玖空空空空空空空分角拾佰仟萬億兆京垓秭穰"[m.Value[0] - '-'].ToString());
        }

        #endregion

        /// <summary>
        /// 获取百十圆角分处理
        /// </summary>
        /// <param name="Digital"></param>
        /// <returns></returns>
        public static TemplateModel.TemplateBaseMoney GetCnString(decimal Digital)
        {
            // Fills the per-digit fields of a money model; digit fields no branch reaches keep
            // their default values.
            TemplateModel.TemplateBaseMoney model = new TemplateModel.TemplateBaseMoney();
            // Zero and negative amounts return early with only the hundreds digit set to zero; the
            // plain number and uppercase text are set by the callers.
            if (Digital <= 0)
            {
                model.StrHundredsDigit = "零";
                model.HundredsDigit = "0";
                return model;
            }
            else
            {
                try
                {
                    // Place names from fen upward, indexed by how far a digit stands from the
                    // right end of the digit string.
                    string[] strUnit = { "分", "角", "圆", "拾", "佰", "仟", "万", "拾", "佰", "仟", "亿", "拾", "佰", "仟", "兆", "拾", "佰", "仟" };
                    string[] strNumber = { "零", "壹", "贰", "叁", "肆", "伍", "陆", "柒", "捌", "玖" };
                    bool hasPoint = false;
                    // 总是两位小数，"100.5" 按 100.50 拆分
                    string str = Digital.ToString("0.00", CultureInfo.InvariantCulture);
                    if (str.IndexOf(".") != -1)
                    {
                        // With a point removed the last two characters are taken as jiao and fen,
                        // so unit index i-1 maps the last digit to fen.
                        str = str.Remove(str.IndexOf("."), 1);
                        hasPoint = true;
                    }

                    // i counts the digits left including this one, so str[str.Length - i] walks
                    // from left to right while i - 1 is that digit's place counted from the right.
                    for (int i = str.Length; i > 0; i--)
                    {
                        Int16 num = Convert.ToInt16(str[str.Length - i].ToString());

                        string v = strNumber[num];
                        string unit = "";
                        // For 123456.78 the string is "12345678": i = 8 reads '1' at the top, and
                        // i = 3 reads '6', which strUnit[2] places at yuan.
                        if (hasPoint)
                        {
                            unit = strUnit[i - 1];
                        }
                        else
                        {
                            unit = strUnit[i + 1];
                        }
                        // 万以上的位并入万位，如 123456.78 的万位为“12”
                        if (i - 1 > 6)
                        {
                            model.StrMillionDigit += v;
                            model.MillionDigit += num.ToString();
                            continue;
                        }
                        // Places up to thousands each have one field that is overwritten, while
                        // the wan place appends to the million fields after any higher digits.
                        switch (unit)
                        {
                            case "万":
                                model.StrMillionDigit += v;
                                model.MillionDigit += num.ToString();
                                break;

                            case "仟":
                                model.StrThousandsDigit = v;
                                model.ThousandsDigit = num.ToString();
                                break;

                            case "佰":
                                model.StrHundredsDigit = v;
                                model.HundredsDigit = num.ToString();
                                break;

                            case "拾":
                                model.StrTensDigit = v;
                                model.TensDigit = num.ToString();
                                break;

                            case "圆":
                                model.StrOnesDigit = v;
                                model.OnesDigit = num.ToString();
                                break;

                            case "角":
                                model.StrDimesDigit = v;
                                model.DimesDigit = num.ToString();
                                break;

                            case "分":
                                model.StrCentsDigit = v;
                                model.CentsDigit = num.ToString();
                                break;

                            default: break;
                        }
                    }
                    // For 123456.78 the result has MillionDigit "12", ThousandsDigit "3",
                    // HundredsDigit "4", TensDigit "5", OnesDigit "6", DimesDigit "7" and
                    // CentsDigit "8", each with its Chinese digit.
                    return model;
                }
                catch (Exception ex)
                {
                    // Logged and rethrown, so a digit that cannot be converted stops the caller's
                    // whole bill build.
                    Log.SaveAs(typeof(ExcelHelper), "【GetCnString方法报错】：" + (ex.Message), null);
                    throw ex;
                }
            }
        }

        /// <summary>
        /// 数据值替换
        /// </summary>
        /// <param name="BillItem"></param>
        /// <param name="model"></param>
        public static string ReplaceExcelValueAndSave(BillInfoItem BillItem, TemplateBase model, ref string FileUrl)
        {
            // Stays empty unless the workbook reaches saving; the method returns it after any
            // caught failure, and returns null when the template file is missing.
            string filepath = string.Empty;


            try
            {
                // A bill without a template id throws here, and the catch below turns that into an
                // empty result.
                if (string.IsNullOrEmpty(BillItem.TemplateNameId))
                {
                    throw new Exception("未找到票据模板文件！");
                }


                System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
                stopwatch.Start();
                WorkbookDesigner designer = new WorkbookDesigner();
                // Template ids are compared with Equals against the cached list; with no match
                // bill is null and reading its path throws into the catch.
                var bill = CommonDataHelper.BillTemplates.FirstOrDefault(M => M.Id.Equals(BillItem.TemplateNameId.ToString()));
                if (bill.LocalFilePath == null)
                {
                    throw new Exception("未找到票据模板文件！");
                }

                //判断模板文件是否存在，如文件不存在的话,则提示需要打印模板文件不存在
                if (bill.LocalFilePath == null || !File.Exists(bill.LocalFilePath.ToString()))
                {
                    // The missing-file case is logged, shown to the user through the messenger and
                    // returns null, bypassing the catch.
                    Log.SaveAs(typeof(ExcelHelper), "【ReplaceExcelValueAndSave方法异常】模板路径文件不存在，路径：" + bill.LocalFilePath.ToString(), null);
                    var prompt = new PromptMessageModel();
                    prompt.Message = "需要打印的模板文件不存在！";
                    // Sent with the ShowPromptMessage token, so only recipients registered for
                    // that token show it.
                    Messenger.Default.Send(prompt, MessengerTokenEnum.ShowPromptMessage);
                    return null;
                }

                // Opens the template whose smart markers are filled by the names passed to
                // SetDataSource below.
                designer.Open(bill.LocalFilePath.ToString());
                designer.SetDataSource("BillNum", model.BillNum);//票据号
                designer.SetDataSource("Name", model.Name);//姓名

                designer.SetDataSource("AdminClass", model.AdminClass);//行政班
                designer.SetDataSource("GradeName", model.GradeName);//年级名称
                designer.SetDataSource("ChargeCompanyName", CommonConst.SchoolName);//收费单位名称(必填)                
                designer.SetDataSource("HandleName", model.HandleName);//经办人【收款人】
                designer.SetDataSource("SpecialtyName", model.SpecialtyName);//专业名称
                designer.SetDataSource("UserNum", model.UserNum);//学号

                designer.SetDataSource("OrderNumber", model.OrderNumber);//新增 订单号
                designer.SetDataSource("EnrollType", model.EnrollType);//新增 报名类型
                designer.SetDataSource("StudentSex", model.StudentSex);//新增 性别
                designer.SetDataSource("AdmissionNum", model.AdmissionNum);//新增 录取通知书号
                designer.SetDataSource("ChargeName", model.ChargeName);//填票人【收款人】

                // BillSendName and ChargeCompanyName are taken from CommonConst here, not from the
                // model fields AssemblyContent sets.
                designer.SetDataSource("BillSendName", CommonConst.UserName);//开票人【操作人】
                designer.SetDataSource("RegistrationNum", model.RegistrationNum);//新增 报到证号
                designer.SetDataSource("IdCard", model.IdCard);//身份证号
                // Year, month and day are bound as separate numbers so a template can put each in
                // its own cell.
                designer.SetDataSource("Year", model.CreateTime.Year);//年份
                designer.SetDataSource("Month", model.CreateTime.Month);//月份
                designer.SetDataSource("Day", model.CreateTime.Day);//日份
                //收费分组分捡的组合收费项目
                if (model.ExtendModel.Groups != null && model.ExtendModel.Groups.Count > 0)
                {
                    // Each item gets a numbered prefix starting at 1, e.g. the second grouped
                    // line's paid hundreds digit is bound as "GroupItem2.PayAmtObj.HundredsDigit";
                    // every item is bound, not just the first six.
                    for (int i = 0; i < model.ExtendModel.Groups.Count; i++)
                    {
                        ConvertersExcel(model.ExtendModel.Groups[i], ref designer, "GroupItem" + (i + 1));
                    }
                    // Each ConvertMoeny call binds a should-pay and a paid money model; these
                    // totals exist whenever Groups is non-empty because ValuationData set them.
                    ConvertMoeny("GroupItemTotalShouldAmtObj", "GroupItemTotalPayAmtObj", model.ExtendModel.GroupItemTotalShouldAmtObj, model.ExtendModel.GroupItemTotalPayAmtObj, ref designer);
                    ConvertMoeny("GroupAllItemTotalShouldAmtObj", "GroupAllItemTotalPayAmtObj", model.ExtendModel.GroupAllItemTotalShouldAmtObj, model.ExtendModel.GroupAllItemTotalPayAmtObj, ref designer);
                }
                //未收费分组的列表
                if (model.ExtendModel.CommonList != null && model.ExtendModel.CommonList.Count > 0)
                {
                    for (int i = 0; i < model.ExtendModel.CommonList.Count; i++)
                    {
                        ConvertersExcel(model.ExtendModel.CommonList[i], ref designer, "Item" + (i + 1));
                    }
                    ConvertMoeny("ItemTotalShouldAmtObj", "ItemTotalPayAmtObj", model.ExtendModel.ItemTotalShouldAmtObj, model.ExtendModel.ItemTotalPayAmtObj, ref designer);
                    ConvertMoeny("ItemAllTotalShouldAmtObj", "ItemAllTotalPayAmtObj", model.ExtendModel.ItemAllTotalShouldAmtObj, model.ExtendModel.ItemAllTotalPayAmtObj, ref designer);
                }

                //先缴费
                if (model.ExtendModel.XZFList != null && model.ExtendModel.XZFList.Count > 0)
                {
                    // XZF and FXZF values are bound only when ValuationData created those lists;
                    // otherwise their markers get no data source.
                    for (int i = 0; i < model.ExtendModel.XZFList.Count; i++)
                    {
                        ConvertersExcel(model.ExtendModel.XZFList[i], ref designer, "XZFLst" + (i + 1));
                    }
                    ConvertMoeny("XZFTotalShouldAmtObj", "XZFTotalPayAmtObj", model.ExtendModel.XZFTotalShouldAmtObj, model.ExtendModel.XZFTotalPayAmtObj, ref designer);
                    ConvertMoeny("XZFAllTotalShouldAmtObj", "XZFAllTotalPayAmtObj", model.ExtendModel.XZFAllTotalShouldAmtObj, model.ExtendModel.XZFAllTotalPayAmtObj, ref designer);
                }


                //后缴费
                if (model.ExtendModel.FXZFList != null && model.ExtendModel.FXZFList.Count > 0)
                {
                    for (int i = 0; i < model.ExtendModel.FXZFList.Count; i++)
                    {
                        ConvertersExcel(model.ExtendModel.FXZFList[i], ref designer, "FXZFLst" + (i + 1));
                    }
                    ConvertMoeny("FXZFTotalShouldAmtObj", "FXZFTotalPayAmtObj", model.ExtendModel.FXZFTotalShouldAmtObj, model.ExtendModel.FXZFTotalPayAmtObj, ref designer);
                    ConvertMoeny("FXZFAllTotalShouldAmtObj", "FXZFAllTotalPayAmtObj", model.ExtendModel.FXZFAllTotalShouldAmtObj, model.ExtendModel.FXZFAllTotalPayAmtObj, ref designer);
                }

                // Process replaces the markers with the bound values; saving before this call
                // would keep the raw markers in the file.
                designer.Process();
                // A new GUID name per call means every fill leaves its own file in the folder;
                // nothing here removes earlier ones.
                var guid = Guid.NewGuid().ToString() + ".xlsx";
                filepath = Path.Combine(FileUrl, guid);

                designer.Save(filepath, FileFormatType.Xlsx);
                stopwatch.Stop();
                Console.WriteLine("《《《《《《《《《《《《《《《《《EXCEL数据处理耗时：" + stopwatch.ElapsedMilliseconds);
            }
            catch (Exception)
            {
                // Only the method name is logged and nothing is rethrown; callers learn of the
                // failure from the returned path.
                Log.SaveAs(typeof(ExcelHelper), "【方法异常】方法名：ReplaceExcelValueAndSave", null);
            }
            return filepath;
        }

        /// <summary>
        /// 数值转换
        /// </summary>
        /// <param name="model"></param>
        /// <param name="designer"></param>
        private static void ConvertersExcel(TemplateInfoItem model, ref WorkbookDesigner designer, string key)
        {
            // Binds one line's text fields under its numbered key, e.g. "Item3.ItemName"; TermId
            // and ItemId are not bound.
            designer.SetDataSource(key + ".ItemName", model.ItemName);
            designer.SetDataSource(key + ".MajorName", model.MajorName);
            designer.SetDataSource(key + ".Name", model.Name);
            designer.SetDataSource(key + ".ItemType", model.ItemType);
            designer.SetDataSource(key + ".ItemTypeName", model.ItemTypeName);
            designer.SetDataSource(key + ".TermName", model.TermName);
            designer.SetDataSource(key + ".ItemCode", model.ItemCode);
            // Key names follow the model property names, so a template reads a line's paid amount
            // as "<key>.PayAmtObj.<field>".
            ConvertMoeny(key + ".ShouldAmtObj", key + ".PayAmtObj", model.ShouldAmtObj, model.PayAmtObj, ref designer);
        }

        /// <summary>
        /// 钱数转换
        /// </summary>
        /// <param name="ShouldAmtKey"></param>
        /// <param name="PayAmtKey"></param>
        /// <param name="ShouldAmtobj"></param>
        /// <param name="PayAmtObj"></param>
        /// <param name="designer"></param>
        private static void ConvertMoeny(string ShouldAmtKey, string PayAmtKey, TemplateBaseMoney ShouldAmtobj, TemplateBaseMoney PayAmtObj, ref WorkbookDesigner designer)
        {
            // Sixteen names are bound per amount: seven digit strings, seven Chinese digit
            // strings, the uppercase text and the plain number; both money models must be
            // non-null.
            designer.SetDataSource(ShouldAmtKey + ".MillionDigit", ShouldAmtobj.MillionDigit);
            designer.SetDataSource(ShouldAmtKey + ".ThousandsDigit", ShouldAmtobj.ThousandsDigit);
            designer.SetDataSource(ShouldAmtKey + ".HundredsDigit", ShouldAmtobj.HundredsDigit);
            designer.SetDataSource(ShouldAmtKey + ".TensDigit", ShouldAmtobj.TensDigit);
            designer.SetDataSource(ShouldAmtKey + ".OnesDigit", ShouldAmtobj.OnesDigit);
            designer.SetDataSource(ShouldAmtKey + ".DimesDigit", ShouldAmtobj.DimesDigit);
            designer.SetDataSource(ShouldAmtKey + ".CentsDigit", ShouldAmtobj.CentsDigit);
            designer.SetDataSource(ShouldAmtKey + ".StringMoeny", ShouldAmtobj.StringMoeny);
            designer.SetDataSource(ShouldAmtKey + ".DoubleMoeny", ShouldAmtobj.DoubleMoeny);
            designer.SetDataSource(ShouldAmtKey + ".StrMillionDigit", ShouldAmtobj.StrMillionDigit);
            designer.SetDataSource(ShouldAmtKey + ".StrThousandsDigit", ShouldAmtobj.StrThousandsDigit);
            designer.SetDataSource(ShouldAmtKey + ".StrHundredsDigit", ShouldAmtobj.StrHundredsDigit);
            designer.SetDataSource(ShouldAmtKey + ".StrTensDigit", ShouldAmtobj.StrTensDigit);
            designer.SetDataSource(ShouldAmtKey + ".StrOnesDigit", ShouldAmtobj.StrOnesDigit);
            designer.SetDataSource(ShouldAmtKey + ".StrDimesDigit", ShouldAmtobj.StrDimesDigit);
            designer.SetDataSource(ShouldAmtKey + ".StrCentsDigit", ShouldAmtobj.StrCentsDigit);

            // The paid amount gets the same sixteen names under its own prefix.
            designer.SetDataSource(PayAmtKey + ".MillionDigit", PayAmtObj.MillionDigit);
            designer.SetDataSource(PayAmtKey + ".ThousandsDigit", PayAmtObj.ThousandsDigit);
            designer.SetDataSource(PayAmtKey + ".HundredsDigit", PayAmtObj.HundredsDigit);
            designer.SetDataSource(PayAmtKey + ".TensDigit", PayAmtObj.TensDigit);
            designer.SetDataSource(PayAmtKey + ".OnesDigit", PayAmtObj.OnesDigit);
            designer.SetDataSource(PayAmtKey + ".DimesDigit", PayAmtObj.DimesDigit);
            designer.SetDataSource(PayAmtKey + ".CentsDigit", PayAmtObj.CentsDigit);
            designer.SetDataSource(PayAmtKey + ".StrMillionDigit", PayAmtObj.StrMillionDigit);
            designer.SetDataSource(PayAmtKey + ".StrThousandsDigit", PayAmtObj.StrThousandsDigit);
            designer.SetDataSource(PayAmtKey + ".StrHundredsDigit", PayAmtObj.StrHundredsDigit);
            designer.SetDataSource(PayAmtKey + ".StrTensDigit", PayAmtObj.StrTensDigit);
            designer.SetDataSource(PayAmtKey + ".StrOnesDigit", PayAmtObj.StrOnesDigit);
            designer.SetDataSource(PayAmtKey + ".StrDimesDigit", PayAmtObj.StrDimesDigit);
            designer.SetDataSource(PayAmtKey + ".StrCentsDigit", PayAmtObj.StrCentsDigit);
            designer.SetDataSource(PayAmtKey + ".StringMoeny", PayAmtObj.StringMoeny);
            designer.SetDataSource(PayAmtKey + ".DoubleMoeny", PayAmtObj.DoubleMoeny);
        }

        /// <summary>
        /// 获取重打票据
        /// </summary>
        /// <param name="bitem"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        public static string GetReprintImages(BillInfoItem bitem,TemplateBase model)
        {
            // The filled xlsx goes to the same CreateExcel folder used for direct printing.
            string FileUrl = Path.Combine(GetFileUrl(), "CreateExcel");
            // An empty path from a failed fill makes CreateImages throw internally and return an
            // empty string.
            return CreateImages(ReplaceExcelValueAndSave(bitem, model, ref FileUrl));
        }

        /// <summary>
        /// 构造打印基础方法
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static string CreateImages(string path)
        {
            // Returns the merged PNG path, or an empty string after any failure, which is logged.
            string filepath = String.Empty;
            try
            {
                if (string.IsNullOrEmpty(path))
                    throw new Exception("预览出错，请确认票据模板中含有背景。");
                // Only the first worksheet is rendered into the image.
                Workbook workbook = new Workbook(path);
                Worksheet sheet = workbook.Worksheets[0];
                ImageOrPrintOptions imgOption = new ImageOrPrintOptions();
                imgOption.ImageFormat = System.Drawing.Imaging.ImageFormat.Png;
                //票据整张表打印。
                imgOption.OnePagePerSheet = true;
                //票据仅在区域里的内容打印。
                imgOption.OnlyArea = true;
                // Page 0 is written below; with OnePagePerSheet the whole printed area of the
                // sheet fits on that one page.
                SheetRender sr = new SheetRender(sheet, imgOption);
                // Three scratch files with fresh GUID names are made per call, and none of them is
                // deleted here.
                string textImagePath = Path.Combine(ScratchImagesUrl(), Guid.NewGuid().ToString() + ".png");//透明图
                string backgroundPath = Path.Combine(ScratchImagesUrl(), Guid.NewGuid().ToString() + ".png");//背景
                sr.ToImage(0, textImagePath);
                // The sheet's background picture bytes are written out as their own file; a
                // template without one fails here.
                byte[] image = sheet.BackgroundImage;

                //文件流方式
                if (null == image)
                {
                    throw new Exception(path + ",票据模板不符合要求。");
                }
                // The bytes are written unchanged; CombinImage later loads the file with
                // Image.FromFile, which detects the format from the content.
                using (FileStream fs = new FileStream(backgroundPath, FileMode.Create))
                {
                    fs.Write(image, 0, image.Count());
                    fs.Close();
                    fs.Dispose();
                }

                //对png透明背景进行处理
                var newfilepath = Path.Combine(ScratchImagesUrl(), Guid.NewGuid().ToString() + ".png");
                // White pixels of the rendered sheet become transparent, so only the text covers
                // the background when the two are layered.
                System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(textImagePath);
                bitmap.MakeTransparent(System.Drawing.Color.White);
                bitmap.Save(newfilepath);
                bitmap.Dispose();

                // The background is the base image and the transparent text image is drawn on top
                // of it.
                filepath = CombinImage(backgroundPath, newfilepath);
            }
            catch (Exception ex)
            {
                Log.SaveAs(typeof(ExcelHelper), "【方法异常】方法名称：CreateImages" + ex.Message, null);
            }
            return filepath;
        }

        /// <summary>
        /// 两图片合并
        /// </summary>
        /// <param name="sourceImg"></param>
        /// <param name="destImg"></param>
        /// <returns></returns>
        public static string CombinImage(string sourceImg, string destImg)
        {
            // Both files stay locked by GDI+ while these Image objects are alive, until the
            // Dispose calls below.
            System.Drawing.Image background = System.Drawing.Image.FromFile(sourceImg);
            System.Drawing.Image overlay = System.Drawing.Image.FromFile(destImg);
            System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(background);
            // The overlay is drawn at its own pixel size from the top-left corner; anything beyond
            // the background's size is clipped, and a smaller overlay leaves the rest of the
            // background unchanged.
            graphics.DrawImage(overlay, 0, 0, overlay.Width, overlay.Height);
            GC.Collect();
            string guid = Guid.NewGuid().ToString();
            // The merged result gets a new GUID name in the CreateImgs folder; the background file
            // on disk is not changed, since only the loaded copy was drawn on.
            string path = Path.Combine(GetImagesSaveUrl(), guid + ".png");
            background.Save(path, ImageFormat.Png);
            background.Dispose();
            overlay.Dispose();
            graphics.Dispose();
            // The merged image's path; the two input files stay in ScratchImages.
            return path;
        }

        /// <summary>
        /// 获取文件Url
        /// </summary>
        /// <returns></returns>
        public static string GetImagesSaveUrl()
        {
            // The returned path ends with a separator.
            return Path.Combine(GetFileUrl(), "CreateImgs\\");
        }

        /// <summary>
        /// Work files live under the plugin's bin folder below the application base directory; none
        /// of these path helpers create their folders.
        /// </summary>
        public static string GetFileUrl()
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
                $"Plugins\\MineTec.TuitionManagePlugins\\bin\\");
        }

        /// <summary>
        /// Holds the intermediate text, background and transparent images written by CreateImages.
        /// </summary>
        public static string ScratchImagesUrl()
        {
            return Path.Combine(GetFileUrl(), "ScratchImages");
        }

        #endregion
    }
}
