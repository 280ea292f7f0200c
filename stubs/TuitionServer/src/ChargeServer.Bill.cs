// Stand-in for the school's charging server: bills. Bill books hold number ranges; the numbers of
// an order's bill are checked against the book and marked used, printing counts, a printed bill
// can be cancelled, books are handed to a clerk or taken back (split when only part is moved; the
// split-off book keeps the used and voided numbers of its range), unused numbers can be voided,
// and charge items are linked to bill templates. The billing data of orders is grouped by template,
// and by term and payer when asked; the bill query answers each bill with its fee lines and names.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace TuitionServer
{
    public partial class ChargeServer
    {
        /// <summary>
        /// 票据本中未用、未作废的号码
        /// </summary>
        private static List<long> Unused(JsonNode book)
        {
            var taken = new HashSet<long>(book["used"].AsArray().Concat(book["voided"].AsArray()).Select(n => long.Parse((string)n)));
            long begin = long.Parse((string)book["beginNumber"]), end = long.Parse((string)book["endNumber"]);
            var list = new List<long>();
            for (long n = begin; n <= end; n++) if (!taken.Contains(n)) list.Add(n);
            return list;
        }

        private static string Number(JsonNode book, long n) => n.ToString().PadLeft(((string)book["beginNumber"]).Length, '0');

        /// <summary>
        /// 把号码压成 起-止 的段，如 0001-0003
        /// </summary>
        private static JsonArray Ranges(JsonNode book, List<long> numbers)
        {
            var ranges = new JsonArray();
            for (int i = 0; i < numbers.Count; i++)
            {
                int j = i;
                while (j + 1 < numbers.Count && numbers[j + 1] == numbers[j] + 1) j++;
                ranges.Add(Number(book, numbers[i]) + "-" + Number(book, numbers[j]));
                i = j;
            }
            return ranges;
        }

        private JsonObject BookVo(JsonNode book)
        {
            var unused = Unused(book);
            long total = long.Parse((string)book["endNumber"]) - long.Parse((string)book["beginNumber"]) + 1;
            return new JsonObject
            {
                ["id"] = (string)book["id"], ["billNo"] = (string)book["billNo"], ["billType"] = (string)book["billType"], ["billTypeName"] = (string)book["billTypeName"],
                ["billTemplateID"] = (string)book["billTemplateID"], ["billTemplateName"] = (string)book["billTemplateName"], ["prefix"] = (string)book["prefix"],
                ["beginNumber"] = (string)book["beginNumber"], ["endNumber"] = (string)book["endNumber"], ["totalBillNumber"] = total.ToString(),
                ["notUsedBill"] = unused.Count.ToString(), ["restNumber"] = unused.Count.ToString(), ["canTakeNumber"] = unused.Count.ToString()
            };
        }

        private string TemplateOf(JsonNode detail) => (string)Arr("itemTemplates").First(t => (string)t["itemId"] == (string)detail["itemId"])["templateId"];

        private string UserName(string userId) => (string)Arr("users").FirstOrDefault(u => (string)u["userId"] == userId)?["loginName"];

        /// <summary>
        /// 开出的一张票据：收费明细取自票据所开的订单明细，带收款人、开票人与票据本的领用人、发放人
        /// </summary>
        private JsonObject BillVo(JsonObject b)
        {
            var orders = ((string)b["orderIds"]).Split(',').Select(id => Find("orders", id)).ToList();
            JsonObject order = orders[0], student = Find("students", (string)order["stuId"]), book = Find("billBooks", (string)b["billNoteId"]);
            var detailIds = ((string)b["detailIds"] ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries);
            var details = orders.SelectMany(o => o["details"].AsArray()).Where(d => detailIds.Length == 0 || detailIds.Contains((string)d["id"])).ToList();
            return new JsonObject
            {
                ["id"] = (string)b["id"], ["billId"] = (string)b["id"], ["billNo"] = (string)b["billNo"], ["templateId"] = (string)b["templateId"],
                ["billTemplateName"] = (string)Find("templates", (string)b["templateId"])["templateName"], ["billAmount"] = Money(details.Sum(d => Dec(d["payAmt"]))),
                ["paymentName"] = (string)order["stuName"], ["payStuNum"] = (string)order["stuNumber"], ["payAdminClass"] = (string)order["adminClass"],
                ["payIdCard"] = (string)order["idCard"], ["billTypeName"] = "收据", ["billType"] = (bool)b["cancelled"] ? 2 : 1, ["printNum"] = (int)b["printNum"],
                ["orderNum"] = (string)order["orderNumber"], ["orderIds"] = (string)b["orderIds"], ["orderTypeName"] = OrderName(),
                ["chargeName"] = UserName((string)b["chargeId"]), ["handleName"] = UserName((string)b["handleId"]),
                ["billHolderName"] = UserName((string)book["holderId"]), ["billSendName"] = UserName((string)book["senderId"]),
                ["registrationNum"] = (string)student["registrationNum"], ["admissionNum"] = (string)student["admissionNum"], ["major"] = (string)student["specialtyName"],
                ["enrollment"] = (string)student["enrollType"], ["gradeName"] = (string)student["gradeName"], ["studentSex"] = (string)student["sex"],
                ["cancellationReason"] = (string)b["cancelReason"], ["cancellationTime"] = (string)b["cancelTime"], ["createTime"] = (string)b["createTime"],
                ["billSendTime"] = (string)b["billSendTime"], ["xfBillNoteId"] = (string)b["billNoteId"],
                ["itemAndTypeVOList"] = new JsonArray(details.Select(d => (JsonNode)new JsonObject
                {
                    ["id"] = (string)d["id"], ["itemName"] = (string)d["itemName"], ["name"] = (string)d["itemName"], ["itemTypeName"] = (string)d["itemTypeName"],
                    ["itemType"] = ((int)d["itemType"]).ToString(), ["payAmt"] = Money(Dec(d["payAmt"])), ["shouldFeeAmt"] = Money(Dec(d["shouldAmt"])),
                    ["termId"] = (string)d["termId"], ["termName"] = (string)d["termName"], ["itemId"] = (string)d["itemId"], ["itemCode"] = (string)d["itemCode"]
                }).ToArray())
            };
        }

        private void MapBill()
        {
            // 订单的开票数据：按收费项目所关联的模板分成票据，termGroup 为 2 时再按学期分开（1 只按模板）；paymentGroup 为 2 时同一缴费人的订单合在一起
            Map(Api + "orderBillManage/queryBillingList.htm", (pars, s) =>
            {
                var ids = Par(pars, "orderIds").Split(',', StringSplitOptions.RemoveEmptyEntries);
                var orders = Arr("orders").Where(o => (int)o["status"] == 1 && ids.Contains((string)o["id"]));
                var rows = orders.GroupBy(o => (string)o[Par(pars, "paymentGroup") == "2" ? "stuId" : "id"]).Select(g =>
                {
                    JsonObject o = g.First().AsObject(), student = Find("students", (string)o["stuId"]);
                    string orderIds = string.Join(",", g.Select(x => (string)x["id"]));
                    var billing = g.SelectMany(x => x["details"].AsArray())
                        .GroupBy(d => TemplateOf(d) + (Par(pars, "termGroup") == "2" ? "_" + (string)d["termId"] : ""))
                        .Select(b => (JsonNode)new JsonObject
                        {
                            ["id"] = b.Key, ["templateName"] = (string)Find("templates", TemplateOf(b.First()))["templateName"], ["templateNameId"] = TemplateOf(b.First()),
                            ["billList"] = new JsonArray(Arr("billBooks").Where(k => (string)k["billTemplateID"] == TemplateOf(b.First()) && (string)k["holderId"] == (string)s.User["userId"] && Unused(k).Count > 0)
                                .Select(k => (JsonNode)new JsonObject { ["id"] = (string)k["id"], ["Name"] = (string)k["billNo"] }).ToArray()),
                            ["tollItemList"] = new JsonArray(b.Select(d => (JsonNode)new JsonObject
                            {
                                ["itemCode"] = (string)d["itemCode"], ["itemName"] = (string)d["itemName"], ["name"] = (string)d["itemName"], ["itemTypeName"] = (string)d["itemTypeName"],
                                ["itemType"] = (int)d["itemType"], ["payAmt"] = Money(Dec(d["payAmt"])), ["shouldFeeAmt"] = Money(Dec(d["shouldAmt"])), ["termId"] = (string)d["termId"],
                                ["termName"] = (string)d["termName"], ["itemId"] = (string)d["itemId"], ["xfFeeOrderDetailId"] = (string)d["id"], ["majorName"] = (string)d["specialtyName"]
                            }).ToArray())
                        }).ToArray();
                    return (JsonNode)new JsonObject
                    {
                        ["id"] = orderIds, ["orderId"] = orderIds, ["orderNumber"] = string.Join(",", g.Select(x => (string)x["orderNumber"])), ["payName"] = (string)o["stuName"],
                        ["stuNumber"] = (string)o["stuNumber"], ["idCard"] = (string)o["idCard"], ["adminClass"] = (string)o["adminClass"], ["gradeName"] = (string)student["gradeName"],
                        ["major"] = (string)student["specialtyName"], ["registrationNum"] = (string)student["registrationNum"], ["admissionNum"] = (string)student["admissionNum"],
                        ["enrollment"] = (string)student["enrollType"], ["enrollmentName"] = "统招", ["StudentSex"] = (string)student["sex"], ["createTime"] = (string)o["payTime"],
                        ["billingItemVOList"] = new JsonArray(billing)
                    };
                });
                return Reply(1, "", Page(rows, pars));
            });

            // 各模板下本人领用的票据本与可用的号码段
            Map(Api + "billManage/queryBillInfo.htm", (pars, s) => Reply(1, "", new JsonArray(Arr("templates").Select(t => (JsonNode)new JsonObject
            {
                ["id"] = (string)t["id"], ["name"] = (string)t["templateName"],
                ["billNumberInfoVOList"] = new JsonArray(Arr("billBooks").Where(b => (string)b["billTemplateID"] == (string)t["id"] && (string)b["holderId"] == (string)s.User["userId"] && Unused(b).Count > 0).Select(b => (JsonNode)new JsonObject
                {
                    ["number"] = Ranges(b, Unused(b)), ["prefix"] = (string)b["prefix"], ["notUseNumber"] = Unused(b).Count.ToString(), ["noteId"] = (string)b["id"], ["noteName"] = (string)b["billNo"]
                }).ToArray())
            }).ToArray())));

            // 保存开票：号码须在票据本中且未用；带上次的票据Id时先撤销它们
            Map(Api + "orderBillManage/saveBillInfo.htm", (pars, s) =>
            {
                JsonObject request = JsonNode.Parse(pars["jsonData"]).AsObject();
                foreach (JsonNode id in request["ids"]?.AsArray() ?? new JsonArray())
                {
                    JsonObject old = Find("bills", (string)id);
                    if (old == null) continue;
                    Find("billBooks", (string)old["billNoteId"])["used"].AsArray().Remove(Find("billBooks", (string)old["billNoteId"])["used"].AsArray().First(n => (string)n == (string)old["number"]));
                    Arr("bills").Remove(old);
                }
                var saved = new JsonArray();
                foreach (JsonNode vo in request["billOrderVOList"].AsArray())
                {
                    foreach (JsonNode note in vo["templateAndBillNoteInfoVOList"].AsArray())
                    {
                        JsonObject book = Find("billBooks", (string)note["billNoteId"]);
                        if (book == null || !long.TryParse((string)note["billNumber"], out long number) || !Unused(book).Contains(number)) return Reply(0, "票据号" + (string)note["billNumber"] + "不可用");
                        book["used"].AsArray().Add(Number(book, number));
                        var bill = new JsonObject
                        {
                            ["id"] = Guid.NewGuid().ToString("N"), ["orderIds"] = (string)vo["orderId"], ["billNoteId"] = (string)book["id"], ["number"] = Number(book, number),
                            ["billNo"] = (string)book["prefix"] + Number(book, number), ["templateId"] = (string)book["billTemplateID"], ["detailIds"] = (string)note["specialtyItemIds"],
                            ["chargeId"] = (string)request["chargeId"], ["handleId"] = (string)request["handleId"], ["createTime"] = Now(), ["printNum"] = 0, ["cancelled"] = false
                        };
                        Arr("bills").Add(bill);
                        foreach (string orderId in ((string)vo["orderId"]).Split(',')) Find("orders", orderId)["billNumber"] = (string)bill["billNo"];
                        saved.Add((string)bill["id"]);
                    }
                }
                return Reply(1, "保存成功", saved);
            });

            // 记下打印
            Map(Api + "orderBillManage/savePrintInfo.htm", (pars, s) =>
            {
                foreach (JsonNode printed in JsonNode.Parse(pars["jsonData"])["orderAndBillList"].AsArray())
                {
                    JsonObject bill = Arr("bills").Select(b => b.AsObject()).FirstOrDefault(b => (string)b["billNoteId"] == (string)printed["billNoteId"] && ((string)b["billNo"]).EndsWith((string)printed["billNumber"]));
                    if (bill == null) return Reply(0, "票据不存在");
                    bill["printNum"] = (int)bill["printNum"] + 1;
                    bill["billSendTime"] = Now();
                }
                return Reply(1, "");
            });

            // 开出的票据，按界面的各个查询条件筛选；票据状态 billType 0 为有效、1 为已作废（回复中作废的票据 billType 为 2，不能套打与作废）
            Map(Api + "orderBillManage/queryList.htm", (pars, s) =>
            {
                string way = new[] { "paymentName", "payStuNum", "payIdCard", "registrationNum" }.ElementAtOrDefault(int.TryParse(Par(pars, "theSearchWay"), out int w) ? w - 1 : -1);
                var texts = new[] { ("billNo", "billNumber"), ("billHolderName", "billHolderName"), ("billSendName", "billSendName"), ("chargeName", "chargeName"), ("handleName", "handleName") };
                var rows = Arr("bills").Select(b => (JsonNode)BillVo(b.AsObject()))
                    .Where(r => way == null || Par(pars, "theSearchValue") == "" || (string)r[way] == Par(pars, "theSearchValue"))
                    .Where(r => InDates((string)r["createTime"], Par(pars, "startTime"), Par(pars, "endTime")))
                    .Where(r => Par(pars, "billTemplateId") == "" || (string)r["templateId"] == Par(pars, "billTemplateId"))
                    .Where(r => Par(pars, "orderType") == "" || Par(pars, "orderType") == "1")
                    .Where(r => texts.All(t => ((string)r[t.Item1] ?? "").Contains(Par(pars, t.Item2))))
                    .Where(r => Par(pars, "isPrint") == "" || ((int)r["printNum"] > 0) == (Par(pars, "isPrint") == "1"))
                    .Where(r => Par(pars, "billType") == "" || ((int)r["billType"] == 2) == (Par(pars, "billType") == "1"));
                return Reply(1, "", Page(rows, pars));
            });

            // 作废已打印的票据
            Map(Api + "orderBillManage/billCancellation.htm", (pars, s) =>
            {
                JsonObject bill = Find("bills", Par(pars, "billId"));
                if (bill == null || (bool)bill["cancelled"]) return Reply(0, "票据不存在或已作废");
                bill["cancelled"] = true;
                bill["cancelReason"] = Par(pars, "deleteReason");
                bill["cancelTime"] = Now();
                return Reply(1, "作废成功");
            });

            // 未用完的票据本
            Map(Api + "billManage/queryNotUsedList.htm", (pars, s) => Reply(1, "", Page(Arr("billBooks")
                .Where(b => Unused(b).Count > 0)
                .Where(b => Par(pars, "billNo") == "" || ((string)b["billNo"]).Contains(Par(pars, "billNo")))
                .Where(b => Par(pars, "billType") == "" || (string)b["billType"] == Par(pars, "billType"))
                .Where(b => Par(pars, "billTemplateId") == "" || (string)b["billTemplateID"] == Par(pars, "billTemplateId"))
                .Select(BookVo), pars)));

            // 移交给经办人或收回，操作人为发放人：只移一部分时把前面的号码（连同其中已用、已作废的号码）分成新的票据本
            Map(Api + "billManage/transferOrBackBill.htm", (pars, s) =>
            {
                JsonObject request = JsonNode.Parse(pars["jsonData"]).AsObject();
                foreach (JsonNode take in request["ListConVo"].AsArray())
                {
                    JsonObject book = Find("billBooks", (string)take["noteID"]);
                    int count = int.Parse((string)take["takeNumber"]);
                    var unused = book == null ? new List<long>() : Unused(book);
                    if (count <= 0 || count > unused.Count) return Reply(0, "移交张数超过可用张数");
                    string holder = (string)request["takePersonID"] ?? string.Empty;
                    if (count == unused.Count)
                    {
                        book["holderId"] = holder;
                        book["senderId"] = (string)s.User["userId"];
                        continue;
                    }
                    JsonObject part = book.DeepClone().AsObject();
                    part["id"] = Guid.NewGuid().ToString("N");
                    part["billNo"] = (string)book["billNo"] + "-" + (Arr("billBooks").Count + 1);
                    part["beginNumber"] = Number(book, unused[0]);
                    part["endNumber"] = Number(book, unused[count - 1]);
                    foreach (string key in new[] { "used", "voided" })
                        part[key] = new JsonArray(book[key].AsArray().Where(n => long.Parse((string)n) >= unused[0] && long.Parse((string)n) <= unused[count - 1]).Select(n => n.DeepClone()).ToArray());
                    part["holderId"] = holder;
                    part["senderId"] = (string)s.User["userId"];
                    book["beginNumber"] = Number(book, unused[count]);
                    Arr("billBooks").Add(part);
                }
                return Reply(1, "操作成功");
            });

            // 作废票据本中未用的号码段
            Map(Api + "billManage/usedBillCancel.htm", (pars, s) =>
            {
                JsonObject request = JsonNode.Parse(pars["jsonData"]).AsObject();
                foreach (JsonNode range in request["ListConVo"].AsArray())
                {
                    JsonObject book = Find("billBooks", (string)range["noteID"]);
                    long begin = long.Parse((string)range["beginNumber"]), end = long.Parse((string)range["endNumber"]);
                    var unused = book == null ? new List<long>() : Unused(book);
                    if (begin > end || Enumerable.Range(0, (int)(end - begin + 1)).Any(i => !unused.Contains(begin + i))) return Reply(0, "号码段中有已用或不存在的号码");
                    for (long n = begin; n <= end; n++) book["voided"].AsArray().Add(Number(book, n));
                    book["voidReason"] = (string)request["cancelReason"];
                }
                return Reply(1, "作废成功");
            });

            // 收费项目关联票据模板
            Map(Api + "billManage/saveItemAndTemplateSet.htm", (pars, s) =>
            {
                foreach (JsonNode set in JsonNode.Parse(pars["jsonData"])["submitTemItemVO"].AsArray())
                {
                    JsonObject template = Find("templates", (string)set["templateId"]);
                    JsonObject link = Arr("itemTemplates").Select(t => t.AsObject()).FirstOrDefault(t => (string)t["itemId"] == (string)set["itemId"]);
                    if (template == null || link == null) return Reply(0, "收费项目或模板不存在");
                    link["templateId"] = (string)template["id"];
                    link["templateName"] = (string)template["templateName"];
                }
                return Reply(1, "保存成功");
            });
        }
    }
}
