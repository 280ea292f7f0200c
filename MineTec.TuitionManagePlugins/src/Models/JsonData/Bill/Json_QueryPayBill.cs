/*
 * Describes the paged reply of a payment-bill query as deserialized by Json.NET. The envelope
 * carries message, status and result. The result adds a content list and a sort value to the
 * members it inherits from PageInfo. Each content entry is one payer record holding its own list
 * of BillInfoItem billing items. A payer record also has JsonIgnore fields that are set in memory
 * only, a computed display string and a shallow clone.
 */
using Newtonsoft.Json;
using MineTec.TuitionManagePlugins.Models.Model;
using System.Collections.Generic;
using System.Text;

namespace MineTec.TuitionManagePlugins.Models.JsonData.Bill
{
     public class Json_QueryPayBill
    {
        private object _Message;
        [JsonProperty("message")]
        public object Message
        {
            get { return _Message; }
            set { this._Message = value; }
        }
        /// <summary>
        /// A plain int, so when the reply has no status key it stays 0.
        /// </summary>
        private int _Status;
        [JsonProperty("status")]
        public int Status
        {
            get { return this._Status; }
            set { this._Status = value; }
        }
      
       private PayBillInfoItem _PayBillInfo;
        [JsonProperty("result")]
        public PayBillInfoItem Result
        {
            get { return this._PayBillInfo; }
            set { this._PayBillInfo = value; }
        }
    }

      /// <summary>
      /// Inherits PageInfo's members, so any keys PageInfo maps are read into the same object
      /// alongside content and sort.
      /// </summary>
      public class PayBillInfoItem:PageInfo
    {
        private IList<PayItemContent> _Content;

        /// <summary>
        /// Left as object, so the sort token is kept in whatever form Json.NET gives an untyped
        /// value.
        /// </summary>
        private object _Sort;
        [JsonProperty("content")]
        public IList<PayItemContent> Content
        {
            get { return _Content; }
            set { this._Content = value; }
        }
        [JsonProperty("sort")]
        public object Sort
        {
            get { return _Sort; }
            set { this._Sort = value; }
        }
    }
    public class PayItemContent
    {
      

        //登记序号
        private string _RegistrationNum;
        [JsonProperty("registrationNum")]
        public string RegistrationNum
        {
            get { return _RegistrationNum; }
            set { this._RegistrationNum = value; }
        }

        //学生编号
        private string _Id;
        [JsonProperty("id")]
        public string Id
        {
            get { return _Id; }
            set { this._Id = value; }
        }

        //order ID
        private string _OrderId;
        [JsonProperty("orderId")]
        public string OrderId
        {
            get { return _OrderId; }
            set { this._OrderId = value; }
        }

        //姓名
        private string _PayName;
        [JsonProperty("payName")]
        public string PayName
        {
            get { return _PayName; }
            set { this._PayName = value; }
        }

        //年级
        private string _GradeName;
        [JsonProperty("gradeName")]
        public string GradeName
        {
            get { return _GradeName; }
            set { this._GradeName = value; }
        }
        private string _StuNumber;
        [JsonProperty("stuNumber")]
        public string StuNumber
        {
            get { return _StuNumber; }
            set { this._StuNumber = value; }
        }
        //行政班ID
        private string _AdminClass;
        [JsonProperty("adminClass")]
        public string AdminClass
        {
            get { return _AdminClass; }
            set { this._AdminClass = value; }
        }
        //身份证
        private string _IdCard;
        [JsonProperty("idCard")]
        public string IdCard
        {
            get { return _IdCard; }
            set { this._IdCard = value; }
        }
        //单号
        private string _OrderNumber;
        [JsonProperty("orderNumber")]
        public string OrderNumber
        {
            get { return _OrderNumber; }
            set { this._OrderNumber = value; }
        }

        //专业
        private string _Major;
        [JsonProperty("major")]
        public string Major
        {
            get { return _Major; }
            set { this._Major = value; }
        }

        //入学年份
        private string _Enrollment;
        [JsonProperty("enrollment")]
        public string Enrollment
        {
            get { return _Enrollment; }
            set { this._Enrollment = value; }
        }
        //入学年份
        private string _EnrollmentName;
        [JsonProperty("enrollmentName")]
        public string EnrollmentName
        {
            get { return _EnrollmentName; }
            set { this._EnrollmentName = value; }
        }


        //学号
        private string _AdmissionNum;
        [JsonProperty("admissionNum")]
        public string AdmissionNum
        {
            get { return _AdmissionNum; }
            set { this._AdmissionNum = value; }
        }

        //性别
        private string _StudentSex;
        /// <summary>
        /// Mapped to the capitalized key "StudentSex", unlike the camel-case keys around it.
        /// </summary>
        [JsonProperty("StudentSex")]
        public string StudentSex
        {
            get { return _StudentSex; }
            set { this._StudentSex = value; }
        }
        //账目
        private IList<BillInfoItem> _BillingItemVOList;
        /// <summary>
        /// Each entry is deserialized with BillInfoItem's mapping, including its nested billList
        /// and tollItemList.
        /// </summary>
        [JsonProperty("billingItemVOList")]
        public IList<BillInfoItem> BillingItemVOList
        { get { return _BillingItemVOList; } set { this._BillingItemVOList = value; } }
        //名字
        [JsonIgnore]
        public string HandleName { get; set; }
        //名字
        [JsonIgnore]
        public string ChargeName { get; set; }
        //订单ID
        [JsonIgnore]
        public string OrderIds { get; set; }

        //创建时间
        private string _CreateTime;
        [JsonProperty("createTime")]
        public string CreateTime
        {
            get { return _CreateTime; }
            set { this._CreateTime = value; }
        }

         /// <summary>
         /// The text is built fresh on every read from the current fields, and Json.NET ignores it.
         /// The student number and the class are each added with a trailing comma only when
         /// non-empty, then the id card closes the parentheses. StringBuilder.Append adds nothing
         /// for a null string. Example: PayName "Li", StuNumber "1001", AdminClass empty and IdCard
         /// "X1" give "Li(1001,X1)". With AdminClass "C2" and IdCard null the result is
         /// "Li(1001,C2,)".
         /// </summary>
         [JsonIgnore]
        public string StudentInfoText
        {
            get
            {
                StringBuilder text = new StringBuilder();
                text.Append(PayName);
                text.Append("(");
                if (!string.IsNullOrEmpty(StuNumber))
                {
                    text.Append(StuNumber).Append(",");
                }
                if (!string.IsNullOrEmpty(AdminClass))
                {
                    text.Append(AdminClass).Append(",");
                }
                text.Append(IdCard);
                text.Append(")");
                return text.ToString();
            }
        }

        /// <summary>
        /// MemberwiseClone copies fields one by one, and strings need no deeper copy because they
        /// are immutable. The BillingItemVOList list and its BillInfoItem entries stay the same
        /// objects in both copies, so changing an item through the clone changes it in the original
        /// too.
        /// </summary>
        public PayItemContent Clone()
        {
            return (PayItemContent)this.MemberwiseClone();
        }
    }
}
