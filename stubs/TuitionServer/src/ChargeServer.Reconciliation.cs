// Stand-in for the school's charging server: reconciliation of POS and online payments with the
// statements of the POS terminal and the third parties (Alipay, WeChat). A POS or scanned-code
// payment leaves a statement line; the data may hold lines that no order matches. Each order is
// listed with its own line (by order number) and a status named as the screens name it; orders
// and lines (its own or any picked) are confirmed, listed once reconciled, and cancelled.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace TuitionServer
{
    public partial class ChargeServer
    {
        /// <summary>
        /// 对账的支付方式（POS机刷卡、支付宝、微信）：对账单的单号前缀与账户
        /// </summary>
        private static readonly Dictionary<string, string[]> StatementWays = new Dictionary<string, string[]>
        {
            ["02"] = new[] { "POS", "pos-school" }, ["07"] = new[] { "ALI", "ali-school" }, ["08"] = new[] { "WX", "wx-school" }
        };

        private bool IsReconciled(string orderId) => Arr("reconciled").Any(r => (string)r["orderId"] == orderId);

        private IEnumerable<JsonObject> StatementOrders(Dictionary<string, string> pars)
        {
            return Arr("orders").Select(o => o.AsObject()).Where(o => (int)o["status"] != 0 && StatementWays.ContainsKey((string)o["payWay"]))
                .Where(o => Par(pars, "payWay") == "" || (string)o["payWay"] == Par(pars, "payWay"))
                .Where(o => Par(pars, "orderNumber") == "" || (string)o["orderNumber"] == Par(pars, "orderNumber"))
                .Where(o => Par(pars, "createUser") == "" || (string)o["createName"] == Par(pars, "createUser"))
                .Where(o => InDates((string)o["payTime"], Par(pars, "payStartTime"), Par(pars, "payEndTime")));
        }

        /// <summary>
        /// 对账单记录（支付方式、账户、付款日期）
        /// </summary>
        private IEnumerable<JsonObject> StatementLines(Dictionary<string, string> pars)
        {
            return Arr("thirdRecords").Select(t => t.AsObject())
                .Where(t => Par(pars, "payWay") == "" || (string)t["payWay"] == Par(pars, "payWay"))
                .Where(t => Par(pars, "payAccount") == "" || (string)t["thirdPayAccount"] == Par(pars, "payAccount"))
                .Where(t => InDates((string)t["thirdPayTime"], Par(pars, "payStartTime"), Par(pars, "payEndTime")));
        }

        private IEnumerable<JsonObject> ThirdRecords(Dictionary<string, string> pars)
        {
            var matched = new HashSet<string>(Arr("reconciled").SelectMany(r => r["thirdIds"].AsArray()).Select(i => (string)i));
            return StatementLines(pars).Where(t => !matched.Contains((string)t["id"]));
        }

        /// <summary>
        /// 未对账的订单各与其对账单记录（可能没有），再加上没有订单的对账单记录
        /// </summary>
        private List<(JsonObject Order, JsonObject Third)> Pairs(Dictionary<string, string> pars)
        {
            var thirds = ThirdRecords(pars).ToList();
            var pairs = new List<(JsonObject Order, JsonObject Third)>();
            foreach (JsonObject order in StatementOrders(pars).Where(o => !IsReconciled((string)o["id"])))
            {
                JsonObject third = thirds.FirstOrDefault(t => (string)t["orderNumber"] == (string)order["orderNumber"]);
                thirds.Remove(third);
                pairs.Add((order, third));
            }
            pairs.AddRange(thirds.Select(t => ((JsonObject)null, t)));
            return pairs;
        }

        /// <summary>
        /// 对账状态的名称，与自动对账结果的分组
        /// </summary>
        private static readonly Dictionary<string, string> Statuses = new Dictionary<string, string>
        {
            ["已对平"] = "smoothVOs", ["订单金额不一致"] = "amountNotSame", ["缺少对账信息"] = "missSummary", ["缺少订单信息"] = "missOrder"
        };

        private static string Status(JsonObject order, JsonObject third) =>
            order == null ? "缺少订单信息" : third == null ? "缺少对账信息" : Money(Dec(order["total"])) == (string)third["thirdOrderAmount"] ? "已对平" : "订单金额不一致";

        private static JsonObject ThirdVo(JsonObject third)
        {
            return new JsonObject
            {
                ["id"] = (string)third["id"], ["thirdOrderNo"] = (string)third["thirdOrderNo"], ["serialNumber"] = (string)third["serialNumber"],
                ["thirdOrderAmount"] = (string)third["thirdOrderAmount"], ["thirdRecedeAmount"] = (string)third["thirdRecedeAmount"],
                ["thirdPayAccount"] = (string)third["thirdPayAccount"], ["thirdPayTime"] = (string)third["thirdPayTime"], ["checkType"] = "0"
            };
        }

        /// <summary>
        /// 一行对账数据：订单与（可能没有的）第三方记录
        /// </summary>
        private static JsonObject Row(JsonObject order, JsonObject third)
        {
            var row = new JsonObject
            {
                ["id"] = (string)order?["id"] ?? (string)third["id"], ["tenantsOrderNum"] = (string)order?["orderNumber"], ["orderNo"] = (string)order?["orderNumber"],
                ["orderAmount"] = order == null ? "0.00" : Money(Dec(order["total"])), ["recedeAmount"] = order == null ? "0.00" : Money(order["details"].AsArray().Sum(d => Dec(d["refundAmt"]))),
                ["orderType"] = "1", ["payAccount"] = (string)third?["thirdPayAccount"], ["payTime"] = (string)order?["payTime"]
            };
            if (third != null)
            {
                foreach (var field in ThirdVo(third).Where(f => f.Key != "id" && f.Key != "checkType")) row[field.Key] = field.Value.DeepClone();
                row["thridID"] = (string)third["id"];
            }
            row["orderSame"] = (order != null && third != null && Money(Dec(order["total"])) == (string)third["thirdOrderAmount"]).ToString().ToLower();
            row["recedeSame"] = (order != null && third != null && (string)row["recedeAmount"] == (string)third["thirdRecedeAmount"]).ToString().ToLower();
            return row;
        }

        private void MapReconciliation()
        {
            Map(Api + "thirdReconciliation/querySummary.htm", (pars, s) =>
            {
                var orders = StatementOrders(pars).ToList();
                var thirds = StatementLines(pars).ToList();
                decimal orderAmount = orders.Sum(o => Dec(o["total"])), thirdAmount = thirds.Sum(t => Dec(t["thirdOrderAmount"]));
                return Reply(1, "", new JsonObject
                {
                    ["payWay"] = Par(pars, "payWay"), ["orderTotalDeal"] = orders.Count, ["orderAmount"] = Money(orderAmount),
                    ["thirdTotalDeal"] = thirds.Count, ["thirdAmount"] = Money(thirdAmount), ["red"] = orders.Count != thirds.Count || orderAmount != thirdAmount
                });
            });

            // 自动对账：已对平、金额不一致、第三方缺少、订单缺少
            Map(Api + "thirdReconciliation/queryDetailForAuto.htm", (pars, s) =>
            {
                var result = new JsonObject { ["smoothVOs"] = new JsonArray(), ["amountNotSame"] = new JsonArray(), ["missSummary"] = new JsonArray(), ["missOrder"] = new JsonArray() };
                foreach (var (order, third) in Pairs(pars)) result[Statuses[Status(order, third)]].AsArray().Add(Row(order, third));
                return Reply(1, "", result);
            });

            // 手工对账：未对账的订单与其对账单记录、没有订单的记录，各带状态名称；别的记录经“选择POS记录”挑选
            Map(Api + "thirdReconciliation/queryDetailForManual.htm", (pars, s) => Reply(1, "", new JsonArray(Pairs(pars).Select(p =>
            {
                JsonObject row = Row(p.Order, p.Third);
                row["reconciliationStatus"] = Status(p.Order, p.Third);
                row["thridReconciliationVOList"] = p.Third == null ? new JsonArray() : new JsonArray(ThirdVo(p.Third));
                return (JsonNode)row;
            }).ToArray())));

            Map(Api + "thirdReconciliation/queryThirdByAccount.htm", (pars, s) => Reply(1, "", new JsonArray(ThirdRecords(pars).Select(t => (JsonNode)ThirdVo(t)).ToArray())));

            // 批量确认：自动对账传 {id: 订单号, tID}，手工对账传 {id: 订单Id, thirdID: [...]}
            Map(Api + "thirdReconciliation/batchConfirmForManual.htm", (pars, s) =>
            {
                var confirms = JsonNode.Parse(pars["manualVOs"]).AsArray();
                foreach (JsonNode confirm in confirms)
                {
                    JsonObject order = Arr("orders").Select(o => o.AsObject()).FirstOrDefault(o => (string)o["id"] == (string)confirm["id"] || (string)o["orderNumber"] == (string)confirm["id"]);
                    var thirdIds = confirm["thirdID"] is JsonArray ids ? ids.Select(i => (string)i).ToList() : new List<string> { (string)confirm["tID"] };
                    if (order == null || IsReconciled((string)order["id"]) || thirdIds.Any(id => Find("thirdRecords", id) == null)) return Reply(0, "订单或第三方记录不存在，或已对账");
                    Arr("reconciled").Add(new JsonObject { ["orderId"] = (string)order["id"], ["thirdIds"] = new JsonArray(thirdIds.Select(i => (JsonNode)i).ToArray()), ["time"] = Now() });
                }
                return Reply(1, "确认" + confirms.Count + "条");
            });

            // 已对账的订单（支付方式、付款日期）
            Map(Api + "thirdReconciliation/queryReconciliatied.htm", (pars, s) => Reply(1, "", Page(Arr("reconciled")
                .Where(r => StatementOrders(pars).Any(o => (string)o["id"] == (string)r["orderId"])).Select(r =>
            {
                JsonObject row = Row(Find("orders", (string)r["orderId"]), Find("thirdRecords", (string)r["thirdIds"][0]));
                row["reconciliationStatus"] = "1";
                row["thridReconciliationVOList"] = new JsonArray(r["thirdIds"].AsArray().Select(i => (JsonNode)ThirdVo(Find("thirdRecords", (string)i))).ToArray());
                return (JsonNode)row;
            }), pars)));

            Map(Api + "thirdReconciliation/cancalReconciliati.htm", (pars, s) =>
            {
                JsonNode done = Arr("reconciled").FirstOrDefault(r => (string)r["orderId"] == Par(pars, "orderID"));
                if (done == null) return Reply(0, "该订单未对账");
                Arr("reconciled").Remove(done);
                return Reply(1, "已取消对账");
            });
        }
    }
}
