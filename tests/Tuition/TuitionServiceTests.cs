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
    public class TuitionServiceTests
    {
        [Fact]
        public async Task ReferenceData_IsLoadedAtStart()
        {
            using var server = new StandInServer();
            await server.LogIn();
            var tuition = new TuitionService();
            var bills = new BillMangeServer();

            Assert.Equal("2026-2027学年第一学期", (await tuition.SearchChargeRermInfo()).Single(t => t.IsCurryTerm).Name);
            Assert.Equal("T2026-1", (await tuition.SearchCommonTeams()).Single(t => t.IsLifeTerm).Id);
            Assert.Equal(6, (await new RefundServer().QueryPayType()).Result.Count);
            Assert.Equal(2, (await new RefundServer().QueryAdminClass()).Result.Count);
            Assert.Equal("会计2026-1班", (await tuition.QueryAdminClassDims("001002", "", "")).Result.Single().Name);
            Assert.Equal("2026级", (await new CriterionChangeServer().SearchClass()).result.Single().Name);
            Assert.Equal(2, (await new CriterionChangeServer().SearchMajor()).result.Count);
            Assert.Equal("收费员(1002)", (await bills.SearchUser()).Result[1].NameAndUserNumber);
            Assert.Equal("收据", (await bills.QueryDictionaryByKey()).Result.Single().DictName);
            Assert.Equal("F-TP1", (await bills.QueryListForTemples()).Result.Single().FileId);
            Assert.All((await bills.QueryItemList()).Result, link => Assert.Equal("TP1", link.TemplateId));
            Assert.Equal("信息系", (await tuition.QueryOrgTree()).Result.Single().Children[0].Name);
            Assert.Equal(2, (await tuition.QueryOrgDims()).Result.Single().Children.Count);
        }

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
            StudentInfo student = (await tuition.SearchChargeStudentInfo(2, "20260001", "张", 1)).Content.Single();

            Json_ChargeItems items = await tuition.SearchChargeItems2(student.Id, student.SpecialtyId, student.GradeId, student.EnrollType, "T2026-2");

            Assert.Equal(new[] { "2026-2027学年第一学期", "2026-2027学年第二学期" }, items.Result.Select(t => t.TermName));
            var tuitionFee = items.Result[1].FeeInfoList.Single();
            Assert.Equal(2500m, tuitionFee.ShouldAmt);
            Assert.Equal(2500m, tuitionFee.OweAmt);
            var dormitory = items.Result[0].FeeInfoList.Single(f => f.ItemType == 2);
            Assert.Equal(new[] { 600d, 1200d }, dormitory.DormitoryVoInfo.Select(d => d.DormitoryFee));
            var standards = tuition.SearchFeelStandardInfo(student.RoomTypeId).ToList();
            Assert.Equal(new[] { 60000, 120000 }, standards.Select(s => s.FeeAmt));
            Assert.Empty(tuition.SearchFeelStandardInfo("unknown"));
        }
    }
}
