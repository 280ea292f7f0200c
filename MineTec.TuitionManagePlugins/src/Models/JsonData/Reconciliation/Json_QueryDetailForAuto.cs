/*
 * Defines the data shapes for one automatic reconciliation query. The request object is serialized
 * under its own property names, and Newtonsoft.Json fills the reply envelope from a body with
 * message, status and result keys. The result splits items into four lists that all share one item
 * type, so the list an item sits in is the only thing that tells the categories apart. Each item
 * places a fee-system record beside a third-party record and keeps every amount, time and flag as
 * text, which leaves number parsing and comparison to the caller. The classes hold only plain get
 * and set accessors over private backing fields, so no call order is needed and nothing is checked
 * on assignment.
 */
using System.Collections.Generic;

namespace MineTec.TuitionManagePlugins.Models.JsonData.Reconciliation
{
    /// <summary>
    /// Top-level reply envelope. Each JsonProperty attribute fixes the wire key, so a C# property
    /// can be renamed freely, but the quoted string must still match the key the server sends.
    /// </summary>
    public class Json_QueryDetailForAuto
    {
        /// <summary>
        /// Stays null when the body has no message key, because Newtonsoft.Json leaves a member at
        /// its default when it finds no key for it.
        /// </summary>
        private string messageField;
        /// <summary>
        /// Status is an int, so a missing status key reads as 0, and a non-numeric status value
        /// makes deserialization throw instead of being stored.
        /// </summary>
        private int statusField;
        /// <summary>
        /// Holds the whole result object. It is null when the reply has no result key or sends
        /// result as null, so callers check it before reaching the four lists.
        /// </summary>
        private Json_DetailForAutoResponse responseField;

        [global::Newtonsoft.Json.JsonProperty("message")]
        public string Message
        {
            get
            {
                return this.messageField;
            }
            set
            {
                this.messageField = value;
            }
        }

        [global::Newtonsoft.Json.JsonProperty("status")]
        public int Status
        {
            get
            {
                return this.statusField;
            }
            set
            {
                this.statusField = value;
            }
        }

        /// <summary>
        /// Here result is a single object, while the manual query reply maps its result key to a
        /// list; bodies of one shape will not fit the other type.
        /// </summary>
        [global::Newtonsoft.Json.JsonProperty("result")]
        public Json_DetailForAutoResponse Result
        {
            get
            {
                return this.responseField;
            }
            set
            {
                this.responseField = value;
            }
        }
    }

    /// <summary>
    /// Has no JsonProperty attributes, so Newtonsoft.Json writes each property under its C# name
    /// exactly as spelled: payWay goes out as payWay, but CreateUser goes out with a capital C.
    /// Every value is a string, including the dates and the type code, so the caller formats them
    /// before sending and nothing here checks format or range. Unset members serialize as null
    /// unless the serializer settings drop nulls.
    /// </summary>
    public class Json_QueryDetailForAutoRequest
    {
        /// <summary>
        ///收费方式
        /// </summary>
        public string payWay { get; set; }

        /// <summary>
        /// 日期开始节点
        /// </summary>
        public string payStartTime { get; set; }

        /// <summary>
        /// 日期结束节点
        /// </summary>
        public string payEndTime { get; set; }

        /// <summary>
        /// 对账时间点
        /// </summary>
        public string differTime { get; set; }

        /// <summary>
        /// 订单号
        /// </summary>
        public string orderNumber { get; set; }

        /// <summary>
        /// 类型 1-差错   2-不平
        /// </summary>
        public string type { get; set; }

        /// <summary>
        /// 收费人账号
        /// </summary>
        public string payAccount { get; set; }

        /// <summary>
        /// 创建者
        /// </summary>
        public string CreateUser{ get; set; }
    }

    /// <summary>
    /// Groups the items of one automatic run into four lists by outcome. The item type is the same
    /// in each list, so code that shows, counts or moves items must keep track of which list each
    /// one came from.
    /// </summary>
    public class Json_DetailForAutoResponse
    {
        /// <summary>
        /// The class never creates these lists itself. A list whose key is missing from the body
        /// stays null rather than empty, so check for null before iterating or reading Count.
        /// </summary>
        private List<Json_DetailForAutoVo> smoothVOsField;
        private List<Json_DetailForAutoVo> amountNotSameField;
        private List<Json_DetailForAutoVo> missSummaryField;
        private List<Json_DetailForAutoVo> missOrderField;

        /// <summary>
        /// 平账数据
        /// </summary>
        [global::Newtonsoft.Json.JsonProperty("smoothVOs")]
        public List<Json_DetailForAutoVo> SmoothVOs
        {
            get
            {
                return this.smoothVOsField;
            }
            set
            {
                this.smoothVOsField = value;
            }
        }

        /// <summary>
        /// 差错
        /// </summary>
        [global::Newtonsoft.Json.JsonProperty("amountNotSame")]
        public List<Json_DetailForAutoVo> AmountNotSame
        {
            get
            {
                return this.amountNotSameField;
            }
            set
            {
                this.amountNotSameField = value;
            }
        }

        /// <summary>
        /// 异常
        /// </summary>
        [global::Newtonsoft.Json.JsonProperty("missSummary")]
        public List<Json_DetailForAutoVo> MissSummary
        {
            get
            {
                return this.missSummaryField;
            }
            set
            {
                this.missSummaryField = value;
            }
        }

        /// <summary>
        /// 不平
        /// </summary>
        [global::Newtonsoft.Json.JsonProperty("missOrder")]
        public List<Json_DetailForAutoVo> MissOrder
        {
            get
            {
                return this.missOrderField;
            }
            set
            {
                this.missOrderField = value;
            }
        }
    }

    /// <summary>
    /// One reconciliation line that pairs a fee-system record, held in the first group of fields,
    /// with a third-party record, held in the fields whose names start with third or thrid. Either
    /// half may be absent from the body, and its fields then read as null.
    /// </summary>
    public class Json_DetailForAutoVo
    {
        private string idField;
        private string tenantsOrderNumField;
        private string orderNoField;
        /// <summary>
        /// Amounts are kept as the strings the server sent, so "100" and "100.00" stay different
        /// text. Parse them before comparing, because string equality would call those two values
        /// unequal.
        /// </summary>
        private string orderAmountField;
        private string recedeAmountField;
        private string orderTypeField;
        private string payAccountField;
        /// <summary>
        /// Times are strings as well, in whatever format the body uses; nothing in this class
        /// parses or checks them.
        /// </summary>
        private string payTimeField;
        /// <summary>
        /// The field and the wire key both use the spelling thrid, and it is the JsonProperty
        /// string thridID that has to match the body.
        /// </summary>
        private string thridIDField;
        private string thirdOrderNoField;
        private string serialNumberField;
        private string thirdOrderAmountField;
        private string thirdRecedeAmountField;
        private string thirdPayAccountField;
        private string thirdPayTimeField;
        /// <summary>
        /// OrderSame and RecedeSame are strings rather than bools, so the raw text arrives
        /// unchanged and the caller decides how to read it.
        /// </summary>
        private string orderSameField;
        private string recedeSameField;

        /// <summary>
        /// 缴费系统交易记录ID
        /// </summary>
        [global::Newtonsoft.Json.JsonProperty("id")]
        public string Id
        {
            get
            {
                return this.idField;
            }
            set
            {
                this.idField = value;
            }
        }

        /// <summary>
        /// 缴费系统交易订单号
        /// </summary>
        [global::Newtonsoft.Json.JsonProperty("tenantsOrderNum")]
        public string TenantsOrderNum
        {
            get
            {
                return this.tenantsOrderNumField;
            }
            set
            {
                this.tenantsOrderNumField = value;
            }
        }

        /// <summary>
        /// 缴费系统订单号
        /// </summary>
        [global::Newtonsoft.Json.JsonProperty("orderNo")]
        public string OrderNo
        {
            get
            {
                return this.orderNoField;
            }
            set
            {
                this.orderNoField = value;
            }
        }

        /// <summary>
        /// 实收缴费金额
        /// </summary>
        [global::Newtonsoft.Json.JsonProperty("orderAmount")]
        public string OrderAmount
        {
            get
            {
                return this.orderAmountField;
            }
            set
            {
                this.orderAmountField = value;
            }
        }

        /// <summary>
        /// 系统退费金额
        /// </summary>
        [global::Newtonsoft.Json.JsonProperty("recedeAmount")]
        public string RecedeAmount
        {
            get
            {
                return this.recedeAmountField;
            }
            set
            {
                this.recedeAmountField = value;
            }
        }

        /// <summary>
        /// 收费类型
        /// </summary>
        [global::Newtonsoft.Json.JsonProperty("orderType")]
        public string OrderType
        {
            get
            {
                return this.orderTypeField;
            }
            set
            {
                this.orderTypeField = value;
            }
        }

        /// <summary>
        /// 系统收费人
        /// </summary>
        [global::Newtonsoft.Json.JsonProperty("payAccount")]
        public string PayAccount
        {
            get
            {
                return this.payAccountField;
            }
            set
            {
                this.payAccountField = value;
            }
        }

        /// <summary>
        /// 系统收费时间
        /// </summary>
        [global::Newtonsoft.Json.JsonProperty("payTime")]
        public string PayTime
        {
            get
            {
                return this.payTimeField;
            }
            set
            {
                this.payTimeField = value;
            }
        }

        /// <summary>
        /// 第三方系统交易记录ID
        /// </summary>
        [global::Newtonsoft.Json.JsonProperty("thridID")]
        public string ThridID
        {
            get
            {
                return this.thridIDField;
            }
            set
            {
                this.thridIDField = value;
            }
        }

        /// <summary>
        /// 第三方系统收费订单号
        /// </summary>
        [global::Newtonsoft.Json.JsonProperty("thirdOrderNo")]
        public string ThirdOrderNo
        {
            get
            {
                return this.thirdOrderNoField;
            }
            set
            {
                this.thirdOrderNoField = value;
            }
        }

        /// <summary>
        /// 第三方系统交易流水号
        /// </summary>
        [global::Newtonsoft.Json.JsonProperty("serialNumber")]
        public string SerialNumber
        {
            get
            {
                return this.serialNumberField;
            }
            set
            {
                this.serialNumberField = value;
            }
        }

        /// <summary>
        /// 第三方系统订单金额
        /// </summary>
        [global::Newtonsoft.Json.JsonProperty("thirdOrderAmount")]
        public string ThirdOrderAmount
        {
            get
            {
                return this.thirdOrderAmountField;
            }
            set
            {
                this.thirdOrderAmountField = value;
            }
        }

        /// <summary>
        ///  第三方系统退费金额
        /// </summary>
        [global::Newtonsoft.Json.JsonProperty("thirdRecedeAmount")]
        public string ThirdRecedeAmount
        {
            get
            {
                return this.thirdRecedeAmountField;
            }
            set
            {
                this.thirdRecedeAmountField = value;
            }
        }

        /// <summary>
        ///  第三方系统支付账号
        /// </summary>
        [global::Newtonsoft.Json.JsonProperty("thirdPayAccount")]
        public string ThirdPayAccount
        {
            get
            {
                return this.thirdPayAccountField;
            }
            set
            {
                this.thirdPayAccountField = value;
            }
        }

        /// <summary>
        ///  第三方系统支付时间
        /// </summary>
        [global::Newtonsoft.Json.JsonProperty("thirdPayTime")]
        public string ThirdPayTime
        {
            get
            {
                return this.thirdPayTimeField;
            }
            set
            {
                this.thirdPayTimeField = value;
            }
        }

        /// <summary>
        /// 交易与退款是否相等
        /// </summary>
        [global::Newtonsoft.Json.JsonProperty("orderSame")]
        public string OrderSame
        {
            get
            {
                return this.orderSameField;
            }
            set
            {
                this.orderSameField = value;
            }
        }

        /// <summary>
        /// 退款是否相等
        /// </summary>
        [global::Newtonsoft.Json.JsonProperty("recedeSame")]
        public string RecedeSame
        {
            get
            {
                return this.recedeSameField;
            }
            set
            {
                this.recedeSameField = value;
            }
        }
    }
}
