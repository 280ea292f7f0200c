/*
 * Plain data shapes for exchanging tuition-fee orders as JSON. OrderDetailInfo carries one fee
 * line of an order, Json_PayResult wraps a payment reply whose result is a PayMsg, and
 * Json_ChargeItems_Result groups fee entries under a term name. Every property is a bare get/set
 * over a private field with no checks or derived values, so a null, zero or negative amount passes
 * through unchanged. OrderDetailInfo and Json_ChargeItems_Result set their JSON keys through
 * JsonProperty, while the two payment classes use DataContract, so their keys are the property
 * names as written.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace MineTec.TuitionManagePlugins.Models.JsonData.TuitionManage
{
    /// <summary>
    /// Only the first seven properties carry JsonProperty keys. The last four are JsonIgnore, so
    /// they are neither written nor read and must be filled in code after deserializing.
    /// </summary>
    public class OrderDetailInfo
    {
        private string termId;
        /// <summary>
        /// 学期时限id
        /// </summary>
        [JsonProperty("termId")]
        public string TermId {
            get { return termId; }
            set { termId = value; }
        }

        /// <summary>
        /// The JSON key is xfFeeSpecialtyItemId although the field is specialtyItemId. Renaming the
        /// property leaves the wire name unchanged, but editing the attribute string breaks
        /// matching.
        /// </summary>
        private string specialtyItemId;
        /// <summary>
        /// 缴费项目id
        /// </summary>
        [JsonProperty("xfFeeSpecialtyItemId")]
        public string XfFeeSpecialtyItemId
        {
            get { return specialtyItemId; }
            set { specialtyItemId = value; }
        }

        /// <summary>
        /// The property name is lowercase here, yet the JsonProperty attribute fixes the key, so
        /// wire casing does not follow the property name.
        /// </summary>
        private string specialtyStandId;
        /// <summary>
        /// 标准设置ID
        /// </summary>
        [JsonProperty("xfFeeSpecialtyStandId")]
        public string xfFeeSpecialtyStandId
        {
            get { return specialtyStandId; }
            set { specialtyStandId = value; }
        }

        /// <summary>
        /// Both amounts are decimal, so a missing key leaves 0. Nothing ties PayAmt to ShouldAmt,
        /// so any difference between them is for callers to handle.
        /// </summary>
        private decimal payAmt;
        /// <summary>
        /// 实付金额
        /// </summary>
        [JsonProperty("payAmt")]
        public decimal PayAmt {
            get { return payAmt; }
            set { payAmt = value; }
        }

        private decimal shouldAmt;
        /// <summary>
        /// 应付金额
        /// </summary>
        [JsonProperty("shouldAmt")]
        public decimal ShouldAmt
        {
            get { return shouldAmt; }
            set { shouldAmt = value; }
        }

        /// <summary>
        /// Held as a string, so codes such as those in its summary are compared as text rather than
        /// numbers.
        /// </summary>
        private string bedRoomType;
        /// <summary>
        /// 寝室类型  1， 2
        /// </summary>
        [JsonProperty("bedRoomType")]
        public string BedRoomType {
            get { return bedRoomType; }
            set { bedRoomType = value; }
        }


        private decimal bedRoomStandard;
        /// <summary>
        /// 住宿费标准
        /// </summary>
        [JsonProperty("bedRoomStandard")]
        public decimal BedRoomStandard {
            get { return bedRoomStandard; }
            set { bedRoomStandard = value; }
        }

        private string specialtyName;
        /// <summary>
        /// 所属专业
        /// </summary>
        [JsonIgnore]
        public string SpecialtyName {
            get { return specialtyName; }
            set { specialtyName = value; }
        }

        private string termName;
        /// <summary>
        /// 学期时限
        /// </summary>
        [JsonIgnore]
        public string TermName
        {
            get { return termName; }
            set { termName = value; }
        }

        private string itemName;
        /// <summary>
        /// 缴费项目名称
        /// </summary>
        [JsonIgnore]
        public string ItemName {
            get { return itemName; }
            set { itemName = value; }
        }

        private string itemCode;
        /// <summary>
        /// 缴费项目编码
        /// </summary>
        [JsonIgnore]
        public string ItemCode {
            get { return itemCode; }
            set { itemCode = value; }
        }
    }


    /// <summary>
    /// 缴费凭证结果
    /// </summary>
    [DataContract]
    public class Json_PayResult
    {
        /// <summary>
        /// With DataContract on the class, only DataMember members are serialized, so a new
        /// property stays off the wire until it is marked too.
        /// </summary>
        private string msg;
        /// <summary>
        /// 消息
        /// </summary>
        [DataMember]
        public string message {
            get { return msg; }
            set { msg = value; }
        }

        /// <summary>
        /// An int, so it reads as 0 when the reply omits status.
        /// </summary>
        private int statusValue;
        /// <summary>
        /// 状态
        /// </summary>
        [DataMember]
        public int status {
            get { return statusValue; }
            set { statusValue = value; }
        }


        private PayMsg resultprop;

        /// <summary>
        /// 支付结果信息
        /// </summary>
        [DataMember]
        public PayMsg result {
            get { return resultprop; }
            set { resultprop = value; }
        }
    }


    /// <summary>
    /// 缴费凭证结果
    /// </summary>
    [DataContract]
    public class PayMsg
    {
        /// <summary>
        /// isWaitPaying is a string rather than a bool, so callers test its text, not a truth
        /// value.
        /// </summary>
        private string waitPaying;
        /// <summary>
        /// 待支付
        /// </summary>
        [DataMember]
        public string isWaitPaying
        {
            get { return waitPaying; }
            set { waitPaying = value; }
        }

        private string payMessage;
        /// <summary>
        /// 待支付消息
        /// </summary>
        [DataMember]
        public string payMsg {
            get { return payMessage; }
            set { payMessage = value; }
        }

        private string thirdOrderNo;
        /// <summary>
        /// 支付宝订单号
        /// </summary>
        [DataMember]
        public string thirdNo {
            get { return thirdOrderNo; }
            set { thirdOrderNo = value; }
        }
    }


    /// <summary>
    /// 订单明细项目
    /// </summary>
    public class Json_ChargeItems_Result
    {
        private string termName;
        /// <summary>
        /// 学制
        /// </summary>
        [JsonProperty("termName")]
        public string TermName
        {
            get { return termName; }
            set { termName = value; }
        }

        /// <summary>
        /// Mapped to the key feeInfoList and left null, not empty, when the key is absent, so check
        /// for null before iterating.
        /// </summary>
        private List<Json_ChargeItems_Result_FeelInfo> feeListInfo;

        /// <summary>
        /// 缴费项目集合
        /// </summary>
        [JsonProperty("feeInfoList")]
        public List<Json_ChargeItems_Result_FeelInfo> FeeInfoList {
            get { return feeListInfo; }
            set { feeListInfo = value; }
        }
    }
}
