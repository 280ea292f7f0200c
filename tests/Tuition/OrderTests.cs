/*
 * Rebuilds the charge screen's steps and checks orders from creation through payment and the later
 * queries on them. FeeRows turns a student's charge items into ChargeFeelInfoModel rows.
 * CreateOrder finds the student, builds those rows, lets a caller adjust them, charges everything
 * and submits the order. The other test classes rely on both helpers. The tests then pay the
 * orders in cash, by card or through a third party, and check the order list, the bill permission
 * flag, running accounts and the unpaid-order list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Ioc;
using MineTec.TuitionManagePlugins.IServer;
using MineTec.TuitionManagePlugins.Models.JsonData.Order;
using MineTec.TuitionManagePlugins.Models.JsonData.TuitionManage;
using MineTec.TuitionManagePlugins.Models.Model;
using MineTec.TuitionManagePlugins.Models.Model.Params;
using MineTec.TuitionManagePlugins.Server;
using MineTec.TuitionManagePlugins.ViewModels.CommonModel;
using MineTec.TuitionManagePlugins.ViewModels.OrderModel;
using Xunit;

namespace MineTec.Tests.Tuition
{
    [Collection("Session")]
    public class OrderTests
    {
        /// <summary>
        /// 像收费界面（DisplayChargeControlModel）一样把学生到某学期的收费项目做成各行，并选中学生的住宿
        /// </summary>
        internal static async Task<List<ChargeFeelInfoModel>> FeeRows(TuitionService tuition, StudentInfo student, string termId)
        {
            // The interface is registered in the shared SimpleIoc.Default container before any row
            // is built. The check keeps repeated calls from registering it a second time.
            if (!SimpleIoc.Default.IsRegistered<ITuitionService>()) SimpleIoc.Default.Register<ITuitionService, TuitionService>();
            var rows = new List<ChargeFeelInfoModel>();
            // Returns every term up to termId. Each fee of each term becomes one row, flattened in
            // term order, so first-term rows come before second-term ones.
            foreach (var term in (await tuition.SearchChargeItems2(student.Id, student.SpecialtyId, student.GradeId, student.EnrollType, termId)).Result)
            {
                foreach (var fee in term.FeeInfoList)
                {
                    // The fee's own exempt amount is passed into the row. SetCurDormitory then
                    // preselects the student's room type on dormitory rows.
                    var row = new ChargeFeelInfoModel(fee, term.TermName, fee.ExemptAmt, "test");
                    row.SetCurDormitory(student.RoomTypeId, termId, student.Id);
                    rows.Add(row);
                }
            }
            return rows;
        }

        /// <summary>
        /// 像收费界面一样为学生到某学期所欠的全部费用生成订单
        /// </summary>
        internal static async Task<Json_PayOrder> CreateOrder(TuitionService tuition, string userNum, string termId = "T2026-1", Action<List<ChargeFeelInfoModel>> choose = null)
        {
            // Search kind 2 looks the student up by student number. Single fails unless exactly
            // one student matches.
            StudentInfo student = (await tuition.SearchChargeStudentInfo(2, userNum, "", 1)).Content.Single();
            var rows = await FeeRows(tuition, student, termId);
            // The callback runs before ChargeAll, so a changed dormitory choice is included in the
            // charged amount. For example, choosing the 400 standard instead of 600 turns 3800
            // into 3600.
            choose?.Invoke(rows);
            // After ChargeAll, the order total is the sum of the rows' ChargeAmount. Rows whose
            // detail is null are left out of the order lines.
            rows.ForEach(r => r.ChargeAll());
            var order = new Json_CreatePayOrder
            {
                StudentInfo = student,
                Remark = "",
                Time = "2026-09-01",
                PayAmt = rows.Sum(r => r.ChargeAmount),
                OrderDetailInfoVOList = rows.Select(r => r.GetOrderDetailInfo()).Where(d => d != null).ToList()
            };
            return await tuition.SubmitPayOrder(order);
        }

        [Fact]
        public async Task PaidOrder_AppearsInOrderAndRunningAccountQueries()
        {
            using var server = new StandInServer();
            await server.LogIn();
            var tuition = new TuitionService();

            Json_PayOrder created = await CreateOrder(tuition, "20260001");
            Assert.Equal(1, created.Status);
            // The 3800 is tuition 3000 plus dormitory 600 plus textbooks 200.
            Assert.Equal(3800m, decimal.Parse(created.Result.ShouldAmt));
            // Paying 3000 against 3800 due is refused. Paying 4000 with 200 in the third argument
            // is accepted.
            Assert.Equal(0, (await tuition.SubmitPay(1, 3000m, 0m, "", created.Result.Id)).Status);
            Assert.Equal(1, (await tuition.SubmitPay(1, 4000m, 200m, "", created.Result.Id)).Status);

            var orders = new OrderService();
            // Searches the order list by student number (way "2") with order type "3" and expects
            // the one paid order with its three lines.
            var row = (await orders.Manage_QueryList(new Json_QueryListRequest { theSearchWay = "2", theSearchValue = "20260001", orderType = "3" }, 20, 0)).Result.Content.Single();
            Assert.Equal(created.Result.OrderNumber, row.OrderNumber);
            Assert.Equal(3, row.OrderMinuteInfoVOList.Count);
            // The list row is wrapped in the UI model to check that a refund is offered for this
            // paid order.
            Assert.True(new QueryContentUIModel { JsonItem = row, SingleRefund = row.SingleRefund, OrderStatus = row.OrderStatus }.CanTuiFei);
            // The permission note is "1" before a receipt exists and changes to "0" once SJ0001 is
            // issued below.
            Assert.Equal("1", row.PermissionNote);
            Assert.Empty((await orders.Manage_QueryList(new Json_QueryListRequest { orderType = "5" }, 20, 0)).Result.Content);

            var note = new templateAndBillNoteInfoVOItem { billNoteId = "NB1", billNumber = "0001", prefix = "SJ", maxNumber = "0001" };
            await new BillMangeServer().SaveBillInfo(new OpenSaveBillInfo { billOrderVOList = new() { new BillOrderVoItem { orderId = row.Id, templateAndBillNoteInfoVOList = new() { note } } } });
            // The query filters on orders that have a receipt held by "admin". Single confirms the
            // receipt saved just above was recorded.
            row = (await orders.Manage_QueryList(new Json_QueryListRequest { isCreateBill = "1", billHolderName = "admin" }, 20, 0)).Result.Content.Single();
            Assert.Equal("0", row.PermissionNote);
            var param = new QueryRunningAccountParamInfo { FeeType = "1", StuSelType = "2", StuSelValue = "20260001", TermId = "T2026-1" };
            var accounts = await tuition.GetQueryRunningAccounnt(1, 20, "P01", param);
            // The running account entry for the term carries the receipt number built from prefix
            // SJ and number 0001.
            Assert.Equal("SJ0001", accounts.Result.Content.Single().PaperNumber);
            param.TermId = "T2026-2";
            // The payment belongs only to T2026-1, so the same query for T2026-2 returns nothing.
            Assert.Empty((await tuition.GetQueryRunningAccounnt(1, 20, "P01", param)).Result.Content);
            var detail = await tuition.GetQueryRunningAccountDetail(accounts.Result.Content.Single().Id);
            Assert.Equal("1", detail.FeeType);
            Assert.Equal(created.Result.OrderNumber, detail.OrderNumber);
            // The first detail line is tuition, paid at its full 3000.
            Assert.Equal(3000m, detail.DetailVoList.First().RealFeeAmt);
            // After the full payment, student S001 owes nothing for the term.
            Assert.Equal(0m, (await tuition.SearchChargeItems2("S001", "", "", "", "T2026-1")).Result.Single().FeeInfoList.Sum(f => f.OweAmt));
        }

        [Fact]
        public async Task PosAndOnlinePayments_CompleteTheOrder()
        {
            using var server = new StandInServer();
            await server.LogIn();
            var tuition = new TuitionService();

            Json_PayOrder pos = await CreateOrder(tuition, "20260002");
            // Card payment (way 2) of the full 3150, with the card number passed as the account.
            Assert.Equal(1, (await tuition.SubmitPay(2, 3150m, 0m, "6222020200112233", pos.Result.Id)).Status);

            Json_PayOrder online = await CreateOrder(tuition, "20260003");
            // A code of only two digits is rejected with status 0. The longer code starts a
            // payment that waits for confirmation.
            Assert.Equal(0, (await tuition.RequestThirdpartyPay(4, "12", online.Result.Id)).status);
            Json_PayResult started = await tuition.RequestThirdpartyPay(4, "134567890123456789", online.Result.Id);
            Assert.Equal("true", started.result.isWaitPaying);
            // The first poll reports status 2. The second poll reports 1, which completes the
            // order.
            Assert.Equal(2, (await tuition.GetQueryThirdPayResult(4, online.Result.Id)).status);
            Assert.Equal(1, (await tuition.GetQueryThirdPayResult(4, online.Result.Id)).status);

            var rows = (await new OrderService().Manage_QueryList(new Json_QueryListRequest(), 20, 0)).Result.Content;
            // The names are sorted before the comparison, so the assertion does not depend on the
            // order the list returns.
            Assert.Equal(new[] { "POS机刷卡", "微信" }, rows.Select(r => r.PayWay).OrderBy(w => w));
        }

        [Fact]
        public async Task UnpaidOrders_AreListedWithTheirDetail()
        {
            using var server = new StandInServer();
            await server.LogIn();
            var tuition = new TuitionService();
            Json_PayOrder created = await CreateOrder(tuition, "20260002");

            // The order was created just now, so a range of today to today is needed to find it.
            string today = DateTime.Now.ToString("yyyy-MM-dd");
            var unpaid = await new OrderService().GetNotPayOrderInfo("", today, today, "BM0002", "4", 20, 0);
            var row = unpaid.Content.Single();
            NotPayOrderDetailInfo detail = await new OrderService().GetNotPayOrderDetailInfo(row.Id);

            Assert.Equal(created.Result.OrderNumber, row.OrderNumber);
            // The unpaid total comes back as text with two decimals.
            Assert.Equal("3150.00", row.OrderTotal);
            // Order status 0 marks the order as still unpaid.
            Assert.Equal(0, detail.OrderStatus);
            Assert.Equal(3150m, detail.DetailVoList.Sum(d => d.ShouldAmt));
            // A range in 2020 finds nothing, which shows the date bounds are applied.
            Assert.Empty((await new OrderService().GetNotPayOrderInfo("", "2020-01-01", "2020-12-31", "", "1", 20, 0)).Content);
        }
    }
}
