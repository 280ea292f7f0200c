// Stand-in for the school's charging server: refunds. A student's paid items under a fee
// standard (or under all of the student's standards) can be refunded item by item (at most what
// was paid), a whole order can be refunded; each refund is a running-account entry of type 2 that
// keeps the refunded items and amounts, the refund way, reason, remark and date.
// The third-party refund works through the online refunds of a period and pay type not yet
// refunded on the platform, one at each progress poll, adding them to the platform's record.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace TuitionServer
{
    public partial class ChargeServer
    {
        /// <summary>
        /// 第三方退费：待在平台退回的退费流水，与开始时的条数（-1 为没有开始）
        /// </summary>
        private readonly Queue<JsonObject> thirdRefunds = new Queue<JsonObject>();

        private int thirdRefundTotal = -1;

        private void MapRefund()
        {
            // 可退费的学生（在学期内缴过费的）：1 姓名 2 学号 3 证件号 4 报名号
            Map(Api + "xfStufeeRecord/queryRefundXStudentByCondition.htm", (pars, s) =>
            {
                var rows = Arr("students")
                    .Where(st => StudentFits(st, pars, "stuSelType", "stuSelValue"))
                    .Where(st => Par(pars, "termId") == "" || Arr("orders").Any(o => (int)o["status"] != 0 && (string)o["stuId"] == (string)st["id"] && o["details"].AsArray().Any(d => (string)d["termId"] == Par(pars, "termId"))))
                    .Select(st => (JsonNode)new JsonObject
                    {
                        ["id"] = (string)st["id"], ["name"] = (string)st["name"], ["stuNumber"] = (string)st["userNum"], ["regNumber"] = (string)st["registrationNum"],
                        ["credentialNumber"] = (string)st["idCard"], ["credentialType"] = "01", ["gradeName"] = (string)st["gradeName"],
                        ["adminClass"] = (string)st["adminClass"], ["stuType"] = (string)st["stuType"]
                    });
                return Reply(1, "", Page(rows, pars));
            });

            // 学生在学期内缴费所用的收费标准
            Map(Api + "xfStufeeRecord/getXFFeeSpecialtyByTermAndStuId.htm", (pars, s) =>
            {
                JsonObject student = Find("students", Par(pars, "stuId"));
                if (student == null) return Reply(0, "学生不存在");
                return Reply(1, "", new JsonArray(StudentStandards(student, Par(pars, "termId"))
                    .Select(st => (JsonNode)new JsonObject { ["typeId"] = (string)st["id"], ["typeName"] = (string)st["specialtyName"], ["currentStandard"] = (string)st["id"] == (string)student["standardId"] }).ToArray()));
            });

            // 某标准（标准为空时学生的全部标准）下可退的项目：已缴的为可退金额
            Map(Api + "xfStufeeRecord/queryRefundXFStufeeItemInfo.htm", (pars, s) =>
            {
                string id = Par(pars, "xfFeeSpecialtyStandardId");
                var standards = id == "" ? StudentStandards(Find("students", Par(pars, "stuId")), Par(pars, "termId")).ToList() : new List<JsonNode> { Find("standards", id) };
                if (standards.Contains(null)) return Reply(0, "收费标准不存在");
                return Reply(1, "", new JsonArray(standards.SelectMany(standard => standard["items"].AsArray().Where(i => (string)i["termId"] == Par(pars, "termId")).Select(i => (JsonNode)new JsonObject
                {
                    ["id"] = (string)i["id"], ["itemName"] = (string)Find("items", (string)i["itemId"])["itemName"], ["feeAmt"] = Money(Dec(i["feeAmt"])),
                    ["exemptAmt"] = Money(Dec(i["exemptAmt"])), ["shouldAmt"] = Money(Dec(i["feeAmt"]) - Dec(i["exemptAmt"])),
                    ["payAmt"] = Money(PaidBy(Par(pars, "stuId"), (string)i["id"])), ["currentPayAmt"] = "0", ["xfFeeSpecialtyStandardId"] = (string)standard["id"]
                })).ToArray()));
            });

            // 按项目退费：每项不超过已缴，从该生已支付订单的明细中扣减，按所选的退费方式、原因、备注与日期记退费流水
            Map(Api + "xfStufeeRecord/saveRefundXFStufeeRecord.htm", (pars, s) =>
            {
                JsonObject request = JsonNode.Parse(pars["jsonData"]).AsObject();
                JsonNode vo = request["xfCollectStufeeRecordVO"];
                string stuId = (string)vo["stuId"];
                var lines = request["voList"].AsArray();
                if (lines.Any(l => Dec(l["currentPayAmt"]) > PaidBy(stuId, (string)l["itemId"]))) return Reply(0, "退费金额大于已缴金额");
                var refunded = new Dictionary<JsonObject, JsonArray>();
                foreach (JsonNode line in lines)
                {
                    decimal left = Dec(line["currentPayAmt"]);
                    foreach (JsonObject order in Arr("orders").Where(o => (int)o["status"] == 1 && (string)o["stuId"] == stuId).Select(o => o.AsObject()))
                    {
                        foreach (JsonObject detail in order["details"].AsArray().Where(d => (string)d["xfFeeSpecialtyItemId"] == (string)line["itemId"]).Select(d => d.AsObject()))
                        {
                            decimal take = Math.Min(left, Dec(detail["payAmt"]) - Dec(detail["refundAmt"]));
                            if (take <= 0) continue;
                            detail["refundAmt"] = Dec(detail["refundAmt"]) + take;
                            left -= take;
                            if (!refunded.ContainsKey(order)) refunded[order] = new JsonArray();
                            refunded[order].Add(RefundItem(detail, take));
                        }
                    }
                }
                foreach (var refund in refunded) AddRefund(refund.Key, refund.Value, (string)vo["peferenceId"], (string)vo["reason"], (string)vo["remark"], (string)vo["feeDate"], s);
                return Reply(1, "退费成功");
            });

            // 学生在学期内的缴费与退费记录：所涉的项目，退费的日期与原因
            Map(Api + "xfStufeeRecord/queryStuXFStufeeRecordInfo.htm", (pars, s) => Reply(1, "", new JsonArray(Arr("runningAccounts")
                .Where(r => (string)Find("orders", (string)r["orderId"])["stuId"] == Par(pars, "stuId"))
                .Where(r => Par(pars, "termId") == "" || AccountItems(r).Any(i => (string)i["termId"] == Par(pars, "termId")))
                .Select(r => (JsonNode)new JsonObject
                {
                    ["id"] = (string)r["id"], ["feeDate"] = (string)r["feeDate"] ?? (string)r["operationDate"], ["feeTypeName"] = (string)r["feeTypeName"],
                    ["itemName"] = string.Join("，", AccountItems(r).Select(i => (string)i["itemName"])), ["feeAmt"] = (string)r["amount"], ["reason"] = (string)r["reason"],
                    ["operationUserName"] = (string)r["operationUserName"]
                }).ToArray())));

            // 整单退费
            Map(Api + "xfStufeeRecord/refund.htm", (pars, s) =>
            {
                JsonObject order = Find("orders", Par(pars, "id"));
                if (order == null || (int)order["status"] != 1) return Reply(0, "订单未支付或已退费");
                var items = new JsonArray(order["details"].AsArray().Where(d => Dec(d["payAmt"]) > Dec(d["refundAmt"])).Select(d => RefundItem(d, Dec(d["payAmt"]) - Dec(d["refundAmt"]))).ToArray());
                foreach (JsonObject detail in order["details"].AsArray().Select(d => d.AsObject())) detail["refundAmt"] = Dec(detail["payAmt"]);
                order["status"] = 2;
                order["refundReason"] = Par(pars, "reason");
                AddRefund(order, items, (string)order["payWay"], Par(pars, "reason"), null, Now().Substring(0, 10), s);
                return Reply(1, "退费成功");
            });

            // 第三方退费：退费日期在起止时间内、退费方式为所选支付方式、还未在平台退回的退费流水
            Map(Api + "xfStufeeRecord/getThirdRefundInfo.htm", (pars, s) =>
            {
                thirdRefunds.Clear();
                foreach (JsonNode refund in Arr("runningAccounts").Where(r => (string)r["feeType"] == "2" && (string)r["payWay"] == Par(pars, "type") && r["thirdRefunded"] == null
                    && InDates((string)r["operationDate"], Par(pars, "startTime"), Par(pars, "endTime")))) thirdRefunds.Enqueue(refund.AsObject());
                thirdRefundTotal = thirdRefunds.Count;
                return Reply(1, "开始退费");
            });

            // 每次查询进度在平台退回一笔：记入平台记录的退款金额
            Map(Api + "xfStufeeRecord/getThirdRefundInfoSpeed.htm", (pars, s) =>
            {
                if (thirdRefundTotal < 0) return Reply(0, "没有退费");
                if (thirdRefunds.Count > 0)
                {
                    JsonObject refund = thirdRefunds.Dequeue();
                    JsonNode record = Arr("thirdRecords").FirstOrDefault(t => (string)t["orderNumber"] == (string)refund["orderNumber"] && (string)t["payWay"] == (string)refund["payWay"]);
                    if (record != null) record["thirdRecedeAmount"] = Money(Dec(record["thirdRecedeAmount"]) + Dec(refund["amount"]));
                    refund["thirdRefunded"] = true;
                }
                return Reply(1, "", thirdRefundTotal == 0 ? 100 : (thirdRefundTotal - thirdRefunds.Count) * 100 / thirdRefundTotal);
            });
        }

        /// <summary>
        /// 退费所退的一项：订单明细，金额为所退的
        /// </summary>
        private static JsonNode RefundItem(JsonNode detail, decimal amount)
        {
            JsonNode item = detail.DeepClone();
            item["payAmt"] = amount;
            return item;
        }

        /// <summary>
        /// 记一条退费流水，带所退的项目、退费方式、原因、备注与退费日期
        /// </summary>
        private void AddRefund(JsonObject order, JsonArray items, string payWay, string reason, string remark, string date, Session session)
        {
            AddRunningAccount(order, "2", items.Sum(i => Dec(i["payAmt"])), session);
            JsonNode account = Arr("runningAccounts").Last();
            account["payWay"] = payWay;
            account["payWayName"] = (string)Find("payTypes", payWay)["name"];
            account["reason"] = reason;
            account["remark"] = remark;
            account["feeDate"] = date;
            account["items"] = items;
        }

        /// <summary>
        /// 学生在学期内的收费标准：现用的与有已缴的
        /// </summary>
        private IEnumerable<JsonNode> StudentStandards(JsonObject student, string termId)
        {
            return Arr("standards").Where(st => (string)st["id"] == (string)student["standardId"] || Paid(st, (string)student["id"], termId) > 0);
        }

        /// <summary>
        /// 流水所涉的项目：退费为所退的，缴费为订单的明细
        /// </summary>
        private JsonArray AccountItems(JsonNode account)
        {
            return account["items"]?.AsArray() ?? Find("orders", (string)account["orderId"])["details"].AsArray();
        }

        /// <summary>
        /// 学生某收费标准项目的已缴金额
        /// </summary>
        private decimal PaidBy(string stuId, string standardItemId)
        {
            return PaidDetails(stuId, standardItemId).Sum(d => Dec(d["payAmt"]) - Dec(d["refundAmt"]));
        }

        /// <summary>
        /// 学生已支付订单中某收费标准项目的明细
        /// </summary>
        private IEnumerable<JsonNode> PaidDetails(string stuId, string standardItemId)
        {
            return Arr("orders").Where(o => (int)o["status"] != 0 && (string)o["stuId"] == stuId).SelectMany(o => o["details"].AsArray())
                .Where(d => (string)d["xfFeeSpecialtyItemId"] == standardItemId);
        }

        private decimal Paid(JsonNode standard, string stuId, string termId)
        {
            return standard["items"].AsArray().Where(i => (string)i["termId"] == termId).Sum(i => PaidBy(stuId, (string)i["id"]));
        }
    }
}
