/*
 * Describes the reply to a manual reconciliation query, whose result key holds a list. Each entry
 * is one fee-system record with a list of third-party records nested under it. Amounts arrive as
 * strings, and the system-side record adds two read-only properties that turn its order and refund
 * amounts into decimals, using zero when the text does not parse. The third-party item type is
 * also used by the account lookup reply, and it carries an IsSelected flag with no wire key that
 * the caller can set on each item. Every other member is a plain get/set accessor over a private
 * field.
 */
using System;
using System.Collections.Generic;


namespace MineTec.TuitionManagePlugins.Models.JsonData.Reconciliation
{
    /// <summary>
    /// Envelope for the manual query. Unlike the automatic query, its result is a JSON array, so a
    /// body that sends an object under result makes Newtonsoft.Json throw instead of filling this
    /// list.
    /// </summary>
    public class Json_QueryDetailForManual
    {
        private string messageField;
        private int statusField;
        /// <summary>
        /// Null when result is absent or null; an empty array gives an empty list, so callers must
        /// handle both cases.
        /// </summary>
        private List<Json_DetailForHandleResponse> responseField;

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

        [global::Newtonsoft.Json.JsonProperty("result")]
        public List<Json_DetailForHandleResponse> Result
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
    /// One fee-system record. Its fields mirror the system-side half of the automatic item, but the
    /// third-party side comes as a nested list instead of one set of flat fields. A few third-party
    /// fields (serial number, amount, account and time) still sit flat on the record as well.
    /// </summary>
    public class Json_DetailForHandleResponse
    {
        private string orderSameField;
        private string recedeSameField;
        private string idField;
        private string tenantsOrderNumField;
        private string orderNoField;
        private string orderAmountField;
        private string recedeAmountField;
        private string orderTypeField;
        private string payAccountField;
        private string payTimeField;
        private string serialNumberField;
        private string thirdOrderAmountField;
        private string thirdPayAccountField;
        private string thirdPayTimeField;
        /// <summary>
        /// The status code is kept as raw text, so a comparison must use the string form, such as
        /// "1", not the number 1.
        /// </summary>
        private string reconciliationStatusField;
        /// <summary>
        /// Null when the record has no thridReconciliationVOList key; an empty list means no
        /// third-party record came with this entry.
        /// </summary>
        private List<HandThridReconciliationVO> thridReconciliationVOListField;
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
        /// Read-only and without JsonProperty. Newtonsoft.Json ignores it when reading, but when
        /// this object is serialized the value is written out under the name OrderAmountToDec.
        /// </summary>
        public Decimal OrderAmountToDec
        {
            get
            {
                decimal d = Decimal.Parse("0.00");
                // TryParse reads the text with the current culture's number format. When it fails,
                // including on null or empty text, it sets d to zero, so the getter returns 0
                // without throwing. For example, "128.50" gives 128.50m and "abc" gives 0.
                Decimal.TryParse(this.OrderAmount, out d);
                return d;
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
        /// Uses the same parsing as OrderAmountToDec, applied to RecedeAmount. Text that does not
        /// parse reads as 0, so from this value alone it cannot be told apart from a real zero
        /// refund.
        /// </summary>
        public Decimal RecedeAmountToDec
        {
            get
            {
                decimal d = Decimal.Parse("0.00");
                // Because parsing follows the current culture, text such as "12.50" may not read
                // as 12.50m under a culture whose decimal separator is a comma.
                Decimal.TryParse(this.RecedeAmount, out d);
                return d;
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
        /// 对账状态 1-平账 2-待平账
        /// </summary>
        [global::Newtonsoft.Json.JsonProperty("reconciliationStatus")]
        public string ReconciliationStatus
        {
            get
            {
                return this.reconciliationStatusField;
            }
            set
            {
                this.reconciliationStatusField = value;
            }
        }

        [global::Newtonsoft.Json.JsonProperty("thridReconciliationVOList")]
        public List<HandThridReconciliationVO> ThridReconciliationVOList
        {
            get
            {
                return this.thridReconciliationVOListField;
            }
            set
            {
                this.thridReconciliationVOListField = value;
            }
        }
    }

    /// <summary>
    /// A third-party record. This type is nested in each manual-query record and is also the item
    /// of the account lookup reply, so any change to it affects both replies.
    /// </summary>
    public class HandThridReconciliationVO
    {
        private string idField;
        /// <summary>
        /// Amounts and times here are strings too, and this class has no decimal helpers like the
        /// ones on the system-side record.
        /// </summary>
        private string thirdRecedeAmountField;
        private string thirdOrderNoField;
        private string serialNumberField;
        private string thirdOrderAmountField;
        private string thirdPayAccountField;
        private string thirdPayTimeField;
        /// <summary>
        /// CheckType is kept as raw text, and nothing in this class reads or acts on its value.
        /// </summary>
        private string checkTypeField;

        /// <summary>
        /// 第三方系统交易记录ID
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

        [global::Newtonsoft.Json.JsonProperty("checkType")]
        public string CheckType
        {
            get
            {
                return this.checkTypeField;
            }
            set
            {
                this.checkTypeField = value;
            }
        }

        /// <summary>
        /// Has no JsonProperty attribute and no backing field. It starts false after
        /// deserialization unless the body carries a matching key, and it is written out under its
        /// own name whenever the object is serialized.
        /// </summary>
        public bool IsSelected { get; set; }
    }
}
