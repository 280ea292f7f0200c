/*
 * Maps a tuition bill and its charge items from JSON through Newtonsoft attributes. Every property
 * names its JSON key explicitly, so C# names can differ from the wire names: BillTemplateNameId,
 * for example, reads "templateId". OrderBillInfo carries the bill header, the payer, handling,
 * printing and cancellation details. ItemAndTypeVOList holds one OrderBillItemInfo per charge
 * item. Amounts, counts and times are kept as the strings received, so any arithmetic or date
 * logic must parse them first.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace MineTec.TuitionManagePlugins.Models.Model
{
    /// <summary>
    /// 学费账单信息
    /// </summary>
    public class OrderBillInfo
    {
        /// <summary>
        /// Bill record identifier. It is a separate key from BillId and BillNo, so none of the
        /// three should be treated as interchangeable.
        /// </summary>
        [JsonProperty("id")]
        public string Id { get; set; }
        /// <summary>
        /// Kept as a raw string with no parsing. Compare the object-typed field of the same name in
        /// OrderTypeInfo.
        /// </summary>
        [JsonProperty("sortFieldMap")]
        public string SortFieldMap { get; set; }
        /// <summary>
        /// 准考证号
        /// </summary>
        [JsonProperty("admissionNum")]
        public string AdmissionNum { get; set; }
        /// <summary>
        /// 专业
        /// </summary>
        [JsonProperty("major")]
        public string Major { get; set; }
        /// <summary>
        /// 生源地
        /// </summary>
        [JsonProperty("enrollment")]
        public string Enrollment { get; set; }
        /// <summary>
        /// 年级
        /// </summary>
        [JsonProperty("gradeName")]
        public string GradeName { get; set; }
        /// <summary>
        /// 学生性别
        /// </summary>
        [JsonProperty("studentSex")]
        public string StudentSex { get; set; }
        /// <summary>
        /// 报到证号
        /// </summary>
        [JsonProperty("registrationNum")]
        public string RegistrationNum { get; set; }
        /// <summary>
        /// 账单号
        /// </summary>
        [JsonProperty("billNo")]
        public string BillNo { get; set; }
        /// <summary>
        /// 账单模板名称
        /// </summary>
        [JsonProperty("billTemplateName")]
        public string BillTemplateName { get; set; }
        /// <summary>
        /// 账单模板名称ID
        /// </summary>
        [JsonProperty("templateId")]
        public string BillTemplateNameId { get; set; }
        /// <summary>
        /// 缴费金额
        /// </summary>
        [JsonProperty("billAmount")]
        public string BillAmount { get; set; }
        /// <summary>
        /// 缴费人姓名
        /// </summary>
        [JsonProperty("paymentName")]
        public string PaymentName { get; set; }
        /// <summary>
        /// 学号
        /// </summary>
        [JsonProperty("payStuNum")]
        public string PayStuNum { get; set; }
        /// <summary>
        /// 班级
        /// </summary>
        [JsonProperty("payAdminClass")]
        public string PayAdminClass { get; set; }
        /// <summary>
        /// 身份证
        /// </summary>
        [JsonProperty("payIdCard")]
        public string PayIdCard { get; set; }
        /// <summary>
        /// 账单类型
        /// </summary>
        [JsonProperty("billTypeName")]
        public string BillTypeName { get; set; }
        /// <summary>
        /// 账单类型（1：正常账单 2：费用减免）
        /// </summary>
        [JsonProperty("billType")]
        public int BillType { get; set; }
        /// <summary>
        /// 经办人姓名
        /// </summary>
        [JsonProperty("handleName")]
        public string HandleName { get; set; }
        /// <summary>
        /// 收费人姓名
        /// </summary>
        [JsonProperty("chargeName")]
        public string ChargeName { get; set; }
        /// <summary>
        /// 发送人姓名
        /// </summary>
        [JsonProperty("billSendName")]
        public string BillSendName { get; set; }
        /// <summary>
        /// 发送时间
        /// </summary>
        [JsonProperty("billSendTime")]
        public string BillSendTime { get; set; }
        /// <summary>
        /// 打印次数
        /// </summary>
        [JsonProperty("printNum")]
        public string PrintNum { get; set; }
        /// <summary>
        /// 发票抬头
        /// </summary>
        [JsonProperty("billHolderName")]
        public string BillHolderName { get; set; }
        /// <summary>
        /// 收费类型名称
        /// </summary>
        [JsonProperty("orderTypeName")]
        public string OrderTypeName { get; set; }
        /// <summary>
        /// 收费订单数
        /// </summary>
        [JsonProperty("orderNum")]
        public string OrderNum { get; set; }
        /// <summary>
        /// 收费订单ID
        /// </summary>
        [JsonProperty("orderIds")]
        public string OrderIds { get; set; }
        /// <summary>
        /// Filled only when the JSON supplies it; otherwise it stays null, the default for a string
        /// property.
        /// </summary>
        [JsonProperty("cancellationReason")]
        public string CancellationReason { get; set; }
        /// <summary>
        /// Held as text, in whatever format the server sends.
        /// </summary>
        [JsonProperty("cancellationTime")]
        public string CancellationTime { get; set; }
        /// <summary>
        /// Typed as object, so Newtonsoft stores whatever the JSON token yields, such as a
        /// primitive, a JObject or a JArray. Check its runtime type before use.
        /// </summary>
        [JsonProperty("operationName")]
        public object OperationName { get; set; }
        /// <summary>
        /// Read from "billId", a key distinct from "id" above.
        /// </summary>
        [JsonProperty("billId")]
        public string BillId { get; set; }
        /// <summary>
        /// Left as a string, so sorting by it sorts text rather than time unless it is parsed
        /// first.
        /// </summary>
        [JsonProperty("createTime")]
        public string CreateTime { get; set; }
        /// <summary>
        /// Another identifier string, read verbatim from "xfBillNoteId".
        /// </summary>
        [JsonProperty("xfBillNoteId")]
        public string XfBillNoteId { get; set; }
        /// <summary>
        /// Stays null when the key is absent, so guard before enumerating. An empty JSON array
        /// gives an empty list instead.
        /// </summary>
        [JsonProperty("itemAndTypeVOList")]
        public IList<OrderBillItemInfo> ItemAndTypeVOList { get; set; }
    }

    /// <summary>
    /// 学费账单收费项信息
    /// </summary>
    public class OrderBillItemInfo
    {
        /// <summary>
        /// Identifier of this charge-item row. It is separate from ItemId below.
        /// </summary>
        [JsonProperty("id")]
        public string Id { get; set; }
        /// <summary>
        /// Raw string, mirroring the field of the same name on the bill.
        /// </summary>
        [JsonProperty("sortFieldMap")]
        public string SortFieldMap { get; set; }
        /// <summary>
        /// Both "itemName" and "name" are mapped separately; which one is filled depends on the
        /// JSON received.
        /// </summary>
        [JsonProperty("itemName")]
        public string ItemName { get; set; }
        /// <summary>
        /// Independent of ItemName; neither property falls back to the other.
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }
        /// <summary>
        /// Readable type label; ItemType holds the accompanying value as a string.
        /// </summary>
        [JsonProperty("itemTypeName")]
        public string ItemTypeName { get; set; }
        /// <summary>
        /// Kept as a string, not an int, so compare it as text.
        /// </summary>
        [JsonProperty("itemType")]
        public string ItemType { get; set; }

        /// <summary>
        /// 缴纳费用
        /// </summary>
        [JsonProperty("payAmt")]
        public string PayAmt { get; set; }
        /// <summary>
        /// Term identifier paired with TermName.
        /// </summary>
        [JsonProperty("termId")]
        public string TermId { get; set; }
        /// <summary>
        /// Display text for the term given by TermId.
        /// </summary>
        [JsonProperty("termName")]
        public string TermName { get; set; }
        /// <summary>
        /// 收费项ID
        /// </summary>
        [JsonProperty("itemId")]
        public string ItemId { get; set; }
        /// <summary>
        /// 缴纳费用
        /// </summary>
        [JsonProperty("shouldFeeAmt")]
        public string ShouldFeeAmt { get; set; }
        /// <summary>
        /// Item code as a raw string, separate from ItemId and Id.
        /// </summary>
        [JsonProperty("itemCode")]
        public string ItemCode { get; set; }
    }
}
