/*
 * Builds receipts as Excel files with ExcelHelper and checks how amounts are split into digits and
 * Chinese text. The first test fetches and downloads the bill templates and stores them in the
 * static CommonDataHelper.BillTemplates, pays an order and gets its receipt data. It then
 * assembles a TemplateBase from that data, writes the workbook and reads it back with NPOI to
 * check cell values. The other two tests call ExcelHelper directly, without a server, to check
 * digit splitting and totals, including a negative refund line under two cultures.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using MineTec.TuitionManagePlugins.Helper;
using MineTec.TuitionManagePlugins.Models.JsonData.Bill;
using MineTec.TuitionManagePlugins.Models.Model.TemplateModel;
using MineTec.TuitionManagePlugins.Server;
using NPOI.SS.UserModel;
using Xunit;

namespace MineTec.Tests.Tuition
{
    [Collection("Session")]
    public class ReceiptTests
    {
        [Fact]
        public async Task Receipt_IsFilledFromTheOrderAndSaved()
        {
            using var server = new StandInServer();
            await server.LogIn();
            var tuition = new TuitionService();
            var order = await OrderTests.CreateOrder(tuition, "20260001");
            await tuition.SubmitPay(1, 3800m, 0m, "", order.Result.Id);
            var bills = new BillMangeServer();
            // 像主控件启动时一样取模板并下载
            var templates = (await bills.QueryListForTemples()).Result;
            // Each template is downloaded before it is stored in the static
            // CommonDataHelper.BillTemplates. That static value stays set for later tests in the
            // same process.
            templates.ForEach(bills.DownloadBillTemplateFiles);
            CommonDataHelper.BillTemplates = templates;
            var content = (await bills.SearchBill(null, new[] { order.Result.Id }, "1", 1, 0, null)).Result.Content.Single();
            var bill = content.BillingItemVOList.Single();
            // No receipt has been saved for this order, so the prefix and number are set by hand.
            // Cell (0,3) then reads SJ0001.
            bill.BillTextPrefix = "SJ";
            bill.BillText = "0001";

            // AssemblyContent fills the header from the content and the two user names.
            // AssemblyBillItem then adds the fee lines to the same model through ref.
            TemplateBase model = ExcelHelper.AssemblyContent(content, "admin", "收费员");
            ExcelHelper.AssemblyBillItem(bill, ref model);
            string folder = Directory.CreateTempSubdirectory().FullName;
            // The folder is passed by ref, and the path of the saved workbook is returned.
            string file = ExcelHelper.ReplaceExcelValueAndSave(bill, model, ref folder);

            using var stream = File.OpenRead(file);
            ISheet sheet = WorkbookFactory.Create(stream).GetSheetAt(0);
            // DataFormatter gives each cell's text as it is displayed, so numbers are compared as
            // formatted strings.
            string Cell(int row, int column) => new DataFormatter().FormatCellValue(sheet.GetRow(row).GetCell(column));
            Assert.Equal("示范中学 收费收据", Cell(0, 0));
            Assert.Equal("SJ0001", Cell(0, 3));
            Assert.Equal("张小明", Cell(1, 1));
            // The three fee lines fill rows 5 to 7 in their order, with amounts in column 3.
            Assert.Equal(new[] { "学费", "住宿费", "教材费" }, Enumerable.Range(5, 3).Select(r => Cell(r, 0)));
            Assert.Equal("3000.00", Cell(5, 3));
            // The total 3800.00 sits in row 8, with its amount in Chinese capital numerals next to
            // it.
            Assert.Equal("3800.00", Cell(8, 3));
            Assert.Equal("叁仟捌佰元", Cell(8, 1));
            Assert.Equal(System.DateTime.Now.Year.ToString(), Cell(10, 0));
        }

        [Fact]
        public void Amounts_AreSplitIntoDigitsForTheReceipt()
        {
            TemplateBaseMoney small = ExcelHelper.GetCnString(100.5m);
            // For 100.5: hundreds 1, tens 0, ones 0, dimes 5, cents 0.
            Assert.Equal(new[] { "1", "0", "0", "5", "0" }, new[] { small.HundredsDigit, small.TensDigit, small.OnesDigit, small.DimesDigit, small.CentsDigit });

            TemplateBaseMoney large = ExcelHelper.GetCnString(123456.78m);
            // Digits above the thousands place collect in MillionDigit: for 123456.78 that is
            // "12", and its Chinese form is "壹贰".
            Assert.Equal("12", large.MillionDigit);
            Assert.Equal("壹贰", large.StrMillionDigit);
            Assert.Equal(new[] { "3", "4", "5", "6", "7", "8" }, new[] { large.ThousandsDigit, large.HundredsDigit, large.TensDigit, large.OnesDigit, large.DimesDigit, large.CentsDigit });
        }

        [Fact]
        public void BillTotals_CountRefundItemsAndDotAmountsUnderAnyCulture()
        {
            // Each line uses the same amount for what is due and what is paid.
            TollItemList Item(string code, string amount) => new TollItemList { ItemCode = code, ItemName = code, Name = "张小明", ItemId = code,
                ItemType = 1, ItemTypeName = "先缴费", TermId = "T2026-1", TermName = "2026", ShouldFeeAmt = amount, PayAmt = amount };
            // The total is 3000 + (−200) = 2800, which gives the digits 2, 8, 0, 0, 0.
            var bill = new BillInfoItem { TollItemList = new List<TollItemList> { Item("XF", "3000.00"), Item("TF", "-200.00") } };
            // 退费项金额为负；服务端的金额以点作小数点，客户端的区域设置以逗号作小数点时也一样
            CultureInfo culture = CultureInfo.CurrentCulture;
            // The finally block restores the original culture even when an assertion fails, so
            // later tests don't run under de-DE.
            try
            {
                foreach (string name in new[] { "zh-CN", "de-DE" })
                {
                    CultureInfo.CurrentCulture = new CultureInfo(name);
                    // A fresh model on each pass keeps the first culture's totals out of the
                    // second.
                    var model = new TemplateBase();
                    ExcelHelper.AssemblyBillItem(bill, ref model);
                    TemplateBaseMoney total = model.ExtendModel.GroupAllItemTotalPayAmtObj;
                    Assert.Equal(new[] { "2", "8", "0", "0", "0" }, new[] { total.ThousandsDigit, total.HundredsDigit, total.TensDigit, total.OnesDigit, total.DimesDigit });
                    Assert.Equal("贰仟捌佰元", total.StringMoeny);
                }
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }
    }
}
