// Stand-in for the school's charging server: reconciliation of online payments with the
// third-party (Alipay, WeChat) statements. A scanned-code payment leaves a third-party record;
// the data may hold records that no order matches. Orders and records are matched by order
// number and amount, confirmed (automatically or by hand), listed once reconciled, and cancelled.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace TuitionServer
{
    public partial class ChargeServer
    {
        private static readonly string[] OnlineWays = { "07", "08" };

        private bool IsReconciled(string orderId) => Arr("reconciled").Any(r => (string)r["orderId"] == orderId);

        private IEnumerable<JsonObject> OnlineOrders(Dictionary<string, string> pars)
        {
            return Arr("orders").Select(o => o.AsObject()).Where(o => (int)o["status"] != 0 && OnlineWays.Contains((string)o["payWay"]))
                .Where(o => Par(pars, "payWay") == "" || (string)o["payWay"] == Par(pars, "payWay"))
                .Where(o => Par(pars, "orderNumber") == "" || (string)o["orderNumber"] == Par(pars, "orderNumber"))
                .Where(o => Par(pars, "payStartTime") == "" || string.CompareOrdinal((string)o["payTime"], Par(pars, "payStartTime")) >= 0)
                .Where(o => Par(pars, "payEndTime") == "" || string.CompareOrdinal(((string)o["payTime"]).Substring(0, 10), Par(pars, "payEndTime")) <= 0);
        }

        private IEnumerable<JsonObject> ThirdRecords(Dictionary<string, string> pars)
        {
            var matched = new HashSet<string>(Arr("reconciled").SelectMany(r => r["thirdIds"].AsArray()).Select(i => (string)i));
            return Arr("thirdRecords").Select(t => t.AsObject()).Where(t => !matched.Contains((string)t["id"]))
                .Where(t => Par(pars, "payWay") == "" || (string)t["payWay"] == Par(pars, "payWay"))
                .Where(t => Par(pars, "payAccount") == "" || (string)t["thirdPayAccount"] == Par(pars, "payAccount"));
        }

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
                var orders = OnlineOrders(pars).ToList();
                var thirds = Arr("thirdRecords").Select(t => t.AsObject()).Where(t => Par(pars, "payWay") == "" || (string)t["payWay"] == Par(pars, "payWay")).ToList();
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
                var thirds = ThirdRecords(pars).ToList();
                var result = new JsonObject { ["smoothVOs"] = new JsonArray(), ["amountNotSame"] = new JsonArray(), ["missSummary"] = new JsonArray(), ["missOrder"] = new JsonArray() };
                foreach (JsonObject order in OnlineOrders(pars).Where(o => !IsReconciled((string)o["id"])))
                {
                    JsonObject third = thirds.FirstOrDefault(t => (string)t["orderNumber"] == (string)order["orderNumber"]);
                    thirds.Remove(third);
                    JsonObject row = Row(order, third);
                    result[third == null ? "missSummary" : (string)row["orderSame"] == "true" ? "smoothVOs" : "amountNotSame"].AsArray().Add(row);
                }
                foreach (JsonObject third in thirds) result["missOrder"].AsArray().Add(Row(null, third));
                return Reply(1, "", result);
            });

            // 手工对账：未对账的订单与可选的第三方记录
            Map(Api + "thirdReconciliation/queryDetailForManual.htm", (pars, s) =>
            {
                var thirds = ThirdRecords(pars).ToList();
                return Reply(1, "", new JsonArray(OnlineOrders(pars).Where(o => !IsReconciled((string)o["id"])).Select(o =>
                {
                    JsonObject row = Row(o, thirds.FirstOrDefault(t => (string)t["orderNumber"] == (string)o["orderNumber"]));
                    row["reconciliationStatus"] = "0";
                    row["thridReconciliationVOList"] = new JsonArray(thirds.Select(t => (JsonNode)ThirdVo(t)).ToArray());
                    return (JsonNode)row;
                }).ToArray()));
            });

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

            Map(Api + "thirdReconciliation/queryReconciliatied.htm", (pars, s) => Reply(1, "", Page(Arr("reconciled").Select(r =>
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
