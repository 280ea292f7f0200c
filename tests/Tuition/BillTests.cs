/*
 * Exercises the receipt workflow through BillMangeServer and OrderService. Each test logs in to
 * its own StandInServer, creates and pays orders through the OrderTests helpers, and then checks
 * how receipt data is built, how numbers are issued from receipt books, and how bills are printed,
 * cancelled, voided, transferred and linked to templates. The Session collection makes these tests
 * run one at a time with the other classes in that collection, so they never touch the shared
 * static state (the SimpleIoc container, the current culture) concurrently.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MineTec.TuitionManagePlugins.Models.JsonData.Bill;
using MineTec.TuitionManagePlugins.Models.JsonData.TuitionManage;
using MineTec.TuitionManagePlugins.Models.Model;
using MineTec.TuitionManagePlugins.Models.Model.Params;
using MineTec.TuitionManagePlugins.Server;
using MineTec.TuitionManagePlugins.ViewModels.BillManage.Order;
using Xunit;

namespace MineTec.Tests.Tuition
{
    [Collection("Session")]
    public class BillTests
    {
        /// <summary>
        /// Builds a save request that issues one receipt number from book NB1 for one order. The
        /// same number goes into both billNumber and maxNumber. chargeId U0001 and handleId U0002
        /// come back later as the names "admin" and "收费员".
        /// </summary>
        private static OpenSaveBillInfo Bill(string orderId, string number)
        {
            return new OpenSaveBillInfo
            {
                chargeId = "U0001", handleId = "U0002",
                billOrderVOList = new List<BillOrderVoItem>
                {
                    new BillOrderVoItem { orderId = orderId, userId = "U0001", templateAndBillNoteInfoVOList = new List<templateAndBillNoteInfoVOItem>
                    {
                        new templateAndBillNoteInfoVOItem { billNoteId = "NB1", billNumber = number, prefix = "SJ", maxNumber = number }
                    } }
                }
            };
        }

        /// <summary>
        /// 学生 20260001 到某学期为止所欠费用的订单，现金付清
        /// </summary>
        private static async Task<string> PaidOrder(TuitionService tuition, string termId)
        {
            // Student 20260001 owes every fee up to termId. Asking for T2026-2 after T2026-1 is
            // paid leaves only the second-term fee on the new order.
            Json_PayOrder order = await OrderTests.CreateOrder(tuition, "20260001", termId);
            // Pays cash (way 1) for exactly the amount due, so the order is complete before any
            // receipt is searched for it.
            await tuition.SubmitPay(1, decimal.Parse(order.Result.ShouldAmt), 0m, "", order.Result.Id);
            return order.Result.Id;
        }

        [Fact]
        public async Task OrderBill_IsIssuedPrintedAndCancelled()
        {
            using var server = new StandInServer();
            await server.LogIn();
            var tuition = new TuitionService();
            var bills = new BillMangeServer();
            // Student 20260001 owes 3800 and student 20260002 owes 3150. Both orders are paid in
            // full so that each one can receive a receipt.
            Json_PayOrder order = await OrderTests.CreateOrder(tuition, "20260001");
            await tuition.SubmitPay(1, 3800m, 0m, "", order.Result.Id);
            Json_PayOrder other = await OrderTests.CreateOrder(tuition, "20260002");
            await tuition.SubmitPay(1, 3150m, 0m, "", other.Result.Id);

            // Receipt data for the first order is expected as a single content with a single
            // billing item holding its three fee lines.
            var content = (await bills.SearchBill(null, new[] { order.Result.Id }, "1", 1, 1, null)).Result.Content.Single();
            Assert.Equal(3, content.BillingItemVOList.Single().TollItemList.Count);
            var books = (await bills.SeaechBillNumbers()).Result.Single().BillNumberInfoVOList;
            // Before any receipt is issued, book NB1 offers its whole range as one block.
            Assert.Equal("0001-0050", books.Single(b => b.NoteId == "NB1").Number.Single());

            Assert.Equal(1, (await bills.SaveBillInfo(Bill(order.Result.Id, "0001"))).Status);
            // Issuing 0001 again for the same order is refused with status 0, so a number can't be
            // used twice.
            Assert.Equal(0, (await bills.SaveBillInfo(Bill(order.Result.Id, "0001"))).Status);
            Assert.Equal(1, (await bills.SaveBillInfo(Bill(other.Result.Id, "0002"))).Status);
            // With 0001 and 0002 used, the free range of NB1 shrinks to start at 0003.
            Assert.Equal("0003-0050", bills.SearchBillNumbers2().Result.Single().BillNumberInfoVOList.Single(b => b.NoteId == "NB1").Number.Single());
            // Only receipt 0001 is recorded as printed. That leaves 0002 as the unprinted one for
            // the isPrint filter below.
            Assert.True(await bills.SavePrintInfo(new OpenSavePrintInfos { orderAndBillList = new List<OpenSavePrintInfo> { new OpenSavePrintInfo { orderId = order.Result.Id, billNoteId = "NB1", billNumber = "0001" } } }));

            // 界面的查询条件：票据号、打印状态、票据状态（0 有效、1 已作废）
            var orders = new OrderService();
            // Filters the order-bill list on one condition (page size 20, page 1). Single fails
            // the test unless exactly one bill matches.
            async Task<OrderBillInfo> Query(string key, string value) => (await orders.GetOrderBillInfo(new Dictionary<string, string> { [key] = value }, 20, 1)).Result.Content.Single();
            OrderBillInfo issued = await Query("billNumber", "0001");
            // The bill number shown is the book prefix joined to the issued number: "SJ" + "0001".
            Assert.Equal("SJ0001", issued.BillNo);
            Assert.Equal("1", issued.PrintNum);
            // The filter value "2" returns SJ0002, the receipt that was never printed.
            Assert.Equal("SJ0002", (await Query("isPrint", "2")).BillNo);
            Assert.Equal(new[] { "admin", "收费员", "admin", "admin" }, new[] { issued.ChargeName, issued.HandleName, issued.BillHolderName, issued.BillSendName });
            // Converting the queried bill back into receipt content is expected to keep the three
            // fee items in their order.
            PayItemContent printed = new OrderBillInfoModel(issued).ConvertContent();
            Assert.Equal(new[] { "学费", "住宿费", "教材费" }, printed.BillingItemVOList.Single().TollItemList.Select(t => t.ItemName));

            Assert.True(await orders.BillCancel(issued.BillId, "打印错误"));
            // A second cancel of the same bill returns false.
            Assert.False(await orders.BillCancel(issued.BillId, "打印错误"));
            // After the cancel, SJ0001 alone matches the cancelled state and SJ0002 alone the
            // valid one.
            Assert.Equal("SJ0001", (await Query("billType", "1")).BillNo);
            Assert.Equal("SJ0002", (await Query("billType", "0")).BillNo);
        }

        [Fact]
        public async Task BillingData_IsGroupedByTermAndPayer()
        {
            using var server = new StandInServer();
            await server.LogIn();
            var tuition = new TuitionService();
            var bills = new BillMangeServer();
            // Two orders for the same student: one for all first-term fees and one for the single
            // second-term fee.
            var ids = new[] { await PaidOrder(tuition, "T2026-1"), await PaidOrder(tuition, "T2026-2") };

            // With the last two numeric arguments set to 1 and 1, each order yields its own
            // content (2 in all).
            Assert.Equal(2, (await bills.SearchBill(null, ids, null, 1, 1, null)).Result.Content.Count);
            // With 2 and 2, both orders merge into one content, split into one billing item per
            // term: 3 items, then 1.
            var byTerm = (await bills.SearchBill(null, ids, null, 2, 2, null)).Result.Content.Single().BillingItemVOList;
            Assert.Equal(new[] { 3, 1 }, byTerm.Select(b => b.TollItemList.Count));
            // With 2 and 1, all four fee lines fall into a single billing item that names one
            // receipt book.
            BillInfoItem together = (await bills.SearchBill(null, ids, null, 2, 1, null)).Result.Content.Single().BillingItemVOList.Single();
            Assert.Equal(4, together.TollItemList.Count);
            Assert.Equal("SJ2026-01", together.BillList.Single().Name);
        }

        [Fact]
        public async Task BillBooks_AreMovedVoidedAndTemplatesSet()
        {
            using var server = new StandInServer();
            await server.LogIn();
            var bills = new BillMangeServer();

            var unused = (await bills.QueryNotUsedList("", "", "", 0)).Result.Content;
            // Both receipt books start with 50 unused numbers.
            Assert.Equal(new[] { "50", "50" }, unused.Select(b => b.NotUsedBill));

            // Voiding 0002–0003 of NB1 succeeds.
            Assert.Equal(1, (await bills.CommitUsedBillCancel("损坏", new[] { new BillUnuseUIModel { Id = "NB1", BeginNumber = "0002", EndNumber = "0003" } })).Status);
            // The range 0003–0004 overlaps the voided 0003, so the request is refused with status
            // 0.
            Assert.Equal(0, (await bills.CommitUsedBillCancel("损坏", new[] { new BillUnuseUIModel { Id = "NB1", BeginNumber = "0003", EndNumber = "0004" } })).Status);
            // The void splits NB1's free numbers around the gap: 0001 alone, then 0004–0050.
            Assert.Equal(new[] { "0001-0001", "0004-0050" }, (await bills.SeaechBillNumbers()).Result.Single().BillNumberInfoVOList.Single(b => b.NoteId == "NB1").Number);

            // 移交 5 张：新票据本 0001-0007 带走作废的 0002、0003
            Assert.Equal(0, (await bills.CommitTransferOrBackBill("U0002", "2026-09-01", new[] { new BillUnuseUIModel { Id = "NB2", TakedNumber = "51" } })).Status);
            Assert.Equal(1, (await bills.CommitTransferOrBackBill("U0002", "2026-09-01", new[] { new BillUnuseUIModel { Id = "NB1", TakedNumber = "5" } })).Status);
            // NB1 had 50 numbers, less 2 voided, less 5 moved, which leaves 43. NB2 still has 50,
            // and the new book holds the 5 moved numbers.
            Assert.Equal(new[] { "43", "50", "5" }, (await bills.QueryNotUsedList("", "", "", 0)).Result.Content.Select(b => b.NotUsedBill));

            // Linking item I103 to template TP1 through the existing link MT3 succeeds.
            Assert.Equal(1, (await bills.SaveItemAndTemplate(new[] { new TemplateAndChargeItemModel { MiddleId = "MT3", ItemId = "I103", TemplateId = "TP1" } })).Status);
            // The same item without a MiddleId, pointing at TP9, is refused with status 0.
            Assert.Equal(0, (await bills.SaveItemAndTemplate(new[] { new TemplateAndChargeItemModel { ItemId = "I103", TemplateId = "TP9" } })).Status);
        }
    }
}
