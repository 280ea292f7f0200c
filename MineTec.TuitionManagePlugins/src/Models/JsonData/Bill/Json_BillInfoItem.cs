/*
 * Models one billing item of a payment record as Json.NET maps it. The keyed JSON fields carry the
 * item's id, template name and id, a bill number, the bill numbers in BillList and the toll items.
 * The unkeyed properties hold a chosen BillList entry, a chosen bill number and bill text.
 * BillList is the id/name pair used both as the list element and as the type of SelectedItem.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace MineTec.TuitionManagePlugins.Models.JsonData.Bill
{

    public class BillInfoItem
    {
        private string _Id;
        private string _TemplateName;
        private string _TemplateNameId;
        /// <summary>
        /// Typed as object so Json.NET keeps whatever token arrives: a number becomes a boxed long,
        /// a string stays a string, and an object or array becomes a JToken.
        /// </summary>
        private object _BillNum;
        private IList<BillList> _BillList;
        private IList<TollItemList> _TollItemList;
        private BillList _SelectedItem;
        private string _SelectedBillNumber;
        private string _BillText;

        /// <summary>
        /// 缴费项目主键ID
        /// </summary>
        [JsonProperty("id")]
        public string Id { get { return _Id; } set { this._Id = value; } }

        /// <summary>
        /// 项目名称
        /// </summary>
        [JsonProperty("templateName")]
        public string TemplateName { get { return _TemplateName; } set { this._TemplateName = value; } }

        /// <summary>
        /// 缴费模板Id
        /// </summary>
        [JsonProperty("templateNameId")]
        public string TemplateNameId { get { return _TemplateNameId; } set { this._TemplateNameId = value; } }

        /// <summary>
        /// 发票编号
        /// </summary>
        [JsonProperty("billNum")]
        public object BillNum { get { return _BillNum; } set { this._BillNum = value; } }

        /// <summary>
        /// 发票编号列表
        /// </summary>
        [JsonProperty("billList")]
        public IList<BillList> BillList { get { return _BillList; } set { this._BillList = value; } }

        /// <summary>
        /// 收费项列表
        /// </summary>
        [JsonProperty("tollItemList")]
        public IList<TollItemList> TollItemList { get { return _TollItemList; } set { this._TollItemList = value; } }

        /// <summary>
        /// This has no JsonIgnore, and neither do the properties below it. Under Json.NET's default
        /// opt-out handling they are still written under their own names, and they are filled when
        /// matching keys arrive.
        /// </summary>
        public BillList SelectedItem { get { return _SelectedItem; } set { this._SelectedItem = value; } }

        /// <summary>
        /// 选择的发票编号
        /// </summary>
        public string SelectedBillNumber { get { return _SelectedBillNumber; } set { this._SelectedBillNumber = value; } }

        public string BillText { get { return _BillText; } set { this._BillText = value; } }
        /// <summary>
        /// 前半段文字
        /// </summary>
        public string BillTextPrefix { get; set; }

        /// <summary>
        /// 最大的单号
        /// </summary>
        public string MaxBillNumber { get; set; }
    }

    public class BillList
    {
        private string _Id;
        private string _Name;
        [JsonProperty("id")]
        public string Id { get { return _Id; } set { this._Id = value; } }
        /// <summary>
        /// The key is "Name" as written, not lowercase like "id". Json.NET still matches other
        /// casings when reading, but it writes this exact key.
        /// </summary>
        [JsonProperty("Name")]
        public string Name { get { return _Name; } set { this._Name = value; } }
    }


}
