/*
 * Covers refunds in two forms. The first is a per-item refund for a student, limited to what was
 * paid for that item. The second is a whole-order refund, followed by an export of third-party
 * refund records. Each test first pays an order, by cash or through a third party, and later steps
 * read back what earlier ones saved: remaining paid amounts, fee records and running accounts, and
 * the progress of the asynchronous export.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using MineTec.TuitionManagePlugins.Models.JsonData.Order;
using MineTec.TuitionManagePlugins.Models.JsonData.Reconciliation;
using MineTec.TuitionManagePlugins.Models.JsonData.TuitionManage;
using MineTec.TuitionManagePlugins.Models.Model.Params;
using MineTec.TuitionManagePlugins.Server;
using Xunit;

namespace MineTec.Tests.Tuition
{
    [Collection("Session")]
    public class RefundTests
    {
        [Fact]
        public async Task StudentRefund_IsLimitedToWhatWasPaid()
        {
            using var server = new StandInServer();
            await server.LogIn();
            var tuition = new TuitionService();
            Json_PayOrder order = await OrderTests.CreateOrder(tuition, "20260001");
            await tuition.SubmitPay(1, 3800m, 0m, "", order.Result.Id);
            var refunds = new RefundServer();

            // Refund search way "2" by student number finds the student in T2026-1, where the
            // payment was made, and nothing in T2026-2.
            var student = (await refunds.QueryRefundXStudentByCondition("T2026-1", "2", "20260001", "", 0)).Result.Content.Single();
            Assert.Empty((await refunds.QueryRefundXStudentByCondition("T2026-2", "2", "20260001", "", 0)).Result.Content);
            // The refund is booked against the standard marked as current for the student in this
            // term.
            var standard = (await refunds.GetXFFeeSpecialtyByTermAndStuId("T2026-1", student.Id, "", "", "")).Result.Single(s => s.CurrentStandard);
            // Items are listed without a standard id at first. Tuition shows the full 3000.00
            // paid.
            var items = (await refunds.QueryRefundXFStufeeItemInfo("", "T2026-1", student.Id)).Result;
            var tuitionItem = items.Single(i => i.ItemName == "学费");
            Assert.Equal("3000.00", tuitionItem.PayAmt);

            // 3000.01 is one cent above the 3000 paid and is refused. The 500 refund below is
            // accepted.
            Assert.Equal(0, (await refunds.SaveRefundXFStufeeRecord(Refund(student, standard.TypeId, tuitionItem.Id, "3000.01"))).Status);
            Assert.Equal(1, (await refunds.SaveRefundXFStufeeRecord(Refund(student, standard.TypeId, tuitionItem.Id, "500"))).Status);

            // The tuition item now shows 3000 − 500 = 2500.00 still paid.
            Assert.Equal("2500.00", (await refunds.QueryRefundXFStufeeItemInfo(standard.TypeId, "T2026-1", student.Id)).Result.Single(i => i.Id == tuitionItem.Id).PayAmt);
            var records = (await refunds.QueryStuXFStufeeRecordInfo("T2026-1", student.Id)).Result;
            // The fee records list the payment first, then the refund.
            Assert.Equal(new[] { "缴费", "退费" }, records.Select(r => r.FeeTypeName));
            Assert.Equal(("学费", "退学", "2026-09-10"), (records[1].ItemName, records[1].Reason, records[1].FeeDate));
            // Fee type "2" selects refund entries. Single shows that the one refund created one
            // running account entry.
            var account = (await tuition.GetQueryRunningAccounnt(1, 20, "P01", new QueryRunningAccountParamInfo { FeeType = "2" })).Result.Content.Single();
            var detail = await tuition.GetQueryRunningAccountDetail(account.Id);
            Assert.Equal(("学费", 500m, "银行代收", "退学"), (detail.DetailVoList.Single().ItemName, detail.DetailVoList.Single().RealFeeAmt, detail.PayWayName, detail.Reason));
        }

        /// <summary>
        /// Builds a refund of one item for term T2026-1 with the reason "退学" and fee date
        /// 2026-09-10. FeeAmt is fixed at "3000", and amount is the sum to refund.
        /// </summary>
        private static Json_SaveRefundXFStufeeRecord Refund(StudentRefundInfo student, string standardId, string itemId, string amount)
        {
            return new Json_SaveRefundXFStufeeRecord
            {
                xfCollectStufeeRecordVO = new Json_XfCollectStufeeRecordVO { stuId = student.Id, StuName = student.Name, Reason = "退学", XfFeeSpecialtyStandardId = standardId, FeeDate = "2026-09-10", XfFeeSysTermId = "T2026-1", PeferenceId = "04" },
                VoList = new() { new Json_XFDetailVo { ItemId = itemId, CurrentPayAmt = amount, FeeAmt = "3000", XfFeeSpecialtyStandardId = standardId } }
            };
        }

        [Fact]
        public async Task OrderRefund_AndThirdPartyRefundExport()
        {
            using var server = new StandInServer();
            await server.LogIn();
            var tuition = new TuitionService();
            var orders = new OrderService();
            Json_PayOrder order = await OrderTests.CreateOrder(tuition, "20260002");
            // A third-party payment is started with the same 18-digit code that the online payment
            // test uses.
            await tuition.RequestThirdpartyPay(4, "134567890123456789", order.Result.Id);
            await tuition.GetQueryThirdPayResult(4, order.Result.Id);

            Assert.Equal(1, (await orders.Refund(order.Result.Id, "重复缴费")).Status);
            // A second refund of the same order is refused with status 0.
            Assert.Equal(0, (await orders.Refund(order.Result.Id, "重复缴费")).Status);
            Assert.Equal("退款成功", (await orders.Manage_QueryList(new Json_QueryListRequest(), 20, 0)).Result.Content.Single().OrderStatus);

            string today = DateTime.Now.ToString("yyyy-MM-dd");
            // Starts an export of third-party refund records for all of today under pay way "08".
            // Its progress is read separately.
            await orders.Manage_GetThirdRefundInfo(today + " 00:00:00", today + " 23:59:59", "08");
            int progress = 0;
            // Polls at most ten times, stopping early once progress reaches 100. The assertion
            // fails if ten polls aren't enough.
            for (int i = 0; i < 10 && progress < 100; i++)
            {
                progress = int.Parse((await orders.Manage_GetThirdRefundInfoSpeed()).Result.ToString());
            }
            Assert.Equal(100, progress);
            var filter = new Json_QueryDetailForAutoRequest { payWay = "08", payAccount = "wx-school" };
            var record = (await new ReconciliationServer().QueryThirdByAccount(filter)).Result.Single(t => t.SerialNumber == "134567890123456789");
            // The exported record for the payment's serial number shows the full order amount,
            // 3150.00, as refunded.
            Assert.Equal("3150.00", record.ThirdRecedeAmount);
        }
    }
}
