/*
 * Checks the lookups made when the charge screen opens, student search by each kind of key, and
 * how fee rows and dormitory standards behave. Every test logs in to its own StandInServer. The
 * fee tests build rows through OrderTests.FeeRows and CreateOrder and drive the dormitory commands
 * the way the screen does, which ties the amounts owed to the room type that was chosen.
 */
using System.Linq;
using System.Threading.Tasks;
using MineTec.TuitionManagePlugins.Models.JsonData.TuitionManage;
using MineTec.TuitionManagePlugins.Models.Model;
using MineTec.TuitionManagePlugins.Models.Model.Params;
using MineTec.TuitionManagePlugins.Server;
using MineTec.TuitionManagePlugins.ViewModels.CommonModel;
using Xunit;

namespace MineTec.Tests.Tuition
{
    [Collection("Session")]
    public class TuitionServiceTests
    {
        [Fact]
        public async Task ReferenceData_IsLoadedAtStart()
        {
            using var server = new StandInServer();
            await server.LogIn();
            var tuition = new TuitionService();
            var bills = new BillMangeServer();

            // Exactly one term is flagged as current, and exactly one common term as the living
            // term, T2026-1.
            Assert.Equal("2026-2027学年第一学期", (await tuition.SearchChargeTermInfo()).Single(t => t.IsCurryTerm).Name);
            Assert.Equal("T2026-1", (await tuition.SearchCommonTerms()).Single(t => t.IsLifeTerm).Id);
            Assert.Equal(8, (await new RefundServer().QueryPayType()).Result.Count);
            Assert.Equal(2, (await new RefundServer().QueryAdminClass()).Result.Count);
            Assert.Equal("会计2026-1班", (await tuition.QueryAdminClassDims("001002", "", "")).Result.Single().Name);
            Assert.Equal("2026级", (await new CriterionChangeServer().SearchClass()).result.Single().Name);
            Assert.Equal(2, (await new CriterionChangeServer().SearchMajor()).result.Count);
            // The user at index 1 is shown as name and user number together.
            Assert.Equal("收费员(1002)", (await bills.SearchUser()).Result[1].NameAndUserNumber);
            Assert.Equal("收据", (await bills.QueryDictionaryByKey()).Result.Single().DictName);
            Assert.Equal("F-TP1", (await bills.QueryListForTemples()).Result.Single().FileId);
            // Every item link returned is expected to point at template TP1.
            Assert.All((await bills.QueryItemList()).Result, link => Assert.Equal("TP1", link.TemplateId));
            Assert.Equal("信息系", (await tuition.QueryOrgTree()).Result.Single().Children[0].Name);
            Assert.Equal(2, (await tuition.QueryOrgDims()).Result.Single().Children.Count);
        }

        /// <summary>
        /// Each of the four search kinds gets a key of its own, and every key finds the same single
        /// student.
        /// </summary>
        [Theory]
        [InlineData(1, "530102200801011234")]
        [InlineData(2, "20260001")]
        [InlineData(3, "BM0001")]
        [InlineData(4, "ZK0001")]
        public async Task StudentSearch_FindsByEachKind(int type, string value)
        {
            using var server = new StandInServer();
            await server.LogIn();

            Json_StudentCharge_Result page = await new TuitionService().SearchChargeStudentInfo(type, value, "", 1);

            Assert.Equal("张小明", page.Content.Single().Name);
            Assert.Equal(1, page.TotalElements);
        }

        [Fact]
        public async Task FeesDue_ForStudentAndTerm_WithDormitoryStandard()
        {
            using var server = new StandInServer();
            await server.LogIn();
            var tuition = new TuitionService();
            // The third argument "张" narrows the student-number search by name and still matches
            // the student.
            StudentInfo student = (await tuition.SearchChargeStudentInfo(2, "20260001", "张", 1)).Content.Single();

            var rows = await OrderTests.FeeRows(tuition, student, "T2026-2");

            // Rows up to T2026-2: three first-term fees, then the one second-term fee.
            Assert.Equal(new[] { "2026-2027学年第一学期", "2026-2027学年第一学期", "2026-2027学年第一学期", "2026-2027学年第二学期" }, rows.Select(r => r.TermName));
            Assert.Equal(2500m, rows[3].OweAmt);
            var dormitory = rows.Single(r => r.IsHotelFee);
            // The options are room types R4 and R6 plus one entry without an id. The student's own
            // R4 is preselected at 600.
            Assert.Equal(new[] { "R4", "R6", null }, dormitory.DormitoryItems.Select(d => d.DormitoryVoInfo.Id));
            Assert.Equal("R4", dormitory.SelectDormitory.DormitoryVoInfo.Id);
            Assert.Equal(600m, dormitory.FeeAmt);
            // 改选6人间：可选每学期与每学年的标准，默认每学期，费用随之改变
            dormitory.SelectDormitory = dormitory.DormitoryItems[1];
            // The dormitory command runs before the standard command, so the standard list matches
            // the new room type before an amount is chosen.
            dormitory.DormitoryChangedCommand.Execute(null);
            dormitory.FeelStandardChangedCommand.Execute(null);
            Assert.Equal(new[] { 400m, 800m }, dormitory.FeelStandardItems.Select(f => f.FeelAmt));
            Assert.Equal(400m, dormitory.OweAmt);
            // An unknown room type has no standards.
            Assert.Empty(tuition.SearchFeelStandardInfo("unknown"));
            // 已确认的住宿费没有住宿类型列表：不选住宿，所欠照样收取
            var confirmed = new ChargeFeelInfoModel(new Json_ChargeItems_Result_FeelInfo { ItemType = 2, IsConfirmDormitory = true, OweAmt = 600m }, "", 0m, "test");
            confirmed.SetCurDormitory(student.RoomTypeId, "T2026-2", student.Id);
            confirmed.ChargeAll();
            // ChargeAll still charges the full 600 owed on the order line.
            Assert.Equal(600m, confirmed.GetOrderDetailInfo().PayAmt);
        }

        [Fact]
        public async Task PaidDormitory_KeepsTheRoomTypeChosen()
        {
            using var server = new StandInServer();
            await server.LogIn();
            var tuition = new TuitionService();
            // Choosing R6 (400) in place of R4 (600) gives 3800 − 600 + 400 = 3600 due.
            var order = await OrderTests.CreateOrder(tuition, "20260001", "T2026-1", rows =>
            {
                var dormitory = rows.Single(r => r.IsHotelFee);
                dormitory.SelectDormitory = dormitory.DormitoryItems[1];
                dormitory.DormitoryChangedCommand.Execute(null);
                dormitory.FeelStandardChangedCommand.Execute(null);
            });
            Assert.Equal(3600m, decimal.Parse(order.Result.ShouldAmt));
            await tuition.SubmitPay(1, 3600m, 0m, "", order.Result.Id);

            StudentInfo student = (await tuition.SearchChargeStudentInfo(2, "20260001", "", 1)).Content.Single();
            // The rows are rebuilt after payment to check that the paid room type is restored.
            var paid = (await OrderTests.FeeRows(tuition, student, "T2026-1")).Single(r => r.IsHotelFee);

            Assert.Equal("R6", paid.SelectDormitory.DormitoryVoInfo.Id);
            Assert.Equal(400m, paid.FeeAmt);
            // The paid row keeps R6 at 400 and now owes nothing.
            Assert.Equal(0m, paid.OweAmt);
        }
    }
}
