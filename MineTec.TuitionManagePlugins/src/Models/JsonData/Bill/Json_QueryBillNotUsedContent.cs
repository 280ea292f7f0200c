/*
 * Models one page of unused-bill records. Json_QueryBillNotUsedContent adds a content list to the
 * paging fields inherited from PageInfo, so one JSON object supplies both page data and rows. Each
 * row is a Json_QueryBillNotUsedVo whose properties are all strings, including counts, times and
 * flags, so callers must parse them. Newtonsoft converts JSON numbers and booleans into these
 * string properties, but an array or object in any of them fails deserialization.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using MineTec.TuitionManagePlugins.Models.Model;

namespace MineTec.TuitionManagePlugins.Models.JsonData.Bill {
    public class Json_QueryBillNotUsedContent : PageInfo {
        /// <summary>
        /// Rows of the current page; null when the key is absent.
        /// </summary>
        private List<Json_QueryBillNotUsedVo> content;

        [JsonProperty("content")]
        public List<Json_QueryBillNotUsedVo> Content {
            get { return content; }
            set { content = value; }
        }
    }

    /// <summary>
    /// One bill batch row; every value stays in the text form the JSON provides.
    /// </summary>
    public class Json_QueryBillNotUsedVo {


        private string id;

        [JsonProperty("id")]
        public string Id {
            get { return id; }
            set { id = value; }
        }

        private string billNo;

        [JsonProperty("billNo")]
        public string BillNo {
            get { return billNo; }
            set { billNo = value; }
        }

        private string billType;

        [JsonProperty("billType")]
        public string BillType {
            get { return billType; }
            set { billType = value; }
        }

        private string billTypeName;

        [JsonProperty("billTypeName")]
        public string BillTypeName {
            get { return billTypeName; }
            set { billTypeName = value; }
        }

        private string billTemplateID;

        [JsonProperty("billTemplateID")]
        public string BillTemplateID {
            get { return billTemplateID; }
            set { billTemplateID = value; }
        }

        private string billTemplateName;

        [JsonProperty("billTemplateName")]
        public string BillTemplateName {
            get { return billTemplateName; }
            set { billTemplateName = value; }
        }

        private string billTemplateRemark;

        [JsonProperty("billTemplateRemark")]
        public string BillTemplateRemark {
            get { return billTemplateRemark; }
            set { billTemplateRemark = value; }
        }

        /// <summary>
        /// The times are kept as raw strings, so no date format is applied or checked here.
        /// </summary>
        private string buyBeginTime;

        [JsonProperty("buyBeginTime")]
        public string BuyBeginTime {
            get { return buyBeginTime; }
            set { buyBeginTime = value; }
        }

        private string buyEndTime;

        [JsonProperty("buyEndTime")]
        public string BuyEndTime {
            get { return buyEndTime; }
            set { buyEndTime = value; }
        }

        private string buyTime;

        [JsonProperty("buyTime")]
        public string BuyTime {
            get { return buyTime; }
            set { buyTime = value; }
        }

        /// <summary>
        /// A flag held as a string, so comparisons must use the exact text received.
        /// </summary>
        private string isNull;

        [JsonProperty("isNull")]
        public string IsNull {
            get { return isNull; }
            set { isNull = value; }

        }

        /// <summary>
        /// Begin and end numbers are strings, so leading zeros survive.
        /// </summary>
        private string beginNumber;

        [JsonProperty("beginNumber")]
        public string BeginNumber {
            get { return beginNumber; }
            set { beginNumber = value; }
        }

        private string endNumber;

        [JsonProperty("endNumber")]
        public string EndNumber {
            get { return endNumber; }
            set { endNumber = value; }
        }

        /// <summary>
        /// These counts are strings and need parsing before any arithmetic.
        /// </summary>
        private string totalBillNumber;

        [JsonProperty("totalBillNumber")]
        public string TotalBillNumber {
            get { return totalBillNumber; }
            set { totalBillNumber = value; }
        }

        private string takedNumber;

        [JsonProperty("takedNumber")]
        public string TakedNumber {
            get { return takedNumber; }
            set { takedNumber = value; }
        }

        private string restNumber;

        [JsonProperty("restNumber")]
        public string RestNumber {
            get { return restNumber; }
            set { restNumber = value; }
        }

        private string canTakeNumber;

        [JsonProperty("canTakeNumber")]
        public string CanTakeNumber {
            get { return canTakeNumber; }
            set { canTakeNumber = value; }
        }

        private string createTime;

        [JsonProperty("createTime")]
        public string CreateTime {
            get { return createTime; }
            set { createTime = value; }
        }

        private string createPerson;

        [JsonProperty("createPerson")]
        public string CreatePerson {
            get { return createPerson; }
            set { createPerson = value; }
        }

        private string canTakeBillPassage;

        [JsonProperty("canTakeBillPassage")]
        public string CanTakeBillPassage {
            get { return canTakeBillPassage; }
            set { canTakeBillPassage = value; }
        }

        private string takeTime;

        [JsonProperty("takeTime")]
        public string TakeTime {
            get { return takeTime; }
            set { takeTime = value; }
        }

        private string prefix;

        [JsonProperty("prefix")]
        public string Prefix {
            get { return prefix; }
            set { prefix = value; }
        }

        /// <summary>
        /// The JSON key is matched exactly as written here.
        /// </summary>
        private string serialUumber;

        [JsonProperty("serialUumber")]
        public string SerialUumber {
            get { return serialUumber; }
            set { serialUumber = value; }
        }

        private string remark;

        [JsonProperty("remark")]
        public string Remark {
            get { return remark; }
            set { remark = value; }
        }

        private string notUsedBill;

        [JsonProperty("notUsedBill")]
        public string NotUsedBill {
            get { return notUsedBill; }
            set { notUsedBill = value; }
        }

        /// <summary>
        /// Despite the list-like name this is a single string, so the JSON value must be a string,
        /// number, boolean or null.
        /// </summary>
        private string xfTakePersonVOList;

        [JsonProperty("xfTakePersonVOList")]
        public string XfTakePersonVOList {
            get { return xfTakePersonVOList; }
            set { xfTakePersonVOList = value; }
        }

        /// <summary>
        /// These flags are strings as well; their accepted values are whatever the server sends.
        /// </summary>
        private string hasRecord;

        [JsonProperty("hasRecord")]
        public string HasRecord {
            get { return hasRecord; }
            set { hasRecord = value; }
        }

        private string notZero;

        [JsonProperty("notZero")]
        public string NotZero {
            get { return notZero; }
            set { notZero = value; }
        }

        private string canDelete;

        [JsonProperty("canDelete")]
        public string CanDelete {
            get { return canDelete; }
            set { canDelete = value; }
        }
    }
}
