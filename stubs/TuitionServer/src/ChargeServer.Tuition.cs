// Stand-in for the school's charging server: reference data, student search, the fees due for a
// student and term (the dormitory fee by room type and standard), pay orders (created, paid in cash
// or by POS, or online with a pay-result poll, recorded as 07 支付宝 or 08 微信),
// the order query (statuses as the screen names them, the order's bill and its holder), unpaid
// orders and the running account (bill number from the order's current bill, a refund's detail
// the refunded items, way, date, reason and remark), each applying the filters its screen sends.
// Amounts are yuan, dormitory standards fen, as the client reads them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;

namespace TuitionServer
{
    public partial class ChargeServer
    {
        private const string Api = "third/ynAssistant/";

        private JsonArray Arr(string key) => Data[key].AsArray();

        private JsonObject Find(string key, string id) => Arr(key).Select(n => n.AsObject()).FirstOrDefault(n => (string)n["id"] == id);

        private static string Now() => DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

        private static string Money(decimal value) => value.ToString("0.00", CultureInfo.InvariantCulture);

        private static decimal Dec(JsonNode node) => node == null ? 0 : decimal.Parse(node.ToString(), CultureInfo.InvariantCulture);

        private static string Par(Dictionary<string, string> pars, string key) => pars.TryGetValue(key, out string value) ? value ?? string.Empty : string.Empty;

        /// <summary>
        /// 学生是否合于查询条件：查询类型（1 姓名 2 学号 3 证件号 4 报名号）与值，组织（编号）、年级、专业与行政班
        /// </summary>
        private bool StudentFits(JsonNode student, Dictionary<string, string> pars, string typeKey, string valueKey)
        {
            string value = Par(pars, valueKey);
            return (value == "" || (string)student[new[] { "name", "userNum", "idCard", "registrationNum" }[int.Parse(Par(pars, typeKey)) - 1]] == value)
                && (Par(pars, "orgId") == "" || ((string)Find("adminClasses", (string)student["adminClassId"])["orgNo"]).StartsWith(Par(pars, "orgId")))
                && new[] { "gradeId", "specialtyId", "adminClassId" }.All(k => Par(pars, k) == "" || (string)student[k] == Par(pars, k));
        }

        /// <summary>
        /// 时间（yyyy-MM-dd HH:mm:ss）的日期是否在起止日期之间，空的一端不限
        /// </summary>
        private static bool InDates(string time, string begin, string end)
        {
            return (begin == "" || string.CompareOrdinal(time.Substring(0, 10), begin.Substring(0, 10)) >= 0) && (end == "" || string.CompareOrdinal(time.Substring(0, 10), end.Substring(0, 10)) <= 0);
        }

        /// <summary>
        /// 一页数据（页码从0开始）；没有 pageSize 时一页为全部
        /// </summary>
        private static JsonObject Page(IEnumerable<JsonNode> rows, Dictionary<string, string> pars)
        {
            var all = rows.ToList();
            int.TryParse(Par(pars, "pageNumber"), out int number);
            if (!int.TryParse(Par(pars, "pageSize"), out int size) || size <= 0) size = Math.Max(all.Count, 1);
            int totalPages = (all.Count + size - 1) / size;
            var content = new JsonArray(all.Skip(number * size).Take(size).Select(r => r.DeepClone()).ToArray());
            return new JsonObject
            {
                ["content"] = content, ["size"] = size, ["number"] = number, ["totalPages"] = totalPages, ["totalElements"] = all.Count,
                ["numberOfElements"] = content.Count, ["first"] = number == 0, ["last"] = number >= totalPages - 1,
                ["firstPage"] = number == 0, ["lastPage"] = number >= totalPages - 1
            };
        }

        private void MapTuition()
        {
            // 参考数据
            Map(Api + "xfThirdChargeCommonCtr/queryChargeTerm.htm", (pars, s) => Reply(1, "", Data["terms"].DeepClone()));
            Map(Api + "xfThirdChargeCommonCtr/queryUsableTerm.htm", (pars, s) => Reply(1, "", Data["terms"].DeepClone()));
            Map(Api + "xfThirdChargeCommonCtr/queryPayType.htm", (pars, s) => Reply(1, "", Data["payTypes"].DeepClone()));
            Map(Api + "xfThirdChargeCommonCtr/getGradeDesc.htm", (pars, s) => Reply(1, "", Data["grades"].DeepClone()));
            Map(Api + "xfThirdChargeCommonCtr/searchMajor.htm", (pars, s) => Reply(1, "", Data["majors"].DeepClone()));
            Map(Api + "xfThirdChargeCommonCtr/queryOrgTree.htm", (pars, s) => Reply(1, "", Data["orgTree"].DeepClone()));
            Map(Api + "xfThirdChargeCommonCtr/queryOrgDim.htm", (pars, s) => Reply(1, "", Data["orgTree"].DeepClone()));
            Map(Api + "xfThirdChargeCommonCtr/queryAdminClassDim.htm", (pars, s) => Reply(1, "", new JsonArray(Arr("adminClasses")
                .Where(c => (Par(pars, "orgNo") == "" || ((string)c["orgNo"]).StartsWith(Par(pars, "orgNo")))
                         && (Par(pars, "gradeId") == "" || (string)c["gradeId"] == Par(pars, "gradeId"))
                         && (Par(pars, "specialtyId") == "" || (string)c["specialtyId"] == Par(pars, "specialtyId")))
                .Select(c => c.DeepClone()).ToArray())));
            Map(Api + "orderBillManage/queryOrderTypeDictionaryByKey.htm", (pars, s) => Reply(1, "", Data["orderTypes"].DeepClone()));
            Map(Api + "billManage/searchUser.htm", (pars, s) => Reply(1, "", Data["clerks"].DeepClone()));
            Map(Api + "billManage/queryDictionaryByKey.htm", (pars, s) => Reply(1, "", Data["billTypes"].DeepClone()));
            Map(Api + "billManage/queryListForTemples.htm", (pars, s) => Reply(1, "", Data["templates"].DeepClone()));
            Map(Api + "billManage/queryItemList.htm", (pars, s) => Reply(1, "", Data["itemTemplates"].DeepClone()));

            // 查询学生：1 身份证号 2 学号 3 报名号 4 准考证号，姓名可选
            Map(Api + "xfStufeeRecord/queryChargeStudent.htm", (pars, s) =>
            {
                string field = new[] { "idCard", "userNum", "registrationNum", "examNum" }[int.Parse(Par(pars, "type")) - 1];
                var found = Arr("students").Where(st => (Par(pars, "typeValue") == "" || (string)st[field] == Par(pars, "typeValue"))
                                                     && (Par(pars, "name") == "" || ((string)st["name"]).Contains(Par(pars, "name"))));
                return Reply(1, "", Page(found, pars));
            });

            // 学生到某学期为止应缴的收费项目（含已缴、欠缴），住宿费带可选的住宿标准
            Map(Api + "xfStufeeRecord/queryChargeItems.htm", (pars, s) =>
            {
                JsonObject student = Find("students", Par(pars, "stuId"));
                if (student == null) return Reply(0, "学生不存在");
                JsonObject standard = Find("standards", (string)student["standardId"]);
                var terms = Arr("terms").Select(t => t.AsObject()).ToList();
                int end = terms.FindIndex(t => (string)t["id"] == Par(pars, "endTermId"));
                var result = new JsonArray();
                foreach (JsonObject term in terms.Take(end + 1))
                {
                    var fees = new JsonArray();
                    foreach (JsonNode si in standard["items"].AsArray().Where(i => (string)i["termId"] == (string)term["id"]))
                    {
                        JsonObject item = Find("items", (string)si["itemId"]);
                        bool isDormitory = (int)item["itemType"] == 2;
                        // 已缴的住宿费按当时所选的住宿类型与标准
                        JsonNode paidRoom = isDormitory ? PaidDetails((string)student["id"], (string)si["id"]).LastOrDefault(d => !string.IsNullOrEmpty((string)d["bedRoomType"])) : null;
                        decimal fee = paidRoom == null ? Dec(si["feeAmt"]) : Dec(paidRoom["bedRoomStandard"]);
                        decimal should = fee - Dec(si["exemptAmt"]);
                        decimal paid = PaidBy((string)student["id"], (string)si["id"]);
                        // 住宿类型可选，另有不住宿（没有Id）
                        var dormitories = isDormitory
                            ? new JsonArray(Data["dormitoryTypes"].AsObject().Select(t => (JsonNode)new JsonObject { ["id"] = t.Key, ["dormitoryName"] = (string)t.Value[0]["dormitoryName"] })
                                .Append(new JsonObject { ["id"] = null, ["dormitoryName"] = "不住宿" }).ToArray())
                            : new JsonArray();
                        fees.Add(new JsonObject
                        {
                            ["id"] = (string)si["id"], ["xfFeeSpecialtyItemId"] = (string)si["id"], ["xfFeeSpecialtyStandardId"] = (string)standard["id"],
                            ["itemCode"] = (string)item["itemCode"], ["itemName"] = (string)item["itemCode"] + "-" + (string)item["itemName"], ["itemType"] = (int)item["itemType"],
                            ["termId"] = (string)term["id"], ["specialtyName"] = (string)standard["specialtyName"], ["feeAmt"] = fee,
                            ["exemptAmt"] = Dec(si["exemptAmt"]), ["shouldAmt"] = should, ["payAmt"] = paid, ["oweAmt"] = Math.Max(should - paid, 0),
                            ["payDormitory"] = paidRoom != null, ["peferenceId"] = (string)paidRoom?["bedRoomType"], ["dormitoryVOList"] = dormitories,
                            ["termInfoVO"] = term["termInfoVO"]?.DeepClone()
                        });
                    }
                    result.Add(new JsonObject { ["termName"] = (string)term["name"], ["feeInfoList"] = fees });
                }
                return Reply(1, "", result);
            });

            // 住宿标准（分）
            Map(Api + "xfStufeeRecord/queryDormitoryStandard.htm", (pars, s) =>
                Data["dormitoryTypes"][Par(pars, "dormitoryTypeId")] is JsonArray list ? Reply(1, "", list.DeepClone()) : Reply(0, "住宿类型不存在"));

            Map(Api + "xfStufeeRecord/getStudentDormitory.htm", (pars, s) =>
                Find("students", Par(pars, "stuId")) is JsonObject student ? Reply(1, "", (string)student["roomType"]) : Reply(0, "学生不存在"));

            // 生成订单（未支付）
            Map(Api + "xfStufeeRecord/createPayOrder.htm", (pars, s) =>
            {
                JsonObject request = JsonNode.Parse(pars["jsonData"]).AsObject();
                JsonObject student = Find("students", (string)request["payPlatformSysUserId"]);
                if (student == null) return Reply(0, "缴费学生不存在");
                var details = new JsonArray();
                foreach (JsonNode d in request["orderDetailInfoVOList"].AsArray())
                {
                    JsonNode si = Arr("standards").SelectMany(st => st["items"].AsArray()).First(i => (string)i["id"] == (string)d["xfFeeSpecialtyItemId"]);
                    JsonObject item = Find("items", (string)si["itemId"]);
                    details.Add(new JsonObject
                    {
                        ["id"] = Guid.NewGuid().ToString("N"), ["xfFeeSpecialtyItemId"] = (string)si["id"], ["termId"] = (string)si["termId"],
                        ["termName"] = (string)Find("terms", (string)si["termId"])["name"], ["itemId"] = (string)item["id"], ["itemCode"] = (string)item["itemCode"],
                        ["itemName"] = (string)item["itemName"], ["itemType"] = (int)item["itemType"], ["itemTypeName"] = (string)item["itemTypeName"],
                        ["specialtyName"] = (string)student["specialtyName"], ["payAmt"] = Dec(d["payAmt"]), ["shouldAmt"] = Dec(d["shouldAmt"]), ["refundAmt"] = 0,
                        ["bedRoomType"] = (string)d["bedRoomType"], ["bedRoomStandard"] = Dec(d["bedRoomStandard"])
                    });
                }
                var order = new JsonObject
                {
                    ["id"] = Guid.NewGuid().ToString("N"), ["orderNumber"] = DateTime.Now.ToString("yyyyMMddHHmmss") + (Arr("orders").Count + 1).ToString("0000"),
                    ["stuId"] = (string)student["id"], ["stuName"] = (string)student["name"], ["stuNumber"] = (string)student["userNum"],
                    ["idCard"] = (string)student["idCard"], ["adminClass"] = (string)student["adminClass"], ["cardNumber"] = (string)request["cardNumber"],
                    ["remark"] = (string)request["remark"], ["createTime"] = Now(), ["createName"] = (string)s.User["loginName"], ["status"] = 0,
                    ["total"] = details.Sum(d => Dec(d["payAmt"])), ["details"] = details
                };
                Arr("orders").Add(order);
                return Reply(1, "订单已生成", OrderReply(order));
            });

            // 现金（1）或刷卡（2）支付
            Map(Api + "xfStufeeRecord/payOrder.htm", (pars, s) =>
            {
                JsonObject order = Find("orders", Par(pars, "id"));
                if (order == null || (int)order["status"] != 0) return Reply(0, "订单不存在或已支付");
                if (Dec(JsonValue.Create(Par(pars, "payAmt"))) < Dec(order["total"])) return Reply(0, "支付金额不足");
                Pay(order, int.Parse(Par(pars, "payType")).ToString("00"), Par(pars, "payCardNumber"), s);
                return Reply(1, "支付成功", OrderReply(order));
            });

            // 扫码支付：付款码有效时等待用户确认，下一次查询结果时完成
            Map(Api + "xfStufeeRecord/thirdpartyPay.htm", (pars, s) =>
            {
                JsonObject order = Find("orders", Par(pars, "id"));
                if (order == null || (int)order["status"] != 0) return Reply(0, "订单不存在或已支付");
                if (Par(pars, "authCode").Length != 18 || !Par(pars, "authCode").All(char.IsDigit)) return Reply(0, "付款码无效");
                order["waiting"] = ScanWay(Par(pars, "type"));
                order["thirdNo"] = Par(pars, "authCode");
                return Reply(1, "等待用户付款", new JsonObject { ["isWaitPaying"] = "true", ["payMsg"] = "等待用户付款" });
            });

            Map(Api + "xfStufeeRecord/queryThirdPayResult.htm", (pars, s) =>
            {
                JsonObject order = Find("orders", Par(pars, "id"));
                if (order == null) return Reply(0, "订单不存在");
                if ((int)order["status"] == 0 && order["waiting"] != null)
                {
                    Pay(order, (string)order["waiting"], (string)order["thirdNo"], s);
                    order.Remove("waiting");
                    return Reply(2, "等待用户付款", new JsonObject { ["isWaitPaying"] = "true" });
                }
                return (int)order["status"] == 0 ? Reply(0, "未支付") : Reply(1, "支付成功", new JsonObject { ["isWaitPaying"] = "false", ["thirdNo"] = (string)order["thirdNo"] });
            });

            // 订单查询（已支付的订单）：状态为界面的 3 付款成功、5 退款成功；时间类型 1 付款 2 创建，开票 1 是 2 否，打印 1 已 2 未
            Map(Api + "orderManage/queryList.htm", (pars, s) =>
            {
                string time = Par(pars, "payTimeType") == "2" ? "createTime" : "payTime";
                var rows = Arr("orders").Where(o => (int)o["status"] != 0)
                    .Where(o => Par(pars, "orderNumber") == "" || ((string)o["orderNumber"]).Contains(Par(pars, "orderNumber")))
                    .Where(o => StudentFits(Find("students", (string)o["stuId"]), pars, "theSearchWay", "theSearchValue"))
                    .Where(o => Par(pars, "payType") == "" || (string)o["payWay"] == Par(pars, "payType"))
                    .Where(o => Par(pars, "orderType") == "" || Par(pars, "orderType").Split(',').Contains((int)o["status"] == 1 ? "3" : "5"))
                    .Where(o => InDates((string)o[time], Par(pars, "payTimeStar"), Par(pars, "payTimeEnd")))
                    .Where(o => Par(pars, "createName") == "" || (string)o["createName"] == Par(pars, "createName"))
                    .Where(o => Par(pars, "billHolderName") == "" || BillHolder(OrderBill(o)) == Par(pars, "billHolderName"))
                    .Where(o => Par(pars, "isCreateBill") == "" || (OrderBill(o) != null) == (Par(pars, "isCreateBill") == "1"))
                    .Where(o => Par(pars, "isPrint") == "" || ((int?)OrderBill(o)?["printNum"] > 0) == (Par(pars, "isPrint") == "1"))
                    .Where(o => Par(pars, "billNumber") == "" || ((string)OrderBill(o)?["billNo"] ?? "").Contains(Par(pars, "billNumber")))
                    .Select(o => (JsonNode)new JsonObject
                    {
                        ["id"] = (string)o["id"], ["orderNumber"] = (string)o["orderNumber"], ["orderName"] = OrderName(), ["payName"] = (string)o["stuName"],
                        ["createName"] = (string)o["createName"], ["createTime"] = (string)o["createTime"], ["orderRental"] = Money(Dec(o["total"])),
                        ["orderStatus"] = (int)o["status"] == 1 ? "付款成功" : "退款成功", ["payWay"] = (string)o["payWayName"], ["payTime"] = (string)o["payTime"],
                        ["remark"] = (string)o["remark"], ["billNumber"] = (string)OrderBill(o)?["billNo"], ["adminClass"] = (string)o["adminClass"],
                        ["idCard"] = (string)o["idCard"], ["stuNumber"] = (string)o["stuNumber"], ["thirdSerialNumber"] = (string)o["thirdNo"],
                        ["SingleRefund"] = (int)o["status"] == 1 && o["details"].AsArray().Any(d => Dec(d["refundAmt"]) > 0),
                        ["permissionNote"] = OrderBill(o) == null ? "1" : "0", ["billHolderName"] = BillHolder(OrderBill(o)),
                        ["orderMinuteInfoVOList"] = new JsonArray(o["details"].AsArray().Select(d => (JsonNode)new JsonObject
                        {
                            ["payTerm"] = (string)d["termName"], ["major"] = (string)d["specialtyName"], ["payItem"] = (string)d["itemName"],
                            ["payMoney"] = Money(Dec(d["payAmt"])), ["itemCode"] = (string)d["itemCode"]
                        }).ToArray())
                    });
                return Reply(1, "", Page(rows, pars));
            });

            // 未支付的订单（按下单日期与查询类型）与详情
            Map(Api + "xfStufeeRecord/queryWithoutPayOrder.htm", (pars, s) => Reply(1, "", Page(Arr("orders").Where(o => (int)o["status"] == 0)
                .Where(o => Par(pars, "orderNumber") == "" || ((string)o["orderNumber"]).Contains(Par(pars, "orderNumber")))
                .Where(o => StudentFits(Find("students", (string)o["stuId"]), pars, "type", "queryValue"))
                .Where(o => InDates((string)o["createTime"], Par(pars, "startTime"), Par(pars, "endTime")))
                .Select(o => (JsonNode)OrderDetail(o.AsObject())), pars)));
            Map(Api + "xfStufeeRecord/getCollectFeesOrderRecord.htm", (pars, s) =>
                Find("orders", Par(pars, "id")) is JsonObject order ? Reply(1, "", OrderDetail(order)) : Reply(0, "订单不存在"));

            // 收费流水：票据号为订单现在的票据；学期为流水所涉项目的学期
            Map(Api + "xfStufeeRecord/queryRunningAccounnt.htm", (pars, s) => Reply(1, "", Page(Arr("runningAccounts")
                .Where(r => Par(pars, "feeType") == "" || (string)r["feeType"] == Par(pars, "feeType"))
                .Where(r => Par(pars, "payWay") == "" || (string)r["payWay"] == Par(pars, "payWay"))
                .Where(r => StudentFits(Find("students", (string)Find("orders", (string)r["orderId"])["stuId"]), pars, "stuSelType", "stuSelValue"))
                .Where(r => Par(pars, "termId") == "" || AccountItems(r).Any(i => (string)i["termId"] == Par(pars, "termId")))
                .Where(r => InDates((string)r["operationDate"], Par(pars, "beginOperationDate"), Par(pars, "endOperationDate")))
                .Select(r =>
                {
                    JsonNode row = r.DeepClone();
                    row["paperNumber"] = (string)OrderBill(Find("orders", (string)r["orderId"]))?["billNo"];
                    return row;
                })
                .Where(r => Par(pars, "paperNumber") == "" || ((string)r["paperNumber"] ?? "").Contains(Par(pars, "paperNumber")))
                .Reverse(), pars)));
            // 流水详情：退费的为所退的项目与金额，退费方式、日期、原因与备注
            Map(Api + "xfStufeeRecord/queryRunningAccountDetail.htm", (pars, s) =>
            {
                JsonObject account = Find("runningAccounts", Par(pars, "id"));
                if (account == null) return Reply(0, "流水不存在");
                JsonObject detail = OrderDetail(Find("orders", (string)account["orderId"]), AccountItems(account));
                detail["feeType"] = (string)account["feeType"];
                if ((string)account["feeType"] == "2")
                {
                    // 退费的金额、方式、日期、原因与备注
                    foreach (string key in new[] { "payWay", "payWayName", "reason", "remark" }) detail[key] = (string)account[key];
                    detail["realPayAmt"] = (string)account["amount"];
                    detail["payTime"] = (string)account["feeDate"];
                }
                return Reply(1, "", detail);
            });
        }

        /// <summary>
        /// 订单类型（学费订单）的名称
        /// </summary>
        private string OrderName()
        {
            return (string)Arr("orderTypes").First(t => (string)t["dictCode"] == "1")["dictName"];
        }

        /// <summary>
        /// 订单未作废的票据，没有时为 null
        /// </summary>
        private JsonNode OrderBill(JsonNode order)
        {
            return Arr("bills").LastOrDefault(b => !(bool)b["cancelled"] && ((string)b["orderIds"]).Split(',').Contains((string)order["id"]));
        }

        /// <summary>
        /// 票据所在票据本的领用人
        /// </summary>
        private string BillHolder(JsonNode bill)
        {
            return bill == null ? null : UserName((string)Find("billBooks", (string)bill["billNoteId"])["holderId"]);
        }

        private static JsonObject OrderReply(JsonObject order)
        {
            return new JsonObject
            {
                ["createTime"] = (string)order["createTime"], ["id"] = (string)order["id"], ["orderNumber"] = (string)order["orderNumber"],
                ["cardNumber"] = (string)order["cardNumber"], ["shouldAmt"] = Money(Dec(order["total"]))
            };
        }

        /// <summary>
        /// 订单详情，明细为订单的或给出的（如退费所退的项目）
        /// </summary>
        private JsonObject OrderDetail(JsonObject order, JsonArray details = null)
        {
            return new JsonObject
            {
                ["id"] = (string)order["id"], ["orderNumber"] = (string)order["orderNumber"], ["orderName"] = OrderName(), ["payUserName"] = (string)order["stuName"],
                ["createTime"] = (string)order["createTime"], ["orderTotal"] = Money(Dec(order["total"])), ["payUserId"] = (string)order["stuId"],
                ["orderStatus"] = (int)order["status"], ["orderStatusName"] = new[] { "未支付", "已支付", "已退费" }[(int)order["status"]],
                ["payTime"] = (string)order["payTime"], ["payWay"] = (string)order["payWay"], ["payWayName"] = (string)order["payWayName"],
                ["realFeeAmtTotal"] = Money(Dec(order["total"])), ["realPayAmt"] = Money(Dec(order["total"])), ["cardNumber"] = (string)order["cardNumber"],
                ["remark"] = (string)order["remark"], ["userNumber"] = (string)order["stuNumber"], ["adminClassName"] = (string)order["adminClass"],
                ["iDNumber"] = (string)order["idCard"],
                ["detailVOList"] = new JsonArray((details ?? order["details"].AsArray()).Select(d => (JsonNode)new JsonObject
                {
                    ["itemName"] = (string)d["itemName"], ["payTermName"] = (string)d["termName"], ["specialtyName"] = (string)d["specialtyName"],
                    ["realFeeAmt"] = Money(Dec(d["payAmt"])), ["shouldAmt"] = Money(Dec(d["shouldAmt"]))
                }).ToArray())
            };
        }

        /// <summary>
        /// 收费界面扫码支付的类型（3 支付宝，4 微信）所记的支付方式（07、08）
        /// </summary>
        private static string ScanWay(string type) => type == "3" ? "07" : "08";

        /// <summary>
        /// 订单已支付：记下支付方式并记一条缴费流水
        /// </summary>
        private void Pay(JsonObject order, string payWay, string cardNumber, Session session)
        {
            order["status"] = 1;
            order["payWay"] = payWay;
            order["payWayName"] = (string)Find("payTypes", payWay)["name"];
            order["payTime"] = Now();
            if (!string.IsNullOrEmpty(cardNumber)) order["payCardNumber"] = cardNumber;
            AddRunningAccount(order, "1", Dec(order["total"]), session);
            // 刷卡（卡号）与扫码支付（付款码）在POS机或第三方的对账单上留下一条记录
            if (StatementWays.TryGetValue(payWay, out string[] statement))
            {
                Arr("thirdRecords").Add(new JsonObject
                {
                    ["id"] = Guid.NewGuid().ToString("N"), ["thirdOrderNo"] = statement[0] + (string)order["orderNumber"], ["serialNumber"] = cardNumber,
                    ["thirdOrderAmount"] = Money(Dec(order["total"])), ["thirdRecedeAmount"] = "0.00", ["thirdPayAccount"] = statement[1],
                    ["thirdPayTime"] = Now(), ["payWay"] = (string)order["payWay"], ["orderNumber"] = (string)order["orderNumber"]
                });
            }
        }

        private void AddRunningAccount(JsonObject order, string feeType, decimal amount, Session session)
        {
            Arr("runningAccounts").Add(new JsonObject
            {
                ["id"] = Guid.NewGuid().ToString("N"), ["orderId"] = (string)order["id"], ["orderNumber"] = (string)order["orderNumber"],
                ["stuName"] = (string)order["stuName"], ["stuNumber"] = (string)order["stuNumber"], ["adminClassName"] = (string)order["adminClass"],
                ["feeType"] = feeType, ["feeTypeName"] = feeType == "1" ? "缴费" : "退费", ["amount"] = Money(amount), ["payWay"] = (string)order["payWay"], ["payWayName"] = (string)order["payWayName"],
                ["paperNumber"] = (string)order["billNumber"], ["operationUserName"] = (string)session.User["loginName"], ["operationDate"] = Now()
            });
        }
    }
}
