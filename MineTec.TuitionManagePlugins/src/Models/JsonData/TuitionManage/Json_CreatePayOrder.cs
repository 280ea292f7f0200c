/*
 * Request body for creating a payment order, serialized with Newtonsoft.Json. Assigning
 * StudentInfo fills the payer number, platform user id, card type and card number, and composes a
 * display line. StudentInfo, Key and that display line are JsonIgnore, so only the derived fields
 * reach the JSON.
 */
using Newtonsoft.Json;
using MineTec.TuitionManagePlugins.Models.Model;
using System.Collections.Generic;
using System.Text;

namespace MineTec.TuitionManagePlugins.Models.JsonData.TuitionManage
{ 
    /// <summary>
    /// 生成新订单实体
    /// </summary>
    public class Json_CreatePayOrder
    {
        private StudentInfo _studentInfo;
        [JsonIgnore]
        public StudentInfo StudentInfo
        {
            get
            {
                return _studentInfo;
            }
            // Setting StudentInfo overwrites payer fields assigned earlier; to override one of
            // them, set it after StudentInfo.
            set
            {
                _studentInfo = value;
                // A null student only clears the backing field; the derived fields keep their
                // previous values.
                if (value != null)
                {
                    PayUserNumber = _studentInfo.UserNum;
                    PayPlatformSysUserId = _studentInfo.Id;
                    CardType = "01";
                    CardNumber = _studentInfo.IdCard;
                    StringBuilder stringBuilder = new StringBuilder();
                    stringBuilder.Append("缴费人：").Append(_studentInfo.Name);
                    stringBuilder.Append("(");
                    // For Name "N", UserNum "1001", an empty AdminClass and IdCard "X", the result
                    // is "缴费人：N(1001,X)", with each empty optional part and its comma skipped.
                    if (!string.IsNullOrEmpty(_studentInfo.UserNum))
                    {
                        stringBuilder.Append(_studentInfo.UserNum);
                        stringBuilder.Append(",");
                    }
                    if (!string.IsNullOrEmpty(_studentInfo.AdminClass))
                    {
                        stringBuilder.Append(_studentInfo.AdminClass).Append(",");
                    }
                    stringBuilder.Append(_studentInfo.IdCard);
                    stringBuilder.Append(")");
                    StudentInfoText = stringBuilder.ToString();
                }
            }
        }
        [JsonProperty("remark")]
        public string Remark { get; set; }
        [JsonProperty("time")]
        public string Time { get; set; }
        [JsonProperty("payAmt")]
        public decimal PayAmt { get; set; }
        [JsonProperty("payUserNumber")]
        public string PayUserNumber { get; set; }
        [JsonProperty("payPlatformSysUserId")]
        public string PayPlatformSysUserId { get; set; }
        [JsonProperty("cardType")]
        public string CardType { get; set; }
        [JsonProperty("cardNumber")]
        public string CardNumber { get; set; }
        [JsonProperty("orderDetailInfoVOList")]
        public List<OrderDetailInfo> OrderDetailInfoVOList { get; set; }
        /// <summary>
        /// Ignored by serialization, so it is never sent in the request body.
        /// </summary>
        [JsonIgnore]
        public string Key { get; set; }
        [JsonIgnore]
        public string StudentInfoText { get; set; }
    }
}
