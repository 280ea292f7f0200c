using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MineTec.TuitionManagePlugins.Models.JsonData.TuitionManage;
using MineTec.TuitionManagePlugins.Models.Model;
using MineTec.TuitionManagePlugins.Models.Model.Params;
using MineTec.TuitionManagePlugins.Server;
using Xunit;

namespace MineTec.Tests.Tuition
{
    [Collection("Session")]
    public class BillTests
    {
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

        [Fact]
        public async Task OrderBill_IsIssuedPrintedAndCancelled()
        {
            using var server = new StandInServer();
            await server.LogIn();
            var tuition = new TuitionService();
            var bills = new BillMangeServer();
            Json_PayOrder order = await OrderTests.CreateOrder(tuition, "20260001");
            await tuition.SubmitPay(1, 3800m, 0m, "", order.Result.Id);

            var content = (await bills.SearchBill(null, new[] { order.Result.Id }, "1", 1, 0, null)).Result.Content.Single();
            Assert.Equal(3, content.BillingItemVOList.Single().TollItemList.Count);
            var books = (await bills.SeaechBillNumbers()).Result.Single().BillNumberInfoVOList;
            Assert.Equal("0001-0050", books.Single(b => b.NoteId == "NB1").Number.Single());

            Assert.Equal(1, (await bills.SaveBillInfo(Bill(order.Result.Id, "0001"))).Status);
            Assert.Equal(0, (await bills.SaveBillInfo(Bill(order.Result.Id, "0001"))).Status);
            Assert.Equal("0002-0050", bills.SearchBillNumbers2().Result.Single().BillNumberInfoVOList.Single(b => b.NoteId == "NB1").Number.Single());
            Assert.True(await bills.SavePrintInfo(new OpenSavePrintInfos { orderAndBillList = new List<OpenSavePrintInfo> { new OpenSavePrintInfo { orderId = order.Result.Id, billNoteId = "NB1", billNumber = "0001" } } }));

            var orders = new OrderService();
            OrderBillInfo issued = (await orders.GetOrderBillInfo(new Dictionary<string, string>(), 20, 1)).Result.Content.Single();
            Assert.Equal("SJ0001", issued.BillNo);
            Assert.Equal("1", issued.PrintNum);
            Assert.True(await orders.BillCancel(issued.BillId, "打印错误"));
            Assert.False(await orders.BillCancel(issued.BillId, "打印错误"));
        }

        [Fact]
        public async Task BillBooks_AreMovedVoidedAndTemplatesSet()
        {
            using var server = new StandInServer();
            await server.LogIn();
            var bills = new BillMangeServer();

            var unused = (await bills.QueryNotUsedList("", "", "", 0)).Result.Content;
            Assert.Equal(new[] { "50", "50" }, unused.Select(b => b.NotUsedBill));

            Assert.Equal(0, (await bills.CommitTransferOrBackBill("U0002", "2026-09-01", new[] { new BillUnuseUIModel { Id = "NB2", TakedNumber = "51" } })).Status);
            Assert.Equal(1, (await bills.CommitTransferOrBackBill("U0002", "2026-09-01", new[] { new BillUnuseUIModel { Id = "NB2", TakedNumber = "10" } })).Status);
            Assert.Equal(new[] { "50", "40", "10" }, (await bills.QueryNotUsedList("", "", "", 0)).Result.Content.Select(b => b.NotUsedBill));

            Assert.Equal(1, (await bills.CommitUsedBillCancel("损坏", new[] { new BillUnuseUIModel { Id = "NB1", BeginNumber = "0002", EndNumber = "0003" } })).Status);
            Assert.Equal(0, (await bills.CommitUsedBillCancel("损坏", new[] { new BillUnuseUIModel { Id = "NB1", BeginNumber = "0003", EndNumber = "0004" } })).Status);
            Assert.Equal(new[] { "0001-0001", "0004-0050" }, (await bills.SeaechBillNumbers()).Result.Single().BillNumberInfoVOList.Single(b => b.NoteId == "NB1").Number);

            Assert.Equal(1, (await bills.SaveItemAndTemplate(new[] { new TemplateAndChargeItemModel { MiddleId = "MT3", ItemId = "I103", TemplateId = "TP1" } })).Status);
            Assert.Equal(0, (await bills.SaveItemAndTemplate(new[] { new TemplateAndChargeItemModel { ItemId = "I103", TemplateId = "TP9" } })).Status);
        }
    }
}
