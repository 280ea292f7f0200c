// Stand-in for the school's charging server: fee-standard changes. A student whose data names
// another standard (after a change of major) can be moved to it; the students are searched as the
// screen asks, the items of both standards are shown (the current one's of the chosen term), and
// saving moves the student and carries what was paid for an item and term of the old standard
// onto the new standard's item of the same item and term.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace TuitionServer
{
    public partial class ChargeServer
    {
        private JsonArray StandardItems(JsonObject standard, string stuId, string termId)
        {
            return new JsonArray(standard["items"].AsArray().Where(i => termId == "" || (string)i["termId"] == termId).Select(i =>
            {
                JsonObject item = Find("items", (string)i["itemId"]);
                decimal paid = PaidBy(stuId, (string)i["id"]);
                return (JsonNode)new JsonObject
                {
                    ["id"] = (string)i["id"], ["itemCode"] = (string)item["itemCode"], ["itemName"] = (string)item["itemName"], ["feeAmt"] = Money(Dec(i["feeAmt"])),
                    ["exemptAmt"] = Money(Dec(i["exemptAmt"])), ["exemptSureAmt"] = Money(Dec(i["exemptAmt"])), ["realityAmt"] = Money(Dec(i["feeAmt"]) - Dec(i["exemptAmt"])),
                    ["realityCollectAmt"] = Money(paid), ["sysTermName"] = (string)Find("terms", (string)i["termId"])["name"], ["dormitoryAmt"] = "0.00"
                };
            }).ToArray());
        }

        private void MapCriterion()
        {
            // 学生与其应变更到的标准；没有要变更的标准时说明原因。isCommon：0 专业与标准不一致（有要变更的标准），1 一致
            Map(Api + "thirdStuFreeSpecialty/queryPage.htm", (pars, s) => Reply(1, "", Page(Arr("students").Select(st => st.AsObject())
                .Where(st => StudentFits(st, pars, "stuSelType", "stuSelValue"))
                .Where(st => Par(pars, "isCommon") == "" || (Find("standards", (string)st["changeStandardId"]) == null) == (Par(pars, "isCommon") == "1"))
                .Select(st =>
                {
                    JsonObject current = Find("standards", (string)st["standardId"]);
                    JsonObject target = Find("standards", (string)st["changeStandardId"]);
                    return (JsonNode)new JsonObject
                    {
                        ["stuBaseInfoId"] = (string)st["id"], ["name"] = (string)st["name"], ["stuNumber"] = (string)st["userNum"], ["adminClassName"] = (string)st["adminClass"],
                        ["xfFeeSpecialtyStandardId"] = (string)current["id"], ["changeFeeSpecialtyStandardId"] = (string)target?["id"] ?? string.Empty,
                        ["isUseName"] = (string)current["specialtyName"], ["changeSpecialtyName"] = (string)target?["specialtyName"] ?? string.Empty,
                        ["canChange"] = (target != null).ToString().ToLower(), ["content"] = target == null ? (string)st["name"] + "的专业与收费标准一致，无需变更" : string.Empty,
                        ["stuFeeSpecialtyItemVOList"] = StandardItems(current, (string)st["id"], Par(pars, "termId"))
                    };
                }), pars)));

            // 变更到的标准下的项目
            Map(Api + "thirdStuFreeSpecialty/queryChangeXFStuFeeItemInfo.htm", (pars, s) =>
            {
                JsonObject standard = Find("standards", Par(pars, "xfFeeSpecialtyStandardId"));
                if (standard == null) return Reply(0, "收费标准不存在");
                return Reply(1, "", new JsonArray(standard["items"].AsArray().Select(i =>
                {
                    JsonObject item = Find("items", (string)i["itemId"]);
                    return (JsonNode)new JsonObject
                    {
                        ["id"] = (string)i["id"], ["itemCode"] = (string)item["itemCode"], ["itemName"] = (string)item["itemName"], ["termName"] = (string)Find("terms", (string)i["termId"])["name"],
                        ["feeAmt"] = Money(Dec(i["feeAmt"])), ["exemptAmt"] = Money(Dec(i["exemptAmt"])), ["itemType"] = ((int)item["itemType"]).ToString(),
                        ["feeDormitoryVOList"] = (int)item["itemType"] == 2 ? new JsonArray(Data["dormitoryTypes"].AsObject().SelectMany(t => t.Value.AsArray()).Select(d => (JsonNode)new JsonObject
                        {
                            ["id"] = (string)d["id"], ["name"] = (string)d["dormitoryName"], ["dormitoryFee"] = Money(Dec(d["feeAmt"]) / 100)
                        }).ToArray()) : new JsonArray()
                    };
                }).ToArray()));
            });

            // 保存变更：学生改用新的标准；变更前的项目已缴的明细改记到变更后同一项目、同一学期的项目上
            Map(Api + "thirdStuFreeSpecialty/saveXFStuFeeSpecialtyChange.htm", (pars, s) =>
            {
                JsonObject change = JsonNode.Parse(pars["jsonStr"]).AsObject();
                JsonObject student = Find("students", (string)change["stuId"]);
                if (student == null || (string)student["standardId"] != (string)change["beginFeeSpecialtyStandardId"] || Find("standards", (string)change["endFeeSpecialtyStandardId"]) == null)
                    return Reply(0, "学生或收费标准不符");
                var items = Arr("standards").SelectMany(st => st["items"].AsArray()).ToList();
                var ends = change["endChangeItemList"].AsArray().Select(e => items.FirstOrDefault(i => (string)i["id"] == (string)e["id"])).ToList();
                foreach (JsonNode from in change["beginChangeItemList"].AsArray().Select(b => items.FirstOrDefault(i => (string)i["id"] == (string)b["id"])))
                {
                    JsonNode to = ends.FirstOrDefault(i => (string)i["itemId"] == (string)from["itemId"] && (string)i["termId"] == (string)from["termId"]);
                    if (to == null) continue;
                    foreach (JsonNode detail in PaidDetails((string)student["id"], (string)from["id"]).ToList()) detail["xfFeeSpecialtyItemId"] = (string)to["id"];
                }
                student["standardId"] = (string)change["endFeeSpecialtyStandardId"];
                student["changeStandardId"] = string.Empty;
                return Reply(1, "保存成功");
            });
        }
    }
}
