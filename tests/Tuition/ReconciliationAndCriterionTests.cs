/*
 * Covers reconciliation of payments against third-party records, and changes to a student's fee
 * standard. The first test pays an order by card and walks the reconciliation flow in order:
 * summary, manual and automatic details, a by-account listing, batch confirmation, the reconciled
 * list with its date and pay-way filters, and finally cancellation. The second test pays an order,
 * finds the student for a fee standard change, runs the change window's verify command, saves the
 * change and checks the fees owed afterwards. Both tests depend on the payment made at their
 * start.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CommonHelper.Json;
using GalaSoft.MvvmLight.Ioc;
using MineTec.TuitionManagePlugins.IServer;
using MineTec.TuitionManagePlugins.Models.JsonData.Reconciliation;
using MineTec.TuitionManagePlugins.Models.JsonData.UserCriterionChange;
using MineTec.TuitionManagePlugins.Models.Model;
using MineTec.TuitionManagePlugins.Models.Model.Params;
using MineTec.TuitionManagePlugins.Server;
using MineTec.TuitionManagePlugins.ViewModels.ReconciliationManage;
using MineTec.TuitionManagePlugins.ViewModels.UserCriterionChange;
using Xunit;

namespace MineTec.Tests.Tuition
{
    [Collection("Session")]
    public class ReconciliationAndCriterionTests
    {
        [Fact]
        public async Task Reconciliation_PosPaymentIsMatchedConfirmedListedAndCancelled()
        {
            using var server = new StandInServer();
            await server.LogIn();
            var tuition = new TuitionService();
            var order = await OrderTests.CreateOrder(tuition, "20260003");
            // Card payment of the full amount due. The card number becomes the serial number
            // matched in reconciliation.
            await tuition.SubmitPay(2, decimal.Parse(order.Result.ShouldAmt), 0m, "6222020200112233", order.Result.Id);
            var service = new ReconciliationServer();
            // One filter object drives every query up to the confirmation. payWay "02" selects the
            // card payments.
            var filter = new Json_QueryDetailForAutoRequest { payWay = "02", payStartTime = "", payEndTime = "", differTime = "5", orderNumber = "", type = "1", payAccount = "", CreateUser = "" };

            var summary = (await service.QuerySummary(filter)).Result;
            Assert.Equal(1, summary.OrderTotalDeal);
            // One order faces two third-party records. The extra record has no order, as the
            // "缺少订单信息" row shows.
            Assert.Equal(2, summary.ThirdTotalDeal);
            var rows = (await service.QueryDetailForManual(filter)).Result;
            var row = rows.Single(r => r.OrderNo == order.Result.OrderNumber);
            Assert.Equal("已对平", row.ReconciliationStatus);
            // The matched third-party record carries the same card number passed to SubmitPay.
            Assert.Equal("6222020200112233", row.ThridReconciliationVOList.Single().SerialNumber);
            Assert.Equal("缺少订单信息", rows.Single(r => r.OrderNo == null).ReconciliationStatus);
            Assert.Equal(order.Result.OrderNumber, (await service.QueryDetailForAuto(filter)).Result.SmoothVOs.Single().OrderNo);
            // Taking the account from the matched row lists both third-party records under it.
            filter.payAccount = row.PayAccount;
            Assert.Equal(2, (await service.QueryThirdByAccount(filter)).Result.Count);

            // The confirmation is a JSON list pairing the row id with the ids of its third-party
            // records.
            string confirm = new List<BatchConfirmItemParam> { new BatchConfirmItemParam { id = row.Id, thirdID = row.ThridReconciliationVOList.Select(t => t.Id).ToList() } }.ToJson();
            Assert.Equal(1, (await service.BatchConfirmForManual(confirm)).Status);
            // Confirming the same pair again is refused with status 0.
            Assert.Equal(0, (await service.BatchConfirmForManual(confirm)).Status);
            string today = DateTime.Today.ToString("yyyy-MM-dd");
            var shown = new Json_QueryDetailForAutoRequest { payWay = "02", payStartTime = today, payEndTime = today, differTime = "", orderNumber = "", type = "", payAccount = "", CreateUser = "" };
            // The reconciled list uses today's date as both bounds, because the payment was made
            // during this test.
            Assert.Equal(order.Result.OrderNumber, (await service.QueryReconciliatied(shown, 0)).Result.Content.Single().OrderNo);
            shown.payWay = "08";
            // Pay way "08" excludes the card payment.
            Assert.Empty((await service.QueryReconciliatied(shown, 0)).Result.Content);
            shown.payWay = "02";
            shown.payEndTime = DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd");
            // An end date of yesterday falls before the payment, so nothing is listed.
            Assert.Empty((await service.QueryReconciliatied(shown, 0)).Result.Content);
            Assert.Equal(1, (await service.CancalReconciliati(row.Id)).Status);
            // Cancelling puts the row back, so the manual list again has the matched row and the
            // orphan record.
            Assert.Equal(2, (await service.QueryDetailForManual(filter)).Result.Count);
        }

        [Fact]
        public async Task FeeStandardChange_IsSearchedVerifiedAndSaved()
        {
            using var server = new StandInServer();
            await server.LogIn();
            var service = new CriterionChangeServer();
            var tuition = new TuitionService();
            var order = await OrderTests.CreateOrder(tuition, "20260001");
            await tuition.SubmitPay(1, 3800m, 0m, "", order.Result.Id);

            // Searches kind 3 by the student's ID-card number in T2026-1 with
            // SearchMaiorIsAccordance "0".
            var condition = new StudentCriterionSearchCondition { SearchTrem = "T2026-1", SearchStuType = 3, TypeValue = "530102200801011234", SearchMaiorIsAccordance = "0" };
            StudentCriterionInfo student = (await service.SearchStudentCriterionChange(condition, new PageInfo { Number = 0, Size = 20 })).Result.Content.Single();
            Assert.Equal("true", student.CanChange);
            // The change target is standard STD-M02, while the student has three items under the
            // current standard.
            Assert.Equal("STD-M02", student.ChangeFeeSpecialtyStandardId);
            Assert.Equal(3, student.StuFeeSpecialtyItemVOList.Count);
            var target = await service.SearchStudentCriterionVerifyByID(student.StuBaseInfoId, student.ChangeFeeSpecialtyStandardId);
            Assert.Equal(3, target.Result.Count);
            // Only the dormitory item (type "2") carries a list of dormitory options.
            Assert.NotEmpty(target.Result.Single(i => i.ItemType == "2").FeeDormitoryVOList);
            // 变更窗体再次核对时，变更后的项目不重复
            if (!SimpleIoc.Default.IsRegistered<ICriterionChangeServer>()) SimpleIoc.Default.Register<ICriterionChangeServer, CriterionChangeServer>();
            // The window is given the target items and the found student directly, so its verify
            // command can run without a search.
            var verify = new CriterionchangeInfoViewModel { SearchList = target, StudentInfo = new StudentCriterionChange { info = student } };
            verify.VerifyStudentChangeCommand.Execute(null);
            verify.VerifyStudentChangeCommand.Execute(null);
            Assert.Equal(3, verify.VerifyChangeLits.Count);

            // The change moves from the current standard to the target. The new items are passed
            // only by their ids.
            var change = new OpenSaveXFStuFeeSpecialtyChange
            {
                stuId = student.StuBaseInfoId, beginFeeSpecialtyStandardId = student.XfFeeSpecialtyStandardId, endFeeSpecialtyStandardId = student.ChangeFeeSpecialtyStandardId,
                beginChangeItemList = student.StuFeeSpecialtyItemVOList, endChangeItemList = target.Result.Select(i => new StudentCriterionSpecialty { Id = i.Id }).ToList()
            };
            Assert.True(await service.SaveXFStuFeeSpecialtyChange(change));
            // Saving the same change a second time returns false.
            Assert.False(await service.SaveXFStuFeeSpecialtyChange(change));
            // 学费 2600、教材 150 已按原标准缴了 3000、200（多缴的不算欠费）；住宿按所住的标准 600，已缴
            var fees = (await tuition.SearchChargeItems2(student.StuBaseInfoId, "", "", "", "T2026-1")).Result.Single().FeeInfoList;
            // Payments stay as first made: 3000 + 600 + 200 = 3800, the order total.
            Assert.Equal(new[] { 3000m, 600m, 200m }, fees.Select(f => f.PayAmt));
            Assert.Equal(new[] { 0m, 0m, 0m }, fees.Select(f => f.OweAmt));
        }
    }
}
