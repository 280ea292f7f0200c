/*
 * Describes one fee line of a student's payment information: item code and name, amounts, term,
 * major and the payment-detail id. Several fields are typed object instead of string, so
 * Newtonsoft fills them with whatever token arrives: a string, a boxed long or double, or null.
 * Callers must test the runtime type before using these fields. Amounts stay strings, so any
 * arithmetic needs explicit parsing.
 */
using Newtonsoft.Json;

namespace MineTec.TuitionManagePlugins.Models.JsonData.Bill
{
    #region 学生缴费信息
    public class TollItemList
    {
        private string itemCode;
        /// <summary>
        /// 标记ID
        /// </summary>
        [JsonProperty("itemCode")]
        public string ItemCode
        {
            get { return itemCode; }
            set { itemCode = value; }
        }
        private string itemName;
        /// <summary>
        /// 标记名称
        /// </summary>
        [JsonProperty("itemName")]
        public string ItemName
        {
            get { return itemName; }
            set { itemName = value; }
        }
        /// <summary>
        /// Typed object, so a JSON string here arrives as a string and a JSON number arrives as a
        /// boxed number.
        /// </summary>
        private object name;
        [JsonProperty("name")]
        public object Name
        {
            get { return name; }
            set { name = value; }
        }
        private object itemTypeName;
        [JsonProperty("itemTypeName")]
        public object ItemTypeName
        {
            get { return itemTypeName; }
            set { itemTypeName = value; }
        }
        private object itemType;
        /// <summary>
        /// 1为单价2为时间
        /// </summary>
        [JsonProperty("itemType")]
        public object ItemType
        {
            get { return itemType; }
            set { itemType = value; }
        }
        private string payAmt;
        /// <summary>
        /// 金额
        /// </summary>
        [JsonProperty("payAmt")]
        public string PayAmt
        {
            get { return payAmt; }
            set { payAmt = value; }
        }
        private string termId;
        /// <summary>
        /// 学期ID
        /// </summary>
        [JsonProperty("termId")]
        public string TermId
        {
            get { return termId; }
            set { termId = value; }
        }
        private object termName;
        /// <summary>
        /// 学期名称
        /// </summary>
        [JsonProperty("termName")]
        public object TermName
        {
            get { return termName; }
            set { termName = value; }
        }
        /// <summary>
        /// Unlike the other ids in this class, this one is typed object, so the same type checks
        /// apply here.
        /// </summary>
        private object itemId;
        /// <summary>
        /// 项目ID
        /// </summary>
        [JsonProperty("itemId")]
        public object ItemId
        {
            get { return itemId; }
            set { itemId = value; }
        }
        /// <summary>
        /// Compare this with PayAmt only after parsing both, because an ordinal string comparison
        /// ranks "90" above "100".
        /// </summary>
        private string shouldFeeAmt;
        [JsonProperty("shouldFeeAmt")]
        public string ShouldFeeAmt
        {
            get { return shouldFeeAmt; }
            set { shouldFeeAmt = value; }
        }
        private string xfFeeOrderDetailId;
        /// <summary>
        /// 缴费明细ID
        /// </summary>
        [JsonProperty("xfFeeOrderDetailId")]
        public string XfFeeOrderDetailId
        {
            get { return xfFeeOrderDetailId; }
            set { xfFeeOrderDetailId = value; }
        }
        private string majorName;
        /// <summary>
        /// 专业名称
        /// </summary>
        [JsonProperty("majorName")]
        public string MajorName
        {
            get { return majorName; }
            set { majorName = value; }
        }
    }
    #endregion
}
